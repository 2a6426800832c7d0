/*
 * Computes an exam bonus as a big-decimal string. CreateBonus feeds the level and bonus of
 * classroom item 1004 into ScoreSimulate. GetBonus multiplies the simulated final bonus by
 * bonusMult and a character bonus percentage.
 */
using UnityEngine;

public class ScoreCreator
{
    public ScoreSimulate simulate { get; private set; }

    private float bonusMult = 1f;

    public ScoreCreator()
    {
        this.simulate = new ScoreSimulate(1f);
    }

    public ScoreCreator(float mult)
    {
        this.simulate = new ScoreSimulate(mult);
    }

    public void Reset()
    {
        this.bonusMult = 1f;
        this.simulate.Reset();
    }

    public void SetBonusMult(float mult)
    {
        this.bonusMult = mult;
    }

    public string GetBonus()
    {
        Singleton<Character.CharacterCtrl>.Instance.GetCharacterBonus(1013, out float ret, 0);
        // The character bonus is a percentage. For example, 25 gives 1.25, and with bonusMult 2
        // the simulated bonus is multiplied by 2.5.
        var mult = 1 + ret * 0.01f;
        // The invariant culture keeps a dot as the decimal separator in the string passed to
        // BigDecimal.Mul.
        var Bonusvalue = (this.bonusMult * mult).ToString(System.Globalization.CultureInfo.InvariantCulture);
        var str2 = this.simulate.FinalBonus();
        var ret2 = BigDecimal.Mul(Bonusvalue, str2, false);
        return ret2;
    }

    public virtual void CreateBonus()
    {
        var itemBonus = Singleton<HangupGame.ClassroomAbilityCtrl>.Instance.GetItemBonusValue(1004);
        // Both strings must parse or nothing is simulated. The bonus is truncated to an int.
        if (float.TryParse(itemBonus.lastValue, out float bonus) && int.TryParse(itemBonus.lastLv, out int itemLv))
        {
            this.simulate.Create(itemLv, (int)bonus);
        }
    }
}
