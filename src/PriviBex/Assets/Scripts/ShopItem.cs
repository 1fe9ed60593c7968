// Shop category; the value indexes ClickOnMe.Tab, ShopTabButtons, LoadedCart and IsConsumableItem, and is the PlayerPrefs SelectedTab.
public enum ShopItem
{
    Weapons = 0,
    Guns = 1,
    Accessory = 2,
    PowerUps = 3,
    Bank = 4
}
