/*
 * Builds file paths under Unity's persistentDataPath, including an APK file name made from a fixed
 * prefix and the game version.
 */
using System.Text;

using ZALTANO;
using UnityEngine;

public class PlatformPathUtil
{

    /// <summary>
    /// 获取APK目录
    /// </summary>
    /// <returns></returns>
    public static string GetVersionPath()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(GetPlatformPath());
        // With version 1.2 the result is persistentDataPath followed by /nndnc1.2.apk, with no
        // separator between the prefix and the version.
        stringBuilder.Append("/nndnc");
        stringBuilder.Append(NormalSingleton<Fram.Global>.Inst.version_Game);
        stringBuilder.Append(".apk");
        // Logs the full path on every call.
        Debug.Log("路径  "+ stringBuilder);
        return stringBuilder.ToString();
    }
    
    /// <summary>
    /// 获取平台路径
    /// </summary>
    /// <returns></returns>
    public static string GetPlatformPath()
    {
        return Application.persistentDataPath;
    }
}
