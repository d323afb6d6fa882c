/*
 * Holds a weapon's inspector-set data: prices and resale value, purchase flags, icons for both
 * purchase states, descriptive strings, firing figures and the weapon object itself. Defaults give
 * placeholder text and allow selling.
 */
using System;

[Serializable]
public class weaponstats : UnityEngine.MonoBehaviour
{
    public int cost;
    public int ammoCost;
    public int resaleValue;
    public bool purchased;
    public bool purchasedInSession;
    public UnityEngine.Texture iconUnpurchased;
    public UnityEngine.Texture iconPurchased;
    public string description;
    public string tooltip;
    public string weaponInfo;
    public float fireRate;
    public float damage;
    public float clipSize;
    public float reloadTime;
    public string accuracy;
    public bool canSell;
    public UnityEngine.GameObject weapon;
    public weaponstats()
    {
        this.description = "This is a description";
        this.tooltip = "T";
        this.weaponInfo = string.Empty;
        this.canSell = true;
    }

    public void Main()
    {
    }
}
