/*
 * Renders one page of the level select list. OnRenderer receives the page's level IDs; an empty
 * list or a leading 0 switches to the alternate page instead. UpdateLevelPage resets each child
 * LevelRenderNode. It then sets the node's level data, lock greying, notice state, character or
 * teacher icon, unlock text, gift icon and click action, using the riddle, guide, character,
 * teacher, classroom and office controllers. The nodes of the last rendered page are kept in a
 * static array, so FindItem can locate a node by its level ID.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using GuideSystem;
using UnityEngine;
using UnityEngine.UI;

public class ChooseLevel_PageItemRender : DynamicInfinityItem
{
    /// <summary>
    /// Shared by every page instance, so it holds the nodes of whichever page rendered last.
    /// </summary>
    public static LevelRenderNode[] curLevelsRenders;
    private List<int> RenderedData;

    /// <summary>
    /// 根据关卡ID找item
    /// </summary>
    /// <param name="lvID"></param>
    /// <returns></returns>
    public static LevelRenderNode FindItem(string lvID)
    {
        if (curLevelsRenders != null)
        {
            return curLevelsRenders.FirstOrDefault(x => x.BindDataID == lvID);
        }

        return null;
    }

    protected override void OnRenderer()
    {
        base.OnRenderer();

        var m_Data = GetData<List<int>>();

        // 是否待解锁
        int state = 0;
        // State 1 shows switch child 1 and stops; only state 0 goes on to render levels.
        if (m_Data == null || m_Data.Count == 0 || m_Data[0] == 0)
        {
            state = 1;
        }

        GetComponent<DisplayChildSwitchTool>()?.Display(state);

        if (state != 0)
        {
            return;
        }

        UpdateLevelPage(m_Data);
    }

    /// <summary>
    /// Repaints using the list saved by this page's last render.
    /// </summary>
    public void UpdateLevelPage()
    {
        UpdateLevelPage(RenderedData);
    }

    void UpdateLevelPage(List<int> m_Data)
    {
        if (this.mData == null)
        {
            return;
        }

        RenderedData = m_Data;

        LevelRenderNode curRenderLevel = null;
        int offsetIndex;

        curLevelsRenders = GetComponentsInChildren<LevelRenderNode>();

        int lastLvID = Singleton<GameView.RiddleCtrl>.Instance.GetLastUnlockLevelID();

        bool isCurLevelUnLock = false;

        bool isNextLevel = false;

        bool isCurLevelFinish = false;

        // Each node is reset first, which clears its button listeners, so repeated renders never
        // stack click handlers.
        for (int i = 0, len = curLevelsRenders.Length; i < len; i++)
        {
            curRenderLevel = curLevelsRenders[i];

            // 重设状态
            curRenderLevel.Reset();

            // 偏移索引位置
            offsetIndex = (int) Mathf.Repeat(i, 6);

            // Mathf.Repeat wraps the child index by 6, so with eight nodes, node 6 shows m_Data[0]
            // and node 7 shows m_Data[1]. An index past the list's end leaves the node reset and
            // names it NoData.
            if (offsetIndex >= m_Data.Count)
            {
                curRenderLevel.name = "NoData";
                continue;
            }

            var levelID = m_Data[offsetIndex];

            // 是否已解锁
            isCurLevelUnLock = Singleton<GameView.RiddleCtrl>.Instance.IsLevelUnlock(levelID);
            // 是否下一关
            int nextLevelID = lastLvID + 1;
            // For example, if the last unlocked level is 1005, only 1006 counts as the next level
            // and gets the ad unlock button.
            isNextLevel = (levelID == nextLevelID);
            // 本关是否完成过
            isCurLevelFinish = Singleton<LocalDataCtrl>.Instance._PlayState.PlayRiddleStates.Get(levelID).ClearCount > 0;

            // 渲染关卡信息
            curRenderLevel.UpdateLevelData(levelID);

            // 未解锁时置灰
            curRenderLevel.SetLock(!isCurLevelUnLock);

            // 最新解锁关卡提示
            if (lastLvID == levelID)
            {
                //首次引导
                if (!MonoSingleton<GuideManager>.Instance.CheckCanGuide(GuideGroupID.EnterRiddle))
                {
                    // The play notice appears on the newest unlocked level only when the
                    // EnterRiddle guide can no longer run.
                    curRenderLevel.SetState(PerLevelIcon_State.PlayNotice);
                }
            }

            // 检查本关的通关角色
            var character = Singleton<Character.CharacterCtrl>.Instance.CheckLevel(levelID.ToString());
            if (character != null)
            {
                curRenderLevel.ChangeCharacterIcon(character.ID);
            }

            // 解锁学科老师
            if (Singleton<Teacher.TeacherCharacterCtrl>.Instance.CheckLevelCanUnlock(levelID.ToString(), out var teacher))
            {
                // A teacher icon set here replaces a character icon set just above, since both
                // calls switch the same icon display.
                curRenderLevel.ChangeTeacherIcon(teacher);
            }

            // 解锁关卡文字提示
            if (levelID ==
                Singleton<HangUpGame_Classroom_Ctrl>.Instance.UnlockFuntion_NeedClearLvID())
            {
                // The unlock text and the icons share one switch in the node, so whichever call
                // comes last decides what that slot shows.
                var isUnlocked = Singleton<HangUpGame_Classroom_Ctrl>.Instance.IsFuncUnlocked();
                curRenderLevel.ToggleTextVisible(!isUnlocked);
                if (!isUnlocked)
                {
                    curRenderLevel.ChangeText("UI_ChooseLv_PageRect_BonusText_UnlockClassroom".ToLanguage());
                }
            }

            // 解锁关卡文字提示
            if (levelID ==
                Singleton<Teacher.Office.TeacherOfficeCtrl>.Instance.UnlockOfficeNeedClearLvID())
            {
                var isUnlocked = Singleton<Teacher.Office.TeacherOfficeCtrl>.Instance.IsFuncUnlocked();
                curRenderLevel.ToggleTextVisible(!isUnlocked);
                if (!isUnlocked)
                {
                    curRenderLevel.ChangeText("UI_ChooseLv_PageRect_BonusText_UnlockOffice".ToLanguage());
                }
            }

            // 显示礼包
            curRenderLevel.ToggleGift(Singleton<GameView.RiddleCtrl>.Instance.HasGift(levelID.ToString()));

            if (isCurLevelUnLock)
            {
                // levelID is declared inside the loop, so each handler reports its own level.
                curRenderLevel.button.onClick.AddListener(() =>
                {
                    if (OnSelectHandler != null)
                    {
                        OnSelectHandler(this, levelID);
                    }
                });

                // Unlocked levels stop here and skip the ad and locked prompts; levels cleared at
                // least once show Done.
                if (isCurLevelFinish)
                {
                    curRenderLevel.SetState(PerLevelIcon_State.Done);
                }

                continue;
            }

            if (isNextLevel)
            {
                curRenderLevel.SetState(PerLevelIcon_State.AdButton);
                // After the rewarded ad, the level is unlocked and an AD_UnlockLevel event is
                // sent. The whole page is then rendered again, which resets every node and
                // rebuilds its listeners.
                curRenderLevel.button.onClick.AddListener(() =>
                {
                    Singleton<AdPlayManager>.Instance.PlayReward(() =>
                    {
                        // 解锁该关
                        Singleton<GameView.RiddleCtrl>.Instance.UnlockLevel(levelID);
                        UIRoot.Instance.ShowMessageCenter("解锁关卡");
                        curRenderLevel.SetState(PerLevelIcon_State.NONE);
                        EventCentre.Broadcast(GameEventType.AD_UnlockLevel, new AD_UnlockLevel
                        {
                            LevelID = levelID.ToString()
                        });

                        UpdateLevelPage(m_Data);
                    }, new PlayRewardArgs
                    {
                        _EventValueID_Format = "GA.1001.EventValue.1001"
                    });
                });
            }
            else
            {
                // Any other locked level only shows a message when tapped.
                curRenderLevel.button.onClick.AddListener(() => { UIRoot.Instance.ShowMessageCenter("完成上一关后解锁"); });
            }
        }
    }
}
