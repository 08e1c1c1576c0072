/*
 * Store category enum plus a serializable sprite, category and localization id record.
 */
using UnityEngine;

public enum StoreCategories
{
    Animals,
    Bundles,
    None
}

[System.Serializable]
public class StoreCategory
{
    public Sprite Image;
    public StoreCategories Category;
    public string LocaID;
}
