/*
 * Components keep a localized text in step with the current language. The base class looks up its
 * serialized ID through LanguageManager and refreshes on each language-change event, and
 * subclasses decide where the text goes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public abstract class LanguageText:MonoBehaviour
{
    [SerializeField]
    string _LanguageID;

    protected abstract void SyncText();

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public void Reset()
    {
    }

    protected virtual void Awake()
    {

    }

    protected virtual void Start()
    {

    }

    protected virtual void OnEnable()
    {
        // Refreshing on enable covers language changes made while the object was disabled and
        // unsubscribed.
        SyncText();
        EventCentre.AddListener(GameEventType.OnLanguageChanged_NoArgs, SyncText);
    }

    protected virtual void OnDisable()
    {
        EventCentre.RemoveListener(GameEventType.OnLanguageChanged_NoArgs, SyncText);
    }

    protected virtual void OnDestroy()
    {

    }

    protected virtual void Update()
    {

    }

    protected string GetLanguageText()
    {
        return Singleton<LanguageManager>.Instance.GetText(_LanguageID);
    }
}

[RequireComponent(typeof(Text))]
public class UGUIText_LanguegeText : LanguageText
{
    Text _text;

    protected override void Awake()
    {
        base.Awake();
        // Unity runs Awake before OnEnable, so the Text is cached before the first SyncText call.
        _text = GetComponent<Text>();
    }

    protected override void SyncText()
    {
        _text.text = GetLanguageText();
    }
}
