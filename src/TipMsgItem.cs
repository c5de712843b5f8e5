/*
 * Holds the texts of floating tips and the component that shows one. Several TipMsg constants
 * carry {n} placeholders that the caller fills before display. TipMsgItem.SetMsg puts the item at
 * world origin, shows the text and tweens it one unit upward over fadeTime seconds with DOTween.
 * When the tween finishes, it resets the item and invokes the caller's callback. Awake must run
 * before SetMsg, because it looks up the text and the canvas group.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 漂浮提示语名字
/// </summary>
public class TipMsg
{
    public const string Red = "红包";
    public const string Diamond ="钻石";
    public const string Exp = "经验";
    /// <summary>
    /// 顾客没有吃完时点击收取金币
    /// </summary>
    public const string NOT_Collect_Chararcter = "顾客还未进食完成";
    /// <summary>
    /// 没有顾客时点击收取金币
    /// </summary>
    public const string NOT_Has_Chararcter = "还没有顾客到来哦";

    /// <summary>
    /// 数据改变失败
    /// </summary>
    public const string NOT_Success = "{0}数据同步失败";
    
    /// <summary>
    /// 摊位升级失败
    /// </summary>
    public const string NOT_UpgradeSuccess = "摊位升级失败";
    
    /// <summary>
    /// 摊位已满级无法升级
    /// </summary>
    public const string NOT_Upgrade = "摊位已满级";

    /// <summary>
    /// 可收取提示
    /// </summary>
    public const string Collect_Animal = "可收取";

    /// <summary>
    /// 顾客生成器上限
    /// </summary>
    public const string NOT_Generator = "您今日招揽顾客的数量已达上限";

    /// <summary>
    /// 解锁总等级提示
    /// </summary>
    public const string NOT_Lock = "到{0}级才能解锁";
    
    /// <summary>
    /// 登陆失败
    /// </summary>
    public const string LoginFalse = "登陆失败";
    
    /// <summary>
    /// 加速失败
    /// </summary>
    public const string NOT_Diamond = "加速失败，钻石数量不够";

    public const string NOT_Dia = "加速失败，金币数量不够";
    
    public const string NOT_Watch = "广告观看失败";

    public const string Task_NOT_Succeess = "未完成";
    
    public const string Task_Succeess = "已完成";

    public const string Task_Taken = "已领取";
    public const string StartGuide = "开始新手引导";

    public const string TXMsg = "消耗{0}红包券";


    public const string LV = "LV.{0}";

    public const string Animal_Num = "今日可养殖{0}次";

    public const string LuckyWheelCount = "今日剩余次数: {0}";

    public const string Not_AD = "广告加载中，请稍后再试";
    public const string Not_AD_Today = "今日激励视频观看次数已达上限";
    public const string Not_Network = "请检查您的设备是否链接网络";

    public const string shareNotReady = "分享还未准备好，请稍后再试";

    public const string QuitMsg = "在点一次就能退出游戏";

    public const string Congratulations_Level = "恭喜玩家达到{0}级，解锁了新的牛场";

    public const string NetworkError = "获取游戏数据失败，请检查网络后重试";

    public const string P_AMsg = "请同意隐私政策";
    public const string Not_Path = "当前摊位已满，无需招揽顾客";

    public const string Not_SpawnCount = "正在充能中";
    /// <summary>
    /// Takes two format arguments, one day count and one fragment count. RefreshChip2 takes four
    /// and RefreshChip3 six, pairing each day count with its fragment count in the same order.
    /// RefreshChip4 has its numbers written in and takes none.
    /// </summary>
    public const string RefreshChip1 = "{0}天的奖励已更新，历史奖励碎片自动兑换为{1}个初始碎片奖励。集齐碎片，获得大奖";
    public const string RefreshChip2 = "{0}天、{1}天的奖励已更新，历史奖励碎片自动兑换为{2}、{3}个初始碎片奖励。集齐碎片，获得大奖";
    public const string RefreshChip3 = "{0}天、{1}天、{2}天的奖励已更新，历史奖励碎片自动兑换为{3}、{4}、{5}个初始碎片奖励。集齐碎片，获得大奖";
    public const string RefreshChip4 = "3天、7天、15天、30天的奖励已更新，历史奖励碎片分别自动兑换为2、4、8、20个初始碎片奖励。集齐碎片，获得大奖";

    public const string Not_CollectMoney = "当日{0}元的提现次数已用完";

    public const string Not_Money = "红包数量不足以体现";
    public const string Not_UnLock_Stall = "请依次解锁摊位";

    public const string UnLockStallSuccess = "摊位成功解锁";

    public const string UpgradeSuccess = "摊位成功升级";
}

/// <summary>
/// 飘字提示器
/// </summary>
public class TipMsgItem : MonoBehaviour
{
    /// <summary> 显示时间 </summary>
    private float fadeTime = 2.5f;

    /// <summary> 显示内容文本框 </summary>
    private Text tipTex;

    /// <summary> 画布组件 </summary>
    private CanvasGroup canvasGroup;

    /// <summary>
    /// Expects a child named TipText that carries a Text, and a CanvasGroup on this object.
    /// </summary>
    void Awake()
    {
        tipTex = transform.Find("TipText").GetComponent<Text>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// 触发动画
    /// </summary>
    /// <param name="tipMsg"></param>
    /// <param name="action"></param>
    internal void SetMsg(string tipMsg, System.Action action)
    {
        // Starting from world origin each time makes every message rise from the same point,
        // whatever position the previous one ended at.
        transform.position = Vector3.zero;
        canvasGroup.DoFade(1, 0);
        tipTex.text = tipMsg;
        // With the reset above, this is always (0, 1, 0) in world space.
        Vector3 targetPos = transform.position + Vector3.up * 1;

        //执行向上渐变动画
        transform.DOMove(targetPos, fadeTime).OnComplete(() =>
        {
            // The reset mirrors the start of SetMsg, and action, which may be null, runs only
            // after it, once the full rise has finished.
            transform.position = Vector3.zero;
            canvasGroup.DoFade(0, 0);
            action?.Invoke();
        });
    }
}
