/*
 * Calls CheckUnmakesurePop on the student and then the teacher character controllers once per
 * frame while this component is enabled.
 */
using UnityEngine;

namespace Character
{
    public class NewCharacterPopListener : MonoBehaviour{
        void Update()
        {
            Singleton<CharacterCtrl>.Instance.CheckUnmakesurePop();
            Singleton<Teacher.TeacherCharacterCtrl>.Instance.CheckUnmakesurePop();
        }
    }
}
