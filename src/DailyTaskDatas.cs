/// <summary>
/// One daily task's condition, reward type and count, and current versus maximum progress.
/// </summary>
public class DailyTaskDatas
{
    public int id { get; set; }
    public string taskCondition { get; set; }
    public int resType { get; set; }
    public int resNum { get; set; }
    public int resProgress { get; set; }
    public int MaxProgress { get; set; }
}
