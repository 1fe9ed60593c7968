/// <summary>
/// Plain skill record: level, cooldown, weapon type, cost, damage values and duration; no logic.
/// </summary>
public class SkillData
{
    public int ID;
    public string Name;
    public int Level;
    public int CD;
    public int WeaponType;
    public int PartID;
    public int SkillCost;
    public float SkillDamage;
    public int SkillDamageAdd;
    public int DuringTime;
}
