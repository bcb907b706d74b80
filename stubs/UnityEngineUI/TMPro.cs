// Stand-in for TextMesh Pro's UI text (TMPro): TMP_Text and TextMeshProUGUI hold the text as set,
// rich-text tags included; nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public string text = string.Empty;

        public void SetText(string sourceText) { text = sourceText; }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
