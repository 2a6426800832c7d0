/*
 * Looks up classroom game items by ID through whichever panel was enabled most recently.
 */
using System.Linq;
using UnityEngine;

namespace HangupGame
{
    public class ClassroomGameItemPanel : MonoBehaviour
    {
        public static ClassroomGameItemPanel AwakeInstance;

        public ClassroomGameItem[] _Items;

        private void OnValidate()
        {
            if (_Items == null || _Items.Length == 0)
            {
                // In the editor, an empty array is filled from this object and its children.
                _Items = gameObject.GetComponentsInChildren<ClassroomGameItem>();
            }
        }

        private void Awake()
        {
        }

        private void OnEnable()
        {
            AwakeInstance = this;
        }

        private void OnDisable()
        {
            // Clears the static reference only if it still points here, so disabling an older
            // panel does not drop a newer one.
            if (AwakeInstance == this)
            {
                AwakeInstance = null;
            }
        }

        public static ClassroomGameItem Find(string itemID)
        {
            if(null == AwakeInstance || null == AwakeInstance._Items)
            {
                return null;
            }
            // Parsed with 0 as the fallback; returns null when no item has the ID.
            var intID = itemID.ToInt(0);
            return AwakeInstance._Items.FirstOrDefault(x => x.ItemID == intID);
        }
    }
}
