/// <summary>
/// Plain record for one monster entry: wave, coin drop settings, stats, three float coordinates,
/// and type codes.
/// </summary>
public class Monster
{
    public int Wave;
    public float CoinDropPL;
    public int CoinDropNum;
    public string Name;
    public int BloodValue;
    public int PowerValue;
    public int ExpValue;
    public float PositionX;
    public float PositionY;
    public float PositionZ;
    public int EnemyType;
    public int SkillType;
    public int AttackType;
    public int WeaponType;
    public int OthersID;
}
