// Stand-in for TextMeshPro (TMPro): TMP_Text and TextMeshProUGUI keep their string and style;
// EngineLoop.Show prints the string.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic, IShowText
    {
        [SerializeField]
        string m_text = "";
        [SerializeField]
        float m_fontSize = 36f;

        // Null is kept as "".
        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
