/*
 * Applies signed changes to the player's currency amounts, which live in
 * Global.Inst.userData.sUserData, and then reacts to the result. ChangeCurr asks HasAdd to apply
 * the change. On success it may broadcast the user-data refresh event and recheck stall locks,
 * then plays a sound and runs the callback; on failure AddFail shows a tip. Every setter except
 * TJHC's casts to int, so fractional amounts are truncated.
 */
using Fram;
using ZALTANO;
using ZALTANO.Message;
using System;

public class CurrencyManager : NormalSingleton<CurrencyManager>
{
    /// <summary>
    /// 红包
    /// </summary>
    public float Red { get { if (Global.Inst.DevolopType == DevelopType.Test) { Global.Inst.userData.sUserData.Diamond = 9999; } return Global.Inst.userData.sUserData.Red; } private set => Global.Inst.userData.sUserData.Red = (int)value; }
    /// <summary>
    /// 钻石
    /// </summary>
    public float Dia { get { if (Global.Inst.DevolopType == DevelopType.Test) { Global.Inst.userData.sUserData.Diamond = 9999; } return Global.Inst.userData.sUserData.Diamond; } private set => Global.Inst.userData.sUserData.Diamond = (int)value; }
    /// <summary>
    /// 瓶子红包
    /// </summary>
    public float PoxRed { get => Global.Inst.userData.sUserData.PotRed; private set => Global.Inst.userData.sUserData.PotRed = (int)value; }
    /// <summary>
    /// 提现瓶子红包
    /// </summary>
    public float TxPoxRed { get => Global.Inst.userData.sUserData.TxPotRed; private set => Global.Inst.userData.sUserData.TxPotRed = (int)value; }
    /// <summary>
    /// 经验
    /// </summary>
    public float Exp { get => Global.Inst.userData.sUserData.Exp; private set => Global.Inst.userData.sUserData.Exp = (int)value; }
    /// <summary>
    /// 添加绑定的推荐人 TJHC
    /// </summary>
    public float TJHC { get => Global.Inst.userData.sUserData.TJHC; private set => Global.Inst.userData.sUserData.TJHC = value; }

    /// <summary>
    /// 改变货币
    /// </summary>
    /// <param name="type"></param>
    /// <param name="Num"></param>
    /// <param name="refreshData">是否刷新数据</param>
    public void ChangeCurr(CurrType type, float Num = 0, bool refreshData = true, Action action = null)
    {
        // HasAdd both checks and applies the change, so by the time this branch runs the stored
        // amount has already changed.
        if (HasAdd(type, Num))
        {
            // With refreshData false the change is stored, but no refresh event is sent and stall
            // locks are not rechecked; the sound and callback still run.
            if (refreshData)
            {
                MessageManager.Inst.DispatchMsg(EventMsgID.EVENT_GAME_REFREUSERDATA);
                GameController.Inst.gameStalls.RefreshStallLock();
            }

            MonoSingletonAutoAdd<AudioManager>.Inst.PlayOnce(GameAudio.ResourcesUI.ToString());
            action?.Invoke();
            action = null;
            return;
        }
        // Reached when the change would drive the amount below zero, or for a type HasAdd does not
        // handle. Only Red, Dia and Exp produce a tip.
        AddFail(type);
    }

    /// <summary>
    /// 根据类型判断是否可以进行添加或扣减
    /// </summary>
    /// <param name="type"></param>
    /// <param name="Num"></param>
    /// <returns></returns>
    private bool HasAdd(CurrType type, float Num)
    {
        // Stays false for any type with no case below, so such a type counts as a failure.
        bool hasAdd = false;
        switch (type)
        {
            case CurrType.Red:
                // Same as Red + Num >= 0. With Red 5 and Num -8, the test -5 <= -8 is false, so
                // nothing is deducted; Num -5 is allowed and leaves 0. The int cast in the setter
                // truncates, so Red 10 plus 0.5 stores 10.
                if (-Red <= Num)
                {
                    Red += Num;
                    hasAdd = true;
                }
                break;
            case CurrType.Dia:
                if (-Dia <= Num)
                {
                    Dia += Num;
                    hasAdd = true;
                }
                break;
            case CurrType.Exp:
                if (-Exp <= Num)
                {
                    Exp += Num;
                    hasAdd = true;
                }
                break;
            case CurrType.TJHC:
                if (-TJHC <= Num)
                {
                    TJHC += Num;
                    // Caps the amount at 19999 after adding, so 19990 + 50 stores 19999.
                    if (TJHC >= 20000)
                        TJHC = 19999;
                    hasAdd = true;
                }
                break;
            case CurrType.PoxRed:
                // Added with no bounds check.
                PoxRed += Num;
                hasAdd = true;
                break;
            case CurrType.TxPoxRed:
                if (-TxPoxRed <= Num)
                {
                    TxPoxRed += Num;
                    hasAdd = true;
                }
                break;
        }
        return hasAdd;
    }

    /// <summary>
    /// 无法添加时
    /// </summary>
    /// <param name="type"></param>
    private void AddFail(CurrType type)
    {
        // TxPoxRed and TJHC failures show nothing; PoxRed never fails.
        switch (type)
        {
            case CurrType.Red:
                UIManager.Inst.ShowTip("{0}数据同步失败", "红包");
                break;
            case CurrType.Dia:
                UIManager.Inst.ShowTip("{0}数据同步失败", "钻石");
                break;
            case CurrType.Exp:
                UIManager.Inst.ShowTip("{0}数据同步失败", "经验");
                break;
        }
    }

    /// <summary>
    /// Only broadcasts the user-data refresh event; no amounts are changed here.
    /// </summary>
    public void initData()
    {
        RefreshData();
    }

    public void RefreshData()
    {
        MessageManager.Inst.DispatchMsg(EventMsgID.EVENT_GAME_REFREUSERDATA);
    }
}
