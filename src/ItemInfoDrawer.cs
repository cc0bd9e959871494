/*
 * Fills a set of optional labels and an icon from one ItemData. Every label is checked for null,
 * so one component serves layouts that show any subset of fields. Initialize(ItemData) does all
 * the work; the id and count overload wraps it. The previous item is kept only to avoid reloading
 * an unchanged icon, and the number format is worked out once and then cached.
 */
using UnityEngine;

/// <summary>
/// アイテム情報表示
/// </summary>
public class ItemInfoDrawer : MonoBehaviour
{
    public UITexture Icon;

    public UILabel NameLabel;

    public UILabel NumLabel;

    public string NumFormat;
    /// <summary>
    /// Worked out on the first Initialize and reused after that, because NumLabel's own text is
    /// overwritten by the first call.
    /// </summary>
    private string numFormat;

    public UILabel DescriptionLabel;

    public UILabel EffectValueLabel;

    public UILabel PointLabel;

    public UILabel WarningLabel;

    public GameObject[] ExistOnlyObjects;

    public UILabel EnchantNameLabel;

    public UILabel EnchantEffectLabel;

    /// <summary>
    /// 効果値レベルのフォーマット
    /// </summary>
    public string EffectValueLabelFormat;

    public bool NameAndNumFlag;

    // アイテムタイプ
    public UILabel TypeLabel;

    // アイテムのデータ
    private ItemData item;

    public Color NameLabelColor
    {
        get { return (NameLabel != null) ? NameLabel.color : Color.clear; }
        set { if (NameLabel != null) { NameLabel.color = value; } }
    }

    public ItemData Item
    {
        get { return item; }
    }

    private HumanData playerData
    {
        get { return WorldData.PlayerData; }
    }

    /// <summary>
    /// アイテムの初期化
    /// </summary>
    public void Initialize(ItemData item)
    {
        // The previous item is compared by picture name, so showing the same picture again does
        // not clear and reload the texture.
        var old = this.item;
        this.item = item;

        foreach (var existOnlyObject in ExistOnlyObjects)
        {
            // ExistOnlyObjects are shown only when the item exists.
            existOnlyObject.SetActive(this.item.IsExist);
        }

        if (Icon != null)
        {
            // アイコン画像はできるだけ更新しない
            var path = !item.IsExist ? null : item.PictureName;
            if (!string.IsNullOrEmpty(path))
            {
                if (old == null || !path.Equals(old.PictureName))
                {
                    Icon.mainTexture = null;

                    // 表示対象を絞る
                    GameSystem.Instance.AssetBundleManager.LoadItemTexture(path, asset => { if (this.item.IsExist && path.Equals(this.item.PictureName)) loadTextureFinished(asset); });
                }
            }
            else
            {
                Icon.mainTexture = null;
            }

        }

        {
            uint? nameNum = null;

            if (NumLabel != null)
            {
                // number部分書式
                if (numFormat == null)
                {
                    if (!string.IsNullOrEmpty(NumFormat))
                    {
                        numFormat = SystemTextLabel.ParseText(NumFormat);
                    }
                    else if (NumLabel.text != null && NumLabel.text.Contains("{0}"))
                    {
                        numFormat = NumLabel.text;
                    }
                    else
                    {
                        numFormat = "{0}";
                    }
                }

                // The count is added to the name only when NameAndNumFlag is set, the item exists
                // and a NumLabel is present.
                nameNum = NameAndNumFlag && item.IsExist ? (uint?)item.Count : null;

                NumLabel.text = !item.IsExist ? null : string.Format(numFormat, item.Count);
            }

            if (NameLabel != null)
            {
                NameLabel.text = !item.IsExist ? null : item.Name;

                if (nameNum != null)
                {
                    // Count 3 on an item named Apple gives "Apple: 3" outside Japanese, or Apple…3
                    // in Japanese.
                    NameLabel.text += LanguageSettings.IsJapanese ? "…" : ": ";
                    NameLabel.text += nameNum.ToString();
                }
            }

            if (DescriptionLabel != null)
            {
                DescriptionLabel.text = !item.IsExist ? null : AbstractWidget.GetKinsokuText(DescriptionLabel, item.Description);
            }

            if (EffectValueLabel != null)
            {
                // パーセント記号とか付けたい時用
                var format = "{0}";
                if (!string.IsNullOrEmpty(EffectValueLabelFormat))
                {
                    format = EffectValueLabelFormat;
                }

                // For a missing item the format runs with a null argument, so the placeholder is
                // empty and any fixed text in the format is still shown.
                EffectValueLabel.text = string.Format(format, !item.IsExist ? null : item.EffectValue.ToString());
            }

            if (PointLabel != null)
            {
                PointLabel.text = !item.IsExist ? null : item.Point.ToString();
            }

            if (WarningLabel != null)
            {
                string warnText = null;

                // Costumes and accessories the player cannot equip share one warning text; any
                // other type clears the warning.
                switch (item.Type)
                {
                case ItemType.Costume:
                    if (!playerData.IsCanEquipCostume(item.Id))
                    {
                        warnText = SystemText.ItemCostumeWarning.GetText();
                    }
                    break;
                case ItemType.Accessory:
                    if (!playerData.IsCanEquipAccessory(item.Id))
                    {
                        warnText = SystemText.ItemCostumeWarning.GetText();
                    }
                    break;
                }

                WarningLabel.text = warnText;
            }

            if (this.EnchantNameLabel != null)
            {
                if (item.IsExist && item.IsEnchant)
                {
                    // Count works as the enchant level plus one: Count 3 shows "Name+2", and Count
                    // 1 or less shows just the name.
                    this.EnchantNameLabel.text = item.Count <= 1 ? item.Name : string.Format ("{0}+{1}", item.Name, item.Count - 1);
                }
                else
                {
                    this.EnchantNameLabel.text = null;
                }
            }

            if (this.EnchantEffectLabel != null)
            {
                // Set even for a missing item, unlike the other labels.
                this.EnchantEffectLabel.text = item.EnchantEffectText;
            }

            // アイテムの種類説明テキスト
            if (this.TypeLabel != null)
            {
                // The first matching slot type sets the text; an item of none of these types hides
                // the label.
                this.TypeLabel.gameObject.SetActive(true);
                if(item.IsCostume)
                {
                    this.TypeLabel.text = TypePullDownCostume.Costume.GetLabelText();
                } else if(item.IsHead)
                {
                    this.TypeLabel.text = TypePullDownCostume.Head.GetLabelText();
                } else if(item.IsGlass)
                {
                    this.TypeLabel.text = TypePullDownCostume.Face.GetLabelText();
                } else if(item.IsShoulder)
                {
                    this.TypeLabel.text = TypePullDownCostume.Back.GetLabelText();
                } else if(item.IsHip)
                {
                    this.TypeLabel.text = TypePullDownCostume.Hip.GetLabelText();
                } else
                {
                    this.TypeLabel.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// アイテムの初期化
    /// </summary>
    public void Initialize(uint itemId, int count)
    {
        Initialize(new ItemData(itemId, count));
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
}
