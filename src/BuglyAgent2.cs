/*
 * Initializes an Android-side agent once per process. InitWithAppId ignores empty ids, then calls
 * the Java class's static InitWithAppId with the current activity and the id, and sets
 * IsInitialized.
 */
using UnityEngine;

public class BuglyAgent2
{
	public static bool IsInitialized = false;

	private static readonly string GAME_AGENT_CLASS = "com.norvario.bugly.BuglyAgent";

	static AndroidJavaClass _gameAgentClass = null;
	public static AndroidJavaClass GameAgent
	{
		get
		{
			// Created on first access and reused afterwards.
			if ( _gameAgentClass == null )
				_gameAgentClass = new AndroidJavaClass( GAME_AGENT_CLASS );
			return _gameAgentClass;
		}
	}

    public static void InitWithAppId( string appId )
	{
		if ( IsInitialized )
			return;

        if ( string.IsNullOrEmpty( appId ) )
        {
            return;
        }

		InitBuglyAgent( appId );
	}

    private static void InitBuglyAgent( string appId )
	{
		if ( IsInitialized )
			return;

        GameAgent.CallStatic( "InitWithAppId", AndroidJavaClassMgr.Instance.GetCurrentActivity(), appId );

		Debug.Log( "==BuglyAgent2 InitWithAppId:" + appId );

		// Set only after the Java call returns, so if that call throws, a later call can try
		// again.
		IsInitialized = true;
	}
}
