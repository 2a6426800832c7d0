/*
 * Shows the remaining dig plays and the recovery countdown, refreshing once on enable and then on
 * every per-second event until disabled.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Excavate
{
    public class ExcavateTimes : MonoBehaviour
    {
        public Text _GameTimes;
        public Text _RecoverSecond;
        public ExcavateState _State
        {
            get
            {
                return Singleton<LocalDataCtrl>.Instance._PlayState.ExcavateState;
            }
        }
        private void OnEnable()
        {
            UpdateInfo();
            EventCentre.AddListener(GameEventType.PerSecond_NoArgs, UpdateInfo);
        }
        private void OnDisable()
        {
            EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, UpdateInfo);
        }
        private void UpdateInfo()
        {
            // The state is updated first so the counts and seconds shown include the elapsed time.
            _State.UpdateInfo();
            _GameTimes.text = string.Format("挖题 {0}/{1}", _State.RemainPlayTimes.ToString(), _State.MaxValue);
            // The countdown shows only while the current value is below the maximum; when full,
            // the text is blank.
            if(_State.CurrentValue < _State.MaxValue)
            {
                _RecoverSecond.text = PassTimeUtility.SecondRecoverText(_State.remainSecond);
            }
            else
            {
                _RecoverSecond.text = "";
            }
        }
    }
}
