using UnityEngine;

/// <summary>
/// 游戏通用设置
/// </summary>
[System.Serializable]
public class GameConfig
{
    /// <summary>
    /// ---是否【显示帧率】
    /// </summary>
    [Header("是否显示FPS")]
    public bool ShowFPS;

    /// <summary>
    /// ---是否【显示日志】
    /// </summary>
    [Header("是否显示Log")]
    public bool ShowLog;

    /// <summary>
    /// ---是否【跳过操作】
    /// </summary>
    [Header("是否跳过新手指引操作")]
    public bool NotGuide;

    /// <summary>
    /// ---====重试
    /// </summary>
    [Header("连接失败后重试次数")]
    public int Retry = 1;

    /// <summary>
    /// ---====重试间隔秒
    /// </summary>
    [Header("连接失败后重试间隔（秒）")]
    public int RetryInterval = 5;

    /// <summary>
    /// ---是否加载加密数据
    /// </summary>
    [Header("是否加载加密数据")]
    public bool LoadEncryptionData = true;

    /// <summary>
    /// ---是否请求服务器接口
    /// </summary>
    [Header("是否向服务器 拉取数据操作")]
    public bool RequestWeb = true;

    /// <summary>
    /// ---服务器地址，不填按开发类型
    /// </summary>
    [Header("服务器地址（不填按开发类型）")]
    public string ServerUrl;

    /// <summary>
    /// ---微信接口地址，不填用api.weixin.qq.com
    /// </summary>
    [Header("微信接口地址（不填用api.weixin.qq.com）")]
    public string WxApiUrl;

    /// <summary>
    /// ---二维码接口地址，不填用cli.im
    /// </summary>
    [Header("二维码接口地址（不填用cli.im）")]
    public string QrCodeUrl;


}
