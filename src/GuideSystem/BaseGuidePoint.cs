/*
 * Guide steps are components that register in a static list while enabled, so GuideManager can
 * collect a group's steps with FindGroup, sorted by _order. Starting a step highlights its preset
 * RectTransforms: each is activated and given an override-sorting Canvas, and a GraphicRaycaster
 * when interactable, so it draws above the mask. Leaving the step removes those components and
 * restores each object's earlier active state. Subclasses call Next to advance the manager's loop.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GuideSystem
{ 
    
    public abstract class BaseGuidePoint : MonoBehaviour
    {
        public GuideGroupID _guideGroupID;
        public int _order;

        public bool _showSkip;
        public UnityEvent _OnStartGuide;
        public UnityEvent _OnLeaveForNextGuide;

        public static List<BaseGuidePoint> _EnableGuidePoints { get; private set; } = new List<BaseGuidePoint>();

        /// <summary>
        /// Only enabled points are searched, so a group whose objects are inactive returns an empty
        /// array.
        /// </summary>
        public static BaseGuidePoint[] FindGroup(GuideGroupID ID)
        {
            return _EnableGuidePoints
                .Where(x => x._guideGroupID == ID)
                .OrderBy(x => x._order)
                .ToArray();
        }

        public virtual void OnStartGuide()
        {
            SetHighLightAllOn();
            GuideManager.Instance.SetPassGuideButtonVisible(_showSkip);
            _OnStartGuide?.Invoke();
        }

        public virtual void OnLeaveForNextGuide()
        {
            SetHighLightAllOff();
            _OnLeaveForNextGuide?.Invoke();
        }

        protected void Next()
        {
            GuideManager.Instance.Next();
        }

        /// <summary>
        /// Decides whether highlighted targets get a GraphicRaycaster, letting them take clicks
        /// through their own canvas.
        /// </summary>
        public bool _hightLightInteractable = true;
        [SerializeField] protected List<RectTransform> hightLightWhenGuide = new List<RectTransform>();
        /// <summary>
        /// Records the components added to each target and its prior active state, so
        /// SetHighLightOff can undo exactly those changes.
        /// </summary>
        private Dictionary<RectTransform, GuideHightlight> _HightLightDic = new Dictionary<RectTransform, GuideHightlight>();
        public void AddHightLightToPreset(RectTransform target)
        {
            if (!hightLightWhenGuide.Contains(target))
            {
                hightLightWhenGuide.Add(target);
            } 

        }
        
        
        protected void SetHighLightAllOn()
        {
            foreach (var item in hightLightWhenGuide)
                SetHighLightOn(item);
        } 

        protected void SetHighLightOn(RectTransform target)
        {
            // The sort order is the mask's highlight layer plus the number of targets already
            // highlighted. For example, layer 10 with two active highlights gives 12, so later
            // targets draw above earlier ones.
            int removedOrder = _HightLightDic.Count;

            if (null == target)
            {
                Debug.LogError($"发现引导高亮节点为空值，请检查");
                return;
            }

            // An already highlighted target is skipped, so its saved active state is not
            // overwritten by the state forced on below.
            if (_HightLightDic.ContainsKey(target))
            {
                return;
            }
            
            _HightLightDic[target] = new GuideHightlight();
            // The active state is captured before forcing the object on, so leaving the step can
            // restore it.
            _HightLightDic[target]._IsActivePrev = target.gameObject.activeSelf;
            _HightLightDic[target]._GameObject = target.gameObject;
            target.gameObject.SetActive(true);
            
            if (_HightLightDic[target]._canvas == null)
            {
                var canvas = target.gameObject.AddComponent<Canvas>();
                _HightLightDic[target]._canvas = canvas;

                if (canvas == null)
                {
                    Debug.LogWarning("Add canvas for hight light guide failed ,please check");
                }
                else
                {
                    canvas.additionalShaderChannels = AdditionalCanvasShaderChannels.TexCoord1 | AdditionalCanvasShaderChannels.Normal | AdditionalCanvasShaderChannels.Tangent;
                    canvas.overrideSorting = true;
                    canvas.sortingOrder = GuideManager.Instance._mask._HightLightOrderLayer + removedOrder;

                    removedOrder++;
                }
            }

            if(_HightLightDic[target]._raycaster == null && _hightLightInteractable)
                _HightLightDic[target]._raycaster = target.gameObject.AddComponent<GraphicRaycaster>();
            
        }

        protected void SetHighLightOff(RectTransform target)
        {
            if (null == target)
            {
                return;
            }
            if (_HightLightDic.ContainsKey(target))
            {
                // Restores the original active state, then removes the added Canvas and
                // GraphicRaycaster and forgets the target.
                _HightLightDic[target]._GameObject.SetActive(_HightLightDic[target]._IsActivePrev);
                _HightLightDic[target].Destroy();
                _HightLightDic.Remove(target);
            }
        }

        private class GuideHightlight
        {
            public Canvas _canvas;
            public GraphicRaycaster _raycaster;
            public bool _IsActivePrev;
            public GameObject _GameObject;

            public void Destroy()
            {
                if (_raycaster)
                    GameObject.Destroy(_raycaster);

                if (_canvas)
                    GameObject.Destroy(_canvas);
            }
        }
        
        protected void SetHighLightAllOff()
        {
            if (_HightLightDic != null)
            {
                // Iterates over a copy because SetHighLightOff removes entries from the
                // dictionary.
                foreach (var HightLight in _HightLightDic.ToList())
                {
                    SetHighLightOff(HightLight.Value._GameObject.GetComponent<RectTransform>());
                }
                _HightLightDic.Clear();
            }
        }

        /// <summary>
        /// Registration follows enable state, which is what FindGroup searches.
        /// </summary>
        protected virtual void OnEnable()
        {
            _EnableGuidePoints.Add(this);
        }

        protected virtual void OnDisable()
        {
            _EnableGuidePoints.Remove(this);
        }
    }
}
