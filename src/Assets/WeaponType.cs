// The player's weapon type, as the Weapon and Skill tables store it (1 sword, 2 long blade, 3 two-hands).
public enum WeaponType
{
    NONE = 0,
    SWORD = 1,
    LONG = 2,
    DOUBLE = 3
}
