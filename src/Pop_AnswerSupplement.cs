/*
 * Popup whose only button closes it. The listener is added once, in Init.
 */
using UnityEngine;

 
public class Pop_AnswerSupplement : PopWindowBase
{
    public UIButton _Button;
  
    #region Window 实现
    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
        _Button.onClick.AddListener(this.OnClickReward);
    }
    #endregion

    void OnClickReward()
    {
        this.Close();
    }
}
