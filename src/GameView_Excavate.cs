/*
 * Drives the view of a digging game whose state lives in ExcavateGameCtrl; the properties here
 * read and write its handle count and game state. Open hides the add-times button and starts a
 * coroutine that clears collected treasure IDs, restarts the slots and bonus panel and refills
 * handles to the maximum before setting the state to Start. Each HandleExcavateBlock event spends
 * one handle; running out of handles, or collecting as many treasure IDs as there are treasures,
 * calls FinishGame. The finish coroutine waits for flying bonuses, grants the collected IDs, waits
 * for the result pop to close, then closes this view and opens the teacher office window.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System;
using Excavate;

public class GameView_Excavate : GameViewBase
{
	public Image _CountDownRing;
	public Text _CountDownText;
	public Excavate_Slots _ExcavateGameView;
	public ExcavateBonusPannel _Pannel;
	public UIButton _AddTimes;
	public Text _HandleTimesText;
    public Text _HandleTimesTopicText;
    public Image _HandleTimesFill;

    Tween _HandleEffects;

	public int _MaxHandleTimes{
		get{ return ExcavateGameCtrl.Instance.ExcavateHandleTimes();}
	}

	public int _HandleTimes{
		get{ return ExcavateGameCtrl.Instance._HandleTimes;}
		set{ ExcavateGameCtrl.Instance._HandleTimes = value;}		
	}

	public GameState _State{
		get{ return ExcavateGameCtrl.Instance._GameState;}
		set{ ExcavateGameCtrl.Instance._GameState = value;}
	}
	
	public override void Init (GameViewName Name)
	{
		base.Init (Name);
		EventCentre.AddListener<HandleExcavateBlockArgs> (GameEventType.HandleExcavateBlock,HandleExcavateBlock);
		EventCentre.AddListener<UpdateHandleTimesArgs> (GameEventType.UpdateHandleTimes,UpdateHandleTimes);
		_AddTimes.onClick.AddListener (PopAddTimes);
	}

	public void StartGame(){
		string name = typeof (GameView_Excavate).Name + "_StartGame";
		CoroutineManager.Instance.AddCoroutine (name, IStartGame ());

	}
	IEnumerator IStartGame(){
		// While the state is Null, the all-items check in Update and the add-times pop both stay
		// inactive, since they act only in Start.
		_State = GameState.Null;
		ExcavateGameCtrl.Instance._ExcavateTreasuresBonusID.Clear ();
        _ExcavateGameView.ReStart();
		_HandleTimes = _MaxHandleTimes;
		_Pannel.ResetSlots ();
		UpdateHandleTimesInfo ();
		_State = GameState.Start;
		_AddTimes.gameObject.SetActive (true);

		yield return null;
	}

	public void FinishGame(){
		// The GameOver guard lets FinishGame start the finish coroutine only once per game, even
		// if handles run out and all items are found in the same frame.
		if (_State == GameState.GameOver) {
			return;
		}
		_State = GameState.GameOver;
		string name = typeof (GameView_Excavate).Name + "_FinishGame";
		CoroutineManager.Instance.AddCoroutine (name, IFinishGame ());
	}

	IEnumerator ShowResultBonusWhereCanDouble()
	{
		var pop = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_ExcavateResult_Point> (PopWindowName.Pop_ExcavateResult_Point);
		// A game with no points to pay refuses the pop, which then never closes.
		bool popClosed = !pop.CanOpen ();
		pop.onCloseDoOnce.AddListener(()=>{popClosed = true;});

		yield return new WaitUntil (() => popClosed);
	}

	IEnumerator IFinishGame(){
		UIRoot.Instance.ShowMessageCenter ("游戏结束");
		yield return new WaitForSeconds (0.5f);
		// Holds until the bonus panel reports nothing in flight, then hands the collected treasure
		// IDs to the controller as fragment bonuses.
		yield return new WaitWhile (()=>ExcavateBonusPannel._SomeThingFlying);
		ExcavateGameCtrl.Instance.AddListFragBonus(ExcavateGameCtrl.Instance._ExcavateTreasuresBonusID);
		yield return ShowResultBonusWhereCanDouble ();
		Close ();
		WindowManager.Instance.OpenWindow<Window_TeacherOffice>(WindowName.Window_TeacherOffice);
	}

	public override void Open (){
		base.Open ();
		// Hidden while the new game is being set up; the start coroutine shows it again once the
		// state is Start.
		_AddTimes.gameObject.SetActive (false);
		StartGame ();
	}

	void Update ()
	{
        if (IsPaused) return ;
        if (_State == GameState.Start)
        {
            FinishGameIfGetAllItems ();
        }
    }

    void PopAddTimes()
    {
		if (ExcavateGameCtrl.Instance._GameState == GameState.Start)
        	MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_ExcavateAddTriggerTimes>(PopWindowName.Pop_ExcavateAddTriggerTimes);
    }

    void HandleExcavateBlock(HandleExcavateBlockArgs args){
		_HandleTimes --;
		ShowHandleEffects ();
		UpdateHandleTimesInfo ();
		// Testing <= 0 rather than == 0 also ends the game if the count was already at zero when
		// another block was handled.
		if (_HandleTimes <= 0) {
			FinishGame ();
		}
	}

    void ShowHandleEffects()
    {
        if (_HandleEffects == null)
        {
            // Built once: the scale grows by 0.5 relative to its current value over 0.25 s and
            // yoyos back; auto-kill is off so the same tween can be replayed.
            _HandleEffects = _HandleTimesTopicText.transform.DOScale((Vector2.one * 0.5f), 0.25f).SetRelative().SetLoops(2, LoopType.Yoyo);
            _HandleEffects.SetAutoKill(false);
            _HandleEffects.Pause();
        }

        // Replays the tween from its beginning on every handle, even if the previous playback has
        // not finished.
        _HandleEffects.Restart(true, -1);
    }

	void FinishGameIfGetAllItems(){
		// Compares counts only: with three treasures placed, the game ends once three treasure IDs
		// have been collected.
		if (_ExcavateGameView._ExcavateTreasuresInstance.Count == ExcavateGameCtrl.Instance._ExcavateTreasuresBonusID.Count) {
			FinishGame ();
		}
	}

	void UpdateHandleTimes (UpdateHandleTimesArgs args){
		UpdateHandleTimesInfo ();
	}

	void UpdateHandleTimesInfo(){
		// Fraction of handles left, e.g. 3 of 10 fills the bar to 0.3.
		float fill = (float)_HandleTimes / (float)_MaxHandleTimes;
        _HandleTimesFill.fillAmount = fill;
        _HandleTimesText.text = _HandleTimes.ToString();
    }

}
