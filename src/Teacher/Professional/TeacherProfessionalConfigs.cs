/*
 * Data shapes for the teacher title configuration: a wrapper holding the list, and one
 * serializable row per title whose levels, limits and conditions are all stored as strings.
 */
using System;
using System.Collections.Generic;
namespace Teacher.Professional
{
    public class TeacherProfessionalConfigs
    {
        public List<TeacherProfessionalConfig> teacherProfessionalConfigs;
    }

    [Serializable]
    public class TeacherProfessionalConfig
    {
        //职称等级
        public string PLv;
        //职称名称
        public string PName;
        //职称分级最低起始
        public string PMinLevel;
        //职称分级最大终止
        public string PMaxLevel;
        //晋级解锁条件
        public string PUnlockNextCondition;
        //对应师资等级
        public string PLimitTeacherLevel;
        //对应道具等级
        public string PLimitItemLevel;
    }
}
