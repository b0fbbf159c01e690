/*
 * Passes game log messages on to Unity's Debug log, choosing its error, warning or plain output
 * from the given log type.
 */
using UnityEngine;

/// <summary>
/// The game's log, through Unity's Debug log.
/// </summary>
public static class Logger
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void Log(object message, LogType logType)
	{
		switch (logType)
		{
			case LogType.Error:
			case LogType.Exception:
			case LogType.Assert:
				Debug.LogError(message);
				break;
			case LogType.Warning:
				Debug.LogWarning(message);
				break;
			// LogType.Log and any other value go to the plain log.
			default:
				Debug.Log(message);
				break;
		}
	}
}
