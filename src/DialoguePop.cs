/*
 * Shows a speech bubble for a set lifetime and tracks every shown bubble in a static list. Play
 * refuses when bubbles are globally hidden, when this bubble is already showing, when it is in
 * _BanSpeak, or when another shown bubble has the same text unless that is allowed. DialogueShow
 * sets the text, starts a timer keyed by this object's hash code and registers the bubble. _Shop,
 * reached through the timer or through Stop, hides and unregisters the bubble and fires
 * onDiaPopHide.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 对话
/// </summary>
public class DialoguePop : GameBase
{
	public static int CurrentShownPopCount { get { return _ShownDialogues.Count; } }
	public static bool Visible = true;
	static List<DialoguePop> _ShownDialogues = new List<DialoguePop>();
	static public DialoguePop _LastShownPop { get; private set; }
	/// <summary>
	/// 禁止说话的气泡对象：如遇被禁言的气泡，将被停止
	/// </summary>
	public static LinkedList<DialoguePop> _BanSpeak = new LinkedList<DialoguePop>();
	public Transform _Render;
	public Text _Text;
	public UnityEvent onDiaPopHide;
	public ParticleSystem _HideEffect;
	string _TextForShow;

	public bool IsShown { get; private set; }

	public float _ShownTimeLeft { get { return MonoSingleton<TimerManager>.Instance.GetTimerLeft(TimerKey); } }
	string TimerKey { get { return "DiaPop" + GetHashCode().ToString(); } }

	public void Play(string text, float lifeTime)
	{
		Play(text, lifeTime, false);
	}

	public void Play(string text, float lifeTime, bool allowSameText)
	{
		if (DialoguePop.Visible == false)
		{
			return;
		}
		if (IsShown)
		{
			return;
		}
		if (DialoguePop._BanSpeak.Contains(this))
		{
			return;
		}
		if (allowSameText == false)
		{
			bool shown = false;
			foreach (var dialogue in DialoguePop._ShownDialogues)
			{
				// The first shown bubble with equal text ends Play.
				shown |= dialogue._TextForShow.Equals(text);
				if (shown)
				{
					return;
				}
			}
		}
		IsShown = true;
		_TextForShow = text;
		DialogueShow(lifeTime);
	}

	private void DialogueShow(float lifeTime)
	{

		_Text.text = _TextForShow;
		_Render.gameObject.SetActive(true);
		MonoSingleton<TimerManager>.Instance.AddTimer(TimerKey, lifeTime, () =>
		{
			_Shop();
		});
		// Rebuilding the layout at once sizes the bubble to the new text in the same frame. This
		// needs a HorizontalOrVerticalLayoutGroup under _Render.
		LayoutRebuilder.ForceRebuildLayoutImmediate(_Render.GetComponentInChildren<HorizontalOrVerticalLayoutGroup>().GetComponent<RectTransform>());
		_ShownDialogues.Add(this);
		_LastShownPop = this;
	}

	public void Stop()
	{
		if (IsShown == false)
		{
			return;
		}
		// Breaking the timer keeps it from calling _Shop later. _Shop's IsShown check also ignores
		// any repeat call.
		MonoSingleton<TimerManager>.Instance.BreakTimer(TimerKey);
		_HideEffect?.Play();
		_Shop();
	}

	private void _Shop()
	{
		if (IsShown == false)
		{
			return;
		}
		_Render.gameObject.SetActive(false);
		IsShown = false;
		onDiaPopHide?.Invoke();
		_ShownDialogues.Remove(this);
		if (_LastShownPop == this)
		{
			_LastShownPop = null;
		}
	}

	protected override void OnAwake()
	{

	}
}
