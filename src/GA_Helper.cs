/*
 * Builds and sends analytics events whose keys and values are language-table IDs, resolved through
 * LanguageManager into Chinese or English text before sending. GA_Struct holds one key/value pair
 * plus optional format arguments. Send_GAEvent goes through Send_TalkingDataEvent and
 * GetTalkGaDic, which turn a list of pairs into a Chinese-text dictionary for
 * TalkingDataGA.OnEvent. ChargeRequest and ChargeSuccess form a pair: the order ID returned by the
 * first is meant to be passed back to the second. SendIOSGA and SendBeacon send one English-text
 * pair each, and GABeaconFirstGuide_Helper sends first-guide beacons only while its static tracing
 * instance exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;
using System.Text;

public class GA_Helper
{
    /// <summary>
    /// Adds nothing of its own and passes the same arguments straight to Send_TalkingDataEvent.
    /// </summary>
    public static void Send_GAEvent(string eventKeyLanID, List<GA_Struct> _GA_Structs)
    {
        Send_TalkingDataEvent(eventKeyLanID, _GA_Structs);
    }

    public class GA_Struct
    {
        /// <summary>
        /// Key and value are IDs for LanguageManager.GetText, not display text; the format arrays
        /// also hold IDs, and each entry is translated before it fills a placeholder.
        /// </summary>
        private string _Key;
        private string[] _KeyFormat;

        private string _Value;
        private string[] _ValueFormat;

        //上传数值：key,//需字列填充{0} 中文可做字段中需要填充的东西
        //需要上传的数值
        //需要多语言上传数值key
        //多语言上传内容需要填充的字段
        public GA_Struct(string key,object value)
        {
            this._Key = key;
            // A null value is kept as null rather than becoming an empty string.
            this._Value = value != null ? value.ToString() : null;
        }
        public GA_Struct(string key,string[] keyformat ,object value, string[] valueformat)
        {
            this._Key = key;
            // The value must be non-null here, because ToString is called on it without a check.
            this._Value = value.ToString();

            this._KeyFormat = keyformat;
            this._ValueFormat = valueformat;
        }

        public string GetKeyCh()
        {
            return this.GetKey(MultiLanguageType.Chinese);
        }
        public string GetKeyEn()
        {
            return this.GetKey(MultiLanguageType.English);
        }
        private string GetKey( MultiLanguageType type)
        {
            // Translates the key first; format arguments are applied only when the array has at
            // least one entry, so a template with {0} and no arguments comes back unfilled.
            string outKey = Singleton<LanguageManager>.Instance.GetText(this._Key, type);
            if (this._KeyFormat != null &&
                this._KeyFormat.Length > 0)
            {
                // For example, a key that translates to "Reach {0}" with one format ID that
                // translates to "Math Test" gives "Reach Math_Test".
                outKey = string.Format(outKey, this.GetLanFormat(this._KeyFormat, type));
            }
            return outKey;
        }

        public string GetValueCh()
        {
            return this.GetValue(MultiLanguageType.Chinese);
        }
        public string GetValueEn()
        {
            return this.GetValue(MultiLanguageType.English);
        }
        private string GetValue(MultiLanguageType type)
        {
            string outValue = Singleton<LanguageManager>.Instance.GetText(this._Value, type);
            if (this._ValueFormat != null &&
                this._ValueFormat.Length > 0)
            {
                outValue = string.Format(outValue, this.GetLanFormat(this._ValueFormat, type));
            }
            return outValue;
        }

        private string[] GetLanFormat(string[] origin,MultiLanguageType type)
        {
            string[] output = new string[origin.Length];
            for (int i = 0, iMax = output.Length; i < iMax; i++)
            {
                // Only the arguments have spaces turned into underscores; the template text from
                // the key or value keeps its spaces.
                output[i] =  Singleton<LanguageManager>.Instance.GetText( origin[i] , type).Replace(' ','_');
            }
            return output;
        }
    }

    public static void Send_TalkingDataEvent(string eventKeyLanID, List<GA_Struct> _GA_Structs)
    {
        // A null list drops the event without sending anything, while an empty list still sends
        // the event with an empty dictionary.
        if (_GA_Structs == null)
            return;

        string eventKeyCh = eventKeyLanID.ToLanguageChinese();
        Dictionary<string, object> kvPairs = GetTalkGaDic(_GA_Structs);
        TalkingDataGA.OnEvent(eventKeyCh,kvPairs);
    }

    public static Dictionary<string, object> GetTalkGaDic(IList<GA_Struct> keyValues)
    {
        if (keyValues == null)
            return null;

        Dictionary<string, object> rst = new Dictionary<string, object>();
        foreach (GA_Struct item in keyValues)
        {
            string key = item.GetKeyCh();
            string value = item.GetValueCh();
            // Uses the indexer rather than Add, so when two items translate to the same Chinese
            // key the later one overwrites the earlier without throwing.
            rst[key] = value;
        }
        return rst;
    }

    /// <summary>
    /// 订单请求
    /// </summary>
    public static string ChargeRequest(PlayRewardArgs args)
    {
        // Builds the order ID from the device ID, the current timestamp ticks and a random integer
        // from 0 to 99999, joined by hyphens, so two requests in the same tick can still differ.
        string orderId = $"{TalkingDataGA.GetDeviceId()}-{TimeHelp.NowTimeStampTicks.ToString()}-{UnityEngine.Random.Range(0,100000)}";
        // TDGAVirtualCurrency gets the reward's Chinese text, while BDTrackAdapter on the next
        // line gets its English text.
        TDGAVirtualCurrency.OnChargeRequest(orderId, args.GetValueFormatLanguage(MultiLanguageType.Chinese), 1, "CNY", 1, "AliPay");
        BDTrackAdapter.checkoutEvent("play_ad", "ad", args.GetValueFormatLanguage(MultiLanguageType.English), 1, 1);
        return orderId;
    }
    /// <summary>
    /// 订单请求成功
    /// </summary>
    /// <param name="orderID"></param>
    public static void ChargeSuccess(string orderID,PlayRewardArgs args)
    {
        TDGAVirtualCurrency.OnChargeSuccess(orderID); //当玩家请求充值后，充值成功的时候调用
        BDTrackAdapter.purchaseEvent("play_ad", "ad", args.GetValueFormatLanguage(MultiLanguageType.English), 1, "IOS", 1);
    }

    /// <summary>
    /// Because of the Conditional attributes, calls to this method, including the evaluation of
    /// their arguments, are compiled only when UNITY_IOS or UNITY_EDITOR is defined.
    /// </summary>
    [Conditional("UNITY_IOS"),Conditional("UNITY_EDITOR")]
    public static void SendIOSGA(string eNameID,GA_Struct kvPair)
    {
        // The English event name gets a "cus_" prefix, and the key and value are sent in English
        // as a single-entry dictionary.
        string xxName = "cus_" + eNameID.ToLanguageEnglish();
        string keyEn = kvPair.GetKeyEn();
        string valueEn = kvPair.GetValueEn();
        var evDic = new Dictionary<string, string>() { { keyEn, valueEn } };
        BDTrackAdapter.EventV3(xxName, evDic);
    }


    /// <summary>
    /// Calls are compiled only when the TestMode symbol is defined.
    /// </summary>
    [Conditional("TestMode")]
    static void Log(string eID, string eKey, string eValue,string topic = "Event") 
    {
        StringBuilder _sb = new StringBuilder();
        _sb.Append("统计事件名----->");
        _sb.Append($"==={topic}:<color=red>{eID.ToLanguageChinese()}</color>===");
        _sb.Append($"---Key:<color=blue>{eKey}</color>----");
        _sb.Append($"---Value:<color=cyan>{eValue}</color>----");
    }

    /// <summary>
    /// All three IDs are translated to English, and the event is sent with exactly one key/value
    /// entry.
    /// </summary>
    public static void SendBeacon(string eventLanID, string keyLanID, string valueLanID)
    {
        var eventNameEn = eventLanID.ToLanguageEnglish();
        var keyEn = keyLanID.ToLanguageEnglish();
        var valueEn = valueLanID.ToLanguageEnglish();

        Dictionary<string,string> eventValues = new Dictionary<string, string>();
        eventValues[keyEn] = valueEn;
        BeaconAction.Event(eventNameEn, eventValues);
    }
}

//Begin 首次引导相关埋点 //单独写一个类，进行首次引导相关的埋点。
//引导开始：当玩家进入游戏第一次完成准备工作交给学渣，并且第一次开始新手引导的谈话内容后， 开始进行首次引导埋点。
//进入关卡：当进入关卡界面后。 
//解答题目（关卡关键事件点）：成功进入关卡后，通过答题过掉每一个题目都进行一次埋点。
//退出时点(关卡较长，可能多点)。
namespace GABeaconFirstGuide_Helper
{
/// <summary>
/// The private instance holds no data; whether it exists is the tracing flag. StartTrace creates it
/// only when it is absent, FinisTrace clears it, and every event method below returns without
/// sending while it is null.
/// </summary>
public sealed class GABeaconFirstGuide_Helper
{
    private static GABeaconFirstGuide_Helper m_TracingInstance;
    public static bool isInTracing { get { return m_TracingInstance != null; } }

    private GABeaconFirstGuide_Helper() { }
    public static void StartTrace()
    {
        if (isInTracing)
        {
            return;
        }
        m_TracingInstance = new GABeaconFirstGuide_Helper();
    }
    public static void FinisTrace()
    {
        if (!isInTracing)
        {
            return;
        }
        m_TracingInstance = null;
    }

    /// <summary>
    /// 接口注释：类型1，事件埋点
    ///<para>
    ///“事件”下的“键“字段：GA_FirstGuide_Key
    ///“事件”下的“值”字段 ：GA_FirstGuide_Value
    ///</para>
    /// </summary>
    private static void SendBeacon(string eventKey)
    {
        // The key and value IDs are fixed for every first-guide beacon, so only the event ID tells
        // the events apart.
        GA_Helper.SendBeacon(eventKey, "GA_FirstGuide_Key", "GA_FirstGuide_Value");
    }

    /// <summary>
    /// 引导开始：当玩家进入游戏第一次完成准备工作交给学渣，并且第一次开始新手引导的谈话内容后， 开始进行首次引导埋点。
    /// </summary>
    public static void StartGuide()
    {
        if (!isInTracing)
        {
            return;
        }
        GABeaconFirstGuide_Helper.SendBeacon("GA_FirstGuide_Event_StartGuide");
    }
    /// <summary>
    /// 进入关卡：当进入关卡界面后。 
    /// </summary>
    public static void EnterLevel1()
    {
        if (!isInTracing)
        {
            return;
        }
        GABeaconFirstGuide_Helper.SendBeacon("GA_FirstGuide_Event_EnterLevel1");
    }

    /// <summary>
    /// 退出时点(关卡较长，可能多点)。
    /// </summary>
    public static void CloseGame()
    {
        if (!isInTracing)
        {
            return;
        }
        GABeaconFirstGuide_Helper.SendBeacon("GA_FirstGuide_Event_CloseGame");
    }

    /// <summary>
    /// 解答题目（关卡关键事件点）：成功进入关卡后，通过答题过掉每一个题目都进行一次埋点。
    /// </summary>
    public static void ClearQuestion(int orderIndex)
    {
        if (!isInTracing)
        {
            return;
        }
        // The template is translated to English before orderIndex is inserted, so its {0}
        // placeholder must survive translation; with index 3 the translated text gets "3" in that
        // place.
        GABeaconFirstGuide_Helper.SendBeacon(string.Format("GA_FirstGuide_Event_ClearRiddle_Format1".ToLanguageEnglish(), orderIndex));
    }
}
}
//End 首次引导相关埋点
