/*
 * Shows a character's icon, name and two introduction texts in a panel that hides itself when its
 * mask or close button is clicked. The click handlers are added in OnEnable and removed in
 * OnDisable, so they are attached only while the panel is active.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Sign
{
    public class SignCharacterTag : MonoBehaviour,ITagView
    {
        public UIButton _CloseButton;
        public Button _Mask;
        public Image _HeadIcon;
        public Text _Name;
        public Text _Introduce_1;
        public Text _Introduce_2;
        private void OnEnable()
        {
            _Mask?.onClick.AddListener(Close);
            _CloseButton?.onClick.AddListener(Close);
        }
        private void OnDisable()
        {
            _Mask?.onClick.RemoveListener(Close);
            _CloseButton?.onClick.RemoveListener(Close);
        }

        public void Close()
        {
            gameObject.SetActive(false);

        }

        public void Open()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Both lookups happen before any check. A missing config logs an error and a missing
        /// sprite returns silently; either way the panel keeps its previous contents.
        /// </summary>
        public void SetStyle(string characterID)
        {
            Character.CharacterConfig characterConfig = Singleton<Character.CharacterCtrl>.Instance.FindConfig(characterID);
            Sprite sprite = Singleton<Character.CharacterCtrl>.Instance.LoadCharIconSprite(characterID);
            if (null==characterConfig)
            {
                UnityEngine.Debug.LogError("Can not find char config " + characterID);
                return;
            }
            if (null == sprite)
            {
                return;
            }
            _HeadIcon.sprite = sprite;
            _HeadIcon.SetNativeSize();
            // Only the name is localized; the introduction texts are shown as stored in the
            // config.
            _Name.text = characterConfig.NameID.ToLanguage();
            _Introduce_1.text = characterConfig.Introduce_1 ;
            _Introduce_2.text = characterConfig.Introduce_2 ;
        }
    }
}
