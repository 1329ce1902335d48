/// <summary>
/// Wraps UnityEngine.Debug.Log with a level prefix. Each method is Conditional("ENABLE_LOG"), so
/// calls and their argument evaluation vanish unless that symbol is defined.
/// </summary>
public class Log {
	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void Info(object message) {
		UnityEngine.Debug.Log("Log.Info : " + message);
	}

	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void Warning(object message) {
		UnityEngine.Debug.Log("Log.Warning : " + message);
	}

	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void Error(object message) {
		UnityEngine.Debug.Log("Log.Error : " + message);
	}
}
