/// <summary>
/// Special bonus of a quiz question, read from AnswerConfig.BonusType; the value is also the child
/// index of the bonus icon switches.
/// </summary>
public enum AnswerBonusType
{
    None = 0,
    ClassCommittee = 1,
    LearnPoint = 2,
    StarPoint = 3,
}
