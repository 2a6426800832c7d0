using System;

namespace StudentDialoguePop
{
    /// <summary>
    /// One student line: its text ID and the condition (type and a value range) for saying it.
    /// </summary>
    [Serializable]
    public class DialoguePopConfig
    {
        public string ID;
        /// <summary>
        /// A ConditionTypes name or number; anything else throws when read.
        /// </summary>
        public string ConditionType;
        public string ConditionValue1;
        public string ConditionValue2;
        public string LanguageID;

        public ConditionTypes _ConditionType => (ConditionTypes)Enum.Parse(typeof(ConditionTypes), ConditionType);
    }
}
