/*
 * Fills the achievement list from AchieveCtrl each time the page opens, grouping entries by their
 * done and bonus-claimed flags so that claimable ones come first. Init must run before Open so the
 * list renderer is set up before data is pushed.
 */
using Achieve;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Achieve_Page
{
    public DynamicInfinityListRenderer _AchieveList;

    public void Init()
    {
        _AchieveList.InitRendererList((item, args) => { }, item => { });
    }

    public void Open()
    {
        OpenAchievePage();
    }

    private void OpenAchievePage()
    {
        var unFinished = new List<BaseAchieve>();
        var noGetBonus = new List<BaseAchieve>();
        var done = new List<BaseAchieve>();

        foreach (var item in Singleton<AchieveCtrl>.Instance._Achieves)
        {
            if (item.Value._AchieveData.HasDone)
            {
                if (item.Value._AchieveData.HasGetBonus)
                {
                    done.Add(item.Value);
                }
                else
                {
                    noGetBonus.Add(item.Value);
                }
            }
            else
            {
                unFinished.Add(item.Value);
            }
        }

        // Order is done but bonus unclaimed, then not done, then done and claimed; within a group
        // the dictionary's enumeration order is kept.
        var sortedAchieve = noGetBonus.Concat(unFinished).Concat(done).ToList();
        _AchieveList.SetDataProvider(sortedAchieve);
    }
}
