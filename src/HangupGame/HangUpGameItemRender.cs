/*
 * Draws one entry: its name, level, cost, description and lock overlay, and greys its images when
 * the cost can't be afforded. HangUpGameItem calls Init after loading its config; Init stores the
 * owner, caches the materials and icon sprite, builds a reusable level-label tween and fills in
 * the text. After that the owner calls SetIconGrey, UpdateLockState, UpdateItemText,
 * PlayLevelUpEffect and ClickLockedItem. While enabled, the render also refreshes its text on
 * character level-ups.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace HangupGame
{
    public class HangUpGameItemRender : MonoBehaviour, IHangUpGameItemRender
    {
        public TextMeshProUGUI txtName;
        public TextMeshProUGUI txtLv;
        public TextMeshProUGUI txtDescribe;
        public TextMeshProUGUI txtLearnPoint;
        public Image _Icon;
        public Text _LockText;
        public Transform _LockShow;
        /// <summary>
        /// 渲染器下所有Icon图片
        /// </summary>
        [SerializeField]
        Image[] _GreyThisNode;
        private Material _GreyMat;
        private Material _NormalMat;
        private string _IconTextureName;
        /// <summary>
        /// Reads the owner's flag, so it is valid only after Init.
        /// </summary>
        protected bool _IsLocked => HangUpGameItem._IsLocked;

        private Tween _LevelUpTextTween;

        /// <summary>
        /// The last grey style applied: 0 before any call, 1 for normal, 2 for grey; it lets
        /// SetIconGrey skip material swaps that change nothing.
        /// </summary>
        private int _localGreyStyle;

        public HangUpGameItem HangUpGameItem { get; private set; }

        #region Init

        public void Init(HangUpGameItem hangUpGameItem)
        {
            HangUpGameItem = hangUpGameItem;
            InitRender();
            InitTweens();
            UpdateLockState();
            UpdateItemText();
        }

        private void InitRender()
        {
            // When nothing is assigned in the inspector, it falls back to every Image on this
            // object and its children, which includes _Icon.
            if (_GreyThisNode == null || _GreyThisNode.Length == 0)
            { 
                _GreyThisNode = this.GetComponentsInChildren<Image>();
            }
            _GreyMat = Singleton<MaterialManager>.Instance.GetMaterial(MaterialType.ImageGrey);
            _NormalMat = Singleton<MaterialManager>.Instance.GetMaterial(MaterialType.UIDefault);

            // Sprite name built from the item id, for example "TeacherItem_3"; GetIcon loads the
            // sprite again by this name.
            _IconTextureName = $"TeacherItem_{HangUpGameItem._ItemID}";
            _Icon.sprite = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, _IconTextureName);
            _Icon.SetNativeSize();

            txtName.text = Singleton<LanguageManager>.Instance.GetText(HangUpGameItem._ItemConfig.MultLanguageNameID);
        }

        private void InitTweens()
        {
            // Scales the label up by 0.5 relative to its current scale over 0.3 seconds and back
            // (two yoyo loops); it stays paused and is not auto-killed, so that PlayLevelUpEffect
            // can restart the same tween.
            _LevelUpTextTween = txtLv.transform.DOScale(Vector3.one * 0.5f, 0.3f).SetRelative().SetLoops(2, LoopType.Yoyo).Pause().SetAutoKill(false);
        }
        #endregion

        #region Event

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
        #endregion
        public void SetIconGrey(bool isGrey)
        {
            // 1 means normal and 2 means grey, matching _localGreyStyle.
            int greyStyle = isGrey ? 2 : 1;
            switch (_localGreyStyle)
            {
                // The first call always applies the materials.
                case 0:
                    _localGreyStyle = greyStyle;
                    break;
                default:
                    // Later calls return early when the style hasn't changed, so a repeated
                    // SetIconGrey(true) swaps the materials only once.
                    if (_localGreyStyle == greyStyle)
                        return;
                    _localGreyStyle = greyStyle;
                    break;
            }

            for (int i = 0, imax = _GreyThisNode.Length; i < imax; i++)
            {
                _GreyThisNode[i].material = isGrey ? _GreyMat : _NormalMat;
            }
        }

        public virtual void UpdateLockState()
        {
            int lockNeed = Singleton<GameItemCtrl>.Instance.ItemUnlockNeed(HangUpGameItem._ItemID);
            _LockText.text = $"还需{lockNeed}人解锁";
            // The overlay is visible only while the owner is locked.
            _LockShow.gameObject.SetActive(_IsLocked);
        }

        public Sprite GetIcon()
        {
            return MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, _IconTextureName);
        }

        public void PlayLevelUpEffect()
        {
            if(null != _LevelUpTextTween)
                _LevelUpTextTween.Restart();
        }

        public void UpdateItemText()
        {
            int itemID = HangUpGameItem._ItemID;
            string itemLv = Singleton<GameItemCtrl>.Instance.GetItemState(itemID).lv;
            txtLv.text = $"Lv.{itemLv}";

            //刷新文本
            string consume = Singleton<GameItemCtrl>.Instance.GetItemLvUpConsume(itemID);
            // The cost string is shown in scientific notation.
            txtLearnPoint.text = consume.ToScientific();

            string value = Singleton<GameItemCtrl>.Instance.GetItemBonusValue(itemID).lastValue.ToScientific();
            string desc = Singleton<LanguageManager>.Instance.GetText(HangUpGameItem._ItemConfig.MultLanguageDescribeID);
            // The localized description template takes the bonus value as its format argument.
            txtDescribe.text = string.Format(desc, value);
        }

        public virtual void ClickLockedItem()
        {
            UIRoot.Instance.ShowMessageCenter(string.Format("关卡中寻找更多学生后解锁"));
        }
    }
}
