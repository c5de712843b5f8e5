/*
 * Holds WeChat login results in static members. NickName and WxHeadImgurl go through DataManager
 * string storage. Each get rereads the stored value, defaulting to an empty string, and each set
 * writes through. Token, openid, unionid and errcode are plain static fields that exist only while
 * the process runs.
 */
using ZALTANO;

public class WXLoginInfoBD
{
   private static string wxHeadImgurl;
    private static string nickName;
    /// <summary>
    /// scope and errmsg are instance fields, unlike the static members around them.
    /// </summary>
    public string scope;
    public string errmsg;
    public static string WxHeadImgurl
    {
        get
        {
            // The static field is overwritten on every read, so it only mirrors the last value
            // fetched.
            wxHeadImgurl = NormalSingleton<DataManager>.Inst.GetStringValue("wxHeadImgurl", string.Empty);
            return wxHeadImgurl;
        }
        set
        {
            wxHeadImgurl = value;
            NormalSingleton<DataManager>.Inst.SaveStringValue("wxHeadImgurl", wxHeadImgurl);
        }
    }
    public static string NickName
    {
        get
        {
            nickName = NormalSingleton<DataManager>.Inst.GetStringValue("nickName", string.Empty);
            return nickName;
        }
        set
        {
            nickName = value;
            NormalSingleton<DataManager>.Inst.SaveStringValue("nickName", nickName);
        }
    }
    private static string access_token;
    private static string refresh_token;
    private static string openid;
    private static string unionid;

    private static int errcode;
    public static string Access_token { get => access_token; set => access_token = value; }
    public static string Refresh_token { get => refresh_token; set => refresh_token = value; }
    public static string Openid { get => openid; set => openid = value; }
    public static string Unionid { get => unionid; set => unionid = value; }
    public static int Errcode { get => errcode; set => errcode = value; }
}
