/// <summary>
/// Holds a record number with current and maximum progress values.
/// </summary>
public class DailyRecordDatas
{
    public string recordNum { get; set; }
    public float MaxPro { get; set; }
    public float Pro { get; set; }
}
