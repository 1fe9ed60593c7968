/// <summary>
/// Plain accessory record: name, description, prices, id, two values and type.
/// </summary>
public class AccessoryData
{
    public string Name;
    public string Description;
    public int StonePrice;
    public int ID;
    public int Value1;
    public int Value2;
    public int CoinPrice;
    public int AccessoryType;
}
