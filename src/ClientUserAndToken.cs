/*
 * Exposes three persisted strings as static properties backed by the DataManager singleton. Each
 * getter reloads the value stored under its fixed key on every read, and each setter stores the
 * new value at once, so the static fields only mirror the last value read or written.
 */
using ZALTANO;

public class ClientUserAndToken
{
    private static string userID;
    private static string tokenID;

    private static string shareUrl;

    /// <summary>
    /// 玩家id
    /// </summary>
    public static string UserID { get { userID = NormalSingleton<DataManager>.Inst.GetStringValue("userID"); return userID; } set { userID = value; NormalSingleton<DataManager>.Inst.SaveStringValue("userID", userID); } }
    /// <summary>
    /// 瓶子玩法 Token
    /// </summary>
    public static string TokenID { get { tokenID = NormalSingleton<DataManager>.Inst.GetStringValue("tokenID"); return tokenID; } set { tokenID = value; NormalSingleton<DataManager>.Inst.SaveStringValue("tokenID", tokenID); } }
    /// <summary>
    /// 分享链接
    /// </summary>
    public static string ShareUrl { get { shareUrl = NormalSingleton<DataManager>.Inst.GetStringValue("shareUrl"); return shareUrl; } set { shareUrl = value; NormalSingleton<DataManager>.Inst.SaveStringValue("shareUrl", shareUrl); } }
}
