/*
 * Manages the steps of an in-game guide. Each enabled instance adds itself to a static list, so
 * Find can gather one guide group's steps ordered by _order. OnStartGuide raises the listed
 * RectTransforms above the guide mask and sets the skip button's visibility from _showSkip. It
 * raises a target by adding an override-sorting Canvas at the mask's highlight order and, when
 * interactable, a GraphicRaycaster. OnLeaveForNextGuide destroys only those added components, and
 * subclasses call Next to move the GuideManager on.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using HangupGame;

namespace GuideSystem
{
    public abstract class IGuidePoint : MonoBehaviour
    {
        /// <summary>
        /// Holds the components added to one target, so that releasing the highlight removes them
        /// and leaves the target's own components alone.
        /// </summary>
        private class GuideHightlight
        {
            public Canvas _canvas;
            public GraphicRaycaster _raycaster;

            /// <summary>
            /// 釋放車更改過的item
            /// </summary>
            public void Destroy()
            {
                if (_raycaster)
                {
                    Object.Destroy(_raycaster);
                }
                if (_canvas)
                {
                    Object.Destroy(_canvas);
                }
            }
        }


        /// <summary>
        /// 可用的guidePoint列表
        /// </summary>
        public static List<IGuidePoint> _EnableGuidePoints { get; private set; } = new List<IGuidePoint>();

        /// <summary>
        /// The guide group this step belongs to; Find matches steps on it.
        /// </summary>
        public GuideID _guideGroupID;
        /// <summary>
        /// 順序
        /// </summary>
        public int _order;

        /// <summary>
        /// 是否顯示跳過
        /// </summary>
        public bool _showSkip;

        /// <summary>
        /// 是否可互動
        /// </summary>
        public bool _hightLightInteractable = true;

        /// <summary>
        /// Targets raised while this step is active. AddHightLight appends to it and skips
        /// duplicates, and a new entry takes effect on the next HightLight(true).
        /// </summary>
        [SerializeField]
        private List<RectTransform> hightLightWhenGuide = new List<RectTransform>();
        /// <summary>
        /// Stays null until the first HightLight(true); after that it maps each raised target to
        /// its added components.
        /// </summary>
        private Dictionary<RectTransform, GuideHightlight> _HightLightDic;

        /// <summary>
        /// 取得屬於特定groupID之所有guidePoint
        /// </summary>
        public static IGuidePoint[] Find(GuideID ID)
        {
            // Only enabled points take part, because of OnEnable and OnDisable. OrderBy is stable,
            // so for orders 2, 0, 2 the result is 0, then the two 2s in the order they registered.
            return _EnableGuidePoints
                .Where(x => x._guideGroupID == ID)
                .OrderBy(x => x._order)
                .ToArray();
        }

        public virtual void OnStartGuide()
        {
            HightLight(true);
            MonoSingleton<GuideManager>.Instance.SetPassGuideButtonVisible(_showSkip);
        }

        public virtual void OnLeaveForNextGuide()
        {
            HightLight(false);
        }

        /// <summary>
        /// 離開進入下一步驟
        /// </summary>
        protected void Next()
        {
            MonoSingleton<GuideManager>.Instance.Next();
        }

        /// <summary>
        /// 新增highlight
        /// </summary>
        public void AddHightLight(RectTransform target)
        {
            if (!hightLightWhenGuide.Contains(target))
            {
                hightLightWhenGuide.Add(target);
            }
        }

        /// <summary>
        /// 將物件提亮至最上層或release
        /// </summary>
        protected void HightLight(bool hightLight)
        {
            if (hightLightWhenGuide == null)
            {
                return;
            }
            if (hightLight)
            {
                // Each highlight builds a fresh map, and the ContainsKey check gives a target
                // listed twice a single entry.
                _HightLightDic = new Dictionary<RectTransform, GuideHightlight>();
                foreach (var target in hightLightWhenGuide)
                {
                    if (!_HightLightDic.ContainsKey(target))
                    {
                        _HightLightDic[target] = new GuideHightlight();
                        if (!_HightLightDic[target]._canvas)
                        {
                            _HightLightDic[target]._canvas = target.gameObject.AddComponent<Canvas>();
                            if (_HightLightDic[target]._canvas == null)
                            {
                                Debug.LogWarning("Add canvas for hight light guide failed ,please check");
                            }
                            else
                            {
                                _HightLightDic[target]._canvas.overrideSorting = true;
                                // overrideSorting lets the target sort by the mask's highlight
                                // order rather than its parent canvas, which lifts it above the
                                // mask.
                                _HightLightDic[target]._canvas.sortingOrder = MonoSingleton<GuideManager>.Instance._mask._HightLightOrderLayer;
                            }
                        }
                        // A nested Canvas needs its own raycaster for its graphics to take clicks;
                        // with _hightLightInteractable false, none is added.
                        if (!_HightLightDic[target]._raycaster && _hightLightInteractable)
                        {
                            _HightLightDic[target]._raycaster = target.gameObject.AddComponent<GraphicRaycaster>();
                        }
                    }
                }
            }
            else
            {
                // A release before any highlight does nothing, and Clear turns a repeated release
                // into a no-op.
                if (_HightLightDic != null)
                {
                    foreach (var target in _HightLightDic)
                    {
                        target.Value.Destroy();
                    }
                    _HightLightDic.Clear();
                }
            }
        }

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
