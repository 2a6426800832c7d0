/*
 * Swaps the visible teacher scene pieces by loading prefabs: a teacher body under the people
 * anchor, a level-specific desk under that body's "Table" child, and a desk-items set whose shown
 * child depends on the level. Reskin calls ReplaceTeacher first because the new body supplies
 * _AnchorDesk, which ReplaceDesk needs. Each replace step clears its anchor only after its prefab
 * has loaded, so a missing prefab leaves the previous look in place. PlayEffect and PlayDrink
 * start a particle burst and a drink animation.
 */
namespace Teacher
{
    using DG.Tweening;
    using UnityEngine.UI;

    using UnityEngine;

    public class TeacherCharReskin : MonoBehaviour
    {
        public Transform _AnchorPeople;
        public Transform _AnchorDeskItems;
        public ParticleSystem _LevelUpEffect;

        public Animator _TeacherDrink;
        public Image _TeacherDrinkIcon;

        /// <summary>
        /// Set by ReplaceTeacher to the "Table" child of the current body; while it is null,
        /// ReplaceDesk logs an error and does nothing.
        /// </summary>
        public Transform _AnchorDesk { get; private set; }
        public Animator _TeacherAnimator { get; private set; }

        #region SFX
        public void PlayEffect()
        {
            if (null != _LevelUpEffect)
            {
                _LevelUpEffect.Play();
            }
        }
        #endregion

        public void PlayDrink(string itemID)
        {
            _TeacherDrinkIcon.sprite = Singleton<Excavate.ExcavateGameCtrl>.Instance.GetIconSprite(itemID);
            // Playing layer 0 from normalized time 0 restarts the clip even when it is already
            // running.
            _TeacherDrink.Play("Drink", 0, 0);
        }


        public void Reskin(string teacherID)
        {
            var prof = Singleton<Professional.TeacherProfessionalCtrl>.Instance.TpcGlobal();

            // The desk level follows the global professional level PLv, converted with ToInt(0).
            Reskin(teacherID, prof.PLv.ToInt(0));
        }

        public void Reskin(string teacherID, int level)
        {
            ReplaceTeacher(teacherID);
            ReplaceDesk(level);
            ReplaceDeskItems(teacherID, level);
        }

        public void ReplaceDesk(int level)
        {
            var obj = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, $"Desk_Lv{level}");
            if (null == obj || null == _AnchorDesk)
            {
                Debug.LogError("Load prefab fail");
                return;
            }
            // Unity defers Destroy until after the current update, so the old desks vanish only
            // after the new one is parented.
            _AnchorDesk.ForeachChild((x) => { Destroy(x.gameObject); });
            var _newDesk = Instantiate(obj);
            _newDesk.gameObject.SetActive(true);
            _newDesk.transform.SetParent(_AnchorDesk.transform, false);
        }

        public void ReplaceDeskItems(string teacherID, int level)
        {

            //加载桌面物品
            var obj = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, $"DeskItems_{teacherID}");
            if (null == obj)
            {
                return;
            }
            _AnchorDeskItems.ForeachChild((x) => { Destroy(x.gameObject); });
            var _newTeacher = Instantiate(obj);
            _newTeacher.gameObject.SetActive(true);
            _newTeacher.transform.SetParent(_AnchorDeskItems.transform, false);

            // Searching with includeInactive true also finds the switch on an inactive child; it
            // shows the variant for the given level.
            _newTeacher.transform.GetComponentInChildren<DisplayChildSwitchTool>(true).Display(level);
        }

        /// <summary>
        /// 根据老师ID替换老师本体
        /// </summary>
        /// <param name="teacherID"></param>
        public void ReplaceTeacher(string teacherID)
        {
            var prefabName = $"Teacher_{teacherID}";
            var obj = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, prefabName);
            if (null == obj)
            {
                return;
            }

            //删除

            for (int i = 0, length = _AnchorPeople.childCount; i < length; i++)
            {
                // Because Destroy is deferred, childCount and the GetChild indexes stay stable
                // while this loop runs.
                Destroy(_AnchorPeople.GetChild(i).gameObject);
            }
            //加载新角色

            var _newTeacher = Instantiate(obj);
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // anchor.
            _newTeacher.transform.SetParent(_AnchorPeople, false);
            _newTeacher.gameObject.SetActive(true);

            //更新组件
            _TeacherAnimator = _newTeacher.GetComponentInChildren<Animator>();
            _AnchorDesk = _newTeacher.transform.Find("Table");

            var img = _AnchorDesk.GetComponent<Image>();
            // Disables the Table's own Image, leaving the desk prefab that ReplaceDesk parents
            // there as its content.
            if (img) img.enabled = false;
        }
    }
}
