/// <summary>
/// Holds one record's values in public mutable fields, with no logic or validation; unset ints are
/// zero and unset strings null.
/// </summary>
public class ChipData{
    public int id;
    public int restTime;
    public int timeLimit;
    public string category;
    public string url;
    public string content;
    public string title;
    public int pieces;
    public int piecesMax;
    public int PieceDataUpdated;
    public int amount;
}
