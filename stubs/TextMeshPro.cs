// Stand-in for TextMeshPro (TMPro): a text component that keeps its text and alignment; nothing is rendered.
namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Left,
        Center,
        Right,
        Justified
    }

    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text { get; set; } = "";

        public TextAlignmentOptions alignment { get; set; }

        public void SetText(string p_text) => text = p_text;
    }
}
