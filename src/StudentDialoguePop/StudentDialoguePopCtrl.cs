/*
 * Makes seated students show random speech bubbles. Initialize groups the dialogue configs by
 * condition type, and OnGameStart starts an endless coroutine. After each random wait the
 * coroutine picks a visible Student and plays a line on its DialoguePop, as long as fewer than the
 * configured number of bubbles are already shown. GetDialogue chooses the line: for ScorePoint it
 * keeps configs whose range contains the current bonus value of item 1004, and for other types it
 * picks any config of that type.
 */
using HangupGame;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using System.Linq;

namespace StudentDialoguePop {
    public class StudentDialoguePopCtrl: BaseCtrl<StudentDialoguePopCtrl> {
        public Dictionary<ConditionTypes, List<DialoguePopConfig>> _ConfigsWithType = new Dictionary<ConditionTypes, List<DialoguePopConfig>>(); 
        public DialoguePopConfigs _Configs => LocalConfigsCtrl.Instance._DialoguePopConfigs; 

        protected override void Initialize() {
            var temp_cond = new List<DialoguePopConfig>();
            foreach (var kv in _Configs._Dic) {
                var conT = kv.Value._ConditionType;
                // On a miss TryGetValue sets temp_cond to null, which leads to a new list being
                // created for that type.
                _ConfigsWithType.TryGetValue(conT, out temp_cond);
                if (temp_cond == null) {
                    temp_cond = new List<DialoguePopConfig>();
                    _ConfigsWithType[conT] = temp_cond;
                }

                // A duplicate only logs a warning and is still added, so it has twice the chance
                // of being picked.
                if (temp_cond.Contains(kv.Value)) {
                    Debug.LogWarning("Config Repeat warning " + kv.Value.ID);  
                }
                temp_cond.Add(kv.Value); 
            }
        }

        protected override void OnGameStart() {
            CoroutineManager.Instance.AddCoroutine("StudentDialoguePop", IPopLoop());
        }

        /// <summary>
        /// Every DiaPop_RandTime seconds a seated student says a line for DiaPop_LifeTime seconds,
        /// while fewer than DiaPop_CountNormal bubbles are shown.
        /// </summary>
        IEnumerator IPopLoop() {
            var config = LocalConfigsCtrl.Instance._GameConfig;
            while (true) {
                // Wait time comes from config strings parsed on every pass; a value float.Parse
                // cannot read throws inside the coroutine.
                yield return new WaitForSeconds(Random.Range(float.Parse(config.DiaPop_RandTimeMin), float.Parse(config.DiaPop_RandTimeMax)));
                var students = Object.FindObjectsOfType<Student>().Where(x => x._IsVisible).ToArray();
                // With no visible student or the bubble cap reached, the loop simply waits again.
                if (students.Length == 0 || DialoguePop.CurrentShownPopCount >= config.DiaPop_CountNormal.ToInt()) {
                    continue;
                }
                var pop = students[Random.Range(0, students.Length)].GetComponentInChildren<DialoguePop>();
                // Skipped when the chosen student has no DialoguePop child; the lifetime is
                // another random range from config.
                pop?.Play(GetDialogue(ConditionTypes.ScorePoint), Random.Range(float.Parse(config.DiaPop_LifeTimeMin), float.Parse(config.DiaPop_LifeTimeMax)));
            }
        }

        public string GetDialogue(ConditionTypes t) {
            switch (t) {
                case ConditionTypes.ScorePoint:
                    // A type with no configs throws here, since the indexer is used instead of
                    // TryGetValue.
                    var curveScorePointBonus = _ConfigsWithType[t];
                    var bonus = float.Parse(ClassroomAbilityCtrl.Instance.GetItemBonusValue(1004).lastValue);
                    var bonusRand = curveScorePointBonus.Where(x => {
                            var min = x.ConditionValue1.ToInt();
                            var max = x.ConditionValue2.ToInt();
                            // Both ends are inclusive. Example: a bonus of 15 matches ranges 10–20
                            // and 15–15 but not 16–30.
                            return bonus >= min && max >= bonus;
                        }
                    ).ToList();

                        
                        
                    if (bonusRand.Count == 0) {
                        Debug.LogError($"Rand result = 0 ,curscore bonus={bonus}");
                        // When no range matches, an error is logged and an empty string is
                        // returned.
                        return "";
                    }
                        
                    return bonusRand[Random.Range(0, bonusRand.Count)].LanguageID.ToLanguage(); 
            } 
            // Types other than ScorePoint use no condition values, only a uniform random pick.
            var curve = _ConfigsWithType[t]; 
            return curve[Random.Range(0, curve.Count)].LanguageID.ToLanguage();
        }
    }
}
