/// <summary>
/// A reward item with no behaviour beyond RewardItem's.
/// </summary>
internal class RewardTJHCItme : RewardItem
{
}
