using UnityEngine;
public delegate bool GuideHandler(string guideMsg);
public enum GuideID{
    GUIDE_START,                  //等待服务器消息
    GUIDE_ADDCOWS,       //牛奶收集
    GUIDE_CLICKSTALL, //点击建筑
    GUIDE_QUICKEAT, //加速按钮
    GUIDE_GETRED, //领取红包
    GUIDE_CLOSE_2000UI,//关闭ui界面 直接领取
    GUIDE_CHECK, //核查
    GUIDE_CLOSE_RESOURCESUI,
    GUIDE_OPEN_TIXIAN, //打开提现界面
    GUIDE_CLICK_TIXAN, //点击蟹黄包提现
    GUIDE_CLOSE_TIXIAN, //关闭提现界面
    GUIDE_CLICK_GAOJI, //点击高级提现
    GUIDE_CLOSE_REWARDGJ, //关闭高级提现规则界面
    GUIDE_OPEN_JBP, //打开捡螃蟹界面
    GUIDE_CLOSE_RULER, //关闭规则界面
    GUIDE_CLICK_CLOSEJBP, //关闭捡螃蟹界面
    GUIDE_OPEN_TJHC, //打开天降红包
    GUIDE_CLOSE_TJHC,//关闭天降红包的规则界面
    GUIDE_OPEN_BANK,//打开银行界面
    GUIDE_CLICK_BANK,//点击存钱
    GUIDE_OVER,
    /// <summary>
    /// COUNT stays last so it equals the number of steps before it, 21. New steps go above it.
    /// </summary>
    COUNT
}
public interface IGuide
{
    void RegisterGuide(GuideCenter center);
}
