// Stand-ins for small assets the game uses: Google2u's row and database interfaces (its generated
// tables implement them; no member is called), the 2DxFX liquid shader effect (a component switched on
// and off; it draws nothing here), and AAFQMenu's debug-raycast switch.
using UnityEngine;

namespace Google2u
{
    public interface IGoogle2uRow { }
    public interface IGoogle2uDB { }
}

public class _2dxFX_Liquid : MonoBehaviour { }

public static class AAFQMenu
{
    public static bool debugRaycast;
}
