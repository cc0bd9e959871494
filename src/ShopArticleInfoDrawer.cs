/*
 * Shows one shop entry's price, total, holdings, balances before and after purchase, up to two
 * required materials and a warning, all derived from the MasterShop passed to Initialize and the
 * current buy count. Initialize stores the shop and looks up the material records, then calls
 * SetBuyCount(1). Every later count change goes through SetBuyCount, which recomputes each label
 * from scratch. Most figures are properties that query ShopData or player data on every read, so
 * only the shop, the two material records and buyNum are kept between calls. The owning panels
 * read BuyMax, IsBuy, IsCanBuy, IsLimitBuy and Price to drive their buttons and quantity picker.
 */
using UnityEngine;

/// <summary>商品情報表示</summary>
public class ShopArticleInfoDrawer : ArticleInfoDrawer
{
	/// <summary>価格ラベル</summary>
	public UILabel PriceLabel;
	/// <summary>合計金額ラベル</summary>
	public UILabel PriceTotalLabel;
	/// <summary>所持数ラベル</summary>
	public UILabel HaveCountLabel;
	/// <summary>通貨種類ラベルのタイトル（前）</summary>
	public UILabel CurrencyBeforeTitleLabel;
	/// <summary>通貨の現在価値ラベル（前）</summary>
	public UILabel CurrencyBeforeCountLabel;
	/// <summary>通貨種類ラベルのタイトル（後）</summary>
	public UILabel CurrencyAfterTitleLabel;
	/// <summary>通貨の現在価値ラベル（後）</summary>
	public UILabel CurrencyAfterCountLabel;
	/// <summary>素材1アイコン</summary>
	public UITexture Material1Icon;
	/// <summary>素材1アイテム名</summary>
	public UILabel Material1NameLabel;
	/// <summary>素材1所持数</summary>
	public UILabel Material1CountLabel;
	/// <summary>素材1必要数</summary>
	public UILabel Material1NeedCountLabel;
	/// <summary>素材2アイコン</summary>
	public UITexture Material2Icon;
	/// <summary>素材2アイテム名</summary>
	public UILabel Material2NameLabel;
	/// <summary>素材2所持数</summary>
	public UILabel Material2CountLabel;
	/// <summary>素材2必要数</summary>
	public UILabel Material2NeedCountLabel;
	/// <summary>警告文ラベル</summary>
	public UILabel WarningLabel;
	/// <summary>警告文オブジェクト配列</summary>
	public GameObject[] WarningObjects;
	/// <summary>期間限定配布ラベル</summary>
	public UILabel LimitDateLabel;
	/// <summary>ショップ情報</summary>
	private MasterShop shop;
	/// <summary>素材1アイテム情報</summary>
	private MasterItem materialItem_1;
	/// <summary>素材2アイテム情報</summary>
	private MasterItem materialItem_2;
	/// <summary>
	/// Count being bought; it starts at 1 and SetBuyCount stores any value it is given. A value of
	/// 0 leaves the warning label and warning objects untouched.
	/// </summary>
	private int buyNum = 1;
	/// <summary>
	/// When true, the unit price label uses the currency-specific priceFormat text instead of the
	/// plain number with digit grouping.
	/// </summary>
	public bool PriceHeaderLabelAddFlag;
	/// <summary>購入先ショップ情報</summary>
	public MasterShop Shop { get { return shop; } }
	/// <summary>素材1必要数</summary>
	private int materialNum_1 { get { return shop == null ? 0 : shop.MaterialNum_1; } }
	/// <summary>素材2必要数</summary>
	private int materialNum_2 { get { return shop == null ? 0 : shop.MaterialNum_2; } }
	/// <summary>素材1アイテム情報</summary>
	public MasterItem MaterialItem_1 { get { return materialItem_1; } }
	/// <summary>素材1アイテム名</summary>
	private string materialItem_1Name { get { return materialItem_1 == null ? null : materialItem_1.Name; } }
	/// <summary>素材2アイテム情報</summary>
	public MasterItem MaterialItem_2 { get { return materialItem_2; } }
	/// <summary>素材2アイテム名</summary>
	private string materialItem_2Name { get { return materialItem_2 == null ? null : materialItem_2.Name; } }
	/// <summary>素材1所持数</summary>
	private int haveMaterialNum_1 { get { return ShopData.HaveMaterialNum_1(playerData, shop); } }
	/// <summary>素材1必要数</summary>
	private int needMaterialNum_1 { get { return ShopData.NeedMaterialNum_1(shop, buyNum); } }
	/// <summary>素材1足りているか</summary>
	private bool isHaveMaterial_1 { get { return ShopData.IsHaveMaterial_1(playerData, shop, buyNum); } }
	/// <summary>素材1が必要か</summary>
	public bool IsNeedMaterial_1 { get { return ShopData.IsNeedMaterial_1(shop); } }
	/// <summary>素材１で購入できる最大個数</summary>
	private int maxBuyMaterial_1
	{
		// Number of units the held first material covers, by integer division: holding 7 with 3
		// needed per unit gives 7 / 3 = 2, which is then passed to UnityUtility.Range with 0 and
		// the held count. Returns zero when the material is not needed or none is held.
		get
		{
			if (!IsNeedMaterial_1)
				return 0;

			var have = haveMaterialNum_1;
			if (have <= 0)
				return 0;

			return UnityUtility.Range(0, have, have / materialNum_1);
		}
	}
	/// <summary>素材2所持数</summary>
	private int haveMaterialNum_2 { get { return ShopData.HaveMaterialNum_2(playerData, shop); } }
	/// <summary>素材2必要数</summary>
	private int needMaterialNum_2 { get { return ShopData.NeedMaterialNum_2(shop, buyNum); } }
	/// <summary>素材2足りているか</summary>
	private bool isHaveMaterial_2 { get { return ShopData.IsHaveMaterial_2(playerData, shop, buyNum); } }
	/// <summary>素材2が必要か</summary>
	public bool IsNeedMaterial_2 { get { return ShopData.IsNeedMaterial_2(shop); } }
	/// <summary>素材２で購入できる最大個数</summary>
	private int maxBuyMaterial_2
	{
		// Same calculation as maxBuyMaterial_1, for the second material: holding 10 with 4 needed
		// per unit gives 2.
		get
		{
			if (!IsNeedMaterial_2)
				return 0;

			var have = haveMaterialNum_2;
			if (have <= 0)
				return 0;

			return UnityUtility.Range(0, have, have / materialNum_2);
		}
	}
	/// <summary>購入が可能か</summary>
	public bool IsLimitBuy { get { return ShopData.IsLimitBuy(playerData, shop, shop.Num * buyNum); } }
	/// <summary>お金が足りているか</summary>
	private bool isHaveMoney { get { return ShopData.IsHaveMoney(playerData, shop, buyNum); } }
	/// <summary>ライセンスチェック結果</summary>
	private ShopLicense testLicense { get { return shop == null ? ShopLicense.None : ShopData.TestLicense(playerData, shop.License); } }
	/// <summary>購入可能か</summary>
	public bool IsBuy
	{
		// Item-currency entries skip ShopData.IsBuy. They fail when the purchase limit is hit for
		// shop.Num * buyNum units, and otherwise depend only on holding enough of the first
		// material, which is the currency. Other currencies defer to ShopData.IsBuy with its last
		// argument true, while IsCanBuy passes false.
		get
		{
			if (shop.Currency == CurrencyUnit.Item)
			{
				if (ShopData.IsLimitBuy(playerData, shop, shop.Num * buyNum))
					return false;

				return isHaveMaterial_1;
			}
			return ShopData.IsBuy(playerData, shop, buyNum, true);
		}
	}
	/// <summary>購入可能か</summary>
	public bool IsCanBuy { get { return ShopData.IsBuy(playerData, shop, buyNum, false); } }
	/// <summary>購入上限数</summary>
	public int BuyMax
	{
		// Upper bound for the quantity picker. It is zero with no shop or when the purchase limit
		// is reached, fixed at 1 for weapons and skills, and 0 for any other article type.
		get
		{
			if (shop == null || IsLimitBuy)
				return 0;

			switch (shop.ArticleType)
			{
				case ArticleType.Item:
					if (shop.Num <= 0)
						return 0;

					// Units that still fit the free stack space, in whole bundles of shop.Num: 95
					// free with Num 10 gives 9.
					var max = playerData.RemainingStackItem(shop.ArticleId) / shop.Num;
					// Gem sales stop at the stack bound; no balance or material bound is applied
					// to them here.
					if (shop.Currency == CurrencyUnit.Gem)
						return max;

					// A zero price or zero balance yields 0, which also keeps the division below
					// from dividing by zero.
					if (currencyBeforeCount <= 0 || Price <= 0)
						return 0;

					// Each step passes the running max as the upper argument of
					// UnityUtility.Range, together with a new candidate. For example, 500 gold at
					// a single-unit Price of 120 gives the candidate 500 / 120 = 4.
					max = UnityUtility.Range(0, max, currencyBeforeCount / Price);
					// Material bounds are applied only for materials the entry needs, so an
					// unneeded material's 0 cannot zero the result.
					if (IsNeedMaterial_1)
						max = UnityUtility.Range(0, max, maxBuyMaterial_1);
					if (IsNeedMaterial_2)
						max = UnityUtility.Range(0, max, maxBuyMaterial_2);
					return max;
				case ArticleType.Weapon:
				case ArticleType.Skill:
					return 1;
			}
			return 0;
		}
	}
	/// <summary>価格</summary>
	public int Price { get { return ShopData.GetBuyPrice(playerData, shop, 1); } }

