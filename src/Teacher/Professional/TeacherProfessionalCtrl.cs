/*
 * Derives the global professional title level from the combined teacher level. TpcGlobal walks the
 * title configs upward from the cached level while the total meets each config's unlock threshold,
 * then caches the result and a max flag. It broadcasts an upgrade event when the level changes
 * after it was first computed. Initialize subscribes to that event so that it opens the upgrade
 * popup.
 */
using UnityEngine;

namespace Teacher.Professional
{
    public class TeacherProfessionalCtrl : BaseCtrl<TeacherProfessionalCtrl>
    {
        public TeacherProfConfigs _Config => Singleton<LocalConfigsCtrl>.Instance._TeacherProfessionalConfigs;
        /// <summary>
        /// A value of -1 marks a level not yet computed; the first TpcGlobal call fills it without
        /// broadcasting.
        /// </summary>
        public int _PLv { get; private set; } = -1;
        public bool _PlvMaxFlag { get; private set; }


        protected override void Initialize()
        {
            EventCentre.AddListener<TeacherProfessionalUpArgs>(GameEventType.TeacherProfessionalUp, TeacherProfessionalUp);
        }
        protected override void OnGameStart()
        {
            
        }


        private void TeacherProfessionalUp(TeacherProfessionalUpArgs args)
        {
            PopWindowManager.Instance.OpenWindow<Pop_ProfessionalUp>(PopWindowName.Pop_ProfessionalUp).SetData(args.prePlv, args.curPlv);
        }



        public TeacherProfConfig GetPfcByPLv(string pLv)
        {
            for (int i = 0, len = _Config.teacherProfConfigs.Count; i < len; i++)
            {
                if (_Config.teacherProfConfigs[i].PLv.Equals(pLv))
                {
                    return _Config.teacherProfConfigs[i];
                }
            }
            return null;
        }
        public TeacherProfConfig TpcGlobal()
        {
            int totalLv = Singleton<TeacherCharacterCtrl>.Instance.GetTotalLv();
            TeacherProfConfig tpc = null;

            bool lvInOK = _PLv >= 0;
            int prePlv = _PLv;

            int count = _Config.teacherProfConfigs.Count;
            int maxCheck = count - 1;
            _PLv = Mathf.Clamp(_PLv, 0, maxCheck);
            try
            {
                // With thresholds 10, 20 and 30 for PLv 0 to 2, a cached level of 0 and a total of
                // 25, levels 0 and 1 pass and the threshold of 30 stops the walk at 2.
                while (--count >= 0)
                { //这里会看职称可以升级几次
                    tpc = GetPfcByPLv(_PLv.ToString());
                    if (tpc == null) { break; }
                    _PlvMaxFlag = false;
                    if (totalLv < int.Parse(tpc.PUnlockNextCondition))
                    {
                        break;
                    }
                    _PLv++;
                }
            }
            catch (System.Exception)
            {
            }

            // The walk can step one past the last config when the total clears every threshold, so
            // the level is clamped back and the last config is fetched again.
            _PLv = Mathf.Clamp(_PLv, 0, maxCheck);
            if (tpc == null) { tpc = GetPfcByPLv(_PLv.ToString()); }
            if (_PLv == maxCheck) { _PlvMaxFlag = true; }

            // The broadcast is skipped on the first computation and when the level did not move.
            if (lvInOK && prePlv != _PLv)
            {
                EventCentre.Broadcast(GameEventType.TeacherProfessionalUp,
                                      new TeacherProfessionalUpArgs(prePlv, _PLv));
            }
            return tpc;
        }



        public string GetRandExcavateBonusByBlobalProfLv()
        {
            var tpc = TpcGlobal();
            if (tpc == null) { throw new System.Exception("未能读取职称配置"); }
            var bonus = tpc.GetRandExcavateBonus();
            return bonus?.BonusID;
        }
    }
}
