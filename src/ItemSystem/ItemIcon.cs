/*
 * Sets an item image either from a given sprite or by loading a named sprite from the textures
 * asset bundle, and picks outline option 0 or 1 on the switch tool.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ItemSystem
{
    public class ItemIcon : MonoBehaviour
    {
        public DisplayChildSwitchTool _OutlineDiff;
        public Image _Icon;

        public void SetIcon(string iconName)
        {
            var iconReSprite = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, iconName);
            // Icons loaded by name always show the outline.
            SetIcon (iconReSprite,true);
        }

        public void SetIcon(Sprite sprite, bool showOutLine)
        {
            _Icon.sprite = sprite;
            if (showOutLine) {
                _OutlineDiff.Display (0);
            } else {
                _OutlineDiff.Display (1);
            }
        }
    }
}
