/// <summary>
/// Plain boost record: id, buy limit, unused and bought counts; no logic.
/// </summary>
public class BoostData
{
    public int ID;
    public int BuyLimit;
    public int UnUsedCount;
    public int BuyCount;
}
