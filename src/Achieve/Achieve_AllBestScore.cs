/*
 * Completes an achievement when a final test ends with 36 as the last entry of its score
 * distribution. It listens for the final-test-complete event while observing and unsubscribes when
 * removed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Achieve;

namespace Achieve {
    public class Achieve_AllBestScore : BaseAchieve {
        protected override void ObserveProgress() {

            EventCentre.AddListener<PopFinalTestCompleteArgs>(GameEventType.PopFinalTestComplete, OnFinalTestComplete);
        }

        protected override void RemoveObserve() {

            EventCentre.RemoveListener<PopFinalTestCompleteArgs>(GameEventType.PopFinalTestComplete, OnFinalTestComplete);
        }

        private void OnFinalTestComplete(PopFinalTestCompleteArgs args) {
            var list = args._ScoreCreator.simulate._scoreDistribute;

            // Only the last element of the distribution is compared.
            if (list[list.Length - 1] == 36) {
                SetAchieveComplete();
            }
        }

        public override void UpdateProgress() {
            base.UpdateProgress();
        }
    }
}
