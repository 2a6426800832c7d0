/*
 * Pop-up that lists every configured character with the player's owned data, starting a guide step
 * and showing the floating star panel while open; closing hides the panel again. The list
 * callbacks are empty, so items are display only.
 */
using Character;
using Emoji;
using GuideSystem;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Pop_ExceptionalStudent : PopWindowBase
{
    public DynamicInfinityListRenderer _List;
    public BaseGuidePoint _GuidePoint;
    public UnityEngine.UI.Text _TextHint;

    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
        _List.InitRendererList(OnSelect, OnUpdate);
    }

    public override void Open()
    {
        base.Open();
        CheckGuide();
        RenderItems();
        DataPannel<StarPannel>.FloatStarPannel(true);
        _TextHint.text = ExtendMethod.ToLanguage("Exstudent.1011");
    }

    protected override void OnClose()
    {
        base.OnClose();
        DataPannel<StarPannel>.FloatStarPannel(false);
    }

    private void OnSelect(DynamicInfinityItem item, params object[] args)
    {
    }

    private void OnUpdate(DynamicInfinityItem item)
    {
    }

    private void CheckGuide()
    {
        MonoSingleton<GuideManager>.Instance.StartGuide(_GuidePoint);
    }

    private void RenderItems()
    {
        List<OwnCharacterData> charArr = new List<OwnCharacterData>();
        List<OwnCharacterData> unshowIDArr = new List<OwnCharacterData>();

        // Each config ID is looked up in the player's character data, and level 0 entries go into
        // a separate group.
        foreach (KeyValuePair<string, CharacterConfig> item in Singleton<CharacterCtrl>.Instance._CharacterConfigs.CharacterDic)
        {
            OwnCharacterData own = Singleton<CharacterCtrl>.Instance._PlayerCharacterData.GetCharacter(item.Value.ID);
            if (own.Level == 0)
            {
                unshowIDArr.Add(own);
            }
            else
            {
                charArr.Add(own);
            }
        }
        // Sorting on the negated level puts the highest level first, e.g. levels 2, 7, 4 become 7,
        // 4, 2; level 0 entries are placed ahead of all of these.
        charArr = charArr.OrderBy(x => -x.Level).ToList();
        _List.SetDataProvider(unshowIDArr.Concat(charArr).ToList());
    }
}
