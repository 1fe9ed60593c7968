/// <summary>
/// A weapon that WeaponBase lets hurt the player on any layer.
/// </summary>
public class Sword : WeaponBase
{
}
