/*
参数	说明
access_token	接口调用凭证
expires_in	access_token接口调用凭证超时时间，单位（秒）
refresh_token	用户刷新access_token
openid	授权用户唯一标识
scope	用户授权的作用域，使用逗号（,）分隔
unionid	用户统一标识
*/

public class WXLoginInfo
{
    /// <summary>
    /// Field names match the token reply JSON keys; errcode and errmsg carry error replies.
    /// </summary>
    public string access_token;
    public string refresh_token;
    public string openid;
    public string scope;
    public string unionid;
    public int errcode;
    public string errmsg;
}
