/*
 * Abstract handler for one application log entry: its condition text, stack trace and LogType.
 */
using UnityEngine;

public abstract class BuglyCallback
{
	public abstract void OnApplicationLogCallbackHandler( string condition, string stackTrace, LogType type );
}
