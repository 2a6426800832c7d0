namespace Character
{
    /// <summary>
    /// Bonus kinds named by the ID of the character that gives them (see GetCharacterBonus).
    /// </summary>
    public enum CharacterAttribute
    {
        ClassCommitteeTime = 1005,
        ABHangUpLevelUpConsumerReduce = 1006,
    }
}
