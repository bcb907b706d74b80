/*
 * Snaps each direct child's local position to whole numbers on all three axes and resets its local
 * scale to one.
 */
using UnityEngine;

public class OrganizeChild : MonoBehaviour
{
    public void Organize()
    {
        foreach(Transform child in transform)
        {
            Vector3 round=child.localPosition;
            round.x = Mathf.RoundToInt(round.x);
            round.y = Mathf.RoundToInt(round.y);
            round.z = Mathf.RoundToInt(round.z);
            child.localPosition = round;
            child.localScale=Vector3.one;
        }
    }
}
