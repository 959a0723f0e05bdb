// Stand-in for TextMesh Pro (Unity package, not rebuilt): a UI text that holds its string; nothing is laid out or drawn.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        [UnityEngine.SerializeField] private string m_text = "";

        public string text { get { return m_text; } set { m_text = value; } }
    }
}
