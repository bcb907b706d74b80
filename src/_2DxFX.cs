/*
 * Exposes one static switch, shared by all code, that is on by default.
 */
using UnityEngine;

public class _2DxFX : MonoBehaviour
{
    public static bool ActiveShadow = true;
}
