/*
 * Drives a two-layer value bar. The front slider shows the value, and the rear slider's fill color
 * marks a change. setCrntVal moves one slider at once and tweens the other with DOTween, so the
 * gap between them shows the change. setMaxVal keeps both sliders on the same range.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG;
using UniRx;
using DG.Tweening;
using UnityEngine.Purchasing;

public class StatsBarCtrl : MonoBehaviour
{
	public Slider rearBar;
	public Image rearFill;
	public Slider frontBar;
	public TextMeshProUGUI infoTMP;
	[Range(0.1f, 1f)]	public float easeSpd = 0.4f;
	public Color incCol = new Color(0f, 1f, 0f, 0.5f);
	public Color decCol = new Color(1f, 0f, 0f, 0.5f);
	public void setMaxVal(float max)
	{
		frontBar.maxValue = max;
		rearBar.maxValue = max;
	}
	public void setCrntVal(float crnt, bool withTween = true)
	{
		// Any running tween first jumps to its end value, so it cannot overwrite a direct set and the
		// comparison below uses the settled value.
		frontBar.DOComplete();
		rearBar.DOComplete();
		if(withTween == false)
		{
			frontBar.value = crnt;
			rearBar.value = crnt;
			return;
		}
		// On a rise, the rear bar jumps ahead and the front eases up to it. On a fall or an equal
		// value, the front drops and the rear eases down: going from 80 to 50 leaves a
		// decrease-colored band from 50 to 80 that shrinks over easeSpd seconds.
		if(crnt > frontBar.value)
		{
			rearFill.color = incCol;
			rearBar.value = crnt;
			frontBar.DOValue(crnt, easeSpd).SetEase(Ease.InCubic);
		}
		else
		{
			rearFill.color = decCol;
			frontBar.value = crnt;
			rearBar.DOValue(crnt, easeSpd).SetEase(Ease.InCubic);
		}
	}
	public void setInfo(string info)
	{
		if(infoTMP != null)
		{
			infoTMP.SetText(info);
		}
	}
	[ContextMenu("setIncColor")]
	public void setIncColor()
	{
		rearFill.color = incCol;
	}
	[ContextMenu("setDecColor")]
	public void setDecColor()
	{
		rearFill.color = decCol;
	}
	[ContextMenu("ResetInspector")]
	public void resetInspector()
	{
		// Needs children at these exact paths, since Transform.Find returns null for a missing one
		// and the call on that null then throws.
		rearBar = transform.Find("rBar").GetComponentInChildren<Slider>();
		rearFill = transform.Find("rBar/Fill Area/Fill").GetComponentInChildren<Image>();
		frontBar = transform.Find("fBar").GetComponentInChildren<Slider>();
		infoTMP = transform.Find("infoTMP").GetComponentInChildren<TextMeshProUGUI>();
	}
}
