/*
 * Shows an "x" count label that resets to x0 on enable; PlayAnim stores the next value, which
 * appears only once OnUpdateText runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnswerQuestionTopic : MonoBehaviour
{
    public Text _Text;
    private string _NextText;

    void OnEnable()
    {
        this._Text.text = "x0";
    }

    public void OnUpdateText()
    {
        _Text.text = _NextText;
    }

    public void PlayAnim(string nextText)
    {
        GetComponent<Animator>().Play("GetBonusAnim");
        _NextText = string.Format("x{0}", nextText);
    }
}
