/// <summary>
/// The 9K2 table's cards: dealt and shown as on the 9K table.
/// </summary>
public class DistributeCard2 : DistributeCard
{
}
