using UnityEngine;
using UnityEngine.UI;

namespace HangupGame
{
    /// <summary>
    /// A classroom seat. A seated student studies and piles up books (up to MaxBookNumber) unless
    /// asleep; the pointer or a classroom item collects the books as learn points, item 1001's
    /// bonus for each book.
    /// </summary>
    public class Student : GameBase
    {
        /// <summary>
        /// Seats are filled in this order from the player's student list.
        /// </summary>
        public int seatOrder;
        public Image _Skin;

        public ClassmateData _Data { get; private set; }
        public ClassmateStateController _FSM { get; private set; }
        public IStudentNodeRender _Render { get; private set; }
        public bool _IsVisible { get; private set; }

        private string _SkinID;
        private float _StudyTimer;

        protected override void OnAwake()
        {
            _Render = GetComponentInChildren<IStudentNodeRender>();
            _FSM = new ClassmateStateController(gameObject);
        }

        /// <summary>
        /// Null leaves the seat empty.
        /// </summary>
        public void SetData(ClassmateData data)
        {
            _Data = data;
        }

        public void ActiveStudent()
        {
            _IsVisible = null != _Data;
            _Render.ToggleStudentVisible(_IsVisible);
            if (_IsVisible && !_FSM.inited)
            {
                _FSM.Init();
            }
            UpdateBookUI();
        }

        private void Update()
        {
            if (!_IsVisible || IsPaused)
            {
                return;
            }
            _FSM.Update();
            Study();
        }

        /// <summary>
        /// One book every StudentCtrl.SecondPerBook seconds, twice as fast while the committee
        /// patrols, none while asleep or with a full desk.
        /// </summary>
        private void Study()
        {
            var state = _FSM.GetCurrentStateID();
            if (state == StateID.Classmate_Sleep)
            {
                return;
            }
            if (_Data.nowBookNumber >= LocalConfigsCtrl.Instance._GameConfig.MaxBookNumber)
            {
                _StudyTimer = 0;
                return;
            }
            _StudyTimer += (state == StateID.Classmate_Fast) ? Time.deltaTime * 2 : Time.deltaTime;
            if (_StudyTimer < StudentCtrl.SecondPerBook)
            {
                return;
            }
            _StudyTimer = 0;
            _Data.nowBookNumber += 1;
            UpdateBookUI();
        }

        public void SwitchStudentStyle(StudentStyle style)
        {
            _Render.SwitchStudentStyle(style);
        }

        /// <summary>
        /// The pointer wakes a sleeping student, otherwise it collects all the student's books.
        /// </summary>
        public void TriggerStudentByFinger()
        {
            if (!_IsVisible)
            {
                return;
            }
            if (_FSM.GetCurrentStateID() == StateID.Classmate_Sleep)
            {
                WakeUpStudent();
                return;
            }
            TryGetBook(_Data.nowBookNumber);
        }

        public void WakeUpStudent()
        {
            if (_FSM.SetTransition(Transition.Classmate_SleepInterupt))
            {
                _Render.PlayWakeUp();
            }
        }

        /// <summary>
        /// Takes up to count books and pays item 1001's bonus for each one taken.
        /// </summary>
        public bool TryGetBook(int count)
        {
            if (!_IsVisible)
            {
                return false;
            }
            int got = Mathf.Min(count, _Data.nowBookNumber);
            if (got <= 0)
            {
                return false;
            }
            _Data.nowBookNumber -= got;
            UpdateBookUI();
            var perBook = ClassroomAbilityCtrl.Instance.GetItemBonusValue(1001).lastValue;
            return PlayerDataCtrl.Instance.AppendLearnPoint(BigDecimal.Mul(perBook, got.ToString()), false);
        }

        public void UpdateBookUI()
        {
            _Render.SetBookNumber(null == _Data ? 0 : _Data.nowBookNumber);
        }

        /// <summary>
        /// Dresses the seat as the character; the sprite is "CharacterSkin_" plus the ID.
        /// </summary>
        public void ReplaceSkinByID(string characterID)
        {
            _SkinID = characterID;
            var sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "CharacterSkin_" + characterID);
            if (null != _Skin && null != sprite)
            {
                _Skin.sprite = sprite;
            }
        }

        public bool IsSkin(string characterID)
        {
            return _SkinID == characterID;
        }
    }
}
