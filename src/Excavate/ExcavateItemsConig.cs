/*
 * Serialized row of an excavation item config, with a typed view of its item type and a flag for
 * whether it is collected by fragments.
 */
namespace Excavate
{
    [System.Serializable]
    public class ExcavateItemsConig
    {
        public string ID;
        public string ItemType;
        public string ItemName;
        public string ResName;
        public string PopIconResName;
        public string Introduce;
        public int BlockX;
        public int BlockY;
        public int FragmentNeed;
        public string BonusValue;
        public string RecallID;
        public ExcavateItemType _ItemType
        {
            get
            {
                // Parsed on every access. A non-numeric ItemType makes int.Parse throw.
                return (ExcavateItemType)int.Parse(ItemType);
            }
        }
        public bool IsCollectAble
        {
            get
            {
                if (FragmentNeed <= 0)
                    return false;
                return true;
            }
        }
    }
}
