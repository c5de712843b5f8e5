using UnityEngine;

public class DebugManager
{
    /// <summary>
    /// The is debug
    /// </summary>
    private static bool IsDebug = true;

    /// <summary>
    /// Cans the debug.
    /// </summary>
    /// <param name="state">if set to <c>true</c> [state].</param>
    public static void CanDebug(bool state)
    {
        IsDebug = state;
        // This also switches Unity's own logger, so direct Debug calls elsewhere are silenced as
        // well.
        Debug.unityLogger.logEnabled = state;
    }
    /// <summary>
    /// Logs the data.
    /// </summary>
    /// <param name="data">The data.</param>
    public static void logData(object data)
    {
        // IsDebug starts true, so logging stays on until CanDebug(false) is called.
        if (!IsDebug)
        {
            return;
        }
        Debug.Log(data);
    }

    /// <summary>
    /// Warnings the data.
    /// </summary>
    /// <param name="data">The data.</param>
    public static void WarningData(object data)
    {
        if (!IsDebug)
        {
            return;
        }
        Debug.LogWarning(data);
    }
    /// <summary>
    /// Errors the data.
    /// </summary>
    /// <param name="data">The data.</param>
    public static void ErrorData(object data)
    {
        if (!IsDebug)
        {
            return;
        }
        Debug.LogError(data);
    }
    /// <summary>
    /// Formarts the specified type.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="data">The data.</param>
    /// <param name="obj">The object.</param>
    public static void Formart(DebugType type, object data, params object[] obj)
    {
        if(!IsDebug)
        {
            return;
        }
        switch (type)
        {
            case DebugType.LOG:
                // data.ToString() is the format string and obj fills its {0}, {1} placeholders; a
                // null data throws here.
                Debug.LogFormat(data.ToString(), obj);
                break;
            case DebugType.WARNING:
                Debug.LogWarningFormat(data.ToString(), obj);
                break;
            case DebugType.ERROR:
                Debug.LogErrorFormat(data.ToString(), obj);
                break;
            // Any other DebugType value logs nothing.
            default:
                break;
        }
    }
}
