// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount, TDGAMission, TDGAVirtualCurrency): logs what it is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum AccountType
{
    ANONYMOUS = 0
}

public static class TalkingDataGA
{
    private static string _DeviceId;

    public static void OnStart(string appId, string channelId)
    {
        Debug.Log($"[TalkingData] OnStart appId:{appId} channel:{channelId}");
    }

    // One id per device; here the data folder stands for the device, so a run keeps its id across restarts.
    public static string GetDeviceId()
    {
        if (_DeviceId == null)
        {
            _DeviceId = SdkDevice.Id("TalkingData");
        }
        return _DeviceId;
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        string values = parameters == null ? "" : string.Join(", ", parameters.Select(p => $"{p.Key}={p.Value}"));
        Debug.Log($"[TalkingData] OnEvent {actionId} {{{values}}}");
    }
}

public class TDGAAccount
{
    private readonly string _AccountId;

    private TDGAAccount(string accountId)
    {
        _AccountId = accountId;
    }

    public static TDGAAccount SetAccount(string accountId)
    {
        Debug.Log($"[TalkingData] SetAccount {accountId}");
        return new TDGAAccount(accountId);
    }

    public void SetAccountType(AccountType type)
    {
        Debug.Log($"[TalkingData] {_AccountId} SetAccountType {type}");
    }

    public void SetLevel(int level)
    {
        Debug.Log($"[TalkingData] {_AccountId} SetLevel {level}");
    }

    public void SetGameServer(string gameServer)
    {
        Debug.Log($"[TalkingData] {_AccountId} SetGameServer {gameServer}");
    }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        Debug.Log($"[TalkingData] Mission OnBegin {missionId}");
    }

    public static void OnCompleted(string missionId)
    {
        Debug.Log($"[TalkingData] Mission OnCompleted {missionId}");
    }

    public static void OnFailed(string missionId, string cause)
    {
        Debug.Log($"[TalkingData] Mission OnFailed {missionId} cause:{cause}");
    }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType,
        double virtualCurrencyAmount, string paymentType)
    {
        Debug.Log($"[TalkingData] OnChargeRequest order:{orderId} item:{iapId} {currencyAmount} {currencyType} " +
                  $"virtual:{virtualCurrencyAmount} via:{paymentType}");
    }

    public static void OnChargeSuccess(string orderId)
    {
        Debug.Log($"[TalkingData] OnChargeSuccess order:{orderId}");
    }
}
