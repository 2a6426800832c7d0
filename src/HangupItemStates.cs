/*
 * Serializable list of HangupItemState records, each starting at level "1".
 */
using System;


[Serializable]
public class HangupItemStates : SerializationList<HangupItemState>
{

}
[Serializable]
public class HangupItemState : GameDataBase
{
    public string lv;
    public HangupItemState()
    {
        lv = "1";
    }
}
