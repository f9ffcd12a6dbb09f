/// <summary>
/// The item tabs of the inventory views. A grid's focus index is the tab's value (0 is no focus),
/// so the values follow the tab order; the house view opens on Ville, its fourth tab.
/// </summary>
public enum ITEM_UI_KIND
{
    None = 0,
    Equipment = 1,
    Wing = 2,
    Potion = 3,
    Ville = 4,
    Crop = 5,
    Special = 6,
}
