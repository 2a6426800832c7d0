/*
 * Scene component for one teacher, identified by _ConfigID. It caches that teacher's state and
 * config on awake and refreshes on enable and on unlock and level-up events. It forwards its own
 * enable and disable to the three state views. UpdateInfo binds exactly one of them: the locked
 * view, the level-0 view or the active view. It also opens the prepare and info popups that those
 * views trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using Utility;
using DG.Tweening;

namespace Teacher.Professional
{
    public class TeacherSlot : GameBase
    {
        public string _ConfigID;
        public TeacherCharacterData _State { get; private set; }
        public TeacherCharacterConfig _Config { get; private set; }
        public int _ProfLv { get; private set; }
        public Text _Lv;
        public DisplayChildSwitchTool _DiffStyle;
        public TeacherSlotAnim _SlotAnim;
        public PreparePointBulbCreator _PrepareBulbCreator;

        public Image _LineBg;

        public TeacherSlot_Locked _R_Locked;
        public TeacherSlot_Lv0 _R_Lv0;
        public TeacherSlot_Active _R_Active;



        protected override void OnAwake()
        {
            // _State can be null; UpdateInfo sends a null state down the same branch as a locked
            // one.
            _State = Singleton<TeacherCharacterCtrl>.Instance.FindState(_ConfigID);
            _Config = Singleton<TeacherCharacterCtrl>.Instance.FindConfig(_ConfigID);
            _SlotAnim.Init(_ConfigID);
            _PrepareBulbCreator.Init(_ConfigID);
        }
        protected virtual void Start()
        {
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // UpdateInfo runs before the views' OnEnable so that they are already bound to this
            // slot; the active view looks up prepare bonuses through its slot on enable.
            UpdateInfo();
            _R_Locked.OnEnable();
            _R_Lv0.OnEnable();
            _R_Active.OnEnable();
            EventCentre.AddListener<OnTeacherUnlockedArgs>(GameEventType.OnTeacherUnlocked, OnTeacherUnlocked);
            EventCentre.AddListener<OnTeacherLevelUpArgs>(GameEventType.OnTeacherLevelUp, OnTeacherLevelUp);
            EventCentre.AddListener<OnUseDrinkArgs>(GameEventType.OnUseDrink, OnUseDrink);
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            _R_Locked.OnDisable();
            _R_Lv0.OnDisable();
            _R_Active.OnDisable();
            EventCentre.RemoveListener<OnTeacherUnlockedArgs>(GameEventType.OnTeacherUnlocked, OnTeacherUnlocked);
            EventCentre.RemoveListener<OnTeacherLevelUpArgs>(GameEventType.OnTeacherLevelUp, OnTeacherLevelUp);
            EventCentre.RemoveListener<OnUseDrinkArgs>(GameEventType.OnUseDrink, OnUseDrink);
        }

        private void OnTeacherUnlocked(OnTeacherUnlockedArgs args)
        {
            UpdateInfo();
        }
        private void OnTeacherLevelUp(OnTeacherLevelUpArgs args)
        {
            UpdateInfo();
            // The reskin effect plays only for this teacher's step up from level 0.
            if (args.TeacherID == _ConfigID && args.PrevLevel == 0)
            {
                _SlotAnim._Reskin.PlayEffect();
            }
        }
        private void OnUseDrink(OnUseDrinkArgs args)
        {
            if (args._TeacherID == _ConfigID)
            {
                _SlotAnim._Reskin.PlayDrink(args._ItemID);
            }
        }

        public void PopPrepare()
        {
            PopWindowManager.Instance.OpenWindow<Pop_PrepareLessons>(PopWindowName.Pop_PrepareLessons).SetData(_Config, _State);
        }

        private void UpdateInfo()
        {
            // The title level is refreshed before the view is picked, on every update, including
            // the locked case.
            UpdateProf();
            if (_State == null || _State.IsUnlock == false)
            {
                // Teacher "1001" never gets the locked view, even when it is locked or has no
                // state.
                if (_ConfigID != "1001")
                {
                    _LineBg.gameObject.SetActive(true);
                    _R_Locked.SetData(this);
                    return;
                }
            }
            _LineBg.gameObject.SetActive(false);
            // With teacher 1001 and a null _State the level-0 view is shown.
            if (_State == null || _State.Lv == 0)
            {
                _R_Lv0.SetData(this);
                return;
            }
            _R_Active.SetData(this);
        }
        public void ShowTeacher()
        {
            PopWindowManager.Instance.OpenWindow<Pop_TeacherInfo>(PopWindowName.Pop_TeacherInfo).SetID(_ConfigID);
        }
        private void UpdateProf()
        {
            var lvData = Singleton<TeacherCharacterCtrl>.Instance.GetTeacherLevelData(_ConfigID);
            if (lvData == null) { return; }

            // TpcGlobal may broadcast the title upgrade event; because it updates the cached
            // level, later calls from other slots see no change and do not broadcast again.
            _ProfLv = Singleton<TeacherProfessionalCtrl>.Instance.TpcGlobal().PLv.ToInt();
            _SlotAnim.UpdateProf(_ProfLv);
        }
    }
}
