/// <summary>
/// Player stats; PlayerInfo shows HP, SP and Damage from it.
/// </summary>
public class PlayerData
{
    public int Level;
    public int HP;
    public int Damage;
    public int UpgradEXP;
    public int EXP;
    public int SP;
    public int SkinID;
}