	/// <summary>購入時の合計価格</summary>
	public int PriceTotal
	{
		get
		{
			// For item currency, the total shown is the material count needed for buyNum.
			if (shop.Currency == CurrencyUnit.Item)
				return needMaterialNum_1;

			// Other currencies ask ShopData for the price of all buyNum units in one call.
			return ShopData.GetBuyPrice(playerData, shop, buyNum);
		}
	}
	
	/// <summary>通貨名</summary>
	private string currencyUnit
	{
		// Prefix for the held-balance title: nothing for gold, the gem text for gems, and the
		// first material's name for item currency. Any other currency gives null.
		get
		{
			switch (shop.Currency)
			{
				case CurrencyUnit.Gold: return null;
				case CurrencyUnit.Gem: return SystemTextExt.GetText(SystemText.Gem);
				case CurrencyUnit.Item: return materialItem_1Name;
			}
			return null;
		}
	}

	/// <summary>購入数</summary>
	public int BuyNum { get { return buyNum; } }
	/// <summary>通貨所有数</summary>
	private int currencyBeforeCount
	{
		// Balance in the entry's own currency. Gems come from ValbenixGem, gold from the player's
		// money, and item currency from the held count of the first material. Other currencies
		// count as 0.
		get
		{
			switch (shop.Currency)
			{
				case CurrencyUnit.Gem: return ValbenixGem.GetGemCount();
				case CurrencyUnit.Gold: return playerData.Money;
				case CurrencyUnit.Item: return haveMaterialNum_1;
			}
			return 0;
		}
	}
	/// <summary>価格ラベル用フォーマット</summary>
	private string priceFormat
	{
		// Item currency and any other unlisted currency use the bare "{0}" pattern, so the price
		// then shows without grouping or a unit.
		get
		{
			switch (shop.Currency)
			{
				case CurrencyUnit.Gem: return SystemTextExt.GetText(SystemText.GemFormat);
				case CurrencyUnit.Gold: return SystemTextExt.GetText(SystemText.MoneyFormat);
				default: return "{0}";
			}
		}
	}
	/// <summary>購入後の通貨所有数</summary>
	private int currencyAfterCount { get { return currencyBeforeCount - PriceTotal; } }
	/// <summary>所持数</summary>
	private int haveCount
	{
		// Uses the Type and Id set by the base Initialize. Weapons and skills report ownership as
		// 1 or 0 rather than a count.
		get
		{
			switch (Type)
			{
				case ArticleType.Item: return playerData.CountItem(Id);
				case ArticleType.Weapon: return playerData.IsHaveWeapon(Id) ? 1 : 0;
				case ArticleType.Skill: return playerData.IsHaveSkill(Id) ? 1 : 0;
			}
			return 0;
		}
	}

