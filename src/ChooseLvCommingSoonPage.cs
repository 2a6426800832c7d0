/*
 * Shows the coming soon page's button variant for the current channel: child 0 for TapTap and
 * child 1 for YouLiangHui, with no change for other channels.
 */
using UnityEngine;

public class ChooseLvCommingSoonPage : MonoBehaviour
{
    public DisplayChildSwitchTool _DifChannelBtn;

    public void Awake()
    {
        ChannelType channelType = ChannelString.GetChannelID();

        if (channelType == ChannelType.TapTap)
        {
            _DifChannelBtn.Display(0);
        }
        else if (channelType == ChannelType.YouLiangHui)
        {
            _DifChannelBtn.Display(1);
        }
    }
}
