/*
 * Displays one daily mission in a UI row: icon, clamped progress bar and text, name, bonus, and a
 * button whose style follows completion. While enabled, it subscribes to progress and completion
 * events and redraws. Clicking the button asks the bound mission to complete itself and then
 * redraws. Render(data) binds a mission; with none bound, Render only resets the row.
 */
using DG.Tweening;
using RedPoint;
using UnityEngine;
using UnityEngine.UI;

namespace DailyMission
{
    /// <summary>
    /// 任务面板渲染
    /// </summary>
    public class MissionRectRender : MonoBehaviour
    {
        public Image _Icon;
        public Image _Button_Disable;
        public UIButton _Button;
        public DisplayChildSwitchTool _Button_StyleSwitch;
        public Image _FillProgress;
        public Text _TextProgress;
        public Text _Name;
        public MissionRectRender_Bonus _BonusRender = new MissionRectRender_Bonus();
        BaseDailyMissionInfo _CurRenderInfo;

        private void OnEnable()
        {
            _Button.onClick.AddListener(OnClickButton);
            EventCentre.AddListener<OnMissionCompleteArgs>(GameEventType.OnMissionComplete, OnMissionComplete);
            EventCentre.AddListener<OnMissionProgressUpdateArgs>(GameEventType.OnMissionProgressUpdate, OnMissionProgressUpdate);
            // On a first enable, before any data is bound, this returns right after the reset.
            Render();
        }


        private void OnDisable()
        {
            _Button.onClick.RemoveListener(OnClickButton);
            EventCentre.RemoveListener<OnMissionCompleteArgs>(GameEventType.OnMissionComplete, OnMissionComplete);
            EventCentre.RemoveListener<OnMissionProgressUpdateArgs>(GameEventType.OnMissionProgressUpdate, OnMissionProgressUpdate);
        }

        public void Render()
        {
            OnResetRect();
            if (_CurRenderInfo == null)
            {
                return;
            }

            _Icon.sprite = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, $"Mission_{_CurRenderInfo._Config.ID}");

            //-----设置进度渲染-----
            int cur = _CurRenderInfo._MissionProgress.CurrentCount;
            int need = _CurRenderInfo._NeedValue;
            // Clamping keeps over-counted progress within the goal. Example: a count of 8 with a
            // need of 5 shows 5/5 and a full bar.
            cur = Mathf.Clamp(cur, 0, need);

            float _UIFillAmount;
            // A need of zero or less shows a full bar and avoids dividing by zero.
            if (need > 0)
            {
                _UIFillAmount = (float)cur / need;
            }
            else
            {
                _UIFillAmount = 1;
            }

            _FillProgress.fillAmount = _UIFillAmount;
            _TextProgress.text = $"{cur}/{need}";
            _Name.text = _CurRenderInfo._Config.Name;

            bool _CanChange = _CurRenderInfo.CheckMissionProgress();
            bool _Complete = _CurRenderInfo._MissionProgress.IsComplete;

            // The disabled overlay shows while the goal is unmet; style 0 marks incomplete and
            // style 1 complete.
            _Button_Disable.gameObject.SetActive(!_CanChange);
            if (!_Complete)
            {
                _Button_StyleSwitch.Display(0);
            }
            else
            {
                _Button_StyleSwitch.Display(1);
            }
            //-------------------------------

            _BonusRender.SetBonus(_CurRenderInfo._Config);


            RedPointReceiverSimple rps = GetComponent<RedPointReceiverSimple>();
            if (null != rps)
            {
                // An attached red point receiver, if present, is keyed by the mission's config ID.
                rps.SetMessage(_CurRenderInfo._Config.ID);
            }
        }
        public void Render(BaseDailyMissionInfo data)
        {
            _CurRenderInfo = data;
            Render();
        }

        void OnResetRect()
        {

        }

        void OnMissionComplete(OnMissionCompleteArgs args)
        {
            // Redraws on every completion, not only for this row's mission.
            Render();
        }

        void OnMissionProgressUpdate(OnMissionProgressUpdateArgs args)
        {
            // Progress events for other missions are ignored.
            if (!args._Info.Equals(_CurRenderInfo))
            {
                return;
            }

            Render();
        }

        void OnClickButton()
        {
            if (_CurRenderInfo == null || null == _Button)
            {
                return;
            }

            // SetComplete shows a message instead when progress is short or the mission is already
            // complete.
            _CurRenderInfo.SetComplete();
            Render();
        }
    }
}
