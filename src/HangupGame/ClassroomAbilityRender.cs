/*
 * Presents one classroom ability: name, level, description, cost, icon, lock overlay and a hand
 * hint. Init must be given the owning ClassroomAbility before any other call, since every update
 * reads its ID, config and lock flag. Init loads the icon, caches grey and normal materials,
 * prepares a paused scale tween and fills the texts. Level, cost and bonus are read fresh from
 * ClassroomAbilityCtrl on each text refresh, which also runs on any character level-up while
 * enabled.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace HangupGame
{
    public class ClassroomAbilityRender : MonoBehaviour, IClassroomAbilityRender
    {
        public TextMeshProUGUI txtName;
        public TextMeshProUGUI txtLv;
        public TextMeshProUGUI txtDescribe;
        public TextMeshProUGUI txtLearnPoint;
        public Image _Icon;
        public Text _LockText;
        public Transform _LockShow;
        public Animator _Handtips;

        /// <summary>
        /// Images that turn grey. When left empty, every active Image on this object and its
        /// children is used.
        /// </summary>
        [SerializeField]
        private Image[] _GreyThisNode;

        private Material _GreyMat;
        private Material _NormalMat;
        private string _IconTextureName;
        private Tween _LevelUpTextTween;
        /// <summary>
        /// 0 means no material has been applied yet, 1 means normal and 2 means grey.
        /// </summary>
        private int _localGreyStyle;

        public ClassroomAbility HangUpGameItem { get; private set; }
        /// <summary>
        /// Reads the owner's flag, so it is only valid after Init.
        /// </summary>
        protected bool _IsLocked { get { return HangUpGameItem._IsLocked; } }

        public void Init(ClassroomAbility hangUpGameItem)
        {
            HangUpGameItem = hangUpGameItem;
            InitRender();
            InitTweens();
            UpdateLockState();
            UpdateItemText();
        }

        private void InitRender()
        {
            if (_GreyThisNode == null || _GreyThisNode.Length == 0)
            {
                _GreyThisNode = GetComponentsInChildren<Image>();
            }
            _GreyMat = Singleton<MaterialManager>.Instance.GetMaterial(MaterialType.ImageGrey);
            _NormalMat = Singleton<MaterialManager>.Instance.GetMaterial(MaterialType.UIDefault);
            _IconTextureName = $"TeacherItem_{HangUpGameItem._ItemID}";
            _Icon.sprite = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, _IconTextureName);
            _Icon.SetNativeSize();
            txtName.text = Singleton<LanguageManager>.Instance.GetText(HangUpGameItem._ItemConfig.MultLanguageNameID);
        }

        private void InitTweens()
        {
            // Scales the level text up by 0.5 relative over 0.3 seconds and back, using a two-loop
            // yoyo. Auto-kill is off and it starts paused, so PlayLevelUpEffect can restart the
            // same tween every time.
            _LevelUpTextTween = txtLv.transform.DOScale(Vector3.one * 0.5f, 0.3f).SetRelative(true).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();
        }



        private void OnEnable()
        {
            EventCentre.AddListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
        }

        private void OnDisable()
        {
            EventCentre.RemoveListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
        }

        private void OnCharacterLevelUp(OnCharacterLevelUpArgs args)
        {
            UpdateItemText();
        }

        public void SetIconGrey(bool isGrey)
        {
            int localStyle = isGrey ? 2 : 1;
            // The first call always applies materials. After that, the loop only runs when the
            // grey state flips, so repeated per-second calls with the same result return early.
            switch (_localGreyStyle)
            {
                case 0:
                    _localGreyStyle = localStyle;
                    break;
                case 1:
                case 2:
                    if(_localGreyStyle != localStyle)
                    {
                        _localGreyStyle = localStyle;
                    }
                    else
                    {
                        // style not change
                        return;
                    }
                    break;
            }
            for (int i = 0, imax = _GreyThisNode.Length; i < imax; i++)
            {
                _GreyThisNode[i].material = isGrey ? _GreyMat : _NormalMat;
            }
        }

        public virtual void UpdateLockState()
        {
            var unlockNeed = ClassroomAbilityCtrl.Instance.ItemUnlockNeed(HangUpGameItem._ItemID);
            // Writes the controller's remaining unlock count into the lock text.
            _LockText.text = $"还需{unlockNeed}人解锁";
            _LockShow.gameObject.SetActive(_IsLocked);
        }

        public Sprite GetIcon()
        {
            return MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, _IconTextureName);
        }

        public void PlayLevelUpEffect()
        {
            if (null != _LevelUpTextTween)
            {
                _LevelUpTextTween.Restart();
            }
        }

        public void UpdateItemText()
        {
            int itemID = HangUpGameItem._ItemID;

            string itemLv = ClassroomAbilityCtrl.Instance.GetItemState(itemID).lv;

            this.txtLv.text = string.Format("Lv.{0}", itemLv);

            string itemConsume = ClassroomAbilityCtrl.Instance.GetItemLvUpConsume(itemID);

            // Cost and bonus are shown in BigDecimal scientific form.
            this.txtLearnPoint.text = BigDecimal.ToScientific(itemConsume);

            string itemBonus = BigDecimal.ToScientific(ClassroomAbilityCtrl.Instance.GetItemBonusValue(itemID).lastValue);
            
            var describe = Singleton<LanguageManager>.Instance.GetText(HangUpGameItem._ItemConfig.MultLanguageDescribeID);
            // The localized description is a format string whose first placeholder receives the
            // bonus.
            this.txtDescribe.text = string.Format(describe, itemBonus);
        }

        public virtual void ClickLockedItem()
        {
            UIRoot.Instance.ShowMessageCenter($"关卡中寻找更多学生后解锁");
        }

        public void ShowHandtips(float time)
        {
            _Handtips.gameObject.SetActive(true);
            _Handtips.Play("Start", 0, 0f);
            // The timer name includes the item ID, so each item hides its own hint.
            MonoSingleton<TimerManager>.Instance.AddTimer("ItemHandleTips" + HangUpGameItem._ItemID, time, () => { _Handtips.gameObject.SetActive(false); });
        }

        /// <summary>
        /// Tests only this object's pivot position against the parent scroll viewport, passing no
        /// camera. It returns false when there is no ScrollRect or viewport.
        /// </summary>
        public bool IsInViewport()
        {
            var sr = GetComponentInParent<ScrollRect>();
            if (null != sr)
            {
                var vp = sr.viewport;
                if(null != vp)
                {
                    return RectTransformUtility.RectangleContainsScreenPoint(vp, GetComponent<RectTransform>().position);
                }
            }
            return false;
        }
    }
}
