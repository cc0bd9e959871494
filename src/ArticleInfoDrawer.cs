/*
 * Shows one article's name, count and icon. Initialize gets the name and icon name from the data
 * class that matches the type, writes the labels and starts an asynchronous texture load through
 * the asset bundle manager. Money uses a fixed text for its name and has no icon. Each UI
 * reference is optional and is skipped when unassigned. Because loads finish later, the callback
 * compares the drawer's current type and id with the ones captured for this call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>品物（アイテム・武器・スキル・お金）の名前、数、アイコンの表示</summary>
public partial class ArticleInfoDrawer : AbstractWidget
{
    public UITexture Icon;
    public UILabel NameLabel;
    public UILabel CountLabel;

    private ArticleType type;
    private uint id;
    private string articleName;

    public ArticleType Type
    {
        get { return type; }
    }

    public uint Id
    {
        get { return id; }
    }

    public string Name
    {
        get { return articleName; }
    }

    public void Initialize(ArticleType type, uint id, int count)
    {
        this.type = type;
        this.id = id;
        // Stays null for Money and for any type the switch doesn't handle, which leaves the icon
        // blank.
        string iconName = null;
        switch (type)
        {
            case ArticleType.Item:
                {
                    ItemData item = new ItemData(id, count);
                    articleName = item.Name;
                    iconName = item.PictureName;
                }
                break;
            case ArticleType.Weapon:
                {
                    WeaponData weapon = new WeaponData(id);
                    articleName = weapon.Name;
                    iconName = weapon.IconName;
                }
                break;
            case ArticleType.Skill:
                {
                    SkillData skill = new SkillData(id);
                    articleName = skill.Name;
                    iconName = skill.IconName;
                }
                break;
            case ArticleType.Money:
                articleName = SystemText.Money.GetText();
                break;
        }
        if (NameLabel != null)
        {
            NameLabel.text = articleName;
        }
        if (CountLabel != null)
        {
            CountLabel.text = count.ToString();
        }
        if (Icon != null)
        {
            // Cleared first so the previous article's icon is not shown while the new one loads,
            // and stays cleared when there is no icon to load.
            Icon.mainTexture = null;
            if (!string.IsNullOrEmpty(iconName))
            {
                AssetBundleManager manager = GameSystem.Instance.AssetBundleManager;
                // An icon that arrives after the drawer has moved on to another article is dropped.
                AssetBundleManager.FinishDelegate loaded = asset => { if (this.type == type && this.id == id) iconLoaded(asset); };
                switch (type)
                {
                    case ArticleType.Item: manager.LoadItemTexture(iconName, loaded); break;
                    case ArticleType.Weapon: manager.LoadWeaponTexture(iconName, loaded); break;
                    case ArticleType.Skill: manager.LoadSkillTexture(iconName, loaded); break;
                }
            }
        }
    }

    private void iconLoaded(UnityEngine.Object asset)
    {
        // An asset that is not a Texture becomes null through the as cast, which blanks the icon.
        Icon.mainTexture = asset as Texture;
    }
}
