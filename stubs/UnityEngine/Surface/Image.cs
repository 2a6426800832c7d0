// Stand-in for UnityEngine.UI.Image: keeps its sprite and fill amount.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        [SerializeField]
        Sprite m_Sprite;
        [SerializeField]
        float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        // Clamped to [0, 1], as in Unity.
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp(value, 0f, 1f); }
        }

        // Unity sizes the rect to the sprite's pixels; a placeholder sprite has no pixels, so
        // the rect keeps its size.
        public void SetNativeSize()
        {
        }
    }
}
