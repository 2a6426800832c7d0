/*
 * Renders one row of the recall list for an excavated item config and switches between a
 * collection layout and a character-fragment layout. The row resolves the config, the saved
 * fragment data and the completion flag once per render. The two layout panels read these values
 * through their _Info reference, so RefreshRect has to run before their SwitchOn. Clicking a
 * complete collection starts its recall in the recall popup, and clicking a complete character
 * fragment tries to unlock a fixed character.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using Excavate;

namespace ItemSystem
{
    public class RecallItems_RenderItem : DynamicInfinityItem
    {
        public Excavate.ExcavateItemsConig _Config { get; private set; }
        public CollectableItemsData _State { get; private set; }
        public bool _IsFullCollection
        {
            get; private set;
        }

        public DisplayChildSwitchTool _DiffStyle;

        public CollectionItemsInfoRect_Normal _Normal;
        public CollectionItemsInfoRect_Character _Character;

        /// <summary>
        /// Each panel gets its back-reference and button listener once here, so redraws do not add
        /// listeners again.
        /// </summary>
        void Awake()
        {
            _Character.Init(this);
            _Normal.Init(this);
        }

        void AllSwitchOff()
        {
            _Normal.SwitchOff();
            _Character.SwitchOff();
        }

        protected override void OnRenderer()
        {
            base.OnRenderer();
            RefreshRect();
        }

        public void RefreshRect()
        {
            _Config = this.GetData<ExcavateItemsConig>();
            _State = Singleton<CollectableItemsCtrl>.Instance.FindData(_Config.ID);

            // Compares the raw counts, so a count above the need also counts as complete.
            _IsFullCollection = _State.FragmentNumber >= _Config.FragmentNeed;

            AllSwitchOff();
            // Set on every render because the row can show a different item each time.
            base.GetComponent<RedPoint.RedPointReceiverMeet>()._NeedMessage = _Config.ID;
            // Types other than Collection and CharacterFragment leave both panels off and the
            // style switch unchanged.
            switch (_Config._ItemType)
            {
                case ExcavateItemType.Collection:
                    _Normal.SwitchOn();
                    break;
                case ExcavateItemType.CharacterFragment:
                    _Character.SwitchOn();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Base for the two row layouts. Its properties forward to the owning row, so they only work
    /// after Init has set _Info.
    /// </summary>
    [Serializable]
    public abstract class CollectionItemsInfoRect_ContentBase
    {
        protected RecallItems_RenderItem _Info;

        public Transform _StyleNode;

        [Space]

        public Image _Icon;

        public Image _IconBg;

        public Text _Name;

        public Text _Introduce;

        public Text _ProgressText;

        public Image _ProgressFill;

        public UIButton _Button;
        public Text _Button_Text;

        public DisplayChildSwitchTool _Lock_Unlock_Diff;
        public Transform _Lock_Icon;


        public DisplayChildSwitchTool _DiffStyle
        {
            get
            {
                return _Info._DiffStyle;
            }
        }

        protected Excavate.ExcavateItemsConig _Config
        {
            get
            {
                return _Info._Config;
            }
        }

        protected bool _IsFullCollection
        {
            get
            {
                return _Info._IsFullCollection;
            }
        }

        protected CollectableItemsData _State
        {
            get
            {
                return _Info._State;
            }
        }

        protected Excavate.ExcavateItemType _ItemType
        {
            get
            {
                return _Config._ItemType;
            }
        }

        public void Init(RecallItems_RenderItem info)
        {
            _Info = info;
            OnInit();
        }

        protected abstract void OnInit();

        public abstract void SwitchOn();

        public abstract void SwitchOff();

        protected virtual void UpdateRender_Common()
        {
            _Name.text = _Config.ItemName;

            // Zero fragments show a placeholder text instead of the config's introduction; any
            // count above zero shows Introduce.
            if (_State.FragmentNumber == 0)
            {
                _Introduce.text = ExtendMethod.ToLanguage("UI_PopRecallItems_Introduce_NoneFragment");
            }
            else
            {
                _Introduce.text = _Config.Introduce;
            }

        }

        /// <summary>
        /// The style's enum value is used directly as the child index of _Lock_Unlock_Diff, so the
        /// enum order has to match the child order. The lock icon is shown for every style except
        /// Locked.
        /// </summary>
        protected virtual void SetButtonStyle(CollectionItemsInfoRect_Style style)
        {
            var val = (int)style;
            _Lock_Unlock_Diff.Display(val);

            _Lock_Icon.gameObject.SetActive(style != CollectionItemsInfoRect_Style.Locked);
        }
    }

    [Serializable]
    public class CollectionItemsInfoRect_Normal : CollectionItemsInfoRect_ContentBase
    {
        protected override void OnInit()
        {
            _Button.onClick.AddListener(OnClickButton);
        }

        public override void SwitchOn()
        {
            // The item-type value doubles as the child index of the row's style switch.
            _DiffStyle.Display((int)ExcavateItemType.Collection);
            UpdateRender_Normal();
            UpdateRender_Common();
        }

        public override void SwitchOff()
        {
        }

        void UpdateRender_Normal()
        {
            _Icon.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "ExcavateItems_" + _Config.ID);

            _IconBg.gameObject.SetActive(true);

            _Button_Text.text = "回忆";
        }

        /// <summary>
        /// While incomplete, shows the count over the need with a proportional fill: 2 of 5 gives
        /// "2/5" and a fill of 0.4. Once complete, it shows the full-collection text and a full
        /// bar.
        /// </summary>
        protected override void UpdateRender_Common()
        {
            base.UpdateRender_Common();
            if (!_IsFullCollection)
            {
                _ProgressText.text = string.Format("{0}/{1}", _State.FragmentNumber, _Config.FragmentNeed);
                _ProgressFill.fillAmount = (float)_State.FragmentNumber / (float)_Config.FragmentNeed;

                SetButtonStyle(CollectionItemsInfoRect_Style.Locked);
            }
            else
            {
                _ProgressText.text = ExtendMethod.ToLanguage("UI_CollectionItem_FullCollect");
                _ProgressFill.fillAmount = 1;
                SetButtonStyle(CollectionItemsInfoRect_Style.CanUnlock);
            }
        }

        /// <summary>
        /// The button stays clickable in both states; an incomplete item shows a message instead of
        /// recalling.
        /// </summary>
        void OnClickButton()
        {
            if (!_IsFullCollection)
            {
                UIRoot.Instance.ShowMessageCenter(ExtendMethod.ToLanguage("Msg_CollectionItem_Insufficient"));
            }
            else
            {
                // Looks up the recall popup with GetWindow rather than opening it, then starts the
                // recall of the config's RecallID.
                MonoSingleton<PopWindowManager>.Instance.GetWindow<Pop_RecallItems>(PopWindowName.Pop_RecallItems)._RecallView.StartRecall(_Config.RecallID);
            }
        }


    }

    [Serializable]
    public class CollectionItemsInfoRect_Character : CollectionItemsInfoRect_ContentBase
    {
        protected override void OnInit()
        {
            _Button.onClick.AddListener(OnClickButton);
        }

        public override void SwitchOn()
        {
            _DiffStyle.Display((int)ExcavateItemType.CharacterFragment);
            UpdateRender_Common();
        }

        public override void SwitchOff()
        {
        }

        /// <summary>
        /// Chooses among three states: incomplete (progress and locked art), complete with the
        /// character not yet unlocked (unlock style), and complete with the character unlocked
        /// (gained style). The character's unlock state is only queried when the fragments are
        /// complete.
        /// </summary>
        protected override void UpdateRender_Common()
        {
            base.UpdateRender_Common();

            bool IsUnlocked = false;
            const string CharacterBunbleID = "1017"; //⏫ 强制写死了特定角色的ID
            if (_IsFullCollection && Singleton<Character.CharacterCtrl>.Instance.FindOwnCharacterData(CharacterBunbleID).IsUnlock)
            {
                IsUnlocked = true;
            }

            if (!_IsFullCollection)
            {
                _ProgressText.text = string.Format("{0}/{1}", _State.FragmentNumber, _Config.FragmentNeed);
                _ProgressFill.fillAmount = (float)_State.FragmentNumber / (float)_Config.FragmentNeed;

                SetButtonStyle(CollectionItemsInfoRect_Style.Locked);

                var icon = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "ExcavateItems_" + _Config.ID + "_Character_Lock");
                _Icon.sprite = icon;

                _Button_Text.text = ExtendMethod.ToLanguage("UI_CollectionItem_Character_Locked_ButtonText");
            }
            else
            {

                if (IsUnlocked)
                {
                    SetButtonStyle(CollectionItemsInfoRect_Style.Unlocked);
                    _Button_Text.text = ExtendMethod.ToLanguage("UI_CollectionItem_Character_Gain_ButtonText");
                }
                else
                {
                    SetButtonStyle(CollectionItemsInfoRect_Style.CanUnlock);
                    _Button_Text.text = ExtendMethod.ToLanguage("UI_CollectionItem_Character_Unlock_ButtonText");
                }

                _ProgressText.text = ExtendMethod.ToLanguage("UI_CollectionItem_FullCollect");
                _ProgressFill.fillAmount = 1;

                var icon = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "ExcavateItems_" + _Config.ID + "_Character_Unlock");
                _Icon.sprite = icon;
            }



            // The background is hidden for character fragments, while the collection layout shows
            // it.
            _IconBg.gameObject.SetActive(false);
        }

        /// <summary>
        /// Checks run in order: fragments complete, then the character feature unlocked, then
        /// UnlockCharacter. A locked feature shows the required clear level, and a false result
        /// from UnlockCharacter shows a message instead of closing the popup.
        /// </summary>
        void OnClickButton()
        {
            if (!_IsFullCollection)
            {
                UIRoot.Instance.ShowMessageCenter(ExtendMethod.ToLanguage("Msg_CollectionItem_Insufficient"));
            }
            else
            {
                bool IsCharacterFuncUnlocked = Singleton<Character.CharacterCtrl>.Instance.IsFuncUnlocked();

                if (!IsCharacterFuncUnlocked)
                {
                    int lvLimit = Singleton<Character.CharacterCtrl>.Instance.UnlockFuntion_NeedClearLv();
                    UIRoot.Instance.ShowMessageCenter(string.Format(ExtendMethod.ToLanguage("Msg_CollectionItem_Character_FuncIsLoced_Format1"), lvLimit));
                    return;
                }

                bool IsUnlock = Singleton<Character.CharacterCtrl>.Instance.UnlockCharacter("1017", true);
                if (IsUnlock)
                {
                    OnSucUnlock();
                }
                else
                {
                    UIRoot.Instance.ShowMessageCenter(ExtendMethod.ToLanguage("Msg_CollectionItem_GainedCharacter"));
                }

            }
        }

        void OnSucUnlock()
        {
            MonoSingleton<PopWindowManager>.Instance.GetWindow<Pop_RecallItems>(PopWindowName.Pop_RecallItems).Close();
        }
    }

}
