/// <summary>
/// An owned crystal; CrystalSlotMgr shows it when Equipped is 1.
/// </summary>
public class CrystalData
{
    public int CrystalID;
    public int Equipped;
}
