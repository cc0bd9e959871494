/*
 * Builds the list of records a shop offers to one person, and runs buying and selling for the
 * player and for NPC shopping. The constructor filters the shop's master records and keeps those
 * that pass in listShop, which stays null when none pass. Static helpers check limits, materials,
 * money and license. IsBuy combines these checks, and Buy performs the trade: it spends materials,
 * hands over the article and then charges the price. ChoiceBuy, ListSale and ShoppingNPC build on
 * these so a resident can pick, buy and sell on their own.
 */
using System.Collections.Generic;

/// <summary>
/// マスター参照に基づくお店。
/// </summary>
public class ShopData
{
	/// <summary>
	/// 通常ショップのIDの最小値
	/// </summary>
	private const int NormalShopIdMin = 1;
	/// <summary>
	/// 通常ショップのIDの最大値
	/// </summary>
	private const int NormalShopIdMax = 7;

	/// <summary>
	/// 武器屋のショップID
	/// </summary>
	public const int WeaponShopId = 2;

	/// <summary>
	/// 花屋のショップID
	/// </summary>
	public const int FlowerShopId = 5;

	/// <summary>
	/// キャラバンのショップID
	/// </summary>
	public const int CaravanShopId = 6;

	/// <summary>
	/// プレイヤーのキャラバンのショップID
	/// </summary>
	public const int PcCaravanShopId = 7;
		
	/// <summary>
	/// チャージショップのIDの最小値
	/// </summary>
	private const int ChargesShopIdMin = 100;
	/// <summary>
	/// チャージショップのIDの最大値
	/// </summary>
	private const int ChargesShopIdMax = 199;

	/// <summary>
	/// デフォルトチャージのショップID
	/// </summary>
	public const int DefaultChargesShopId = 100;

	/// <summary>
	/// プレミアムチケットチャージのショップID
	/// </summary>
	public const int PremiumTicketChargesShopId = 101;

	/// <summary>
	/// 召喚石チャージのショップID
	/// </summary>
	public const int SummonsChargesShopId = 102;

	/// <summary>
	/// スキップチャージのショップID
	/// </summary>
	public const int SkipChargesShopId = 103;

	/// <summary>
	/// アリーナチャージのショップID
	/// </summary>
	public const int ArenaChargesShopId = 104;

	/// <summary>
	/// 巻き戻しチャージのショップID
	/// </summary>
	public const int RewindChargesShopId = 105;

	/// <summary>
	/// ファーム拡張チャージのショップID
	/// </summary>
	public const int GrowFarmChargesShopId = 106;

	/// <summary>
	/// ダンジョン回復アイテムチャージのショップID
	/// </summary>
	public const int DungeonHealChargesShopId = 107;

	/// <summary>
	/// ダンジョンブーストアイテムチャージのショップID
	/// </summary>
	public const int DungeonBoostChargesShopId = 108;

	/// <summary>
	/// お守りチャージのショップID
	/// </summary>
	public const int AmuletChargesShopId = 109;

	/// <summary>
	/// ダンジョンメンバー再編成チャージのショップID
	/// </summary>
	public const int DungeonMemberKeepChargesShopId = 110;

	/// <summary>
	/// 絶滅迷宮モンスター情報チャージのショップID
	/// </summary>
	public const int AnnihilationMonsterChargesShopId = 111;

	/// <summary>
	///キャラスロットチャージの商品ID
	/// </summary>
	public const int CharacterSlotChargesShopId = 112;

	/// <summary>
	 ///友達リストスロット拡張の商品ID
	 /// </summary>
	public const int FriendListSlotChargesShopId = 113;

	/// <summary>
	 ///ガチャ券チャージのショップID
	 /// </summary>
	public const int CostumeGachaTicketChargesShopId = 114;

	/// <summary>
	/// ワープ先スロット拡張チャージのショップID
	/// </summary>
	public const int WarpAreaAddSlotChargesShopId = 115;

	/// <summary>
	/// ワープ先登録チャージのショップID
	/// </summary>
	public const int WarpAreaRegistrationChargesShopId = 116;

	/// <summary>
	/// 移住パスポートチャージのショップID
	/// </summary>
	public const uint MigrantPassportChargesShopId = 117u;

