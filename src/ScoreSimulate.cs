/*
 * Simulates an exam over the students in player data and derives its bonus. Create takes the first
 * config whose ScoreGreater is at least the item bonus, or the last config when none is. It splits
 * the student count across grades by that config's probabilities, takes the config's average and
 * evaluates a bonus formula with RPN. FinalBonus multiplies that basic bonus by the constructor's
 * multiplier and caches the string until Reset clears it.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Linq;

public class ScoreSimulate : IScoreSimulate
{
    #region props

    public int _averageScore { get; private set; }

    public int[] _scoreDistribute { get; private set; }

    #endregion


    #region private fields
    string _basictBonus;

    string _finalBonus;

    private readonly float _bonusMultBase = 1f;

    int _totalStudentNumber;
    int itemLv;
    int itemBonus;
    #endregion

    public ScoreSimulate(float bonusMult)
    {
        this._bonusMultBase = bonusMult;
        Reset();
    }

    public void Reset()
    {
        _finalBonus = "";
        itemBonus = 0;
    }

    int ItemBonus2Level(int bonus)
    {
        // For example, 420 gives (420 - 300) / 50 = 2, and anything below 350 gives 0.
        return Mathf.Max(0, (bonus - 300) / 50);
    }

    public void Create(int itemLv, int itemBonus)
    {
        this.itemBonus = itemBonus;
        this.itemLv = itemLv;

        List<ScoreSimulateConfig> list = Singleton<LocalConfigsCtrl>.Instance._ScoreSimulateConfigs.scoreSimulateConfigs;
        ScoreSimulateConfig simulate = list.FirstOrDefault(x => x.ScoreGreater >= itemBonus);
        if (simulate == null)
        {
            simulate = list[list.Count - 1];
            Debug.LogError(string.Format("Can not find simulate {0}", itemBonus));
        }

        GenerateScore(simulate.scoreArray);
        _averageScore = simulate.GenAverage();
        GenBasicBonus();
    }

    void GenerateScore(float[] probability)
    {
        _totalStudentNumber = Singleton<LocalDataCtrl>.Instance._PlayerData.studentTotal.Count;

        int totalGrade = probability.Length;
        _basictBonus = "";
        _averageScore = 0;
        _scoreDistribute = new int[totalGrade];

        float totalProbability = 0f;
        int totalcount = 0;
        for (int i = 0; i < totalGrade; i++)
        {

            // Each grade gets its truncated share of the students. For example, 10 students at
            // 0.25, 0.25 and 0.5 give 2, 2 and 5.
            _scoreDistribute[i] = (int)(_totalStudentNumber * probability[i]);
            _scoreDistribute[i] = Mathf.Clamp(_scoreDistribute[i], 0, _totalStudentNumber);
            totalcount += _scoreDistribute[i];
            totalProbability += probability[i];
            if (totalProbability - 1f > 0.001f)
            {
                throw new System.Exception("考试成绩分数分布异常");
            }
            // Once the running probability reaches 1 within 0.001, the students lost to truncation
            // join this grade and later grades stay 0. In the example, the last grade becomes 5 +
            // 1 = 6.
            if (Mathf.Abs(1 - totalProbability) < 0.001f)
            {
                var remain = _totalStudentNumber - totalcount;

                _scoreDistribute[i] += remain;
                break;
            }
        }

        int sum = 0;

        for (int i = 0; i < totalGrade; i++)
        {
            int num = _scoreDistribute[i];
            for (int j = 0; j < num; j++)
            {
                sum += Level2Score(i);
            }
        }
    }

    int Level2Score(int lv)
    {
        int min = 0;
        int max = 750;
        // Grade 0 or below scores 350 to 399, and grade n from 1 to 6 scores 350+50n to 399+50n.
        // Grade 7 or above scores exactly 750, because Random.Range returns min when min equals
        // max.
        if (lv <= 0)
        {
            min = 350;
            max = 400;
        }
        else if (lv >= 7)
        {
            min = 750;
            max = 750;
        }
        else
        {
            min = 350 + (lv * 50);
            max = 400 + (lv * 50);
        }
        return Random.Range(min, max);
    }

    void GenBasicBonus()
    {
        // A level or bonus of zero or less skips the formula and leaves the basic bonus empty.
        if (itemBonus > 0 && itemLv > 0)
        {
            // For level 2, bonus 400 and 10 students, this reads
            // 1.11^2*2*400*10*0.15+1.155^2*2*10*1.4. A failed parse leaves _basictBonus empty.
            string formula = string.Format("1.11^{0}*{0}*{1}*{2}*0.15+1.155^{0}*{0}*{2}*1.4", itemLv, itemBonus, _totalStudentNumber);

            RPN rPN = new RPN();
            if (rPN.Parse(formula))
            {
                string value = rPN.Evaluate().ToString();
                _basictBonus = value;
            }
            else
            {
                Debug.LogError(string.Format("考试奖励解析失败:公式={0}", formula));
            }
        }
    }

    public string FinalBonus()
    {
        // The empty string marks the cache as unset. After Reset, the next call recomputes from
        // the basic bonus of the last Create.
        if (string.IsNullOrEmpty(_finalBonus))
        {
            _finalBonus = BigDecimal.Mul(_basictBonus, _bonusMultBase.ToString(System.Globalization.CultureInfo.InvariantCulture), false);
        }
        return _finalBonus;
    }
}
