/*
 * Manages a character's possessions and home-related queries. SwapBagPC moves bag, money, quests,
 * weapon and skills between the outgoing and incoming player character. AddItem routes item
 * changes to one of three stores: the per-character bagItems dictionary, the account-wide
 * User.Item list, or arena counters. UseItem checks IsUseItem, applies the effect, then takes one
 * unit back through AddItem. Equipment slots live in the equipItem array, read and written through
 * getEquipItem and setEquipItem, and removing an item from the bag also clears it from those
 * slots. The rest derives names, home and bed areas, partner lookups, royal status, pregnancy
 * eligibility and comparison functions for sorting.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// NPCや主人公達の「ゲーム内が利用する全ての情報」を保持する。
/// ただし「変化する可能性のあるデータのみ」がクラスに含まれる。
/// </summary>
public partial class HumanData : AnimalData
{
	/// <summary>
	/// Called on the incoming player character with the outgoing one as oldPC; nothing happens when
	/// oldPC is null. Accessory and costume clean-up runs while SaveData.PlayerId still names
	/// oldPC, and PlayerId is switched to this character before anything is exchanged. isCollectOld
	/// and isCollectNew choose whose accessories and costume are stripped; oldPC's costume is also
	/// cancelled whenever its isCostumeChargesOrLicence is set.
	/// </summary>
	public void SwapBagPC(HumanData oldPC, bool maxParam, bool isCollectOld, bool isCollectNew)
	{
		if (oldPC != null) {
			WorldData.SaveData.PlayerId = oldPC.ManId;
			if (isCollectOld)
				oldPC.RemoveAccessoryAll();
			if (isCollectOld || oldPC.isCostumeChargesOrLicence)
				oldPC.cancelCostume();
			if (isCollectNew)
				RemoveAccessoryAll();
			if (isCollectNew)
				cancelCostume();
			WorldData.SaveData.PlayerId = ManId;

			// Bag dictionaries are exchanged by reference, so both characters' cached bag views
			// are dropped right afterwards.
			Dictionary<uint, int> tmpItems = oldPC.bagItems;
			oldPC.bagItems = bagItems;
			bagItems = tmpItems;
			RefreshBagCache();
			oldPC.RefreshBagCache();
			
			// Money is swapped outright; the incoming character ends with what oldPC held.
			int tmpMoney = oldPC.Money;
			oldPC.Money = Money;
			Money = tmpMoney;

			if (IsChild)
				WorldData.Companys.Rivals.InitialyzeRivals();
			
			// With maxParam the per-parameter maxima are exchanged index by index over this
			// character's param length; without it the Generation achievement is completed
			// instead.
			if (maxParam) {
				for (int i = 0; i < param.Length; ++i) {
					ushort tmpMax = param[i].Max;
					param[i].Max = oldPC.param[i].Max;
					oldPC.param[i].Max = tmpMax;
				}
			} else {
				WorldData.Achievement.SetComplete(AchievementData.Kind.Generation);
			}
			
			
			// Quest state follows the player: the incoming character takes oldPC's questData and
			// hands its own back, and a traveler restarts it.
			QuestData tmpQuest = questData;
			questData = oldPC.questData;
			oldPC.questData = tmpQuest;

			//受け継ぎ
			if (IsTraveler)
				QuestData.RestartQuest();

			// Weapon and skill set are handed over, not swapped; oldPC is left with
			// WeaponData.None and null skills.
			equipWeapon = oldPC.equipWeapon;
			oldPC.equipWeapon = WeaponData.None;

			equipSkills = oldPC.equipSkills;
			oldPC.equipSkills = null;

			//前PC分転職
			if (oldPC.profData.IsAdmission) {
				// Each character with IsAdmission gets Student distributions, plus Adult ones when
				// adult, before DistributionByNewJob runs for oldPC.
				WorldData.Companys.Distribution(oldPC, MasterDistribution.CategoryIDs.Student);
				if (oldPC.IsAdult)
					WorldData.Companys.Distribution(oldPC, MasterDistribution.CategoryIDs.Adult);
			}
			
			//受け継ぎ
			if (profData.IsAdmission) {
				WorldData.Companys.Distribution(this, MasterDistribution.CategoryIDs.Student);
				if (IsAdult)
					WorldData.Companys.Distribution(this, MasterDistribution.CategoryIDs.Adult);
			}

			//NEW職場の分配
			WorldData.Companys.DistributionByNewJob(oldPC);
		}
	}
	
	
	/// <summary>
	/// Snapshots this character for a save slot; IsComplete is true only when a DDCup tournament
	/// winner exists and has this character's ManId.
	/// </summary>
	public SaveInfo.SlotPC CreateSlotPC()
	{
		bool IsComplete = false;
		if (WorldData.Companys.DDCup.TournamentWinner != null) {
			if (WorldData.Companys.DDCup.TournamentWinner.ManId == ManId)
				IsComplete = true;
		}
		return new SaveInfo.SlotPC(
			jobTitle, Profile, costumeData, accessoryData, param, Personality, TalentsData, Enchant, IsComplete);
	}
	
	/// <summary>
	/// Adds the slot at the first free number, which this character wraps, and advances the
	/// generation counter.
	/// </summary>
	public void AppendSlotPC()
	{
		SaveInfo.SlotPC newPC = CreateSlotPC();
		// The slot number returned by AddSlotPC is narrowed to byte and stored in wrapSlotNo,
		// tying this character to the new slot.
		wrapSlotNo = (byte)WorldData.SaveData.AddSlotPC(0, newPC);
		WorldData.SaveData.IncPlayersGeneration();
	}

	/// <summary>
	/// 指定したアイテムをいくつ持っているか調べる
	/// </summary>
	public int CountItem(uint what)
	{
		// Id 0 is treated as no item and returns 0 without looking in the bag.
		if (what > 0) {
			return FindBagItem(what).Count;
		} else {
			return 0;
		}
	}
	/// <summary>
	/// これからアイテムを入れると、その数になる場合にエラーフラグが立つ
	/// </summary>
	public bool IsLimitStackItem(uint what, int add = 1)
	{
		// Two ids bypass the stack count: 4021 is limited by limitFriendCount against
		// LimitFriendCountMaxPC, and 4420 counts as limited whenever no premium purchase exists.
		// Otherwise, with 98 held, add 1 and LimitStackItem 99, 98 + 1 > 99 is false, so the add
		// is allowed.
		if (what == 4021) {
			return (limitFriendCount >= LimitFriendCountMaxPC);
		} else if (what == 4420) {
			return (PremiumData.IsBuyPremium == false);
		}
		return CountItem(what) + add > LimitStackItem;
	}
	/// <summary>
	/// これからアイテムを入れると、合計数があと何個入るか返す（負の数でオーバー）
	/// </summary>
	public int RemainingStackItem(uint what, int count)
	{
		// Id 4420 always reports room for one. Otherwise the room is LimitStackItem minus count,
		// bounded to 0..LimitStackItem; with a limit of 99 and count 95 that is 4.
		if (what == 4420)
			return 1;
		return UnityUtility.Range (0, LimitStackItem, LimitStackItem - count);
	}
	/// <summary>
	/// <see cref="RemainingStackItem(uint,int)">に`CountItem(what)`したオーバーロード</see>
	/// </summary>
	public int RemainingStackItem(uint what)
	{
		return RemainingStackItem (what, CountItem (what));
	}
	/// <summary>
	/// 指定したアイテムをひとつでも持っているかを調べる
	/// </summary>
	public bool IsHaveItem(uint what)
	{
		return (CountItem (what) > 0);
	}
	/// <summary>
	/// Drops the cached bag dictionary and array so the next read rebuilds them; AddItem calls this
	/// before bag edits and SwapBagPC after exchanging bags.
	/// </summary>
	public void RefreshBagCache()
	{
		tmpBagItems = null;
		tmpBagItemArray = null;
	}
	/// <summary>
	/// キャラ一人一人がLimitStackItem個まで持てるアイテムを調整する。
	/// 指定したアイテム(キャラスロット増減用)の個数をcount分足す。
	/// キャラスロット増減アイテムはpcのみ
	/// 変更後の個数を返す
	/// </summary>
	private int updateChargesItem(MasterItem item, int count, bool chargesHttpBlockMode)
	{
		// Counts kept here live in the shared User.Item list rather than in bagItems, and each
		// change is persisted through UserItemWriteRequest.SaveChages with the caller's blocking
		// mode. A missing list is first created empty.
		UserItem userItem;
		if(User.Item != null) {
			// あるかチェック
			userItem = User.Item.Find(f => f.ItemId == item.Id);
		} else {
			User.Item = new List<UserItem>();
			userItem = null;
		}

		if (userItem != null) {
			// diff keeps the signed change so that a decrease made by the player can be reported
			// as a use. Example: 3 held and count -5 gives -2, bounded to 0, so the item is
			// unequipped and 0 is returned.
			int diff = count;

			// あるので数を足す
			count += userItem.Count;

			// LimitStackItem の範囲に収める
			count = UnityUtility.Range(0, LimitStackItem, count);

			// 数を書き換える
			userItem.Count = count;

			// 書き換えを保存
			UserItemWriteRequest.SaveChages(chargesHttpBlockMode);

			// 0になったらこれを装備しているキャラの装備情報から消す。
			// Additemじゃく、removeequipitem を呼ぶ
			if (count == 0) {
				removeEquipItem(item.Id);
			}

			++changeBagChecker;

			if (this.IsPlayer && diff < 0) {
				ValbenixKPI.SendUse(ArticleType.Item, item.Id);
			}

			return count;
		} else {
			// An entry is only created for a positive count; a zero or negative change on an item
			// not held returns 0 and writes nothing. A new entry is also registered as discovered.
			if(count > 0) {
				count = UnityUtility.Range(0, LimitStackItem, count);
				userItem = new UserItem(item.Id, count);
				User.Item.Add(userItem);
				UserItemWriteRequest.SaveChages(chargesHttpBlockMode);
				User.DiscoverItem(this, item.Id);
				++changeBagChecker;
				return count;
			} else {
				return 0;
			}
		}
	}
	/// <summary>
	/// 所持アイテムの調整
	/// </summary>
	public int AddItem(uint what, int count, bool chargesHttpBlockMode = false)
	{
		// Unknown ids return 0. Character-slot items for IsCharacterSlotPlayer go to
		// updateChargesItem, categories from Ticket upward are handled only for a player outside
		// the dead view, and everything else goes to bagItems. The return is the resulting count
		// for stored items, or the applied amount for item 4420, tickets and item 4603.
		MasterItem dat = Master.GetItemRecord(what);
		if(dat != null) {
			if(dat.Type == ItemType.CharacterSlot && IsCharacterSlotPlayer) {
				// キャラスロット増減アイテムはセーブファイル毎（＝pcごと）に1個管理
				// 特例としてNPCにも同じ処理

				RefreshBagCache();
				return updateChargesItem(dat, count, chargesHttpBlockMode);

			} else {

				// Non-player characters that are not living, or items flagged IsMustNotHaveNPC,
				// are refused before the cache is touched.
				if (IsPlayer == false) {
					// 生きていないか、NPCが持ってはいけないアイテムは所持できない
					if (IsLiving == false || dat.IsMustNotHaveNPC) {
						return 0;
					}
				}

				// The cache is reset before any branch below; items 961 and 962 also call
				// SetBadSmell on every pass, whatever the sign of count.
				RefreshBagCache();

				// 臭くなる
				if (what == 962 || what == 961)
					SetBadSmell ();

				if (IsPlayer && count > 0) {
					testItemBlink(what);
				}

				// Item 4420 is never stored: a positive count goes to PremiumData.Buy and the KPI
				// call, and count is returned as given.
				if (IsPlayer && !IsDeadViewPC && dat.Id == 4420) {
					// プレミアムパーツ
					if(count > 0) {
						PremiumData.Buy (count);
						ValbenixKPI.SendBuyPremium(count);
					}
					return count;
					
				} else if ((int)dat.Category >= (int)ArticleCategory.Ticket) {
					if (IsPlayer == true && IsDeadViewPC == false) {
						if(dat.Category == ArticleCategory.Ticket) {
							if (count > 0) {
									
								//チケット
								if(dat.Id == 4700) {
									// Each arena ticket is capped by the room left under
									// LimitStackItem. Example: limit 99, 97 tickets held and count
									// 5 gives min(5, 2) = 2, so 2 are added and 2 returned.
									count = Math.Min(count, LimitStackItem - UserArenaData.CountTickets);
									if(count > 0)
										UserArenaData.AddTicket (count);
								} else if(dat.Id == 4702) {
									count = Math.Min(count, LimitStackItem - UserArenaData.CountComplimentary);
									if(count > 0)
										UserArenaData.AddComplimentary(count);
								} else if(dat.Id == 4701) {
									count = Math.Min(count, LimitStackItem - UserArenaData.CountPreferential);
									if(count > 0)
										UserArenaData.AddPreferential(count);
								} else if(dat.Id == 4703) {
									count = Math.Min(count, LimitStackItem - UserArenaData.CountExperience);
									if(count > 0)
										UserArenaData.AddFreeExperienceTicket(count);
								}
							}

							// 殲滅者の証
							if (dat.Id == 4603) {
								// Item 4603 also accepts removal: a negative count is limited to
								// what is held, so with 3 held and count -5 the applied change is
								// -3.
								if (count > 0) {
									count = Math.Min(count, LimitStackItem - UserArenaData.CountAnnihilation);
									if(count < 0)
										count = 0;
								} else if(count < 0) {
										count = -Math.Min(-count, UserArenaData.CountAnnihilation);
								}
								if (count != 0)
									UserArenaData.AddAnnihilation (count);
							}
							return count;
						} else {
							// Other categories at or above Ticket fall back to the shared
							// User.Item store.
							return updateChargesItem(dat, count, chargesHttpBlockMode);
						}
					} else {
						return 0;
					}
				} else {
					// キャラごとのアイテムボックス
					if(bagItems == null) {
						// The bag dictionary is created lazily on the first store.
						bagItems = new Dictionary<uint, int>();
					}
					if (bagItems != null) {
						// 在庫がある場合は数量を足す
						if (bagItems.ContainsKey(what)) {
							// An existing entry is adjusted in place; reaching 0 removes the key
							// and unequips the item, so this path never leaves a zero count in the
							// dictionary.
							count += bagItems[what];
							count = UnityUtility.Range(0, LimitStackItem, count);
							if (count == 0) {
								bagItems.Remove(what);

								//これを装備してたら外してやる
								removeEquipItem(what);

							} else {
								bagItems[what] = count;
							}

							changeFlag = true;
							++changeBagChecker;
							return count;
						} else {
							// ない場合は、アイテムシートのどこかに格納できるか調べる
							if (count > 0) {
								// A new key needs a free slot, since limitBag bounds the number of
								// distinct items, not their total. A full bag refuses the player,
								// while an NPC first evicts items to make room.
								if (bagItems.Count >= limitBag) {
									// プレイヤーが動かしたキャラについては自動で仲間から何かを落としたりしない
									if (IsPlayer) {
										return 0;
									}
									// アイテムシートのどこかのアイテム整理

									// 空ではない有効なアイテム情報を取得
									var categoryRejectList = new List< MasterItem >();
									// Eviction candidates are the held items with a positive count
									// and a master record.
									foreach (var sheet in bagItems) {
										if (sheet.Value > 0) {
											var dataItem = Master.GetItemRecord (sheet.Key);
											if (dataItem != null) {
												categoryRejectList.Add (dataItem);
											}
										}
									}

									// 拒否リスト作成
									var categoryRejectListAdd = new List< MasterItem > ();
									// あってはならないもの
									foreach (var item in categoryRejectList) {
										// First choice for eviction is any item an NPC must not
										// have.
										if (item.IsMustNotHaveNPC) {
											categoryRejectListAdd.Add (item);
										}
									}

									// 拒否するアイテムがない場合
									if (categoryRejectListAdd.Count <= 0) {

										// 重複しても良いものは複数持っている物を除いて拒否リスト作成
										var itemTypeMany = new ItemType[]
									{
										ItemType.Amulet,
										ItemType.Trap,
										ItemType.EnemyAvoid,
										ItemType.TrapAvoid,
										ItemType.StatusBoost,
										ItemType.ExpBoost,
									};

										// Failing that, within each type in itemTypeMany every
										// duplicate except the highest-Id item is evicted: sorting
										// on y.Id - x.Id puts the largest Id first and the loop
										// starts at index 1.
										foreach (var itemType in itemTypeMany) {
											// 同じカテゴリーのものを捜す
											var find = categoryRejectList.FindAll(f => (f.Type == itemType));
											if (find != null && find.Count > 1) {
												// 2個以上見つかったので、一番上を残して拒否リストに登録する
												find.Sort ((x, y)=>{ return (int)(y.Id - x.Id); });
												for (int i = 1; i < find.Count; ++i) {
													categoryRejectListAdd.Add (find [i]);
												}
											}
										}
									}

									// 拒否リストが作れない場合はランダムに一つ選ぶ
									if (categoryRejectListAdd.Count <= 0 && categoryRejectList.Count > 0) {
										// With nothing else chosen, one random candidate is
										// evicted.
										categoryRejectListAdd.Add (categoryRejectList [UnityUtility.RangeRandom (0, categoryRejectList.Count)]);
									}

									// 拒否リストに登録されたものを排除
									if (categoryRejectListAdd.Count > 0) {
										// Every chosen item is removed and unequipped, so an NPC
										// may lose several items to gain one slot.
										foreach (var itemReject in categoryRejectListAdd) {
											bagItems.Remove (itemReject.Id);
											removeEquipItem(itemReject.Id);
											changeFlag = true;
											++changeBagChecker;
										}
									}
								}

								// Storage is retried only if eviction freed a slot; otherwise
								// control falls through to return 0.
								if (bagItems.Count < limitBag) {
									// LimitStackItem の範囲に収める
									count = UnityUtility.Range(0, LimitStackItem, count);
									bagItems[what] = count;
									changeFlag = true;
									++changeBagChecker;
									// Only players mark a newly stored item as discovered.
									if (IsPlayer && what != ItemData.NoneId) {
										User.DiscoverItem(this, what);
									}
									return count;
								}
							}
						}
					}
				}
			}
		}
		return 0;
	}
	/// <summary>
	/// <see cref="AddItem(uint, int, bool)">に丸投げしたオーバーロード</see>
	/// </summary>
	public int AddItem(ItemData item)
	{
		// Items that are not IsExist add nothing and return 0.
		if(item.IsExist) {
			return AddItem(item.Id, item.Count);
		}
		return 0;
	}

	public override bool TestItemFlag(MasterItem what)
	{
		// An item with any of the four age flags is usable only if Adult, Child or Baby matches
		// this character, so one flagged only Imu yields false. Items with none of them pass.
		if (what.TestFlag(MasterItem.Flags.Baby | MasterItem.Flags.Child | MasterItem.Flags.Adult | MasterItem.Flags.Imu)) {
			if (what.TestFlag (MasterItem.Flags.Adult) && IsAdult)
				return true;
			if (what.TestFlag (MasterItem.Flags.Child) && IsChild)
				return true;
			if (what.TestFlag (MasterItem.Flags.Baby) && IsBaby)
				return true;
			return false;
		}
		return true;
	}
	public bool IsUseItem(MasterItem what, bool checkHave = true)
	{
		if (what != null)
		{
			// checkHave false skips the possession test; the age flags and type rules still apply.
			if (checkHave == false || CountItem (what.Id) > 0)
			{
				if (TestItemFlag (what) == false) {
					return false;
				}

				// アイテムの種類毎。アイテムによっては、誰でも使えるわけじゃないので
				switch (what.Type)
				{
				// Types listed in this switch decide the result outright; any other type falls
				// through to the food and id checks below.
				case ItemType.Costume:
					{
						// 仕立屋の衣装は服一覧に表示すると持って歩かなければいけなくなるので、
						// 在庫から編集可能リストを作ってもらう。
						return IsCanEquipCostume(what.Id);
					}
				case ItemType.Accessory:
					{
						// アクセサリ
						return true;
					}
				// Dye is usable only when its colour differs from the current hair colour, so a
				// repeat dye is refused.
				case ItemType.Dye:
					{
						// ヘアカラー
						return (CustomHairColor != getDyeColor(what));
					}
				case ItemType.Barber:
				case ItemType.Perfume:
				case ItemType.Toy:
				case ItemType.Personality:
				case ItemType.FatigueRecovery:
				case ItemType.FishingBait:
					{
						return true;
					}
				case ItemType.MoveSpeed:
				case ItemType.Skip:
				case ItemType.Summons:
					{
						// これらプレイヤーだけ
						return IsPlayer;
					}
					
				case ItemType.CharacterSlot:
					return IsCharacterSlotPlayer;
				}

				// 食べ物の種類毎
				if (what.IsLunch)
				{
					// 食べ物
					if (IsBaby || IsStanding) {
						// Food needs a baby or a standing character; otherwise the method ends
						// false.
						return true;
					}
				} else {
					// 食べ物以外で使えるもの
					switch (what.Id) {
					case 2501: { //チンアナゴ（ペットフード）
						// プレイヤーのみ
						return IsPlayer;
					}
					// Item 2210 is usable only while the character stinks, pairing with UseItem's
					// ResetSmell for that id.
					case 2210: { 
						return IsStinking;
					}
					}
				}
			}
		}
		return false;
	}
	public bool IsUseItem(uint what, bool checkHave = true)
	{
		return IsUseItem(Master.GetItemRecord(what), checkHave);
	}

	/// <summary>
	/// True for the active player and for a dead player character, the owners that AddItem and
	/// UseItem allow for character-slot items.
	/// </summary>
	public bool IsCharacterSlotPlayer
	{
		get {
			if (IsPlayer || IsDeadPC) {
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Runs only when IsUseItem with a possession check passes. A visible character first takes a
	/// Bag-attribute item into its hand, then ids 4300 and 2210 and Lunch-flagged items are tried
	/// before the type switch. used reports whether the effect took hold and gates the one-unit
	/// deduction and view updates.
	/// </summary>
	public bool UseItem(MasterItem what)
	{
		bool used = false;
		if (IsUseItem(what, true))
		{
			// 所持してたら右手に持つ
			if(IsView && HandItemId != what.Id && what.Attribute == ItemAttribute.Bag) {
				SetHandItem(what.Id);
			}

			// 使用可能なら、使用効果を実行
			if(what.Id == 4300) {
				// 通常
				used = EatItem(what);
			} else if(what.Id == 2210) {
				// 臭い消し(チンアナゴ)
				ResetSmell();
				used = true;
			} else if (what.TestFlag(MasterItem.Flags.Lunch)) {
				// 通常の食べ物
				used = EatItem(what);
			} else {
				// 食べるとか以外
				switch (what.Type)
				{
				case ItemType.Costume:
				{
						used = SetCostume(what.Id);
						break;
				}
				case ItemType.Accessory:
				{
						used = SetAccessory(what.Id);
						break;
				}
				case ItemType.Barber:
				{
						// Barber restyles only NPCs, with a random hair type; for a player used
						// stays false and nothing is consumed.
						if(IsPlayer == false) {
							AppearanceData.HairType type = (AppearanceData.HairType)UnityUtility.RangeRandom(0, 8);
							used = ChangeHairStyle(type);
						}
						break;
				}
				case ItemType.Dye:
				{
						used = ChangeHairColor(getDyeColor(what));
						break;
				}

				case ItemType.FishingBait:
					{
						SetFishingBaitItem(what.Id);
						used = true;
						break;
					}

				// EffectValue is multiplied by 60 before ResetBoost, so an EffectValue of 5 passes
				// 300; the Summon achievement is completed only on success.
				case ItemType.Summons:
				{
						// 召喚符
						used = WorldData.SaveData.ResetBoost(what.EffectValue * 60.0f, true);
						if (used) {
							CompleteAchievement(AchievementData.Kind.Summon);
						}							
						break;
				}
				case ItemType.Skip:
				{
						// 時の栞
						if(IsPlayer) {
							used = WorldData.AddSkipCount(what.EffectValue);
						}
						break;
				}
				// Amulets are never consumed by use.
				case ItemType.Amulet:
					{
						// お守り
						used = false;
						break;
					}
				case ItemType.CharacterSlot:
					{
						// キャラスロットイクステンド
						if (IsCharacterSlotPlayer) {
							used = WorldData.SaveData.AddLimitSlot(what.EffectValue);
						}
						break;
					}
				case ItemType.MoveSpeed:
				{
						SetMoveSpeedItem(what.Id);
						used = true;
						break;
				}
				case ItemType.Perfume:
				{
						// 香水
						IncPerfume();
						if (IsPlayer) {
							WorldData.SaveData.AddBoostCharmPC(what.EffectValue);
						}
						used = true;
						break;
				}
				case ItemType.Toy:
				{
						useToy(what);
						used = true;
						break;
				}
                // Recovery lowers fatigue by EffectValue through a negative AddFatigue.
                case ItemType.FatigueRecovery:
                {
                    // 回復
                    AddFatigue(what.EffectValue * -1);
                    used = true;
                    break;
                }
				}
			}

			// 成功したので、所持数から消す
			if (used)
			{
				// Equipment is kept after use; other items lose one unit through AddItem, which
				// unequips them on reaching 0.
				if (what.IsEquipment == false) {
					AddItem (what.Id, -1);
				}

				// モデルも更新
				if (IsView) {
					// Costumes reload the model, several types play a sound, and fatigue recovery
					// attaches an effect to the view object; the hand item is refreshed whatever
					// the type.
					switch (what.Type) {
					case ItemType.Costume: {
							ViewObject.ReloadModel();
							GameSystem.Instance.AudioManager.PlaySE ("se_dressdo");
							break;
						}
					case ItemType.Barber: {
							GameSystem.Instance.AudioManager.PlaySE ("se_hairdo");
							break;
						}
					case ItemType.Dye: {
							HumanObject.UpdateHairColor ();
							break;
						}
					case ItemType.Perfume: {
							GameSystem.Instance.AudioManager.PlaySE ("se_perfumedo");
							break;
						}
					case ItemType.Skip: {
							GameSystem.Instance.AudioManager.PlaySE ("se_skipcharge");
							break;
						}
					case ItemType.FatigueRecovery: {
                            Effect effect = Effect.Create("trap_2", 10);
                            if (effect != null) {
                                effect.transform.parent = this.ViewObject.transform;
                                effect.transform.position = this.ViewObject.transform.position;
                            }
                            break;
                        }
					}
					HumanObject.UpdateHandItem ();
				}
			}
		}
		return used;
	}
	public bool UseItem(uint what)
	{
		return UseItem(Master.GetItemRecord(what));
	}
	public bool UseHandItem()
	{
		// Goes through the same checks as UseItem, using the id held in the hand slot.
		return UseItem (HandItemId);
	}

	// おもちゃ使用
	private void useToy(MasterItem toy)
	{
		// Ids outside 4301–4304 do nothing here, though UseItem still counts the toy as used.
		if (toy.Id == 4301) {
			UseToyA ();
		} else if (toy.Id == 4302) {
			UseToyB ();
		} else if (toy.Id == 4303) {
			UseToyC ();
		} else if (toy.Id == 4304) {
			UseToyD ();
		}
	}

	public void AddInitialItem()
	{
		MasterDistribution.CategoryIDs cid;
		// Players get the InitializePC_1 set; others get a random category drawn by RangeRandom
		// from 1 up to NoneHuman.
		if(IsPlayer) {
			cid = MasterDistribution.CategoryIDs.InitializePC_1;
		}else {
			cid = (MasterDistribution.CategoryIDs)UnityUtility.RangeRandom (1, (int)MasterDistribution.CategoryIDs.NoneHuman);
		}
		WorldData.Companys.Distribution (this, cid);
	}


	//==========================================================================
	//
	// アイテムの装備情報
	//
	
	/// <summary>
	/// その装備位置に装備してるアイテムIDを返す。
	/// 持ってるかの検査はしない
	/// </summary>
	private uint getEquipItem(int type)
	{
		// A missing array or an index outside it reads as NoneId instead of throwing.
		if(equipItem != null && type >= 0 && type < equipItem.Length) {
			return equipItem[type];
		}
		return ItemData.NoneId;
	}
	
	/// <summary>
	/// その装備位置に、指定したアイテムを設定する
	/// </summary>
	private void setEquipItem(int type, uint what)
	{
		// Writes only on change and only for 0 or an id that IsHaveItem confirms; an unowned id is
		// ignored without notice. A short or missing array is grown to EquipItemTypeMax, padding
		// new slots with NoneId.
		if(getEquipItem(type) != what) {
			if (what == 0 || IsHaveItem(what)) {
				if(equipItem == null) {
					equipItem = new uint[EquipItemTypeMax];
				} else if(equipItem.Length < EquipItemTypeMax) {
					uint[] tmpItem = new uint[EquipItemTypeMax];
					for(int i = 0; i < EquipItemTypeMax; ++i) {
						tmpItem[i] = (i < equipItem.Length) ? equipItem[i] : ItemData.NoneId;
					}
					equipItem = tmpItem;
				}

				equipItem[type] = what;
				changeFlag = true;
			}
		}
	}
	
	/// <summary>
	/// 指定アイテムを装備位置からはずす
	/// </summary>
	private void removeEquipItem(uint what)
	{
		// Clears every slot holding the id, so an item set in two slots is released from both.
		if(equipItem != null && what != ItemData.NoneId) {
			for(int i = 0; i < EquipItemTypeMax; ++i) {
				if(getEquipItem(i) == what) {
					setEquipItem(i, ItemData.NoneId);
				}
			}
		}
	}
	
	
	/// <summary>
	/// 現在装備してるアイテムのIDを返す
	/// </summary>
	public uint HandItemId
	{
		get { return getEquipItem(EquipItemTypeHand); }
	}
	/// <summary>
	/// 現在装備しているアイテムを返す
	/// </summary>
	public ItemData HandItem
	{
		get {
			uint id = HandItemId;
			// The slot is validated on each read: if the item is no longer held or is not a Bag
			// item, the hand is emptied as a side effect and None returned.
			if(id > ItemData.NoneId) {
				ItemData item = new ItemData(id, CountItem(id));
				if(IsCanHandItem(item)) {
					return item;
				} else {
					RemoveHandItem();
				}
			}
			return ItemData.None;
		}
	}
	public ItemType HandItemType
	{
		get { return HandItem.Type; }
	}
	/// <summary>
	/// 指定アイテムが装備できる状態か調べる
	/// </summary>
	public bool IsCanHandItem(ItemData item) {
		if (item.IsExist && IsHaveItem(item.Id) && item.Attribute == ItemAttribute.Bag) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// 装備アイテムを指定アイテムにする
	/// </summary>
	public bool SetHandItem(uint itemId, bool isUpdateObject = true)
	{
		// NoneId maps to ItemData.None; any other id is looked up in the bag through FindBagItem.
		ItemData item = (ItemData.NoneId == itemId) ? ItemData.None : FindBagItem(itemId);
		return SetHandItem(item, isUpdateObject);
	}
	/// <summary>
	/// 装備アイテムを指定アイテムにする2
	/// </summary>
	public bool SetHandItem(ItemData item, bool isUpdateObject = true)
	{
		// NoneId always succeeds, which is how RemoveHandItem clears the hand.
		if (item.Id == ItemData.NoneId || IsCanHandItem(item)) {
			setEquipItem(EquipItemTypeHand, item.Id);
			if (isUpdateObject && HumanObject != null) {
				HumanObject.UpdateHandItem();
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// 装備アイテムを外す
	/// </summary>
	public void RemoveHandItem(bool isUpdateObject = true)
	{
		SetHandItem(ItemData.NoneId, isUpdateObject);
	}

	
	/// <summary>
	/// 現在設定している釣りエサアイテム
	/// </summary>
	public ItemData FishingBaitItem
	{
		get {
			uint id = getEquipItem(EquipItemTypeFishingBait);
			// Ids at or below NoneId read as None; otherwise the count is looked up on each read.
			return (id <= ItemData.NoneId) ? ItemData.None : new ItemData(id, CountItem(id));
		}
	}
	public uint FishingBaitItemId
	{
		get { return getEquipItem(EquipItemTypeFishingBait); }
	}
	/// <summary>
	/// 指定したアイテムを釣りエサにセットする。
	/// 所持チェックなどしないので状態のロードなどに利用する
	/// </summary>
	public void SetFishingBaitItem(uint itemId) {
		setEquipItem(EquipItemTypeFishingBait, itemId);
	}

	
	/// <summary>
	/// 現在設定している移動系アイテム
	/// </summary>
	public ItemData MoveSpeedItem
	{
		get {
			uint id = getEquipItem(EquipItemTypeMoveSpeed);
			// cacheMoveSpeedItem is rebuilt only when the slot id differs, so its Count is the one
			// read at rebuild time.
			if (cacheMoveSpeedItem.Id != id) {
				// キャッシュを使用する（ManagedHeapの節約）
				cacheMoveSpeedItem = (id <= ItemData.NoneId) ? ItemData.None : new ItemData(id, CountItem(id));
			}
			return cacheMoveSpeedItem;
		}
	}
	public uint MoveSpeedItemId
	{
		get { return getEquipItem(EquipItemTypeMoveSpeed); }
	}
	/// <summary>
	/// 指定したアイテムを移動系アイテムにセットする。
	/// 所持チェックなどしないので状態のロードなどに利用する
	/// </summary>
	public void SetMoveSpeedItem(uint itemId) {
		setEquipItem(EquipItemTypeMoveSpeed, itemId);
	}
	
	//==========================================================================
	//
	// 家やベッドなどの位置情報
	
	/// <summary>
	/// 帰宅した場合に指定されるエレベーターの位置
	/// </summary>
	public override AreaName HomeArea
	{
		get {
			// A character without a family has AreaName.unknown as home.
			FamilyData family = Familys;
			return (family != null) ? family.HomeArea : AreaName.unknown;
		}
	}

	public AreaName FarmArea {
		// 小麦畑の位置
		get { return WorldData.FarmDatas.Find (this, GardenType.Wheat); }
	}
	/// <summary>
	/// 寝る場合に指定されるエレベーターの位置
	/// </summary>
	public override AreaName BedArea
	{
		get {
			// 家が1Fなら2Fで寝る
			string areaname = HomeArea.ToString();
			// A home name ending in 1F maps to the same name ending in 2F, parsed back into
			// AreaName; a home Abc1F gives Abc2F. Names of two characters or fewer, or not ending
			// in 1F, keep HomeArea.
			if (string.IsNullOrEmpty(areaname) == false)
			{
				int len = areaname.Length;
				if (len > 2)
				{
					int cut = len - 2;
					string floor = areaname.Substring(cut);
					if (floor == "1F")
					{
						string building = areaname.Substring(0, cut);
						string bedAreaName = building + "2F";
						return  EnumUtility.Parse<AreaName>(bedAreaName);
					}
				}
			}
			return HomeArea;
		}
	}
	
	public bool TestHome(AreaName area)
	{
		AreaName home = HomeArea;
		// Either area unknown gives false. Besides equality, an area whose name has the same
		// length matches when the home ends in 1F and the text before the last two characters
		// agrees, so a home Abc1F also matches Abc2F.
		if (AreaNameExt.IsUnknown (home) || AreaNameExt.IsUnknown (area)) {

		} else {
			if (AreaNameExt.IsEqual (home, area)) {
				return true;
			}
			string home_name = this.HomeArea.ToString();
			string area_name = area.ToString();
			int len = home_name.Length;
			if (len > 2 && area_name.Length == len) {
				int cut = len - 2;
				string home_floor = home_name.Substring(cut);
				if (home_floor == "1F") {
					string home_else = home_name.Substring(0, cut);
					string work_else = area_name.Substring(0, cut);
					if (home_else.Equals(work_else)) {
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 到着した場所が住宅かどうか
	/// </summary>
	public bool IsArrivedHome
	{
		get { return TestHome (NowArea);}
	}
	
	
	
	//配偶者・恋人関連
	
	public HumanData GetAllLover
	{
		get
		{
			// Priority is husband, then fiance, then lover.
			HumanData you = GetHusband;
			if (you == null) {
				you = GetFiance;
				if (you == null) {
					you = GetLover;
				}
			}
			return you;
		}
	}
	
	public HumanData GetHusband
	{
		get {
			HumanData you = WorldData.FindHuman(Profile.HusbandID);
			if (you != null) {
				return you;
			}
			return null;
		}
	}
	
	public HumanData GetLover
	{
		get {
			// A married character reports no lover; otherwise the first existing human friend
			// marked IsLover is returned.
			HumanData you = GetHusband;
			if (you == null && ListFriends != null) {
				foreach (FriendInfo info in ListFriends) {
					if (info.IsExist) {
						if (info.Data != null) {
							if (info.Data.IsHuman) {
								if (info.IsLover) {
									return info.Data.GetHuman;
								}
							}
						}
					}
				}
			}
			return null;
		}
	}
	
	public string LoversLabel
	{
		get {
			if (ListFriends != null) {
				foreach (FriendInfo info in ListFriends) {
					// Returns the label of the first friend entry that is husband, fiance or
					// lover, in list order.
					if (info.IsHusband || info.IsFiance || info.IsLover) {
						return info.MyLabel;
					}
				}
			}
			return null;
		}
	}
	
	public string AutoName
	{
		get {
			// The NamePlate setting picks the form: family name only, given-first FullNameFormat
			// for OldFullName, family-first for JapFullName, and the given name for any other
			// setting.
			switch (GameSystem.Instance.SaveDataInfo.NamePlate) {
			case GameSystem.LocalSaveData.NameType.FamilyName:
				return FamilyName;
			case GameSystem.LocalSaveData.NameType.OldFullName:
				return string.Format (SystemTextExt.GetText (SystemText.FullNameFormat), Name, FamilyName);
			case GameSystem.LocalSaveData.NameType.JapFullName:
				return string.Format (SystemTextExt.GetText (SystemText.FullNameFormat), FamilyName, Name);
			}
			return Name;
		}
	}
	public string AutoNameLong
	{
		get {
			var t = GameSystem.Instance.SaveDataInfo.NamePlate;
			// Always a full name: family-first for the FamilyName and JapFullName settings,
			// given-first otherwise, reading Profile.Name directly.
			if (t == GameSystem.LocalSaveData.NameType.FamilyName || t == GameSystem.LocalSaveData.NameType.JapFullName) {
				return string.Format (SystemTextExt.GetText (SystemText.FullNameFormat), FamilyName, Profile.Name);
			} else {
				// 明示的に Name プロパティは使わない
				return string.Format (SystemTextExt.GetText (SystemText.FullNameFormat), Profile.Name, FamilyName);
			}
		}
	}
	public override string PlateName {
		get { return AutoName; }
	}
	/// <summary>
	/// 名字
	/// </summary>
	public string FamilyName
	{
		get { return Profile.FamilyName; }
	}
	/// <summary>
	/// フルネーム
	/// </summary>
	public override string FullName
	{
		get { return Profile.FullName; }
	}

	
	private bool isMajesty
	{
		get {
			// Holds for a crowned king, for a character whose spouse is king only once the
			// coronation is done, and for holders of KingHusbandOld.
			if(IsKing && WorldData.SaveData.KingData.IsCoronation)
			{
				return true;
			}
			HumanData husband = GetHusband;
			if(husband != null && husband.IsKing)
			{
				if(WorldData.SaveData.KingData.IsCoronation)
				{
					return true;
				}else
				{
					return false;
				}
			}

			// 先代の王の配偶者か？
			if(IsHandTitle(global::JobTitle.Index.KingHusbandOld))
			{
				return true;
			}
			return false;
		}
	}
	private bool isHighness
	{
		get {
			// Covers the king, the named successor, holders of KingChildOld, and royals who are
			// unmarried or whose spouse is king or successor.
			if(IsKing || (WorldData.SaveData.KingData.SuccessorId == ManId))
			{
				return true;
			}

			// 先代の王の子か？
			if(IsHandTitle(global::JobTitle.Index.KingChildOld))
			{
				return true;
			}

			if(IsRoyal == true)
			{
				HumanData husband = GetHusband;
				if(husband == null)
				{
					return true;
				}else if(husband.IsKing || (WorldData.SaveData.KingData.SuccessorId == husband.ManId))
				{
					return true;
				}
			}
			return false;
		}
	}
	private bool isExcellency
	{
		get {
			// Only the current company leader, matched by ManId.
			if (WorldData.Companys.Leaders.Leader != null) {
				if (WorldData.Companys.Leaders.Leader.ManId == ManId) {
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// 名前
	/// </summary>
	public override string Name
	{
		get { return Profile.Name; }
	}

	public bool RenameBaby(string newName){
		return Profile.BabyRename(newName);
	}
	
	/// <summary>
	/// 婚約者がいるか
	/// </summary>
	public bool IsEngaged
	{
		get { return GetFiance != null; }
	}
	/// <summary>
	/// 子供をお腹に授かっているか（大人の女性のみ）
	/// </summary>
	public bool IsPregnancy
	{
		get { return chkHumanFlags(humanFlags.Pregnant); }
	}
	/// <summary>
	/// 子供を産んだので、もうすぐ出産予定か
	/// </summary>
	public bool IsHaveBaby
	{
		get { return chkHumanFlags(humanFlags.HaveBaby); }
	}
	/// <summary>
	/// Besides the flag, records this character as TodayBorn, refreshes permanent effects and calls
	/// setDisableSimleSavePC.
	/// </summary>
	public void SetHaveBaby() {
		changeFlag = true;
		setHumanFlags(humanFlags.HaveBaby);
		WorldData.SaveData.TodayBorn = new ManID(this);
		updatePermanencyEffect();
		setDisableSimleSavePC ();
	}
	public void ClrHaveBaby() {
		changeFlag = true;
		clrHumanFlags(humanFlags.HaveBaby);
		updatePermanencyEffect();
	}

	/// <summary>
	/// 危篤状態か
	/// </summary>
	public bool IsCriticalCondition
	{
		get { return chkHumanFlags(humanFlags.Dangerously); }
	}
	public void SetCriticalCondition() {
		setHumanFlags(humanFlags.Dangerously);
		changeFlag = true;
		updatePermanencyEffect();
	}

	/// <summary>
	/// 一日の妊娠判定フラグのキャンセル（0設定）
	/// </summary>
	public static void ResetDailyPregnancy()
	{
		// PregnancyTodayID 0 is the value IsEnablePregnancy reads as no pregnancy yet today.
		WorldData.SaveData.PregnancyTodayID = 0;
	}
	
	/// <summary>
	/// 帰宅を拘束する状態か
	/// </summary>
	public bool IsHomeRestraint
	{
		get {
			// Inside a Fomos area there is never restraint; elsewhere, critical condition, or
			// HaveBaby from Afternoon on, keeps the character home.
			if(AreaData.IsFomosArea(NowArea)) {
			} else if (IsCriticalCondition
				|| (IsHaveBaby && WorldData.SaveData.Today.ValueHour >= GameDate.Hour.Afternoon)
				)
			{
				return true;
			}
			return false;
		}
	} 
	/// <summary>
	/// 配偶者との間に子供を授かれるかどうか
	/// </summary>
	public bool IsEnablePregnancy
	{
		get {
			// Any nonzero PregnancyTodayID blocks every couple for the rest of the day.
			if (WorldData.SaveData.PregnancyTodayID != 0) {
				return false;
			}
			if (IsPregnancy || IsCriticalCondition) {
				return false;
			}
			HumanData husband = GetHusband;
			if (husband == null) {
				return false;
			}
			if (husband.IsHaveBaby || husband.IsCriticalCondition) {
				return false;
			}

			//王が含まれる場合は、女性が生後2年経てば妊娠出来る
			//それ以外は、男性が生後2年、女性が生後6年経たないと妊娠できない
			HumanData you;
			HumanData king;
			// king holds the male partner and you the female one. When either partner is king only
			// the woman needs two years; otherwise the man needs two and the woman six.
			if (IsMale) {
				king = this;
				you = husband;
			} else {
				you = this;
				king = husband;
			}
			if (IsKing || husband.IsKing) {
				if (you.IsLifeOver2Year == false) {
					return false;
				}
			} else {
				if (king.IsLifeOver2Year == false) {
					return false;
				}
				if (you.IsLifeOver6Year == false) {
					return false;
				}
			}
			return true;
		}
	}

	public bool IsEnaChild {
		get {
			return TestTitles (HumanData.Titles.EnaChild);
		}
	}
	public void SetEnaChild() {
		// Returns early when the title is already set, so the achievement is completed once.
		if (TestTitles (HumanData.Titles.EnaChild)) {
			return;
		}
		changeFlag = true;
		SetTitles(Titles.EnaChild);

		// 称号:色々な人達が育てた子供
		CompleteAchievement(AchievementData.Kind.EnaChild);
	}

	public bool IsDragonSlayer {
		get {
			return TestTitles(HumanData.Titles.DragonSlayer);
		}
	}
	/// <summary>
	/// Unlike SetEnaChild there is no early return, so each call records history and redistributes
	/// jobs again.
	/// </summary>
	public void SetDragonSlayer() {
		changeFlag = true;
		SetTitles(Titles.DragonSlayer);

		// 竜殺した
		CompleteAchievement(AchievementData.Kind.DragonSlayer);

		// 大歴史記録
		WorldData.History.AddHistoryString(HistoryData.Kind.LoseDragon, FullName);

		//竜殺しの冠にふさわしい転職先を探すよ
		WorldData.Companys.DistributionByDragonSlayer (this);
	}

	//ソート用の関数
	public static int SortAgeAscendingOrder(HumanData x, HumanData y) //年齢
	{
		// The larger BirthDay value sorts first here; the descending variant reverses it.
		return y.BirthDay.Value - x.BirthDay.Value;
	}
	
	public static int SortAgeDescendingOrder(HumanData x, HumanData y)
	{
		return x.BirthDay.Value - y.BirthDay.Value;
	}
	
	/// <summary>
	/// Smaller ManId sorts first.
	/// </summary>
	public static int SortOlderAscendingOrder(HumanData x, HumanData y) //登場した順番
	{
		return (int)(x.ManId - y.ManId);
	}
	
	public static int SortOlderDescendingOrder(HumanData x, HumanData y)
	{
		return (int)(y.ManId- x.ManId);
	}
	
	/// <summary>
	/// Each pair returns a minus b for ascending and b minus a for descending, in the form
	/// List.Sort expects.
	/// </summary>
	public static int SortAgilityAscendingOrder(HumanData x, HumanData y) //素早さ
	{
		return x.AgilityNow - y.AgilityNow;
	}
	
	public static int SortAgilityDescendingOrder(HumanData x, HumanData y)
	{
		return y.AgilityNow - x.AgilityNow;
	}
	
	public static int SortStrengthAscendingOrder( HumanData x,  HumanData y ) //力
	{
		return x.StrengthNow - y.StrengthNow;
	}
	
	public static int SortStrengthDescendingOrder( HumanData x,  HumanData y)
	{
		return y.StrengthNow - x.StrengthNow;
	}
	public static int SortSpiritAscendingOrder( HumanData x,  HumanData y ) //心
	{
		return x.SpiritNow - y.SpiritNow;
	}
	
	public static int SortSpiritDescendingOrder( HumanData x,  HumanData y)
	{
		return y.SpiritNow - x.SpiritNow;
	}

	public static int SortJobPointYearAscendingOrder( HumanData x,  HumanData y)
	{
		return x.jobPoint.Local - y.jobPoint.Local;
	}

	public static int SortJobPointYearDescendingOrder( HumanData x,  HumanData y)
	{
		return y.jobPoint.Local - x.jobPoint.Local;
	}

	public static int SortExplorePointYearAscendingOrder( HumanData x,  HumanData y)
	{
		return x.ExplorePoint.Local - y.ExplorePoint.Local;
	}

	public static int SortExplorePointYearDescendingOrder( HumanData x,  HumanData y)
	{
		return y.ExplorePoint.Local - x.ExplorePoint.Local;
	}

	public override bool IsCanEngagement
	{
		// Engagement needs an adult single who is neither a traveler nor in the temple.
		get { return (IsAdult && IsTraveler == false && IsTemple == false && IsSingle) ? true : false; }
	}

	public override bool IsCanLover
	{
		get { 
			if (IsAdult) {
				if (ListFriends != null && ListFriends.Length > 0) {
					// Only the first friend entry is checked; a rank of Fiance or above there
					// rules out a new lover.
					if (ListFriends [0].Rank >= FriendRank.Fiance)
						return false;
				}
				return true;
			}
			return false; 
		}
	}
	public bool IsLover(HumanData you)
	{
		if (you != null) {
			//ヌル防止でここでやってる
			HumanData husband = GetHusband;
			// A married character has no lover; otherwise you must be of sex Isei and appear in
			// the friend list with IsLover set.
			if (husband == null && ListFriends != null && Isei == you.Sex) {
				int index = FindFriendIndex (you.ManId);
				if (index >= 0) {
					return ListFriends [index].IsLover;
				}
			}
		}
		return false;
	}
}
