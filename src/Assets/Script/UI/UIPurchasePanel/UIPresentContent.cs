/*
 * Shows one product entry. Initial stores the packet data, then loads the icon sprite and writes
 * the localized name followed by the amount.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPresentContent : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public Packet.product productData;

    [Header("Editor Ref.")]
    public Image productIconImageComponent;
    public Text productNameTextComponent;

    public void Initial(Packet.product _productData)
    {
        productData = _productData;
        InitialProductIcon();
        InitialProductName();
    }
    private void InitialProductIcon()
    {
        string path = "";
        string icon = "Icon_" + IDConverter.GetStringID(productData.item_code);
        // Dice, item, orb and other types use "Icon_" plus the string ID under their own folder,
        // while gold and dia use fixed icon names. A type outside these cases leaves path empty.
        switch (productData.item_type)
        {
            case Packet.ItemType.dice:
                path = "UI/Dice/";
                break;
            case Packet.ItemType.item:
                path = "UI/Item/";
                break;
            case Packet.ItemType.orb:
                path = "UI/Orb/";
                break;
            case Packet.ItemType.gold:
                path = "UI/Other/";
                icon = "Icon_Other_Coin";
                break;
            case Packet.ItemType.dia:
                path = "UI/Other/";
                icon = "Icon_Other_Diamond";
                break;
            case Packet.ItemType.other:
                path = "UI/Other/";
                break;
        }

        // If the asset is missing, the cast gives null and GetComponent throws; the catch keeps
        // the sprite the image already had.
        try
        {
            Image sprite = (MonoSingleton<ResourceManager>.Instance.LoadAsset(path + icon) as GameObject).GetComponent<Image>();
            productIconImageComponent.sprite = sprite.sprite;
        }
        catch
        {
            //do nothing, keep original one.
        }
    }

    private void InitialProductName()
    {
        String ProductName = "";
        if (productData.item_type == Packet.ItemType.dice)
        {
            ProductName = LanguageParser.GetDiceData(IDConverter.GetStringID(productData.item_code))[0];
        }
        else if (productData.item_type == Packet.ItemType.item)
        {
            ProductName = LanguageParser.GetItemInfo(IDConverter.GetStringID(productData.item_code))[0];
        }
        else if (productData.item_type == Packet.ItemType.orb)
        {
            ProductName = LanguageParser.GetOrbName(IDConverter.GetStringID(productData.item_code));
        }
        else if (productData.item_type == Packet.ItemType.gold)
        {
            ProductName = LanguageParser.GetText("Gold");
        }
        else if (productData.item_type == Packet.ItemType.dia)
        {
            ProductName = LanguageParser.GetText("Emerald");
        }
        else if (productData.item_type == Packet.ItemType.other)
        {
            // Other names use "X" plus the code minus 1300000, padded to five digits, e.g. 1300042
            // gives "X00042".
            ProductName = LanguageParser.GetOtherName("X" + (productData.item_code - 1300000).ToString("00000"));
        }
        LanguageParser.GetCurrentFont(productNameTextComponent);
        // Name and amount join with no space, e.g. "Gold" and 500 give "Goldx500"; an unmatched
        // type gives just "x500".
        productNameTextComponent.text = ProductName + "x" + productData.item_amount;
    }
}
