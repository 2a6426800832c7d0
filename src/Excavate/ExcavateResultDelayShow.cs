/*
 * Shows the item-bonus result pop when the controller's bonus list differs from the one it last
 * showed. OnOpen compares the two, and on a change runs a coroutine that opens the pop and keeps
 * _IsAnimShown true until that pop closes.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using DG.Tweening;
namespace Excavate
{
    public class ExcavateResultDelayShow : MonoBehaviour
    {
        public bool _IsAnimShown { get; private set; }
        private List<string> _ObserveBonus = new List<string>();

        void Start()
        {
        }
        public void OnOpen()
        {
            if(NeedShow())
                CoroutineManager.Instance.AddCoroutine("PopResultAnim", PopResultAnim());
        }
        private bool NeedShow()
        {
            var list = Singleton<ExcavateGameCtrl>.Instance._ExcavateTreasuresBonusID;
            if (!Utility.IListHelp.IsContentEquals(_ObserveBonus, list))
            {
                // A copy is stored, so later changes to the controller's list compare as
                // different. Reopening with the same contents shows nothing.
                _ObserveBonus = list.ToList();
                return true;
            }
            return false;
        }
        IEnumerator ShowPop()
        {
            bool popClosed = false;
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_ExcavateResult_ItemsBonus>(PopWindowName.Pop_ExcavateResult_ItemsBonus)
                .onCloseDoOnce.AddListener(() =>
                {
                    popClosed = true;
                });
            // The close listener sets the local flag, so the coroutine resumes only after the pop
            // has closed.
            yield return new WaitUntil(() => { return popClosed; });
        }
        IEnumerator PopResultAnim()
        {
            _IsAnimShown = true;
            yield return ShowPop();
            _IsAnimShown = false;
            yield break;
            
        }
    }
}
