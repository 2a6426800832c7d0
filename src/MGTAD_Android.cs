/*
 * Ad backend that forwards interstitial, full-screen and rewarded calls to static methods of one
 * Java class, which the static constructor finds once, on Android only. Banner, square and feed
 * methods switch on the platform, but every case is empty, so they do nothing and their readiness
 * checks return false everywhere. The interstitial and full-screen video pairs call the same two
 * Java methods, so their readiness checks agree and both show calls reach the same Java method.
 */
using System;
using UnityEngine;

public class MGTAD_Android : IAdInterface
{
	static AndroidJavaClass androidCall;
	static MGTAD_Android()
	{
		if (Application.platform != RuntimePlatform.Android)
			return;
		var thisActivity = AndroidJavaClassMgr.Instance.GetCurrentActivity();
		androidCall = new AndroidJavaClass("com.norvario.mintegralad.MintegralAd");
	}
	public MGTAD_Android Init(MGTAdConfig config)
	{
		// Trimming drops whitespace pasted into Inspector fields before the IDs reach Java.
		string APP_ID = config.AdAppId.Trim();
		string APP_Key = config.AppKey.Trim();
		string BannerCodeID = config.BannerCodeID.Trim();
		string CubeCodeID = config.CubeCodeID.Trim();
		string InterteristalCodeID = config.InterteristalCodeID.Trim();
		string FullScreenVideoCodeID = config.FullScreenVideoCodeID.Trim();
		string RewardVideoCodeID = config.RewardVideoCodeID.Trim();
		string SplashCodeID = config.SplashCodeID.Trim();
		initArg(APP_ID, APP_Key, SplashCodeID, BannerCodeID, CubeCodeID, InterteristalCodeID, FullScreenVideoCodeID, RewardVideoCodeID);
		// Returns this so creation and setup can be one expression.
		return this;
	}
	static void initArg(string APP_ID, string APP_Key, string SplashCodeID, string BannerCodeID, string CubeCodeID, string InterteristalCodeID, string FullScreenVideoCodeID, string RewardVideoCodeID)
	{
		if (Application.platform != RuntimePlatform.Android)
			return;

		// Java init gets six positional strings in this order: app ID, app key, banner,
		// interstitial, full-screen video, rewarded; any change must match the Java signature.
		androidCall.CallStatic("init", APP_ID, APP_Key, BannerCodeID, InterteristalCodeID,
			FullScreenVideoCodeID, RewardVideoCodeID);
	}

	public void RetryInitSdk()
	{
		// Only logs that reloading the SDK is temporarily unavailable.
		Debug.LogWarning("-----重新加载sdk 暂时不可用-----");
	}

	public bool IsBannerReady()
	{
		bool ret = false;
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				break;
			case RuntimePlatform.IPhonePlayer:
				break;
		}
		return ret;
	}

	public void ShowBannerAd()
	{
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				break;
			case RuntimePlatform.IPhonePlayer:
				break;
		}
	}

	public void HideBannerAd()
	{
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				break;
			case RuntimePlatform.IPhonePlayer:
				break;
		}
	}

	public bool IsCubeReady()
	{
		bool ret = false;
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				break;
			case RuntimePlatform.IPhonePlayer:
				break;
		}
		return ret;
	}

	public void ShowClueAd()
	{
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				break;
			case RuntimePlatform.IPhonePlayer:
				break;
		}
	}
	//方形隐藏
	public void HideClueAd()
	{
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				break;
			case RuntimePlatform.IPhonePlayer:
				break;
		}
	}

	public bool IsInterAdOk()
	{
		bool ret = false;
		// Off Android androidCall is null, so this return keeps the call below from running.
		if (Application.platform != RuntimePlatform.Android)
			return ret;
		ret = androidCall.CallStatic<bool>("IsInterstitialVideoOk");
		return ret;
	}

	public bool IsInterAd_WaitTimeOk()
	{
		// Always true, so ShowInterstitialAd_WaitTime behaves like a plain show.
		return true;
	}

	public void ShowInterstitialAd_WaitTime()
	{
		ShowInterstitialAd();
	}

	public void ShowInterstitialAd()
	{
		if (Application.platform != RuntimePlatform.Android)
			return;
		androidCall.CallStatic("ShowInterstitialVideoAd");
	}

	public bool IsRewardAdOk()
	{
		bool ret = false;
		if (Application.platform != RuntimePlatform.Android)
			return ret;
		ret = androidCall.CallStatic<bool>("IsRewardAdOk");
		return ret;
	}

	public void ShowRewardAd(Action<bool> action)
	{
		if (Application.platform != RuntimePlatform.Android)
			return;
		var thisActivity = AndroidJavaClassMgr.Instance.GetCurrentActivity();
		// Method names are matched against the Java class as strings at run time, so a mismatch
		// only surfaces when this line runs.
		androidCall.CallStatic("ShowRewardAd");
	}
	public void ShowRewardAd2() { ShowRewardAd(null); }

	public bool IsFullScreenVideoAdReady()
	{
		bool ret = false;
		if (Application.platform != RuntimePlatform.Android)
			return ret;
		// Same Java query as IsInterAdOk, so both checks return the same answer at the same
		// moment.
		ret = androidCall.CallStatic<bool>("IsInterstitialVideoOk");
		return ret;
	}

	public void ShowFullScreenVideoAd()
	{
		if (Application.platform != RuntimePlatform.Android)
			return;

		androidCall.CallStatic("ShowInterstitialVideoAd");
	}

	public void ShowExpressFeedAd()
	{
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				break;
			case RuntimePlatform.IPhonePlayer:
				break;
		}
	}

	public void HideExpressFeedAd()
	{
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				break;
			case RuntimePlatform.IPhonePlayer:
				break;
		}
	}

	public bool IsExpressFeedReady()
	{
		bool ret = false;
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				break;
			case RuntimePlatform.IPhonePlayer:
				break;
		}
		return ret;
	}
}
