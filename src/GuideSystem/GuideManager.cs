/*
 * Queues guide requests and plays one guide group at a time. StartGuide checks whether a group may
 * run and enqueues a request. Update dequeues a request only when no guide is active, and
 * _StartGuide gathers the group's points and starts a coroutine that walks them in order. Each
 * point is shown under the mask until Next or PassGuide sets _nextGuideFlag, then it is hidden,
 * and the loop waits for the mask fade. Progress is saved in game settings as JSON holding the
 * last completed order. Init must run first, since it creates the queue and finds the mask.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GuideSystem
{
    /// <summary>
    /// 引导请求类，包含引导流程id和各种信息
    /// </summary>
    public class GuideRequest
    {
        public GuideGroupID _GuideID;
        public System.Action _OnExitGuide;
        /// <summary>
        /// Points whose _order is below this value are skipped; int.MinValue runs the whole group.
        /// </summary>
        public int _MinOrder = int.MinValue;

        public GuideRequest(GuideGroupID guideID)
        {
            _GuideID = guideID;
        }
    }

    public class GuideManager : MonoSingleton<GuideManager>
    {
        #region Public Properties
        public BaseGuideMask _mask { get; private set; }
        public GuideGroupID currentGuideID
        {
            get; private set;
        }

        BaseGuidePoint currentGuide { get; set; }

        public bool IsGuiding
        {
            get
            {
                return currentGuideID != GuideGroupID.Null;
            }
        }
        #endregion

        Queue<GuideRequest> _GuideLoop;

        private bool _nextGuideFlag = false;
        private bool _FinishFlag = false;
        private bool _SetCompleteFlag = false;

        #region Pulbic Fucntions
        public void Init()
        {
            _mask = FindObjectOfType<BaseGuideMask>();
            currentGuideID = GuideGroupID.Null;
            _GuideLoop = new Queue<GuideRequest>();
        }

        /// <summary>
        /// True when anything is stored for the group, either partial JSON or "Complete".
        /// </summary>
        public bool HasGuide(GuideGroupID guideID)
        {
            if (string.IsNullOrEmpty(LocalDataCtrl.Instance._GameSettings.Get(guideID.ToString())))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A group with no saved record may run, and "Complete" blocks it, as does a group with no
        /// enabled points. Otherwise it runs only if the saved order is below the group's lowest
        /// order. For example, saved 3 with lowest order 5 allows it, while saved 5 does not.
        /// </summary>
        public bool CheckCanGuide(GuideGroupID guideID)
        {
            var json = LocalDataCtrl.Instance._GameSettings.Get(guideID.ToString());

            // Guide not exist
            if (string.IsNullOrEmpty(json))
            {
                return true;
            }


            if (json == "Complete")
            {
                return false;
            }

            var points = BaseGuidePoint.FindGroup(guideID);
            if (points == null || points.Length == 0)
            {
                return false;
            }

            var lastOrder = points[0]._order;

            return JsonUtility.FromJson<GuideCompleteData>(json).LastCompleteOrder < lastOrder;
        }

        public bool StartGuide(GuideGroupID guideID)
        {
            var request = new GuideRequest(guideID);
            return StartGuide(request);
        }

        /// <summary>
        /// Starts at this point's order, skipping earlier points of the same group.
        /// </summary>
        public bool StartGuide(BaseGuidePoint guidePoint)
        {
            var request = new GuideRequest(guidePoint._guideGroupID);
            request._OnExitGuide = null;
            request._MinOrder = guidePoint._order;
            return StartGuide(request);
        }

        /// <summary>
        /// The check runs here and again when the request is dequeued, because stored progress may
        /// change while the request waits.
        /// </summary>
        public bool StartGuide(GuideRequest request)
        {
            if (!CheckCanGuide(request._GuideID))
            {
                return false;
            }

            _GuideLoop.Enqueue(request);
            return true;
        }
        #endregion

        #region Runtime
        /// <summary>
        /// If the group is rejected now, currentGuideID stays Null and Update can dequeue another
        /// request on a later frame.
        /// </summary>
        private void _StartGuide(GuideGroupID guideID)
        {
            if (!CheckCanGuide(guideID))
            {
                return;
            }
            currentGuideID = guideID;
            targets = BaseGuidePoint.FindGroup(guideID);

            StartCoroutine(GuideLoop());
        }


        /// <summary>
        /// OnFinishGuide runs whether or not any point was shown, so the exit callback and
        /// completion event still fire.
        /// </summary>
        IEnumerator GuideLoop()
        {
            if (targets.Length != 0)
            {
                yield return IExcuteGuidePoints();
            }

            OnFinishGuide();
        }

        IEnumerator IExcuteGuidePoints()
        {
            if (targets == null || targets.Length == 0)
            {
                yield return 0;
            }

            // Reset state
            _nextGuideFlag = false;
            _FinishFlag = false;
            // Defaults to true so a normal run saves progress; PassGuide(false) clears it and
            // skips the save.
            _SetCompleteFlag = true;

            // Show mask
            _mask.ToggleEnable(true);
            foreach (var i in targets)
            {
                // GuideStart is broadcast for every point, including points below currentMinOrder
                // that are then skipped.
                EventCentre.Broadcast(GameEventType.GuideStart, new GuideStartArgs(currentGuideID, i._order));
                if (i._order >= currentMinOrder)
                {
                    currentGuide = i;

                    // Set mask
                    _mask.SetTarget(i);

                    // Reparenting under the mask as the last sibling draws the point above the
                    // mask.
                    i.transform.SetParent(_mask.transform);
                    i.transform.SetAsLastSibling();

                    i.OnStartGuide();

                    // Wait untill next guide
                    yield return new WaitUntil(() => _nextGuideFlag);

                    i.OnLeaveForNextGuide();

                    // Deactivating the point also triggers its OnDisable, which drops it from the
                    // enabled list; the captured targets array is unaffected.
                    i.gameObject.SetActive(false);

                    _nextGuideFlag = false;

                    // Wait untill animation finished
                    yield return new WaitUntil(() => !_mask.isFading);

                    EventCentre.Broadcast(GameEventType.GuideCompleteStep, new GuideCompleteStepArgs(currentGuideID, i._order));

                    // After a PassGuide, the loop stops once the current point has finished its
                    // exit steps.
                    if (_FinishFlag)
                        break;
                }
            }

            // finish guide
            if (_SetCompleteFlag)
            {
                var guideComplete = new GuideCompleteData();
                guideComplete.GuideID = currentGuideID.ToString();
                // The group's highest order is saved even after an early skip, so CheckCanGuide
                // rejects the group afterwards.
                guideComplete.LastCompleteOrder = targets[targets.Length - 1]._order;
                LocalDataCtrl.Instance._GameSettings.Set(currentGuideID.ToString(), JsonUtility.ToJson(guideComplete));

                LocalDataCtrl.Instance.SaveSettings();
            }


        }

        void OnFinishGuide()
        {
            // The callback is cleared after one call.
            if (onExitGuide != null)
            {
                onExitGuide();
                onExitGuide = null;
            }

            EventCentre.Broadcast(GameEventType.GuideCompleteAll, new GuideCompleteAllArgs(currentGuideID));

            // Resetting to Null lets Update start the next queued request.
            currentGuideID = GuideGroupID.Null;
            _mask.ToggleEnable(false);
        }
        #endregion


        #region Turn Next
        BaseGuidePoint[] targets;
        public System.Action onExitGuide;
        int currentMinOrder;
        public void Next()
        {
            _nextGuideFlag = true;
        }

        public void PassGuide()
        {
            PassGuide(true);
        }

        /// <summary>
        /// Setting both flags wakes the waiting loop and makes it stop after the current point.
        /// setComplete decides whether progress is saved.
        /// </summary>
        public void PassGuide(bool setComplete)
        {
            _FinishFlag = true;
            _nextGuideFlag = true;

            _SetCompleteFlag = setComplete;
            Debug.Log(string.Format("跳过引导 , complete = {0}", setComplete));
        }
        #endregion
        public void SetPassGuideButtonVisible(bool visible)
        {
            if (_mask.passGuide != null)
            {
                _mask.passGuide.gameObject.SetActive(visible);
            }
            else
            {
                Debug.LogError("Not find pass guide btn");
            }
        }

        /// <summary>
        /// While a guide is active, requests wait in the queue, and at most one is dequeued per
        /// frame.
        /// </summary>
        private void Update()
        {
            if (currentGuideID == GuideGroupID.Null)
            {
                if (_GuideLoop?.Count > 0)
                {
                    var request = _GuideLoop.Dequeue();
                    if (request != null)
                    {
                        onExitGuide = request._OnExitGuide;
                        currentMinOrder = request._MinOrder;
                        _StartGuide(request._GuideID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Saved per group through JsonUtility; CheckCanGuide compares LastCompleteOrder with the
    /// group's lowest order.
    /// </summary>
    [Serializable]
    public class GuideCompleteData
    {
        public string GuideID;
        public int LastCompleteOrder;
    }
}
