/// <summary>
/// Plain achievement record of public fields, with no logic of its own.
/// </summary>
public class AchievementData
{
    public int ID;
    public string Name;
    public string Target;
    public int Points;
    public int IsGotIt;
    public int NowCount;
    public int TargetCount;
    public int Reported;
}
