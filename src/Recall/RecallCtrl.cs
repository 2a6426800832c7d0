/*
 * Holds the config data for recall dialogues and their speakers, plus a controller that looks them
 * up. Both config containers serialize a list and rebuild an ID-keyed dictionary from it in
 * Unity's OnAfterDeserialize callback. RecallCtrl reads these containers from LocalConfigsCtrl. It
 * loads a speaker's head icon from the textures asset bundle by its ResName.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using Object = UnityEngine.Object;
using Random = System.Random;
using Sequence = DG.Tweening.Sequence;

namespace Recall {
    //回访配置
    [Serializable]
    public class RecallConfigs : UnityEngine.ISerializationCallbackReceiver {
        public Dictionary<string, RecallConfig> Dic = new Dictionary<string, RecallConfig>();
        public List<RecallConfig> recallConfigs = new List<RecallConfig>();

        /// <summary>
        /// Rebuilds Dic from the list keyed by ID; OnBeforeSerialize does the reverse, so edits
        /// made to Dic are written back to the list.
        /// </summary>
        public void OnAfterDeserialize() {
            Utility_DicSerializ<RecallConfig, string>.List2Dic(recallConfigs, out Dic,
                (x) => { return x.ID; });
        }

        public void OnBeforeSerialize() {
            Utility_DicSerializ<RecallConfig, string>.Dic2List(Dic, out recallConfigs);
        }
    }
    
    [Serializable]
    public class RecallConfig {
        public string ID;
        public List<DialogueConfig> DiaConfig;
    }

    [Serializable]
    public class DialogueConfig {
        public string ID;
        public string DialogueID;  //回访ID
        public string SpeakerNameID;
        public string HeadIconID;
        public string DialogueContentID;
        public string Direction; //方向 1--右侧说话人 或者 ""-- 左侧说话人
        public bool IsLeft() {
            // "0", null or empty means the left side; any other value, such as "1", means the
            // right side.
            return Direction == "0" || string.IsNullOrEmpty(Direction);
        }
    }

    /// <summary>
    /// 回访角色信息
    /// </summary>
    [Serializable]
    public class RecallCharacterConfigs : ISerializationCallbackReceiver {
        public List<RecallCharacterConfig> recallCharacterConfigs;
        public Dictionary<string, RecallCharacterConfig> _Dic;

        public void OnAfterDeserialize() {
            Utility_DicSerializ<RecallCharacterConfig, string>.List2Dic(recallCharacterConfigs, out _Dic,
                x => x.ID);
        }

        /// <summary>
        /// Nothing is copied back, so the list stays the only serialized source and changes to _Dic
        /// are not written out.
        /// </summary>
        public void OnBeforeSerialize() { }
    }

    [Serializable]
    public class RecallCharacterConfig {
        public string ID;
        public string Name;
        public string ResName;
    }

    public class RecallCtrl : BaseCtrl<RecallCtrl> {
        public RecallConfigs _Config => LocalConfigsCtrl.Instance._RecallConfigs;
        public RecallCharacterConfigs _CharConfig => LocalConfigsCtrl.Instance._RecallCharacterConfigs;

        protected override void Initialize() { }

        protected override void OnGameStart() { }

        public RecallCharacterConfig FindCharConfig(string charId) {
            return _CharConfig._Dic.TryGetDicValue(charId);
        }

        public Sprite GetHeadIcon(string recallSpeakerId) {
            var conf = FindCharConfig(recallSpeakerId);
            // Expects a known speaker ID, since conf is used without a null check;
            // RecallDialogue.SetData checks FindCharConfig before calling this.
            return AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, conf.ResName);
        }
    }
}
