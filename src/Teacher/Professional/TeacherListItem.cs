/*
 * Drives one entry in the teacher list, bound to a teacher by the inspector-set _ConfigID. Awake
 * caches that teacher's state and config, Start swaps in an animation prefab when one exists, and
 * UpdateInfo hands the item to one of three renderers for locked, level 0 or active teachers.
 * Buttons on the entry open the prepare-lessons popup or the teacher detail popup, or close the
 * list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Teacher.Professional
{
    public class TeacherListItem : MonoBehaviour
    {
        public string _ConfigID;
        public Text _Lv;
        public DisplayChildSwitchTool _DiffStyle;
        public Transform _TeacherAnimAnchor;

        public TeacherCharacterData _State { get; private set; }
        public TeacherCharacterConfig _Config { get; private set; }

        /// <summary>
        /// Each renderer also receives this item's OnEnable and OnDisable calls.
        /// </summary>
        public TeacherListItem_Locked _R_Locked;
        public TeacherListItem_Lv0 _R_Lv0;
        public TeacherListItem_Active _R_Active;

        public bool _Inited { get; private set; }

        protected virtual void Awake()
        {
            _State = Singleton<TeacherCharacterCtrl>.Instance.FindState(_ConfigID);
            _Config = Singleton<TeacherCharacterCtrl>.Instance.FindConfig(_ConfigID);
        }

        protected virtual void Start()
        {
            // 尝试加载动画
            _Inited = false;
            // For ID 1001 the prefab looked up is "Teacher_1001"; if the bundle has no such asset
            // the anchor keeps its current children and _Inited stays false.
            var tacherAnimName = "Teacher_" + _ConfigID;
            GameObject animPrefab = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>(
                AssetBundleNames.prefabs, tacherAnimName);
            if (null == animPrefab)
            {
                return;
            }

            // Existing children are destroyed before the instance is added, so only the loaded
            // animation remains under the anchor.
            for (var i = 0; i < _TeacherAnimAnchor.childCount; i++)
            {
                Destroy(_TeacherAnimAnchor.GetChild(i).gameObject);
            }

            GameObject animObj = GameObject.Instantiate(animPrefab);
            // Passing false keeps the prefab's local transform relative to the anchor.
            animObj.transform.SetParent(_TeacherAnimAnchor, false);
            animObj.gameObject.SetActive(true);
            _Inited = true;
        }

        protected virtual void OnEnable()
        {
            // The view is refreshed on every enable, so state changes made while the item was
            // hidden still appear.
            UpdateInfo();
            _R_Locked.OnEnable();
            _R_Lv0.OnEnable();
            _R_Active.OnEnable();

            // These handlers refresh on events for any teacher, not only this item's own ID.
            EventCentre.AddListener<OnTeacherUnlockedArgs>(GameEventType.OnTeacherUnlocked, OnTeacherUnlocked);
            EventCentre.AddListener<OnTeacherLevelUpArgs>(GameEventType.OnTeacherLevelUp, OnTeacherLevelUp);
        }

        protected virtual void OnDisable()
        {
            _R_Locked.OnDisable();
            _R_Lv0.OnDisable();
            _R_Active.OnDisable();

            EventCentre.RemoveListener<OnTeacherUnlockedArgs>(GameEventType.OnTeacherUnlocked, OnTeacherUnlocked);
            EventCentre.RemoveListener<OnTeacherLevelUpArgs>(GameEventType.OnTeacherLevelUp, OnTeacherLevelUp);
        }

        void OnTeacherUnlocked(OnTeacherUnlockedArgs args)
        {
            UpdateInfo();
        }

        void OnTeacherLevelUp(OnTeacherLevelUpArgs args)
        {
            UpdateInfo();
        }

        public void PopPrepare()
        {
            var window =
                MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_PrepareLessons>(PopWindowName
                    .Pop_PrepareLessons);
            // The popup receives the config and state objects cached in Awake.
            window.SetData(_Config, _State);
        }

        void UpdateInfo()
        {
            //招募解锁
            if (_State == null || !_State.IsUnlock)
            {
                // ID 1001 skips the locked view even when not unlocked and falls through to the
                // level check below.
                if (_ConfigID != "1001")
                {
                    _R_Locked.SetData(this);
                    return;
                }
            }

            // A level of 0 selects the recruit view; any other level selects the active view.
            if (_State.Lv == 0)
            {
                _R_Lv0.SetData(this);
            }
            else
            {
                _R_Active.SetData(this);
            }
        }

        public void ShowTeacher()
        {
            Pop_TeacherInfo window =
                MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_TeacherInfo>(PopWindowName.Pop_TeacherInfo);
            window.SetID(_ConfigID);
        }

        public void CloseList()
        {
            MonoSingleton<PopWindowManager>.Instance.CloseWindow(PopWindowName.Pop_TeacherList);
        }
    }
}
