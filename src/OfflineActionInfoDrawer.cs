/*
 * Fills the labels and icons that describe one offline entry. Initialize stores the entry, passes
 * its kind, id and count to the ArticleInfoDrawer overload, then writes time, price, current
 * money, two material slots, the limit date and the warning. Each material slot follows one
 * pattern: an unused slot shows placeholders in default colour, while a used one shows name,
 * held/needed counts and need count, coloured by whether the entry reports the material as held.
 * Icons load asynchronously, so each load callback rechecks the current entry before applying a
 * texture.
 */
using UnityEngine;
using System;

/// <summary>
/// オフライン狩データ描画クラス.
/// </summary>
public class OfflineActionInfoDrawer : ArticleInfoDrawer
{
	/// <summary>必要時間ラベル.</summary>
	public UILabel RequirTimeLabel;

	/// <summary>値段ラベル.</summary>
	public UILabel PriceLabel;

	/// <summary>所持金ラベル.</summary>
	public UILabel MoneyLabel;

	/// <summary>素材その１アイコンテクスチャ.</summary>
	public UITexture Material1Icon;
	
	/// <summary>素材その１名前ラベル.</summary>
	public UILabel Material1NameLabel;

	/// <summary>素材その１所持数ラベル.</summary>
	public UILabel Material1NumLabel;

	/// <summary>素材その１必要数ラベル.</summary>
	public UILabel Material1NeedCountLabel;

	/// <summary>素材その２アイコンテクスチャ.</summary>
	public UITexture Material2Icon;
	
	/// <summary>素材その２名前ラベル.</summary>
	public UILabel Material2NameLabel;

	/// <summary>素材その２所持数ラベル.</summary>
	public UILabel Material2NumLabel;

	/// <summary>素材その２必要数ラベル.</summary>
	public UILabel Material2NeedCountLabel;

	/// <summary>警告テキストラベル.</summary>
	public UILabel WarningLabel;

	/// <summary>警告表示オブジェクト.</summary>
	public GameObject[] WarningObjects;
	
	/// <summary>期限ラベル.</summary>
	public UILabel LimitDateLabel;

	/// <summary>★表示すべきデータ.</summary>
	private OfflineData.OfflineInfo info;
	
	/// <summary>★表示すべきデータプロパティ.</summary>
	public OfflineData.OfflineInfo Info { get { return info; } }

	// ★素材その１.
	public ItemData MaterialItem1 { get { return info.MaterialItem1; } }
	/// <summary>
	/// Held counts and held flags come from info, while the required count and whether the slot is
	/// used come from the material's ItemData; these getters dereference info, so they are valid
	/// only after Initialize has stored an entry.
	/// </summary>
	private int haveMaterialNum1 { get { return info.HaveMaterialNum1; } }
	private int needMaterialNum1 { get { return MaterialItem1.Count; } }
	private bool isHaveMaterial1 { get { return info.IsHaveMaterialItem1; } }
	private bool isNeedMaterial1 { get { return MaterialItem1.IsExist; } }

	// ★素材その２.
	public ItemData MaterialItem2 { get { return info.MaterialItem2; } }
	private int haveMaterialNum2 { get { return info.HaveMaterialNum2; } }
	private int needMaterialNum2 { get { return MaterialItem2.Count; } }
	private bool isHaveMaterial2 { get { return info.IsHaveMaterialItem2; } }
	private bool isNeedMaterial2 { get { return MaterialItem2.IsExist; } }

