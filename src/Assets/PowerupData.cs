/// <summary>
/// Plain power-up record: prices, id, type, buy limit, two description rows and unlock level.
/// </summary>
public class PowerupData
{
    public string Name;
    public int StonePrice;
    public int ID;
    public int CoinPrice;
    public int PowerupType;
    public int BuyLimit;
    public string DesRow1;
    public string DesRow2;
    public int UnlockLevel;
}