	/// <summary>商品情報を初期化する</summary>
	/// <param name="shop">ショップ情報</param>
	public void Initialize( MasterShop shop )
	{
		// The shop is stored first because every property used by the calls below reads it.
		this.shop = shop;

		// Base-class setup with the article type, id and bundle size; it supplies the Type and Id
		// that haveCount reads.
		Initialize(shop.ArticleType, shop.ArticleId, shop.Num);

		// 素材
		if (IsNeedMaterial_1)
			materialItem_1 = Master.GetItemRecord(shop.MaterialItemId_1);
		if (IsNeedMaterial_2)
			materialItem_2 = Master.GetItemRecord(shop.MaterialItemId_2);

		// Resets the count to 1 and redraws every label, so reinitializing also discards any count
		// chosen earlier.
		SetBuyCount(1);
		
		setLimitDate(shop);
	}

	/// <summary>商品配布期限を設定する</summary>
	/// <param name="shop">ショップ情報</param>
	private void setLimitDate(MasterShop shop)
	{
		// The limit-date label is optional; without it, the end date is not evaluated.
		if (LimitDateLabel == null)
			return;

		var date = UnityUtility.TestLimitDate(shop.EndDate, 1, 0, 0);
		// A DateTime.MaxValue result from TestLimitDate means there is no date to show, and the
		// label is cleared instead.
		if (date != System.DateTime.MaxValue)
		{
			LimitDateLabel.text = HumanData.GetQuestRealEndDateFormat(GameSystem.Date2String(date));
		}
		else
		{
			LimitDateLabel.text = string.Empty;
		}

	}
	
