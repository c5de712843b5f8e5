/// <summary>
/// All fields are kept as strings, including amounts and counts, so callers parse them where
/// numbers are needed.
/// </summary>
public class CollectMoneyData
{
    /// <summary>
    /// 券ID
    /// </summary>
    public string id;//$coupon_id
    /// <summary>
    /// 应得金额
    /// </summary>
    public string amount;//$amount
    /// <summary>
    /// 是否需要7天任务，1代表是，0代表否
    /// </summary>
    public string needCheck;//$coupon_need_check
    /// <summary>
    /// 需要观看视频次数
    /// </summary>
    public string videoCountLimit;
    public string sort;
    public string levelLimit;
    public string isTrue;
    public string txCount;
    public string txLimit;
}
