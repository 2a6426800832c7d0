/*
 * Serializable holder for the EnterHangUpGameTimes counter kept in PlayState.
 */
using System;
using System.Security.Policy;
using UnityEngine;

[Serializable]
public class PlayHangupStates
{
    public int EnterHangUpGameTimes;
}
