// Tutorial names, equal to the Name cells of the Tutorial table.
public static class TutorialName {
    public const string FirstSkill = "FirstSkill";
    public const string FirstShop = "FirstShop";
    public const string FirstBank = "FirstBank";
    public const string FirstGun = "FirstGun";
    public const string FirstAccessory = "FirstAccessory";
    /// <summary>
    /// ControlManager passes this name and the next two to ShopData.IsFirst to decide whether a
    /// boss tutorial panel is shown.
    /// </summary>
    public const string WhenFirstBossFound = "WhenFirstBossFound";
    public const string WhenFirstBossShield = "WhenFirstBossShield";
    public const string WhenGate3BossShield = "WhenGate3BossShield";
    public const string WhenFirstCamera = "WhenFirstCamera";
    public const string WhenFirstGoFight = "WhenFirstGoFight";
}
