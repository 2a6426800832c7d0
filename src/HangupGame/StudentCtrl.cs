using UnityEngine;

namespace HangupGame
{
    /// <summary>
    /// The classroom's students: new students, and the books they study while the player is away
    /// from the classroom.
    /// </summary>
    public class StudentCtrl : BaseCtrl<StudentCtrl>
    {
        /// <summary>
        /// Study time of one book at normal speed.
        /// </summary>
        public const float SecondPerBook = 2f;

        /// <summary>
        /// Student count when the classroom last showed it; 0 until the first visit.
        /// </summary>
        public int _StudentNumberLastCheck { get; set; }

        private bool _InClassroom;
        private int _ExitClassroomStamp = -1;

        /// <summary>
        /// True when every student's desk would be full by now, counting the books studied since
        /// the player left the classroom.
        /// </summary>
        public bool _IsFullBookNowEstimate
        {
            get
            {
                int max = LocalConfigsCtrl.Instance._GameConfig.MaxBookNumber;
                int gain = _InClassroom ? 0 : GetBooksStudiedAway();
                foreach (var item in LocalDataCtrl.Instance._PlayerData.studentTotal)
                {
                    if (item.nowBookNumber + gain < max)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        protected override void Initialize()
        {
        }

        protected override void OnGameStart()
        {
        }

        public void OnEnterClassroom()
        {
            _InClassroom = true;
        }

        public void OnExitClassroom()
        {
            _InClassroom = false;
            _ExitClassroomStamp = TimeHelp.NowTimeStampTicks;
            LocalDataCtrl.Instance.SavePlayerData();
        }

        /// <summary>
        /// Gives every student the books studied while the player was away, then starts counting
        /// afresh.
        /// </summary>
        public void FindLoseStudent()
        {
            int gain = GetBooksStudiedAway();
            _ExitClassroomStamp = -1;
            if (gain <= 0)
            {
                return;
            }
            int max = LocalConfigsCtrl.Instance._GameConfig.MaxBookNumber;
            foreach (var item in LocalDataCtrl.Instance._PlayerData.studentTotal)
            {
                item.nowBookNumber = Mathf.Max(item.nowBookNumber, Mathf.Min(max, item.nowBookNumber + gain));
            }
            foreach (var student in Object.FindObjectsOfType<Student>())
            {
                student.UpdateBookUI();
            }
        }

        public void AddStudent()
        {
            LocalDataCtrl.Instance._PlayerData.studentTotal.Add(new ClassmateData() { sex = Random.Range(0, 2) });
            LocalDataCtrl.Instance.SavePlayerData();
            UIRoot.Instance.ShowMessage_Student("1");
            EventCentre.Broadcast(GameEventType.OnGetStudent_NoArgs);
        }

        private int GetBooksStudiedAway()
        {
            if (_ExitClassroomStamp < 0)
            {
                return 0;
            }
            return (int)(Mathf.Max(0, TimeHelp.NowTimeStampTicks - _ExitClassroomStamp) / SecondPerBook);
        }
    }
}
