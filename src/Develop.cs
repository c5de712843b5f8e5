/*
 * Applies build-type settings at startup: a Release build that is not a Unity debug build turns
 * off Unity logging, any Release build hides FPS, and every type is stored on Global.
 */
using Fram;
using ZALTANO;
using UnityEngine;

public class Develop : IInit
{
    public Develop(DevelopType developType)
    {
        switch (developType)
        {
            case DevelopType.Release:
                if (!Debug.isDebugBuild)
                {
                    //关闭打印
                    Debug.unityLogger.logEnabled = false;
                }
                NormalSingleton<Global>.Inst.ShowFPS = false;
                break;
            case DevelopType.Test:
                break;
            case DevelopType.Debug:
                break;
        }
        NormalSingleton<Global>.Inst.DevolopType = developType;
    }
    
    public void Init()
    {

    }
}
