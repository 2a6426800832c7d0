/*
 * Raises a node above other UI by giving it a Canvas with override sorting at order 201, and
 * lowers it again by destroying that Canvas.
 */
using UnityEngine;

namespace Utility
{
    public class UILayerFloat : MonoBehaviour
    {
        public Transform _RenderNode;
        public const int _FloatOrder = 201;
        
        private void OnValidate()
        {
            if (null == _RenderNode)
            {
                _RenderNode = this.transform;
            }
        }

        public void FloatToTop(bool floatTop)
        {
            if (null == _RenderNode)
                return;
            if (floatTop)
            {
                this.gameObject.SetActive(true);
                // If an inactive parent keeps the object inactive in the hierarchy, it returns
                // before any Canvas is added or changed.
                if(!this.gameObject.activeInHierarchy)
                    return;
                var canvas = _RenderNode.gameObject.GetComponent<Canvas>();
                if (null == canvas)
                {
                    canvas = _RenderNode.gameObject.AddComponent<Canvas>();
                }

                canvas.overrideSorting = true;
                canvas.sortingOrder = _FloatOrder;
            }
            else
            {   
                // GetComponentInChildren checks the node itself first, then its descendants, so it
                // can also remove a Canvas on a child when the node has none.
                var canvas = _RenderNode.gameObject.GetComponentInChildren<Canvas>();
                if (null != canvas)
                {
                    Destroy(canvas);
                }
            }
        }
    }
}
