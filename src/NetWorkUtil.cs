/*
 * Maps Unity's reachability state to an integer code, and uses code 0 to show a tip or report no
 * connection.
 */
using ZALTANO;
using UnityEngine;

public class NetWorkUtil
{
    /// <summary>
    /// 网络类型
    /// </summary>
    /// <returns> 0:无网络 1:数据流量 2: wifi</returns>
    public static int GetNetType()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                return 0;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return 1;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return 2;
            // Any state outside the three listed returns 3, a code the summary above does not
            // document.
            default:
                return 3;
        }
    }

    public static void CheckNet()
    {
        // Shows a tip asking the user to check the device's network connection.
        if (GetNetType() == 0)
        {
            NormalSingleton<UIManager>.Inst.ShowTip("请检查您的设备是否链接网络");
        }
    }

    public static bool IsNotNetwork()
    {
        return GetNetType() == 0;
    }
}
