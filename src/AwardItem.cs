/*
 * Shows one award as an emoji icon plus an " x<value>" label, built from an award config whose
 * type string must parse to an EmojiID.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Emoji;

public class AwardItem : GameBase
{
    public Icon _Icon;
    public Text _Value;

    protected override void OnAwake()
    {

    }

    public void SetData(IAwardConfig config)
    {
        if (Enum.TryParse(config.GetAwardType(), out EmojiID eId))
        {
            _Icon.Display(eId);
            _Value.text = " x" + config.GetAwardValue();
        }
        else
        {
            Debug.LogError("Parse config fail " + config.GetAwardType() + " " + config.GetAwardValue());
        }

        // The layout is rebuilt right away in either case, so the item's size fits the new label
        // in this same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }
}
