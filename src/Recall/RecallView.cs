/*
 * Plays a recall conversation as a growing chat list. StartRecall shows the view, looks up the
 * RecallConfig by ID and starts a coroutine registered as "Recall". The coroutine adds an opening
 * line, then one RecallDialogue bubble per DialogueConfig with a mouse click between them, then a
 * closing line, and closes after one more click. Close stops that coroutine, hides the view and
 * destroys every child of _Content.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Recall {
    /// <summary>
    /// 回访对话
    /// </summary>
    public class RecallDialogue : MonoBehaviour {
        public Image _HeadIcon; 
        public Text _Name;
        public Text _DialogueContent;
        public Transform _DialogueRect;
        public Transform _Right_Dialogue; 
        public Transform _Right_Empty;
        public void SetData(DialogueConfig config) {
            var charConfig = RecallCtrl.Instance.FindCharConfig(config.SpeakerNameID);
            // Without a speaker config, the bubble keeps its prefab defaults apart from the logged
            // error.
            if (charConfig == null) {
                Debug.LogError($"没有读取到回忆角色配置 ID={config.ID} ,speakerID = {config.SpeakerNameID}"); 
                return;
            }

            _HeadIcon.sprite = RecallCtrl.Instance.GetHeadIcon(config.SpeakerNameID);
            _Name.text = charConfig.Name.ToLanguage(); 
            // The content ID goes through ToLanguage, like the name.
            _DialogueContent.text = config.DialogueContentID.ToLanguage();
            // Left is the prefab's own layout; only right-side speakers are rearranged.
            if (config.IsLeft() == false) { 
                SetRightStyle();
            }
        }

        private void SetRightStyle() {
            // Each call moves its transform to the front, so _Right_Empty ends up first and
            // _Right_Dialogue second.
            _Right_Dialogue.SetAsFirstSibling(); 
            _Right_Empty.SetAsFirstSibling();
        }

        private void OnEnable() {
            // Relative tween adding 0.1 to the scale over 0.1 s, looped twice with Yoyo so it
            // returns to the starting size, giving a pop each time the bubble is enabled.
            _DialogueRect.DOScale((Vector2.one * 0.1f),0.1f).SetRelative().SetLoops(2, LoopType.Yoyo); 
        }
    }

    /// <summary>
    /// 回访页面
    /// </summary>
    public class RecallView: MonoBehaviour { 
        public GameObject _RecallDialoguePrefab;
        public GameObject _RecallDialogueOutPrefab; 
        public Transform _Content;
        
        private RecallConfig _CurrentConfig;
        public void StartRecall(string recallID) {
            gameObject.SetActive(true);
            _CurrentConfig = Recall.RecallCtrl.Instance._Config.Dic.TryGetDicValue(recallID);
            CoroutineManager.Instance.AddCoroutine("Recall", IRecall());
        }
        
        public void Close() {
            CoroutineManager.Instance.RemoveCoroutine("Recall");
            gameObject.SetActive(false);
            _Content.ForeachChild(x => {
                Destroy(x.gameObject);
            }); 
        }

        IEnumerator IRecall() {
            CreateDialogueOut("UI_RecallDialogueText_StartRecall".ToLanguage()); 
            foreach (var config in _CurrentConfig.DiaConfig) {
                CreateDialogue(config);
                yield return new WaitUntil(() => Input.GetMouseButtonDown(0));
                // Moves past the frame of the click, so one mouse-down advances only one line.
                yield return new WaitForFixedUpdate();
            }
            
            CreateDialogueOut("UI_RecallDialogueText_FinishRecall".ToLanguage()); 
            yield return new WaitUntil(() => Input.GetMouseButtonDown(0));
            // Close also removes this coroutine by its "Recall" name.
            Close();
            
        }

        void CreateDialogue(DialogueConfig config) {
            var prefab = Instantiate(_RecallDialoguePrefab);  
            // Passing false keeps the prefab's local layout under _Content instead of its world
            // position.
            prefab.transform.SetParent(_Content, false);
            prefab.GetComponent<RecallDialogue>().SetData(config);  
        }

        void CreateDialogueOut(string text) {
            var prefab = Instantiate(_RecallDialogueOutPrefab); 
            prefab.transform.SetParent(_Content, false);
            var context = prefab.GetComponentInChildren<Text>();
            if (context) {
                context.text = text;
            }
        }
    }
}