	/// <summary>
	/// データ設定.
	/// </summary>
	public void Initialize(OfflineData.OfflineInfo info)
	{
		this.info = info;
		// The base overload draws the article part first; the rest of this method adds only the
		// offline-specific fields.
		Initialize(info.Kind, info.ItemId, info.Count);

		// 必要時間ラベル.
		if (RequirTimeLabel != null)
		{
			RequirTimeLabel.text = string.Format(SystemText.RequirTimeFormat.GetText(), info.Time);
		}

		// ★値段ラベル.
		if (PriceLabel != null)
		{
			PriceLabel.text = string.Format(SystemText.MoneyFormat.GetText(), info.Gold);
		}

		// ★所持金ラベル.
		if (MoneyLabel != null)
		{
			// Reads the player's current money from WorldData, not from the entry.
			MoneyLabel.text = string.Format(SystemText.HaveMoneyFormat.GetText(), WorldData.PlayerData.Money);
		}

		// ★素材その１アイコン.
		if (Material1Icon != null)
		{
			// Cleared first so a reused drawer does not keep the previous entry's icon while the
			// new one loads or when this slot is unused.
			Material1Icon.mainTexture = null;
			if (isNeedMaterial1)
			{
				string picture = MaterialItem1.PictureName;
				// The callback may arrive after Initialize has run again with another entry, so
				// the texture is applied only if the slot is still used and its picture name still
				// matches the one requested here; a late load cannot overwrite a newer icon.
				GameSystem.Instance.AssetBundleManager.LoadItemTexture(picture, asset => { if (isNeedMaterial1 && picture == MaterialItem1.PictureName) material1IconLoadFinished(asset); });
			}
		}

		// ★素材その１名前.
		if (Material1NameLabel != null)
		{
			if (isNeedMaterial1)
			{
				Material1NameLabel.text = MaterialItem1.Name;
				// Colour follows info.IsHaveMaterialItem1, default when held and warning
				// otherwise; the unused branch resets to default so an earlier warning colour does
				// not linger.
				Material1NameLabel.color = isHaveMaterial1 ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;
			}
			else
			{
				Material1NameLabel.text = "-";
				Material1NameLabel.color = AbstractRoot.DefaultTextColor;
			}
		}

		// ★素材その１所持数.
		if (Material1NumLabel != null)
		{
			if (isNeedMaterial1)
			{
				// The format receives the held count, then the required count; for example, 3 held
				// of 5 required passes 3 and 5.
				Material1NumLabel.text = string.Format(SystemText.MaterialNumFormat.GetText(), haveMaterialNum1, MaterialItem1.Count);
				Material1NumLabel.color = isHaveMaterial1 ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;
			}
			else
			{
				Material1NumLabel.text = SystemText.MaterialEmpty.GetText();
				Material1NumLabel.color = AbstractRoot.DefaultTextColor;
			}
		}

		// ★素材その１必要数.
		if (Material1NeedCountLabel != null)
		{
			if (isNeedMaterial1)
			{
				Material1NeedCountLabel.text = needMaterialNum1.ToString();
				Material1NeedCountLabel.color = isHaveMaterial1 ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;
			}
			else
			{
				// An unused slot blanks the need-count label and leaves its colour as it was.
				Material1NeedCountLabel.text = null;
			}
		}

		// ★素材その２アイコン.
		if (Material2Icon != null)
		{
			Material2Icon.mainTexture = null;
			if (isNeedMaterial2)
			{
				string picture = MaterialItem2.PictureName;
				// Same stale-callback guard as slot 1, checked against MaterialItem2.
				GameSystem.Instance.AssetBundleManager.LoadItemTexture(picture, asset => { if (isNeedMaterial2 && picture == MaterialItem2.PictureName) material2IconLoadFinished(asset); });
			}
		}

		// ★素材その２名前.
		if (Material2NameLabel != null)
		{
			if (isNeedMaterial2)
			{
				Material2NameLabel.text = MaterialItem2.Name;
				Material2NameLabel.color = isHaveMaterial2 ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;
			}
			else
			{
				Material2NameLabel.text = "-";
				Material2NameLabel.color = AbstractRoot.DefaultTextColor;
			}
		}

		// ★素材その２所持数.
		if (Material2NumLabel != null)
		{
			if (isNeedMaterial2)
			{
				Material2NumLabel.text = string.Format(SystemText.MaterialNumFormat.GetText(), haveMaterialNum2, MaterialItem2.Count);
				Material2NumLabel.color = isHaveMaterial2 ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;
			}
			else
			{
				Material2NumLabel.text = SystemText.MaterialEmpty.GetText();
				Material2NumLabel.color = AbstractRoot.DefaultTextColor;
			}
		}

		// ★素材その２必要数.
		if (Material2NeedCountLabel != null)
		{
			if (isNeedMaterial2)
			{
				Material2NeedCountLabel.text = needMaterialNum2.ToString();
				Material2NeedCountLabel.color = isHaveMaterial2 ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;
			}
			else
			{
				Material2NeedCountLabel.text = null;
			}
		}
		
		// ★期限.
		setLimitDate(info);

		// ★警告テキスト.
		string warningText = info.WarningText;
		if (WarningLabel != null)
		{
			WarningLabel.text = warningText;
		}
		foreach (GameObject warningObject in WarningObjects)
		{
			if (warningObject != null)
			{
				// Each warning object is shown only when the entry supplies warning text; an empty
				// but non-null string still counts as a warning.
				warningObject.SetActive(warningText != null);
			}
		}
	}

	/// <summary>
	/// アイテム素材画像ロード完了.
	/// </summary>
	private void material1IconLoadFinished(UnityEngine.Object mainAsset)
	{
		// A failed load leaves the icon cleared by Initialize; an asset that is not a Texture
		// becomes null through the as cast.
		if (mainAsset != null)
		{
			Texture icon = mainAsset as Texture;
			Material1Icon.mainTexture = icon;
		}
	}

	/// <summary>
	/// アイテム素材画像ロード完了.
	/// </summary>
	private void material2IconLoadFinished(UnityEngine.Object mainAsset)
	{
		if (mainAsset != null)
		{
			Texture icon = mainAsset as Texture;
			Material2Icon.mainTexture = icon;
		}
	}

	/// <summary>
	/// 期限の設定.
	/// </summary>
	private void setLimitDate(OfflineData.OfflineInfo info)
	{
		if (LimitDateLabel != null)
		{
			// DateTime.MaxValue is treated as no limit and empties the label; any other date is
			// converted by GameSystem.Date2String and wrapped in the quest end-date format.
			System.DateTime limitDate = info.EndDate.TestLimitDate(1);
			if (limitDate != System.DateTime.MaxValue)
			{
				LimitDateLabel.text = HumanData.GetQuestRealEndDateFormat(GameSystem.Date2String(limitDate));
			}
			else
			{
				LimitDateLabel.text = string.Empty;
			}
		}
	}
}
