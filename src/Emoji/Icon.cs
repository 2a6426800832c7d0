/*
 * Shows one emoji by using the EmojiID value as the child index for the DisplayChildSwitchTool on
 * the same object; the string overload parses an enum name and ignores strings that fail to parse.
 */
using UnityEngine;

namespace Emoji
{
    public class Icon : MonoBehaviour
    {
        public void Display(EmojiID emojiID)
        {
            var flippedSwitchTool = GetComponent<DisplayChildSwitchTool>();
            flippedSwitchTool.Display((int)emojiID);
        }

        public void Display(string emojiID)
        {
            EmojiID buildID;
            if (System.Enum.TryParse(emojiID, out buildID))
            {
                Display(buildID);   
            }
        }
    }
}