	/// <summary>購入個数を設定する</summary>
	/// <param name="count">購入個数</param>
	public void SetBuyCount( int count )
	{
		// The count is stored before any label is drawn, since totals, balances, material counts
		// and warnings all read buyNum.
		buyNum = count;

		if (PriceLabel != null)
		{
			// Unit price grouped with the culture's separator, for example 12345 shown as 12,345.
			string priceStr = string.Format ("{0:#,0}", Price);
			if (PriceHeaderLabelAddFlag) {
				priceStr = string.Format (priceFormat, Price);
			}
			PriceLabel.text = priceStr;
		}
		if (PriceTotalLabel != null)
		{
			PriceTotalLabel.text = string.Format("{0:#,0}", PriceTotal);
		}
		if (CountLabel != null)
		{
			CountLabel.text = buyNum.ToString();
		}
		if (CurrencyBeforeTitleLabel != null)
		{
			// Gold entries blank all four balance labels. Other currencies build the balance title
			// from the currency name followed by the held-number text.
			if (shop.Currency != CurrencyUnit.Gold)
			{
				CurrencyBeforeTitleLabel.text = currencyUnit + SystemTextExt.GetText( SystemText.HaveNum );
			}
			else
			{
				CurrencyBeforeTitleLabel.text = null;
			}
		}
		if (CurrencyBeforeCountLabel != null)
		{
			if (shop.Currency != CurrencyUnit.Gold)
			{
				CurrencyBeforeCountLabel.text = string.Format("{0:#,0}", currencyBeforeCount);
			}
			else
			{
				CurrencyBeforeCountLabel.text = null;
			}
		}
		if (CurrencyAfterTitleLabel != null)
		{
			if (shop.Currency != CurrencyUnit.Gold)
			{
				CurrencyAfterTitleLabel.text = SystemTextExt.GetText( SystemText.AfterPurchaseBalance );
				// The title and the figure below turn to the warning color whenever IsBuy is
				// false.
				CurrencyAfterTitleLabel.color = IsBuy ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;
			}
			else
			{
				CurrencyAfterTitleLabel.text = null;
			}
		}
		if (CurrencyAfterCountLabel != null)
		{
			if (shop.Currency != CurrencyUnit.Gold)
			{
				// The after-purchase figure can go negative: 300 gems against a 500 total shows
				// -200.
				CurrencyAfterCountLabel.text = string.Format("{0:#,0}", currencyAfterCount);
				CurrencyAfterCountLabel.color = IsBuy ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;
			}
			else
			{
				CurrencyAfterCountLabel.text = null;
			}
		}

		// The article's held count is also refreshed on each count change.
		RefleshHaveCount();

		if (Material1Icon != null)
		{
			// The old texture is cleared first, so a previous material's icon is not shown while
			// the new one loads or when no material is needed.
			Material1Icon.mainTexture = null;
			if (IsNeedMaterial_1)
			{
				string picture = MaterialItem_1.PictureName;
				// The callback checks that the material is still needed and that its picture name
				// equals the captured one before applying the texture.
				GameSystem.Instance.AssetBundleManager.LoadItemTexture( picture, asset => { if (IsNeedMaterial_1 && picture == MaterialItem_1.PictureName) material1IconLoadFinished(asset); } );
			}
		}
		if (Material1NameLabel != null)
		{
			if (IsNeedMaterial_1)
			{
				Material1NameLabel.text = MaterialItem_1.Name;
				Material1NameLabel.color = isHaveMaterial_1 ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;
			}
			else
			{
				// An unneeded material shows a dash and the empty-material text in the default
				// color, and its needed-count label is cleared.
				Material1NameLabel.text = "-";
				Material1NameLabel.color = AbstractRoot.DefaultTextColor;
			}
		}
		if (Material1CountLabel != null)
		{
			if (IsNeedMaterial_1)
			{
				// Held and needed counts go through the MaterialNumFormat text, where the needed
				// amount is what ShopData computes for buyNum units.
				Material1CountLabel.text = string.Format( SystemTextExt.GetText( SystemText.MaterialNumFormat ), haveMaterialNum_1, needMaterialNum_1 );
				Material1CountLabel.color = isHaveMaterial_1 ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;
			}
			else
			{
				Material1CountLabel.text = SystemTextExt.GetText( SystemText.MaterialEmpty );
				Material1CountLabel.color = AbstractRoot.DefaultTextColor;
			}
		}
		if (Material1NeedCountLabel != null)
		{
			if (IsNeedMaterial_1)
			{
				Material1NeedCountLabel.text = needMaterialNum_1.ToString();
				Material1NeedCountLabel.color = isHaveMaterial_1 ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;
			}
			else
			{
				Material1NeedCountLabel.text = null;
			}
		}
		if (Material2Icon != null)
		{
			Material2Icon.mainTexture = null;
			if (IsNeedMaterial_2)
			{
				string picture = MaterialItem_2.PictureName;
				// Same guarded asynchronous load as the first material icon.
				GameSystem.Instance.AssetBundleManager.LoadItemTexture( picture, asset => { if (IsNeedMaterial_2 && picture == MaterialItem_2.PictureName) material2IconLoadFinished(asset); } );
			}
		}
		if (Material2NameLabel != null)
		{
			if (IsNeedMaterial_2)
			{
				Material2NameLabel.text = MaterialItem_2.Name;
				Material2NameLabel.color = isHaveMaterial_2 ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;
			}
			else
			{
				Material2NameLabel.text = "-";
				Material2NameLabel.color = AbstractRoot.DefaultTextColor;
			}
		}
		if (Material2CountLabel != null)
		{
			if (IsNeedMaterial_2)
			{
				Material2CountLabel.text = string.Format( SystemTextExt.GetText( SystemText.MaterialNumFormat ), haveMaterialNum_2, needMaterialNum_2 );
				Material2CountLabel.color = isHaveMaterial_2 ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;
			}
			else
			{
				Material2CountLabel.text = SystemTextExt.GetText( SystemText.MaterialEmpty );
				Material2CountLabel.color = AbstractRoot.DefaultTextColor;
			}
		}
		if (Material2NeedCountLabel != null)
		{
			if (IsNeedMaterial_2)
			{
				Material2NeedCountLabel.text = needMaterialNum_2.ToString();
				Material2NeedCountLabel.color = isHaveMaterial_2 ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;
			}
			else
			{
				Material2NeedCountLabel.text = null;
			}
		}

		// With a count of 0, the warning label and warning objects keep whatever state they had.
		if (buyNum != 0)
		{
			// 警告文
			if (WarningLabel != null)
			{
				string warning;
				// Only one warning is shown, in priority order: purchase limit, material shortage,
				// money shortage, then any licence problem.
				if (IsLimitBuy)
				{
					warning = SystemTextExt.GetText( SystemText.WarningItemLimit );
				}
				else if (!isHaveMaterial_1 || !isHaveMaterial_2)
				{
					// For item-currency entries the first material is the currency, so a shortage
					// is worded as a currency shortage that names that material.
					if (shop.Currency == CurrencyUnit.Item)
					{
						warning = string.Format( SystemTextExt.GetText( SystemText.WarningCurrencyShortage ), materialItem_1Name );
					}
					else
					{
						warning = SystemTextExt.GetText( SystemText.WarningMaterialShortage );
					}
				}
				else if (!isHaveMoney)
				{
					switch (shop.Currency)
					{
						case CurrencyUnit.Gem: warning = SystemTextExt.GetText( SystemText.WarningGemShortage ); break;
						case CurrencyUnit.Gold: warning = SystemTextExt.GetText( SystemText.WarningMoneyShortage ); break;
						// Currencies other than gems and gold get no money-shortage text.
						default: warning = null; break;
					}
				}
				else
				{
					// A ShopLicense other than None supplies its own warning text.
					var license = testLicense;
					if (license != ShopLicense.None)
						warning = license.GetWarningText();
					else
						warning = null;
				}

				WarningLabel.text = warning;
			}
			if (WarningObjects != null)
			{
				foreach (var warningObject in WarningObjects)
				{
					// Warning objects are active exactly when IsBuy is false, whichever text was
					// chosen.
					if (warningObject != null)
						warningObject.SetActive(!IsBuy);
				}
			}
		}
	}

	/// <summary>所持数ラベルを更新する</summary>
	public void RefleshHaveCount()
	{
		// Callable on its own, so list cells can update holdings after a purchase without
		// redrawing prices.
		if (HaveCountLabel != null)
		{
			HaveCountLabel.text = string.Format( SystemTextExt.GetText( SystemText.HaveNumFormat ), haveCount );
		}
	}

	/// <summary>素材１アイコン読み込み完了イベント</summary>
	/// <param name="mainAsset">メインアセット</param>
	private void material1IconLoadFinished(Object mainAsset)
	{
		// A null asset leaves the icon empty, as SetBuyCount already cleared it.
		if (mainAsset != null)
		{
			var texture = mainAsset as Texture;
			// A load for a material the drawer no longer shows is dropped before it gets here.
			Material1Icon.mainTexture = texture;
		}
	}
	/// <summary>素材２アイコン読み込み完了イベント</summary>
	/// <param name="mainAsset">メインアセット</param>
	private void material2IconLoadFinished(Object mainAsset)
	{
		if (mainAsset != null)
		{
			// An asset that is not a Texture becomes null through the as cast, which clears the
			// icon.
			var texture = mainAsset as Texture;
			Material2Icon.mainTexture = texture;
		}
	}
}
