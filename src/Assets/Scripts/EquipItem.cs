public static class EqItemType
{
	public static string Weapon = "Weapon";
	public static string Crystal = "Crystal";
	public static string Gun = "Gun";
}
