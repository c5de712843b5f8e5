/*
 * Keeps five device identifier strings as static properties over the DataManager singleton. Each
 * getter reloads the value saved under its lowercase key on every read, and each setter saves it
 * right away. The private static fields therefore only mirror the last value read or written.
 */
using ZALTANO;

public class PhoneConfig
{
    private static string oaid;
    public static string Oaid { get { oaid = NormalSingleton<DataManager>.Inst.GetStringValue("oaid"); return oaid; } set { oaid = value; NormalSingleton<DataManager>.Inst.SaveStringValue("oaid", oaid); } }

    private static string meid;
    public static string Meid { get { meid = NormalSingleton<DataManager>.Inst.GetStringValue("meid"); return meid; } set { meid = value; NormalSingleton<DataManager>.Inst.SaveStringValue("meid", meid); } }

    private static string imei1;
    public static string Imei1 { get { imei1 = NormalSingleton<DataManager>.Inst.GetStringValue("imei1"); return imei1; } set { imei1 = value; NormalSingleton<DataManager>.Inst.SaveStringValue("imei1", imei1); } }

    private static string imei2;
    public static string Imei2 { get { imei2 = NormalSingleton<DataManager>.Inst.GetStringValue("imei2"); return imei2; } set { imei2 = value; NormalSingleton<DataManager>.Inst.SaveStringValue("imei2", imei2); } }

    private static string mac;
    public static string Mac { get { mac = NormalSingleton<DataManager>.Inst.GetStringValue("mac"); return mac; } set { mac = value; NormalSingleton<DataManager>.Inst.SaveStringValue("mac", mac); } }
}
