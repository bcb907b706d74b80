/*
 * Yes/no prompt for resuming a saved run: confirming loads the continue data through SaveMgr,
 * resumes the dungeon and hides the main menu, while declining deletes that data; both close the
 * panel first.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;
using System;

public class ContinuePnlCtrl : MonoBehaviour {

	public Button okBtn;
	public Button ngBtn;

	void Start() {
		okBtn.OnClickAsObservable().Subscribe(x => {
			closePnl();

			SingletonMonoBehaviour<SaveMgr>.Instance.loadContinueData();
			SingletonMonoBehaviour<DngnMgr>.Instance.continueDngn();
			SingletonMonoBehaviour<ViewMgr>.Instance.showMainMenu(false);
		});

		ngBtn.OnClickAsObservable().Subscribe(x => {
			
			closePnl();
			SingletonMonoBehaviour<SaveMgr>.Instance.deleteContinueData();
		});
	}

	public void initPnl() {
		gameObject.SetActive(false);
	}

	public void setPnl() {
		gameObject.SetActive(true);
	}

	public void closePnl() {
		initPnl();
	}
}
