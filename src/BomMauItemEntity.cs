/// <summary>
/// A shop item: chip amount and its Android store id.
/// </summary>
public class BomMauItemEntity
{
    public double amount;
    public string itemidAndroid;
}