	/// <summary>
	/// エンチャントアイテム上限増加のショップID
	/// </summary>
	public const uint EnchantAddLimitChargesShopId = 118u;
		
	/// <summary>
	/// ファイトガチャ券チャージのショップID
	/// </summary>
	public const int FightGachaTicketChargesShopId = 119;

	/// <summary>
	/// 絶滅迷宮対人戦チャージのショップID
	/// </summary>
	public const int AnnihilationPvPChargesShopId = 120;

	/// <summary>
	/// 絶滅迷宮ボス戦チャージのショップID
	/// </summary>
	public const int AnnihilationBossChargesShopId = 121;

	/// <summary>
	/// 絶滅迷宮マッチングチャージのショップID
	/// </summary>
	public const int AnnihilationMatchChargesShopId = 122;

	/// <summary>
	/// ライセンスコスチュームチャージのショップID
	/// </summary>
	public const int LicenseCostumeChargesShopId = 123;

	/// <summary>
	/// インテリアガチャチケットチャージのショップID
	/// </summary>
	public const int InteriorGachaTicketChargesShopId = 124;

	/// <summary>
	/// ショップID
	/// </summary>
	uint shopId = 0;

	/// <summary>
	/// ショップ
	/// </summary>
	List<MasterShop> listShop;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ShopData(uint what, HumanData man)
	{
		this.shopId = what;
		this.listShop = null;

		// Records come from Master for this shop id; when there are none, listShop stays null and
		// Count reports 0.
		List<MasterShop> records = Master.GetShopRecords(what);
		if (records != null)
		{
			if (man == null)
			{
				// A null man becomes the player, so the quest and license filters below are judged
				// for the player.
				man = WorldData.PlayerData;
			}

			for (int i = 0; i < records.Count; ++i)
			{
				MasterShop ms = records[i];
				// Each check below skips the record with continue. A record is kept only if it
				// passes all of them, in this order: currency for the id range (1 to 7 Gold, 100
				// to 199 Gem, any other id Nothing), finished quest, country level, season,
				// license, then the record's own Range.
				if (ms != null)
				{
					//通貨による絞り込み
					if (IsNormalShop(this.shopId))
					{
						if (ms.Currency != CurrencyUnit.Gold)
						{
							continue;
						}
					}
					else if (IsChargesShop(this.shopId))
					{
						if (ms.Currency != CurrencyUnit.Gem)
						{
							continue;
						}
					}
					else
					{
						if (ms.Currency != CurrencyUnit.Nothing)
						{
							continue;
						}
					}

					//完了クエストが条件になっている場合はそれが完了していること
					if (ms.FinishedQuestId != 0 && (man.IsCompletedQuest(ms.FinishedQuestId, false) == false))
					{
						continue;
					}

					//王国レベルのチェック
					if (ms.CountryLevel > WorldData.SaveData.CurrentCountryLevel)
					{
						continue;
					}

					//商品発売期間内かどうか
					if (!WorldData.SaveData.Today.IsMatchLotterySeason(ms.Season))
					{
						continue;
					}

					//ライセンスによる条件挙動
					if (TestLicense(man, ms.License) != ShopLicense.None)
					{
						// TestLicense returns None only when man meets the license, so any other
						// value drops the record.
						continue;
					}

					//追加条件の個別判定
					if (ms.Range != null && !ms.Range.IsEnable)
					{
						continue;
					}

					// The list is created lazily, so a shop with no passing records has a null
					// ListShop rather than an empty one.
					if (this.listShop == null)
					{
						this.listShop = new List<MasterShop>();
					}
					this.listShop.Add(ms);
				}
			}
		}
	}

	/// <summary>
	/// お店の名前を取得する
	/// </summary>
	public string ShopName
	{
		get
		{
			// Ids 1 to 6 have their own text and ids 100 to 199 share the charge-shop text; any
			// other id, 7 included, gives null.
			switch (this.shopId)
			{
			case 1: return (SystemTextExt.GetText(SystemText.Shop1));
			case 2: return (SystemTextExt.GetText(SystemText.Shop2));
			case 3: return (SystemTextExt.GetText(SystemText.Shop3));
			case 4: return (SystemTextExt.GetText(SystemText.Shop4));
			case 5: return (SystemTextExt.GetText(SystemText.Shop5));
			case 6: return (SystemTextExt.GetText(SystemText.Shop6));
			default:
				if (IsChargesShop(this.ShopId))
				{
					return SystemTextExt.GetText(SystemText.ChargesShop);
				}
				else
				{
					return (null);
				}
			}
		}
	}

