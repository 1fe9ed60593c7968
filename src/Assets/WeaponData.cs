/// <summary>
/// Plain weapon record: id, name, level, type, prices, base damage, ownership flag.
/// </summary>
public class WeaponData
{
    public int ID;
    public string Name;
    public int Level;
    public int WeaponType;
    public int CoinPrice;
    public int StonePrice;
    public int BaseDamage;
    public bool IsMine;
}
