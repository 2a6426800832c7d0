/*
 * A bonus slot hides or shows its icon by setting the image alpha to 0 or 1, leaving the sprite in
 * place, and loads sprites by ID from ExcavateGameCtrl.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Excavate
{
    public class ExcavateBonusSlot : MonoBehaviour
    {
        public Image _Icon;
        public int _Index;
        public void ToggleIconVisible(bool visible)
        {
            _Icon.color = new Color(1f, 1f, 1f, visible ? 1 : 0);
        }

        public void SetIcon(string id)
        {
            var spr = Singleton<ExcavateGameCtrl>.Instance.GetResSprite(id);
            _Icon.sprite = spr;
        }
    }
}
