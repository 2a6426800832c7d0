// Stand-in for UnityEngine.UI's CanvasScaler and GraphicRaycaster: settings kept, no scaling or raycasting of their own.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField]
        Vector2 m_ReferenceResolution = new Vector2(1136f, 640f);
        [SerializeField]
        float m_MatchWidthOrHeight;

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }

        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = value; }
        }
    }

    // EngineLoop.Tap finds what lies under a tap itself.
    public class GraphicRaycaster : MonoBehaviour
    {
    }
}
