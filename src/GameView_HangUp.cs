/*
 * Runs an idle classroom scene in which the player drags the pointer over seated students to
 * trigger them. Open collects the Student components under the anchor node, sorts them by seat
 * order, fills them with the player's saved classmate data and gives unlocked, levelled characters
 * their skins, then opens the companion hang-up window, which Close shuts again. While the mouse
 * button is held, Update probes a circle at the pointer; touching the object named TrailRange
 * starts a drag and broadcasts an event, and each student entering the circle is triggered once.
 * Releasing the button ends the drag and clears the tracking table. Get-student and first-level-up
 * events refresh the data and skins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using HangupGame;
using DG.Tweening;

public class GameView_HangUp : GameViewBase
{
    public Transform classmateAnchorNode;
    public Student[] _AllClassmateNode { get; private set; }

    public ClassCommittee classCommittee;

    float _PointRange = 0.3f;
    /// <summary>
    /// Per-collider drag record: isTriggeredCurrent marks whether the collider is under the circle
    /// this frame, hasTriggerBonus whether it has already fired since it entered.
    /// </summary>
    class OverlapInfo
    {
        public bool isTriggeredCurrent;
        public bool hasTriggerBonus;
    }
    Dictionary<Transform, OverlapInfo> _Overlaping = new Dictionary<Transform, OverlapInfo>();
    bool _Trailed;
    float _OverlapTimer;

    public override void Init(GameViewName Name)
    {
        base.Init(Name);
        EventCentre.AddListener(GameEventType.OnGetStudent_NoArgs, UpdateClassmates);
        EventCentre.AddListener<OnCharacterLevelUpFirstArgs>(GameEventType.OnCharacterLevelUpFirst, OnCharacterLevelUpFirst);
    }

    public override void Open()
    {
        base.Open();
        InitClassmates();
        WindowManager.Instance.OpenWindow <Window_HangUp > (WindowName.Window_HangUp);
    }

    public override void Close()
    {
        base.Close();
        WindowManager.Instance.CloseWindow(WindowName.Window_HangUp);
        UIRoot.Instance.MouseEffectUp();
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // On the press frame OverlapStudent runs twice, here and in the held branch below,
            // since GetMouseButton is also true then; the second call finds the student already
            // marked and does not trigger it again.
            _OverlapTimer = 0;
            OverlapStudent();
        }
        if (Input.GetMouseButton(0))
        {
            OverlapStudent();
        }
        if (Input.GetMouseButtonUp(0))
        {
            FinishOverlapStudent();
        }
    }

    Collider2D[] overlapAllColsTemp;
    Student classmateOverlapTemp;
    void OverlapStudent()
    {
        overlapAllColsTemp = Physics2D.OverlapCircleAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), _PointRange);
        // Clearing the current-frame flags first lets the loop below mark only the colliders that
        // are inside the circle now.
        foreach(var item in _Overlaping)
        {
            item.Value.isTriggeredCurrent = false;
        }
        for (int i = 0, iMax = overlapAllColsTemp.Length; i < iMax; ++i)
        {
            // The drag starts once per press, when the circle first touches TrailRange; it clears
            // the table, dropping entries added earlier in this loop. Students are triggered
            // whether or not a drag has started.
            if (!_Trailed && overlapAllColsTemp[i].gameObject.name == "TrailRange")
            {
                StartOverlapStudent();
            }
            #region 对当前学生产生交互
            classmateOverlapTemp = overlapAllColsTemp[i].gameObject.GetComponent<Student>();
            if (null != classmateOverlapTemp)
            {
                if (!_Overlaping.ContainsKey(overlapAllColsTemp[i].transform))
                {
                    _Overlaping[overlapAllColsTemp[i].transform] = new OverlapInfo() { isTriggeredCurrent = false, hasTriggerBonus = false};
                }

                // A new entry, or one re-armed on an earlier frame, fires once and is then marked
                // so it stays quiet while it remains under the circle.
                if (!_Overlaping[overlapAllColsTemp[i].transform].hasTriggerBonus)
                {
                    _Overlaping[overlapAllColsTemp[i].transform].hasTriggerBonus = true;
                    classmateOverlapTemp.TriggerStudentByFinger();
                }
                _Overlaping[overlapAllColsTemp[i].transform].isTriggeredCurrent = true;
            }
            #endregion
        }

        // Copying the current flag re-arms any student that left the circle this frame, so moving
        // away and back triggers it again; one that stays inside keeps true and is not
        // retriggered.
        foreach(var item in _Overlaping)
        {
            item.Value.hasTriggerBonus = item.Value.isTriggeredCurrent;
        }
    }
    void StartOverlapStudent()
    {
        _Trailed = true;
        _Overlaping.Clear();
        UIRoot.Instance.MouseEffectDown();
        EventCentre.Broadcast(GameEventType.PlayerHandle_ClassroomStartOverlap, new PlayerHandle_ClassroomStartOverlapArgs());
    }
    void FinishOverlapStudent()
    {
        _Trailed = false;
        UIRoot.Instance.MouseEffectUp();
        _Overlaping.Clear();
    }

    void InitClassmates()
    {
        _AllClassmateNode = classmateAnchorNode.GetComponentsInChildren<Student>();
        // Sorting by seatOrder fixes which node each saved classmate and each skin goes to,
        // independent of hierarchy order.
        _AllClassmateNode = _AllClassmateNode.OrderBy(x => x.seatOrder).ToArray();
        UpdateClassmates();
        SetClassmateSkin();
    }
    void UpdateClassmates()
    {
        List<ClassmateData> studentDatas = Singleton<LocalDataCtrl>.Instance._PlayerData.studentTotal;
        for (int i = 0, iMax = _AllClassmateNode.Length; i < iMax; ++i)
        {
            ClassmateData info = null;
            // Nodes past the end of the saved list get null data; with five nodes and three saved
            // classmates, the last two receive null.
            if (i < studentDatas.Count)
                info = studentDatas[i];
            _AllClassmateNode[i].SetData(info);
            _AllClassmateNode[i].ActiveStudent();
        }
    }
    void OnCharacterLevelUpFirst(OnCharacterLevelUpFirstArgs args)
    {
        SetClassmateSkin();
    }
    void SetClassmateSkin()
    {
        int count = 0;

        Character.OwnCharacterData ownData;
        foreach (var item in Singleton<LocalDataCtrl>.Instance._PlayState.OwnCharacterState._DicCharacters)
        {
            ownData = item.Value; 
            if (ownData.IsUnlock && ownData.Level > 0)
            {
                // Unlocked characters with a level above 0 take seats in dictionary order; if
                // there are more of them than seats, the extra ones get no seat.
                if (count >= _AllClassmateNode.Length)
                    break;
                _AllClassmateNode[count].ReplaceSkinByID(ownData.ID);
                ++count;
            }
        }
    }

    /// <summary>
    /// Builds a new list of the students whose _IsVisible is set, keeping seat order; it reads the
    /// array filled on Open.
    /// </summary>
    public List<Student> GetActiveStudents()
    {
        List<Student> list = new List<Student>();
        foreach (var student in _AllClassmateNode)
        {
            if (student._IsVisible)
                list.Add(student);
        }
        return list;
    }
}
