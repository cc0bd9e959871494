/*
 * Shows one fusion recipe: the finished item's icon, name and description, plus up to two material
 * rows, each with a held/needed count. Initialize stores the recipe and read-only flag, fills the
 * static parts, then calls SetFusionCount(1). SetFusionCount is the only way the count changes,
 * and it rewrites the count and material labels. The material getters multiply each per-unit
 * amount by fusionCount and compare it with the player's stock, so IsHaveMaterialItem and isFusion
 * always reflect the last count set. FusionMax gives the highest count to offer, based on
 * remaining stack room and each material's stock.
 */
using UnityEngine;

/// <summary>
/// FusionItem情報表示
/// </summary>
public class ItemFusionInfoDrawer : AbstractWidget
{
    public UITexture Icon;

    public UILabel NameLabel;

    public UILabel DescriptionLabel;

    // 作成個数
    public UILabel CountLabel;

    public ItemInfoDrawer Material1Info;

    public UILabel Material1NumLabel;

    public ItemInfoDrawer Material2Info;

    public UILabel Material2NumLabel;

    /// <summary>
    /// Filled with held count then needed count, so 5 held against 6 needed shows "5/6".
    /// </summary>
    private const string materialNumFormat = "{0}/{1}";

    /// <summary>
    /// FusionItemのマスターデータ
    /// </summary>
    private MasterItemFusion itemFusion;

    /// <summary>
    /// 作るか確認もしないほど読み取り専用Panelか
    /// </summary>
    private bool isReadOnly;

    /// <summary>
    /// FusionItemのマスターデータ
    /// </summary>
    public MasterItemFusion ItemFusion
    {
        get { return itemFusion; }
    }

    /// <summary>
    /// 完成品
    /// </summary>
    public MasterItem FinishedItem
    {
        get { return itemFusion.FinishedItem; }
    }

    /// <summary>
    /// 素材
    /// </summary>
    public MasterItem MaterialItem_1
    {
        get { return itemFusion.MaterialItem_1; }
    }

    // 所持数
    private int haveMaterialNum_1
    {
        // A material slot with no item reads as 0 held, so callers need no null check on
        // MaterialItem_1.
        get { return IsNeedMaterial_1 ? playerData.CountItem(MaterialItem_1.Id) : 0; }
    }

    // 必要数
    private int needMaterialNum_1
    {
        // Scales the per-unit amount by the current count: MaterialNum_1 of 2 at fusionCount 3
        // needs 6.
        get { return IsNeedMaterial_1 ? itemFusion.MaterialNum_1 * fusionCount : 0; }
    }

    // 所持数が必要数以上かどうか
    private bool isHaveMaterialItem_1
    {
        // An unused slot counts as satisfied, so a one-material recipe is judged on material 1
        // alone.
        get { return IsNeedMaterial_1 ? (playerData.CountItem(itemFusion.MaterialItemId_1) >= needMaterialNum_1) : true; }
    }

    /// <summary>
    /// 素材必要かどうか
    /// </summary>
    public bool IsNeedMaterial_1
    {
        get { return MaterialItem_1 != null; }
    }

    /// <summary>
    /// 素材2
    /// </summary>
    public MasterItem MaterialItem_2
    {
        get { return itemFusion.MaterialItem_2; }
    }

    // 素材2所持数
    private int haveMaterialNum_2
    {
        get { return IsNeedMaterial_2 ? playerData.CountItem(MaterialItem_2.Id) : 0; }
    }

    // 素材2必要数
    private int needMaterialNum_2
    {
        get { return IsNeedMaterial_2 ? itemFusion.MaterialNum_2 * fusionCount : 0; }
    }

    /// <summary>
    /// 素材2必要かどうか
    /// </summary>
    public bool IsNeedMaterial_2
    {
        get { return MaterialItem_2 != null; }
    }

    // 素材2の所持数が必要数以上かどうか
    private bool isHaveMaterialItem_2
    {
        // Same rule as material 1: an empty slot never blocks fusion.
        get { return IsNeedMaterial_2 ? (playerData.CountItem(itemFusion.MaterialItemId_2) >= needMaterialNum_2) : true; }
    }

    /// <summary>
    /// 素材が足りているかどうか
    /// </summary>
    public bool IsHaveMaterialItem
    {
        // Only true when both slots hold enough for the current fusionCount, not just for one
        // unit.
        get { return isHaveMaterialItem_1 && isHaveMaterialItem_2; }
    }

    /// <summary>
    /// 上限まで作成されているかどうか
    /// </summary>
    public bool IsLimitStackItem
    {
        // Asks the player data about adding a single unit of the finished item, whatever
        // fusionCount is; with no recipe set it is false.
        get { return itemFusion != null && playerData.IsLimitStackItem(itemFusion.FinishedItemId, 1); }
    }

    /// <summary>
    /// 作るか確認もしないほど読み取り専用Panelか
    /// </summary>
    public bool IsReadOnly
    {
        get { return isReadOnly; }
    }

    /// <summary>
    /// 作るのが選択可能な状態か（素材と上限数）
    /// </summary>
    public bool isFusion
    {
        // Combines the read-only flag, enough materials at the current count, and room for one
        // more finished item.
        get { return !isReadOnly && IsHaveMaterialItem && !IsLimitStackItem; }
    }


    /// <summary>
    /// Starts at 1 and is only changed by SetFusionCount, which Initialize calls with 1.
    /// </summary>
    private int fusionCount = 1;

