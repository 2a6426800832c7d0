/*
 * Serializable holder for a single preparation flag.
 */
namespace Teacher
{
    [System.Serializable]
    public class TeacherPrepareBulb
    {
        //准备储存
        public bool IsPreparing;
    }
}
