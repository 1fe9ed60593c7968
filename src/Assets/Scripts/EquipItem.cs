/// <summary>
/// String constants naming the equipment categories: weapon, crystal, gun and skin.
/// </summary>
public static class EqItemType
{
	public const string Weapon = "Weapon";
	public const string Crystal = "Crystal";
	public const string Gun = "Gun";
	public const string Skin = "Skin";
}
