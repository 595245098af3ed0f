// Stand-in for Unity's UI parts (UnityEngine.UI) and TextMeshPro (TMPro): plain holders of what the
// scripts set; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public float fillAmount;
        public RectTransform rectTransform { get; } = new RectTransform();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
