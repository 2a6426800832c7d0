// Stand-in for UnityEngine.UI.Text: keeps its string and font settings; EngineLoop.Show prints the string.
namespace UnityEngine.UI
{
    public class Text : Graphic, IShowText
    {
        [SerializeField]
        string m_Text = "";
        [SerializeField]
        Font m_Font = Font.Default;
        [SerializeField]
        int m_FontSize = 14;
        [SerializeField]
        FontStyle m_FontStyle = FontStyle.Normal;

        // Null is kept as "", as in Unity.
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set { m_FontStyle = value; }
        }
    }
}
