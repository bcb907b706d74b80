/*
 * Arranges the object's direct children in a grid. Children are taken in hierarchy order and
 * filled row by row, with columnNum children per row. Each child is placed at whole multiples of
 * the two step vectors, scaled by coef and then shifted by offset. With autoLayout on, every
 * Inspector edit reruns the layout; otherwise it runs from the context menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class LayoutObj:MonoBehaviour
{
    public bool autoLayout=false;
    public List<Transform> thisChild=new List<Transform>();
    [Range(1,11)]public int columnNum=3;
    public Vector3 nextClmPos=new Vector3(1,0,0);
    public Vector3 nextRowPos=new Vector3(0,0,1);
    [Range(0.5f,3f)]public float coef=1;
    public Vector3 offset=new Vector3(0,0,0);

    void OnValidate()
    {
        if(autoLayout)
            setLayout();
    }

    [ContextMenu("setLayout")]
    public void setLayout()
    {
        // Rebuilt from scratch on every run, so removed or reordered children are not carried
        // over.
        thisChild.Clear();
        foreach(Transform child in transform)
            thisChild.Add(child.GetComponent<Transform>());
            
        var column=0f;
        var row=0f;
        for(var idx=0;idx<thisChild.Count;idx++)
        {
            // Integer division: idx 5 with columnNum 3 gives row 1 and column 2, so the position
            // is 2*nextClmPos + nextRowPos, times coef.
            row=idx/columnNum;
            column=idx%columnNum;
            var nextPos=nextClmPos*column+nextRowPos*row;
            nextPos*=coef;
            thisChild[idx].localPosition=nextPos+offset;            
        }
    }
}
