/*
 * Keeps a Text showing the localized string for _LanguageID, applying it when enabled and again on
 * every language-change event while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;
using Object = UnityEngine.Object;

namespace Language
{
    public class LanguageTextComponent : MonoBehaviour
    {
        public string _LanguageID;

        public Text _Text;

        private string _ShownLanguage;

        [Conditional("UNITY_EDITOR")]
        private void OnValidate()
        {
            if (!Application.IsPlaying(gameObject))
                if (null == _Text)
                    _Text = gameObject.GetComponent<Text>();
        }

        public virtual void OnEnable()
        {
            // Applying before subscribing means the text is correct even if no language event
            // fires while the object is enabled.
            UpdateLanguage();
            EventCentre.AddListener(GameEventType.OnLanguageChanged_NoArgs, UpdateLanguage);
        }

        public virtual void OnDisable()
        {
            EventCentre.RemoveListener(GameEventType.OnLanguageChanged_NoArgs, UpdateLanguage);
        }

        private Text GetTextComponent()
        {
            // Falls back to a lookup on this object when the serialized reference is empty.
            if (null == _Text)
                _Text = this.GetComponent<Text>();
            return _Text;
        }

        public void UpdateLanguage()
        {
            // An empty ID logs a warning with the object name and leaves the Text unchanged.
            if (string.IsNullOrEmpty(_LanguageID))
            {
                UnityEngine.Debug.LogWarning("丢失多语言ID " + gameObject.name);
                return;
            }
            
            _ShownLanguage = LanguageManager.Instance.GetText(_LanguageID);
            GetTextComponent().text = _ShownLanguage;
        }
    }
}