    /// <summary>
    /// 選択個数
    /// </summary>
    public int FusionCount
    {
        get { return fusionCount; }
    }

    /// <summary>
    /// 選択肢最大個数
    /// </summary>
    public int FusionMax
    {
        get
        {
            // With no recipe, or when the finished item is already at its limit, the result is 0.
            if ((itemFusion != null) && (!this.IsLimitStackItem))
            {
                // Starts from the stack room left for the finished item, then each required
                // material can lower it.
                var max = playerData.RemainingStackItem(FinishedItem.Id);
                if(this.IsNeedMaterial_1)
                {
                    var held = playerData.CountItem(MaterialItem_1.Id);
                    var perItem = itemFusion.MaterialNum_1;
                    // Whole units the stock covers: 7 held at 3 per unit gives 2. A zero or
                    // negative stock or per-unit amount gives 0 instead of dividing.
                    var craftable = held <= 0 || perItem <= 0 ? 0 : held / perItem;
                    // The running max is passed with 0 and this material's craftable count to
                    // UnityUtility.Range, and the result carries on to material 2.
                    max = UnityUtility.Range(0, craftable, max);
                }
				if(this.IsNeedMaterial_2)
                {
                    var held = playerData.CountItem(MaterialItem_2.Id);
                    var perItem = itemFusion.MaterialNum_2;
                    var craftable = held <= 0 || perItem <= 0 ? 0 : held / perItem;
                    max = UnityUtility.Range(0, craftable, max);
                }
                return max;
            }
            return 0;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize(MasterItemFusion itemFusion, bool isReadOnly)
    {
        // Both fields must be set before anything else, because every getter below reads
        // itemFusion and isReadOnly.
        this.itemFusion = itemFusion;
        this.isReadOnly = isReadOnly;

        // FinishedItem reads through itemFusion, and all display work is skipped when the recipe
        // has no finished item.
        if (FinishedItem != null)
        {
            if (Icon != null)
            {
                // Clears the old texture so the previous recipe's icon is not shown while the new
                // one loads.
                Icon.mainTexture = null;
                string picture = FinishedItem.PictureName;
                // The load finishes later; the callback applies the texture only if the drawer
                // still shows a finished item with the same picture name, so a slow load from an
                // earlier recipe cannot replace a newer icon.
                GameSystem.Instance.AssetBundleManager.LoadItemTexture(picture, asset => { if (FinishedItem != null && picture == FinishedItem.PictureName) loadTextureFinished(asset); });
                // Recipes already made show the icon in full white; others get a black tint at
                // alpha 50.
                Icon.color = WorldData.Achievement.IsCooked(itemFusion.FinishedItemId) ? UnityUtility.MakeColor(255, 255, 255, 255) : UnityUtility.MakeColor(0, 0, 0, 50);
            }

            if (NameLabel != null)
            {
                NameLabel.text = FinishedItem.Name;
            }

            if (DescriptionLabel != null)
            {
                DescriptionLabel.text = GetKinsokuText(DescriptionLabel, FinishedItem.Description);
            }

            if (Material1Info != null)
            {
                if (IsNeedMaterial_1)
                {
                    // The material row is built with count 0 because the held/needed numbers go to
                    // Material1NumLabel instead.
                    Material1Info.Initialize(new ItemData(MaterialItem_1.Id, 0));
                }
                else
                {
                    Material1Info.Initialize(ItemData.None);
                }
            }

            if (Material2Info != null)
            {
                if (IsNeedMaterial_2)
                {
                    Material2Info.Initialize(new ItemData(MaterialItem_2.Id, 0));
                }
                else
                {
                    Material2Info.Initialize(ItemData.None);
                }
            }

            // Resets the count to 1 and fills the count and material labels for it.
            SetFusionCount(1);
        }
    }


    /// <summary>
    /// テクスチャ読み込み終了した時
    /// </summary>
    private void loadTextureFinished(UnityEngine.Object mainAsset)
    {
        if (mainAsset != null)
        {
            UnityEngine.Texture texture = mainAsset as UnityEngine.Texture;
            Icon.mainTexture = texture;
        }
    }

    /// <summary>
    /// 作成個数変更
    /// </summary>
    public void SetFusionCount(int count)
    {
        // No range check here; callers are expected to keep the count within FusionMax.
        fusionCount = count;
        if (CountLabel != null)
        {
            CountLabel.text = fusionCount.ToString();
        }

        // Read-only panels never show the warning color. A material is marked in warning color
        // only when stock is below the need for the new count.
        var nameColor_1 = isReadOnly || isHaveMaterialItem_1 ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;
        var nameColor_2 = isReadOnly || isHaveMaterialItem_2 ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;

        if (Material1Info != null)
        {
            Material1Info.NameLabelColor = nameColor_1;
        }
        if (Material2Info != null)
        {
            Material2Info.NameLabelColor = nameColor_2;
        }

        if (Material1NumLabel != null)
        {
            // An unused slot gets an empty label. Otherwise have/need is re-read from player data,
            // and need is already multiplied by the count.
            Material1NumLabel.text = !IsNeedMaterial_1 ? null : string.Format(materialNumFormat, haveMaterialNum_1, needMaterialNum_1);
            Material1NumLabel.color = nameColor_1;
        }

        if (Material2NumLabel != null)
        {
            Material2NumLabel.text = !IsNeedMaterial_2 ? null : string.Format(materialNumFormat, haveMaterialNum_2, needMaterialNum_2);
            Material2NumLabel.color = nameColor_2;
        }
    }
}