	/// <summary>
	/// ショップIDを取得する
	/// </summary>
	public uint ShopId { get { return (this.shopId); } }

	/// <summary>
	/// ショップ
	/// </summary>
	public List<MasterShop> ListShop { get { return (this.listShop); } }

	/// <summary>
	/// 要素数
	/// </summary>
	public int Count
	{
		get
		{
			return ((null == this.listShop) ? 0 : this.listShop.Count);
		}
	}

	/// <summary>
	/// 要素が存在するか
	/// </summary>
	public bool IsExist
	{
		get
		{
			return (0 < this.Count);
		}
	}

	/// <summary>
	/// 通常ショップかどうか
	/// </summary>
	public static bool IsNormalShop(uint shopId)
	{
		return (NormalShopIdMin <= shopId && shopId <= NormalShopIdMax);
	}

	/// <summary>
	/// チャージショップかどうか
	/// </summary>
	public static bool IsChargesShop(uint shopId)
	{
		return (ChargesShopIdMin <= shopId && shopId <= ChargesShopIdMax);
	}

	/// <summary>
	/// ショップで一定数選んで購入する
	/// </summary>
	public static bool Buy(HumanData man, MasterShop shop, int sel)
	{
		// When the player has IsDeadViewPC set, the article is item 4020 and GetDeadPlayer exists,
		// every step below, IsBuy included, runs on GetDeadPlayer instead of man.
		if (man.IsPlayer && man.IsDeadViewPC && shop.ArticleType == ArticleType.Item && shop.ArticleId == 4020 && man.GetDeadPlayer != null)
		{
			man = man.GetDeadPlayer;
		}

		if (IsBuy(man, shop, sel))
		{
			bool err = false;
			// The price is fixed before any material is touched; for Price 120 and sel 3 it is
			// 360.
			int price = ShopData.GetBuyPrice(man, shop, sel);

			//チャージ系不正対策
			if (shop.Currency == CurrencyUnit.Gem)
			{
				// A Gem record with a non-positive price or count sets the cheater flag and stops
				// the purchase before anything changes.
				if (shop.Price <= 0 || sel <= 0)
				{
					GameSystem.IsCheater = true;
					err = true;
				}
			}
			
			int have;
			int need;

			//素材その１
			if (!err && IsNeedMaterial_1(shop))
			{
				// Materials are checked here for every buyer, while IsBuy only checks them for
				// players, so an NPC short of materials fails at this point.
				have = HaveMaterialNum_1(man, shop);
				need = NeedMaterialNum_1(shop, sel);
				if (have < need)
				{
					err = true;
				}
				else
				{
					// Materials are taken before the goods are handed over; if the handover fails,
					// the materials stay spent.
					man.AddItem(shop.MaterialItemId_1, -need);
				}
			}

			//素材その２
			if (!err && IsNeedMaterial_2(shop))
			{
				have = HaveMaterialNum_2(man, shop);
				need = NeedMaterialNum_2(shop, sel);
				if (have < need)
				{
					err = true;
					// When material two is short, material one, already taken above, is given
					// back, so that failure leaves the bag unchanged.
					if (IsNeedMaterial_1(shop))
					{
						man.AddItem(shop.MaterialItemId_1, NeedMaterialNum_1(shop, sel));
					}
				}
				else
				{
					man.AddItem(shop.MaterialItemId_2, -need);
				}
			}

			//渡す
			if (!err)
			{
				switch (shop.ArticleType)
				{
				case ArticleType.Item:
				{
					// Items arrive as sel times the record's Num, so buying 2 of a record with Num
					// 5 adds 10.
					int set = sel * shop.Num;
					man.AddItem(shop.ArticleId, set);
				}
				break;
				case ArticleType.Weapon:
					err = !man.AddWeapon(shop.ArticleId);
					if (!err)
					{
						man.CompleteAchievement(AchievementData.Kind.BuyWeapon);
					}
					break;
				case ArticleType.Skill:
					err = !man.AddSkill(shop.ArticleId, SkillSlot.None, 0);
					break;
				default:
					err = true;
					break;
				}

				// Payment is taken only after a successful handover; a failed AddWeapon or
				// AddSkill, or an unhandled article type, returns false without charging.
				if (!err)
				{
					switch (shop.Currency)
					{
					case CurrencyUnit.Gold:
						// For the player, only articles whose item record has a category value of
						// 2 or more are reported through SendBuy.
						man.AddMoney(-price);
						if (man.IsPlayer)
						{
							MasterItem mi = Master.GetItemRecord(shop.ArticleId);
							if (mi != null && 2 <= (int)mi.Category)
							{
								ValbenixKPI.SendBuy(shop.ArticleType, shop.ArticleId, shop.Num, price);
							}
						}
						break;
					case CurrencyUnit.Gem:
						{
							// The bonus lottery id is sent only when the record enables bonuses,
							// otherwise 0; the player's data is then saved.
							uint bid = (!shop.IsEnableBonus) ? 0 : shop.BonusLotteryId;
							err = ValbenixGem.SetUse(-price, shop.ArticleId, bid);
							WorldData.SavePC(false, true);
							
							if (man.IsPlayer)
							{
								ValbenixKPI.SendGem(shop.ArticleType, shop.ArticleId, price);
								if (shop.ArticleType == ArticleType.Item)
								{
									// For the player, these three item ids also open the
									// WarningGEM tutorial panel.
									switch (shop.ArticleId)
									{
										case 4003:
										case 4004:
										case 3601:
										WorldData.TutorialInfo.Panel(man, TutorialData.ID.WarningGEM);
										break;
									}
								}
							}
						}
						break;
					case CurrencyUnit.Nothing:
						// Trades with no currency report the first material count as their cost
						// and then save the player's data.
						ValbenixKPI.SendTrade(shop.ArticleType, shop.ArticleId, shop.Num, shop.MaterialNum_1);
						WorldData.SavePC(false, true);
						break;
					}
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 購入制限に引っかかるか
	/// </summary>
	public static bool IsLimitBuy(HumanData man, MasterShop shop, int set = 1)
	{
		if (shop != null)
		{
			// Items are limited by stack size for the full quantity (IsBuy passes Num times set),
			// and weapons and skills are limited once they are owned; a null shop or any other
			// article type is never limited.
			switch (shop.ArticleType)
			{
			case ArticleType.Item:
				return (man.IsLimitStackItem(shop.ArticleId, set));
			case ArticleType.Weapon:
				return (man.IsHaveWeapon(shop.ArticleId));
			case ArticleType.Skill:
				return (man.IsHaveSkill(shop.ArticleId));
			}
		}
		return (false);
	}

	/// <summary>
	/// 所持しているか
	/// </summary>
	public static bool IsHaveWeapon(HumanData man, MasterShop shop)
	{
		if (shop != null)
		{
			return (shop.ArticleType == ArticleType.Weapon && man.IsHaveWeapon(shop.ArticleId));
		}
		else
		{
			return (false);
		}
	}

	/// <summary>
	/// 所持しているか
	/// </summary>
	public static bool IsHaveSkill(HumanData man, MasterShop shop)
	{
		if (shop != null)
		{
			return (shop.ArticleType == ArticleType.Skill && man.IsHaveSkill(shop.ArticleId));
		}
		else
		{
			return (false);
		}
	}

	/// <summary>
	/// 素材その１が必要か
	/// </summary>
	public static bool IsNeedMaterial_1(MasterShop shop)
	{
		if (shop != null)
		{
			// A material counts as needed only when both its item id and its count are positive.
			return (0 < shop.MaterialItemId_1 && 0 < shop.MaterialNum_1);
		}
		else
		{
			return (false);
		}
	}

	/// <summary>
	/// 素材その１の所持数
	/// </summary>
	public static int HaveMaterialNum_1(HumanData man, MasterShop shop)
	{
		if (shop != null)
		{
			return (man.CountItem(shop.MaterialItemId_1));
		}
		else
		{
			return (0);
		}
	}

	/// <summary>
	/// 素材その１の必要数
	/// </summary>
	public static int NeedMaterialNum_1(MasterShop shop, int buy)
	{
		if (shop != null)
		{
			// The need scales with the purchase count: MaterialNum_1 of 3 and buy 4 need 12.
			return (shop.MaterialNum_1 * buy);
		}
		else
		{
			return (0);
		}
	}

	/// <summary>
	/// 素材その１を持っているか
	/// </summary>
	public static bool IsHaveMaterial_1(HumanData man, MasterShop shop, int sel)
	{
		// Only players are checked; a null man, an NPC or a shop without material one always
		// passes.
		if (man != null && man.IsPlayer && IsNeedMaterial_1(shop))
		{
			if (HaveMaterialNum_1(man, shop) < NeedMaterialNum_1(shop, sel))
			{
				return (false);
			}
		}
		return (true);
	}

	/// <summary>
	/// 素材その２が必要か
	/// </summary>
	public static bool IsNeedMaterial_2(MasterShop shop)
	{
		if (shop != null)
		{
			return (0 < shop.MaterialItemId_2 && 0 < shop.MaterialNum_2);
		}
		else
		{
			return (false);
		}
	}

	/// <summary>
	/// その2の所持数
	/// </summary>
	public static int HaveMaterialNum_2(HumanData man, MasterShop shop)
	{
		if (shop != null)
		{
			return (man.CountItem(shop.MaterialItemId_2));
		}
		else
		{
			return (0);
		}
	}

	/// <summary>
	/// その2の必要数
	/// </summary>
	public static int NeedMaterialNum_2(MasterShop shop, int buy)
	{
		if (shop != null)
		{
			return (shop.MaterialNum_2 * buy);
		}
		else
		{
			return (0);
		}
	}

	/// <summary>
	/// その2を持っているか
	/// </summary>
	public static bool IsHaveMaterial_2(HumanData man, MasterShop shop, int sel)
	{
		// Same rule as material one: only players are checked.
		if (man != null && man.IsPlayer && IsNeedMaterial_2(shop))
		{
			if (HaveMaterialNum_2(man, shop) < NeedMaterialNum_2(shop, sel))
			{
				return (false);
			}
		}
		return (true);
	}

	/// <summary>
	/// 購入額
	/// </summary>
	public static int GetBuyPrice(HumanData man, MasterShop shop, int sel)
	{
		// Non-positive prices cost 0; otherwise Price times sel is passed to UnityUtility.Range
		// with bounds 1 and 9999999.
		if (0 < shop.Price)
		{
			int price = shop.Price * sel;
			return (UnityUtility.Range(1, 9999999, price));
		}
		else
		{
			return (0);
		}
	}

	/// <summary>
	/// 支払えるか
	/// </summary>
	public static bool IsHaveMoney(HumanData man, MasterShop shop, int set = 1)
	{
		if (man != null && shop != null && set > 0)
		{
			// Money stays 0 unless the currency is Gold, or Gem for a character-slot player. A
			// Nothing-currency record therefore passes only at price 0, which GetBuyPrice gives
			// for a non-positive Price.
			int money = 0;
			switch (shop.Currency)
			{
			case CurrencyUnit.Gold:
				money = man.Money;
				break;
			case CurrencyUnit.Gem:
				if(man.IsCharacterSlotPlayer)
					money = ValbenixGem.GetGemCount();
				break;
			}
			if (GetBuyPrice(man, shop, set) <= money)
			{
				return (true);
			}
		}
		return (false);
	}

	/// <summary>
	/// ライセンス条件
	/// </summary>
	public static ShopLicense TestLicense(HumanData man, ShopLicense license)
	{
		// Returns the license that blocks man, or None when man qualifies or the license has no
		// case here.
		switch (license)
		{
		case ShopLicense.OnlyKnight:
			if (!man.IsKnightCostume) return (ShopLicense.OnlyKnight);
			break;
		case ShopLicense.OnlyStriker:
			if (!man.IsStrikerCostume) return (ShopLicense.OnlyStriker);
			break;
		case ShopLicense.OnlyGunner:
			if (!man.IsGunnerCostume) return (ShopLicense.OnlyGunner);
			break;
		case ShopLicense.OnlyFarmer:
			if (!man.IsFarmerCostume) return (ShopLicense.OnlyFarmer);
			break;
		case ShopLicense.DisableTraveler:
			if (man.IsTraveler) return (ShopLicense.DisableTraveler);
			break;
		case ShopLicense.DisableChild:
			if (!man.IsAdult) return (ShopLicense.DisableChild);
			break;
		case ShopLicense.DisableAdult:
			if (man.IsAdult) return (ShopLicense.DisableAdult);
			break;
		case ShopLicense.OnlyPlayer:
			if (!man.IsPlayer) return (ShopLicense.OnlyPlayer);
			break;
		case ShopLicense.OnlyAdultPC:
			if (!man.IsPlayer || !man.IsAdult) return (ShopLicense.OnlyAdultPC);
			break;
		case ShopLicense.OnlyChildPC:
			if (!man.IsPlayer || man.IsAdult) return (ShopLicense.OnlyChildPC);
			break;
		}
		return (ShopLicense.None);
	}

	/// <summary>
	/// 一定数購入できるか
	/// </summary>
	public static bool IsBuy(HumanData man, MasterShop shop, int set = 1, bool checkMoney = true)
	{
		// Checks run in this order: license, the stack or ownership limit for Num times set, both
		// materials, the ban on IsMustNotHaveNPC items for non-character-slot buyers, then money
		// unless checkMoney is false. A null man or shop, or a set of 0 or less, gives false.
		if (man != null && shop != null && set > 0)
		{
			if (TestLicense(man, shop.License) != ShopLicense.None)
			{
				return (false);
			}

			if (IsLimitBuy(man, shop, (shop.Num * set)) || !IsHaveMaterial_1(man, shop, set) || !IsHaveMaterial_2(man, shop, set))
			{
				return (false);
			}

			if (!man.IsCharacterSlotPlayer)
			{
				if (shop.IsItem && shop.Item.IsMustNotHaveNPC)
				{
					return (false);
				}
			}

			if (checkMoney && !IsHaveMoney(man, shop, set))
			{
				return (false);
			}
			return (true);
		}
		else
		{
			return (false);
		}
	}

	/// <summary>
	/// 売却できるか
	/// </summary>
	public static bool IsSale(HumanData man, ItemData item)
	{
		// An entry is sellable when it exists, its Count is positive and no more than the bag
		// holds of that id, its price is positive and it is not a charge item.
		if (item.IsExist && 0 < item.Count && item.Count <= man.CountItem(item.Id) && 0 < item.Price && !item.IsCharges)
		{
			return (true);
		}
		return (false);
	}

	/// <summary>
	/// 売却します
	/// </summary>
	public static bool Sale(HumanData man, ItemData item)
	{
		if (IsSale(man, item))
		{
			// The whole Count is removed from the bag before the money is added.
			man.AddItem(item.Id, -item.Count, false);
			int price = GetSalePrice(man, item.Price, item.Count);
			man.AddMoney(price);
			return (true);
		}
		return (false);
	}

	/// <summary>
	/// 売却額
	/// </summary>
	public static int GetSalePrice(HumanData man, int price, int sel)
	{
		if (0 < price && 0 < sel)
		{
			// Unit price times SaleMagnitude times sel, truncated to int: price 100, magnitude 0.5
			// and sel 3 give 150. The result is then passed to UnityUtility.Range with bounds 1
			// and 9999999.
			float mag = price * man.SaleMagnitude;
			return (UnityUtility.Range(1, 9999999, (int)(mag * sel)));
		}
		else
		{
			return (0);
		}
	}

	/// <summary>
	/// 買えるものをリスト化
	/// </summary>
	public List<MasterShop> ListBuy(HumanData man, int sel, ArticleType type = ArticleType.Item)
	{
		// Each record of the given type goes through the full IsBuy for sel units, money included;
		// the result is null, not an empty list, when none pass.
		if (man != null && this.listShop != null && sel > 0)
		{
			List<MasterShop> shops = null;
			for (int i = 0; i < this.listShop.Count; ++i)
			{
				MasterShop ms = this.listShop[i];
				if (ms != null && ms.ArticleType == type && IsBuy(man, ms, sel))
				{
					if (shops == null)
					{
						shops = new List<MasterShop>();
					}
					shops.Add(ms);
				}
			}
			return (shops);
		}
		else
		{
			return (null);
		}
	}
	
	/// <summary>
	/// 買えるものを選ぶ
	/// </summary>
	public static MasterShop ChoiceBuy(HumanData man, uint where, int sel)
	{
		ShopData sd = new ShopData(where, man);
		List<MasterShop> listBuy = sd.ListBuy(man, sel, ArticleType.Item);
		if (listBuy != null && 0 < listBuy.Count)
		{
			// On a harvest day the record whose article is the bait id is chosen ahead of
			// everything else, if it is buyable.
			if (WorldData.SaveData.Today.IsHarvestDay)
			{
				const uint bait = 410;
				MasterShop ms = listBuy.Find(b => b.ArticleId == bait);
				if (ms != null)
				{
					return ms;
				}
			}

			// At the flower shop, an adult, single, unengaged buyer picks at random among engage
			// items when LoveRank is OldLover, and otherwise among adult gift items that are not
			// engage items. If that subset is empty, the pick falls back to the whole list.
			if (where == FlowerShopId && man.IsAdult && man.IsSingle && !man.IsEngaged)
			{//花屋
				List<MasterShop> choices = null;
				//婚約指輪をおすすめする
				if (man.LoveRank == FriendRank.OldLover)
				{
					choices = listBuy.FindAll(msf =>
					{
						return (msf.IsItem && msf.Item.IsEngage);
					});
				}
				//フラグで条件絞り込む
				else
				{
					choices = listBuy.FindAll(msf =>
					{
						return (msf.IsItem && msf.Item.IsAdult && msf.Item.IsGift && !msf.Item.IsEngage);
					});
				}

				if (choices != null && 0 < choices.Count)
				{
					return (choices[UnityUtility.RangeRandom(0, choices.Count)]);
				}
			}
			return (listBuy[UnityUtility.RangeRandom(0, listBuy.Count)]);
		}
		else
		{
			return (null);
		}
	}

	/// <summary>
	/// 買えるものを選んで買う
	/// </summary>
	public static MasterShop ChoiceRandomAndBuy(HumanData man, uint where, int sel)
	{
		MasterShop shop = ChoiceBuy(man, where, sel);
		// A bought item is also put into the buyer's hand; a failed Buy returns null.
		if (shop != null && Buy(man, shop, sel))
		{
			if (shop.ArticleType == ArticleType.Item)
			{
				man.SetHandItem(shop.ArticleId, true);
			}
			return shop;
		}
		return null;
	}

	/// <summary>
	/// 武器屋さんで購入できる武器のリスト化
	/// </summary>
	public static List<MasterShop> BuyWeaponList(HumanData man, uint where)
	{
		if (where == ShopData.CaravanShopId && man != null)
		{
			WeaponData weapon = man.Weapon;
			// Only the caravan shop, and only a buyer holding a normal-rarity weapon, gets a list.
			// The buyer's role picks the attribute: Slash for knights or knight choice entries,
			// Blow for strikers, Shoot for gunners or gunner candidates. The first matching role
			// wins, and every other case returns null.
			if (weapon.IsExist)
			{
				if (man.Weapon.IsRarityNormal)
				{
					//ナイト
					if (man.IsKnight || WorldData.Companys.Knights.IsChoiceEntry(man))
					{
						ShopData sd = new ShopData(where, man);
						List<MasterShop> list = (sd == null) ? null : sd.ListBuy(man, 1, ArticleType.Weapon);
						if (list != null)
						{
							return (list.FindAll(f =>
							{
								return (f.Weapon != null && f.Weapon.Attribute == WeaponAttribute.Slash);
							}));
						}
					}
					//ストライカー
					else if (man.IsStriker)
					{
						ShopData sd = new ShopData(where, man);
						List<MasterShop> list = (sd == null) ? null : sd.ListBuy(man, 1, ArticleType.Weapon);
						if (list != null)
						{
							return (list.FindAll(f =>
							{
								return (f.Weapon != null && f.Weapon.Attribute == WeaponAttribute.Blow);
							}));
						}
					}
					//ガンナー
					else if (man.IsGunner || WorldData.Companys.Gunners.IsCandidate(man))
					{
						ShopData sd = new ShopData(where, man);
						List<MasterShop> list = (sd == null) ? null : sd.ListBuy(man, 1, ArticleType.Weapon);
						if (list != null)
						{
							return (list.FindAll(f =>
							{
								return (f.Weapon != null && f.Weapon.Attribute == WeaponAttribute.Shoot);
							}));
						}
					}
				}
			}
		}
		return (null);
	}

	/// <summary>
	/// 買えるものを選んで買う
	/// </summary>
	public static MasterShop ChoiceWeaponAndBuy(HumanData man, uint where)
	{
		if (where == ShopData.CaravanShopId)
		{
			List<MasterShop> weaponList = BuyWeaponList(man, where);
			if (weaponList != null && 0 < weaponList.Count)
			{
				MasterShop choice = weaponList[UnityUtility.RangeRandom(0, weaponList.Count)];
				if (choice != null && Buy(man, choice, 1))
				{
					return (choice);
				}
			}
		}
		// Any other shop, an empty weapon list or a failed weapon purchase falls back to a random
		// one-unit item purchase at the same shop.
		return (ChoiceRandomAndBuy(man, where, 1));
	}

	/// <summary>
	/// 売れるものをリスト化
	/// </summary>
	public static List<ItemData> ListSale(HumanData man)
	{
		if (man != null)
		{
			ItemData[] items = man.FindBagItems(f =>
			{
				return IsSale(man, f);
			});

			if (items != null && 0 < items.Length)
			{
				List<ItemData> sales = null;
				int food = 0;
				int seed = 0;
				int bait = 0;
				foreach (ItemData item in items)
				{
					// SalePriority entries are always sold. Of the rest, only food, seed and
					// fishing bait are sold, and the first entry met of each of those types is
					// kept: with three food entries, the first is skipped and the second and third
					// are sold. Entries of any other type are kept.
					if (!item.TestFlag(MasterItem.Flags.SalePriority))
					{
						//優先売却以外は食べ物・種・釣り餌の２個目以降のみ売る
						if (item.Type == ItemType.Food)
						{
							if (++food < 2) continue;
						}
						else if (item.Type == ItemType.Seed)
						{
							if (++seed < 2) continue;
						}
						else if (item.Type == ItemType.FishingBait)
						{
							if (++bait < 2) continue;
						}
						else
						{
							continue;
						}
					}

					if (sales == null)
					{
						sales = new List<ItemData>();
					}
					sales.Add(item);
				}
				return (sales);
			}
		}
		return (null);
	}

	/// <summary>
	/// 売れるものを選んで売る
	/// </summary>
	public static bool ChoiceItemAndSale(HumanData man)
	{
		if (man != null)
		{
			List<ItemData> listSale = ListSale(man);
			if (listSale != null && 0 < listSale.Count)
			{
				foreach (ItemData item in listSale)
				{
					// The result is true whenever the list was not empty, even if a single Sale
					// call fails.
					Sale(man, item);
				}
				return (true);
			}
		}
		return (false);
	}

	/// <summary>
	/// 住人の買い物（一回分）：市場では市場の店のどれかで、港の輸入店ではキャラバンで（戦士は武器を新調して）買い、
	/// いらない物を売る。売れば仕事のポイント。店の場所でなければ false
	/// </summary>
	public static bool ShoppingNPC(HumanData man)
	{
		switch (AreaData.GetAreaType(man.NowArea))
		{
		case AreaData.AreaType.Market:
			// The shop id comes from UnityUtility.RangeRandom between NormalShopIdMin and
			// CaravanShopId, and one unit is bought.
			ChoiceRandomAndBuy(man, (uint)UnityUtility.RangeRandom(NormalShopIdMin, CaravanShopId), 1);
			break;
		case AreaData.AreaType.ImportShop:
			ChoiceWeaponAndBuy(man, CaravanShopId);
			break;
		default:
			return (false);
		}
		// Selling is tried in both shop areas, and the Sale job point is added only when ListSale
		// found something.
		if (ChoiceItemAndSale(man))
		{
			man.AddJobPoint(JobPointData.Type.Sale);
		}
		return (true);
	}
}
