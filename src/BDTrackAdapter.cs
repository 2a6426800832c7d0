/*
 * Reads BDActionAppID and BDActionAppName from the channel's AnalyzeAsset and hands them to
 * InitBDTrack; the other static methods take event data by parameter.
 */
using System.Collections.Generic;
using UnityEngine;

public class BDTrackAdapter
{
    public static void Init()
    {
        string sAppName = "";
        AnalyzeAsset config = AnalyzeAsset.GetConfig();
        // Init goes on only when CheckBDAction returns true and a config was found; GetConfig
        // returns null when the channel has no asset.
        if (AnalyzeAsset.CheckBDAction(config))
        {
            if (config != null)
            {
                string appID = config.BDActionAppID;
                sAppName = config.BDActionAppName;
                InitBDTrack(appID, sAppName);
            }
        }
    }

    /// <summary>
    /// isDebug defaults to false, and Init never passes it.
    /// </summary>
    private static void InitBDTrack(string sAppID, string sAppName, bool isDebug = false)
    {
    }
    public static void registerEvent(string method)
    {
    }
    public static void loginEventByMethod(string method)
    {
    }
    public static void updateLevelEventWithLevel(int level)
    {
    }
    public static void questEventWithQuestID(string questID, string questType, string questName, int questNumer, string description)
    {
    }
    public static void checkoutEvent(string type, string contentName, string contentID, int contentNumber, int currency_amount)
    {
    }
    public static void purchaseEvent(string type, string contentName, string contentID, int contentNumber, string paymentChannel, int currency_amount)
    {
    }
    public static void EventV3(string sEventID, Dictionary<string, string> param)
    {
    }
}
