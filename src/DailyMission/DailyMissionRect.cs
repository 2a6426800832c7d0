/*
 * Renders daily mission entries inside a DynamicInfinityItem list. MissionRect pulls its bound
 * data, casts it to BaseDailyMissionInfo and hands it to the MissionRectRender on the same
 * GameObject, both on each render pass and on enable. The bonus classes show heart and star
 * rewards from a DailyMissionConfig, hiding any reward whose parsed amount is not positive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DailyMission
{
    public class MissionRect : DynamicInfinityItem
    {
        BaseDailyMissionInfo _CurRenderInfo;

        protected override void OnRenderer()
        {
            base.OnRenderer();
            RenderObject();
        }

        private void RenderObject()
        {
            var temp = GetData();
            if (temp==null)
            {
                return;
            }

            // Data of another type throws InvalidCastException here, so the list must hold only
            // BaseDailyMissionInfo data.
            _CurRenderInfo = (BaseDailyMissionInfo)temp;
            if (_CurRenderInfo==null)
            {
                return;
            }
            GetComponent<MissionRectRender>().Render((BaseDailyMissionInfo)temp);
        }

        /// <summary>
        /// 因为这个界面会渲染多次
        /// </summary>
        private void OnEnable()
        {
            RenderObject();
        }
    }

    [System.Serializable]
    public class MissionRectRender_Bonus
    {
        public MissionRectRender_Bonus_Single _HP;
        public MissionRectRender_Bonus_Single _Star;

        DailyMissionConfig _Confg;

        public void SetBonus(DailyMissionConfig confg)
        {
            _Confg = confg;
            // Example: BonusHP "20" and BonusStar "0" show the heart with "20" and hide the star
            // node, though the star's text is still set to "0".
            _HP.ToggleVisible(_Confg.BonusHP_Int > 0);
            _HP.Set(Emoji.EmojiID.HeartPoint, _Confg.BonusHP);

            _Star.ToggleVisible(_Confg.BonusStar_Int > 0);
            _Star.Set(Emoji.EmojiID.StarPoint, _Confg.BonusStar);
        }
    }

    [System.Serializable]
    public class MissionRectRender_Bonus_Single
    {
        public Transform _RenderNode;
        public Emoji.Icon _Icon;
        public Text _Text;

        public void ToggleVisible(bool isVisible)
        {
            _RenderNode.gameObject.SetActive(isVisible);
        }

        public void Set(Emoji.EmojiID ID, string text)
        {
            _Icon.Display(ID);
            _Text.text = text;
        }
    }
}
