/*
 * A tappable block in the excavate mini game. A tap is accepted only while the game state is Start
 * and the block is unbroken. Each accepted tap removes one HP, plays sound and shake effects, may
 * award random points, and broadcasts handle and break events. UpdateStates mirrors HP into the
 * animator's HpZero and HpFull flags, and ResetStatus restores full HP.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ProbabilityTool = Utility.ProbabilityTool;

public class ExcavateBlock : MonoBehaviour, IPointerClickHandler
{
    public bool _HasBreak { get; private set; }

    public int MAXHP;

    public int HP;

    public bool _AllowHandle
    {
        get { return Singleton<Excavate.ExcavateGameCtrl>.Instance._GameState == Excavate.GameState.Start; }
    }

    public Vector2 _IndexPos;
    public Animator _BlockAnimator;

    public ParticleSystem _ParticleClick;
    public ParticleSystem _ParticleBulbGet;

    private void Start()
    {
        ResetStatus();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Handle();
    }

    /// <summary>
    /// 敲击效果
    /// </summary>
    void PlayBlockBreakEffects()
    {
        this.GetComponent<RectTransform>().DOAnchorPosY(-10, 0.1f).SetRelative().SetLoops(2, LoopType.Yoyo);
        _ParticleClick?.Play();
    }

    /// <summary>
    /// 获得灯泡
    /// </summary>
    void PlayBulbGetEffects()
    {
        _ParticleBulbGet?.Play();
    }

    public bool AllowHandle()
    {
        if (!_AllowHandle)
        {
            return false;
        }

        Debug.Log("砖块 点击");

        if (_HasBreak)
        {
            return false;
        }

        return true;
    }

    public void Handle()
    {
        if (!AllowHandle())
        {
            return;
        }

        // With MAXHP 3, taps leave HP at 2, 1 and 0; all three send a handle event, and the third
        // also breaks the block. With MAXHP 0, the first tap goes to -1 and sends only the break
        // event, then HP is clamped back to 0.
        HP--;

        SoundManager.Instance.PlayEffect(SoundName.Sound_GameExcavate_Click);

        PlayBlockBreakEffects();
        GetPointRand();

        if (HP >= 0)
        {
            EventCentre.Broadcast(GameEventType.HandleExcavateBlock, new HandleExcavateBlockArgs());
        }

        if (HP <= 0)
        {
            _HasBreak = true;
            EventCentre.Broadcast(GameEventType.BreakExcavateBlock, new BreakExcavateBlockArgs(this));
        }

        HP = Mathf.Max(0, HP);

        UpdateStates();
    }

    public void ResetStatus()
    {
        HP = MAXHP;
        _HasBreak = false;
        _BlockAnimator.Play("ExcavateBlock_Idle", 0, -1f);
        UpdateStates();
    }

    #region 状态

    public void UpdateStates()
    {
        bool HpZero = HP <= 0;

        // The HpZero flag is set to true here and cleared again once HP is above zero, as after
        // ResetStatus.
        if (HpZero)
        {
            _BlockAnimator.SetBool("HpZero", HpZero);
        }
        else
        {
            _BlockAnimator.SetBool("HpZero", false);
            // HpFull is updated only while HP is above zero.
            _BlockAnimator.SetBool("HpFull", HP >= MAXHP);
        }
    }

    #endregion

    #region 获取随机点数

    private void GetPointRand()
    {
        // The config value is a percent, so 25 gives a 0.25 chance per tap, clamped to the range 0
        // to 1.
        bool rate = ProbabilityTool.Simulation(Mathf.Clamp(Singleton<LocalConfigsCtrl>.Instance._GameConfig.HandleBlockGetbonusPercent * 0.01f, 0, 1));
        if (!rate)
        {
            return;
        }

        int min = Singleton<LocalConfigsCtrl>.Instance._GameConfig.BlockBonusMin;
        int max = Singleton<LocalConfigsCtrl>.Instance._GameConfig.BlockBonusMax;

        // Unity's integer Random.Range excludes max, so min 1 and max 5 award 1 to 4 points.
        int random = UnityEngine.Random.Range(min, max);

        Singleton<PlayerDataCtrl>.Instance.AppenPreparePoint(random, false);

        PlayBulbGetEffects();
    }

    #endregion
}
