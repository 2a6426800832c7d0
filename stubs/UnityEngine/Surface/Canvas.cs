// Stand-in for UnityEngine's Canvas: keeps its sorting settings (nothing is drawn).
using System;

namespace UnityEngine
{
    [Flags]
    public enum AdditionalCanvasShaderChannels
    {
        None = 0,
        TexCoord1 = 1,
        TexCoord2 = 2,
        TexCoord3 = 4,
        Normal = 8,
        Tangent = 16
    }

    public sealed class Canvas : Behaviour
    {
        [SerializeField]
        bool m_OverrideSorting;
        [SerializeField]
        int m_SortingOrder;
        [SerializeField]
        AdditionalCanvasShaderChannels m_AdditionalShaderChannels;

        public bool overrideSorting
        {
            get { return m_OverrideSorting; }
            set { m_OverrideSorting = value; }
        }

        // EngineLoop may read it to order what lies under a tap.
        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public AdditionalCanvasShaderChannels additionalShaderChannels
        {
            get { return m_AdditionalShaderChannels; }
            set { m_AdditionalShaderChannels = value; }
        }
    }

    // Stand-in for UnityEngine's CanvasGroup: the game only holds one.
    public sealed class CanvasGroup : Behaviour
    {
    }
}
