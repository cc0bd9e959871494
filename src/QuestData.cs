using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Quest data.
/// </summary>
[Serializable]
public class QuestData {
	//==============================================================
	// 定数
	//==============================================================

	/// <summary>
	/// 壺上ワープボタン解放用のクエストID
	/// </summary>
	public const uint UnlockWarpButtonQuestId = 212U;

	/// <summary>
	/// ショップガイド解放用のクエストID
	/// </summary>
	public const uint UnlockShopGuideQuestId = 99U;	// ストーリークエスト「セイラの手紙 Ⅲ」

    //==========================================================
	// 要素
	//==========================================================

	// payload =================================================

	/// <summary>
	/// 完了／失敗したクエストのリスト
	/// </summary>
	protected List<Finished> listCompleted;

	/// <summary>
	/// 現在進行中のクエストリスト
	/// </summary>
	private List<Current> listCurrent;

	// others ==================================================

	/// <summary>
	/// キャッシュした検索対象
	/// </summary>
	[NonSerialized]
	private static uint cacheFindId;

	/// <summary>
	/// キャッシュした検索結果
	/// </summary>
	[NonSerialized]
	private static MasterQuest cacheQuestMaster;

	/// <summary>
	/// リアルタイム更新によって制限時間を超えたクエストのリストを返す
	/// </summary>
	[NonSerialized]
	private List<uint> listRealOver;

	//==========================================================
	// 構築
	//==========================================================

	public QuestData() {
		listCompleted = null;
		listCurrent = null;
	}

	//==========================================================
	// 外部設定属性
	//==========================================================

	/// <summary>
	/// 完了リストを返す
	/// </summary>
	public List<Finished> ListCompleted {
		get { return listCompleted; }
	}
	
	/// <summary>
	/// 進行中リストを返す
	/// </summary>
	public List<Current> ListCurrent {
		get { return listCurrent; }
	}

	//==========================================================
	// 関数
	//==========================================================

	/// <summary>
	/// マスタから削除されたデータを消す
	/// </summary>
	public void CleanDustQuest() {
		if( listCurrent != null && listCurrent.Count > 0 ) {
			listCurrent.RemoveAll( delegate(Current c) {
				// GetMaster also fills the cache on the way, so entries that survive keep their
				// master record.
				return c.GetMaster == null;
			});
		}
		if( listCompleted != null && listCompleted.Count > 0 ) {
			listCompleted.RemoveAll( delegate(Finished f) {
				return f.GetMaster == null;
			});
		}
	}

	/// <summary>
	/// 特定クエストの完了履歴を消して再開可能にする
	/// </summary>
	public void RestartQuest() {
		if( listCompleted != null ) {
			listCompleted.RemoveAll( delegate(Finished r) {
				// Only quest 205's completion history is cleared; its current entry, if there is
				// one, is kept.
				return r.QuestID == 205U;
			});
		}
	}

	/// <summary>
	/// 吸収
	/// </summary>
	/// <param name="master">Master.</param>
	public void Dup(QuestData master) {
		// Only the completed list is taken, as a shallow copy that shares the Finished objects;
		// this instance's current list ends up null, and the source's current list is also
		// cleared.
		listCurrent = null;
		listCompleted = null;
		if( master != null ) {
			if( master.listCompleted != null ) {
			    listCompleted = new List<Finished>(master.listCompleted);
			}
			master.listCurrent = null;
		}
	}

	//==========================================================
	// 下請け
	//==========================================================

	/// <summary>
	/// クエスト検索
	/// </summary>
	/// <returns>The quest.</returns>
	/// <param name="qID">Qi.</param>
	private static MasterQuest findQuest(uint qID) {
		// ID 0 never hits the master table and is not cached.
		if( qID != 0U ) {
			// The cache is one static slot shared by every QuestData. A miss is cached as null, so
			// looking up the same unknown ID again returns null without a lookup.
			if( qID != cacheFindId ) {
				MasterQuest mq = Master.GetQuestRecord(qID);

				cacheFindId = qID;
				if( mq != null ) {
					cacheQuestMaster = mq;
				}
				else {
					cacheQuestMaster = null;
				}
			}
			return cacheQuestMaster;
		}
		return null;
	}

	/// <summary>
	/// 付加情報の取得
	/// </summary>
	/// <returns><c>true</c> if Successful.</returns>
	/// <param name="man">Human data.</param>
	/// <param name="qData">mq.</param>
	/// <param name="give">If set to <c>true</c> give.</param>
	private bool getReadyGive(HumanData man, MasterQuest qData, bool give) {
		if( qData != null ) {
			List<MasterQuest.QuestPacket> lst = qData.ListReadys;
			if( lst != null && lst.Count > 0 ) {
				QuestArg qArg = new QuestArg(lst, qData.Message);
	
				giveQuestArg(qArg, man, give, null);
				return true;
			}
		}
		return false;
	}

	//==========================================================
	// 帳簿操作
	//==========================================================

	/// <summary>
	/// Updates the left day.
	/// </summary>
	/// <returns>List of over.</returns>
	public List<uint> UpdateLeftDay(HumanData man) {
		List<uint> lstOver = new List<uint>();
		if( listCurrent != null && listCurrent.Count > 0 ) {
			DateTime today = GameSystem.Instance.GetNowDateTime;

			foreach(Current c in listCurrent) {
				// DecLeft runs first, so every current quest loses one day before the real-time
				// check. The || short-circuit only skips the time test. An unlimited quest stays
				// at 1 and can be reported only through the real-time check.
				if( c.DecLeft() <= 0 || c.TestLimitOverReal(today) ) {
					lstOver.Add(c.QuestID);
				}
			}
		}
		return lstOver;
	}

	/// <summary>
	/// Cancels the daily.
	/// </summary>
	/// <returns><c>true</c> if successful.</returns>
	/// <param name="man">Human data.</param>
	public bool CancelDaily(HumanData man) {
		List<Current> lstOver = new List<Current>();

		if( listCurrent != null && listCurrent.Count > 0 ) {
			DateTime today = GameSystem.Instance.GetNowDateTime;

			foreach(Current c in listCurrent) {
				// This reads LeftDay without decrementing, so it relies on UpdateLeftDay having
				// already run for the day being closed.
				if( c.LeftDay <= 0 || c.TestLimitOverReal(today) ) {
					lstOver.Add(c);
				}
			}
			if( lstOver.Count > 0 ) {
				foreach(Current c in lstOver) {
					// Removal is by ID, so any duplicate entries with the same ID go together, and
					// iterating lstOver rather than listCurrent avoids changing the list while it
					// is being enumerated.
					listCurrent.RemoveAll( delegate(Current r) {
						return r.QuestID == c.QuestID;
					});
	
					MasterQuest mq = c.GetMaster;
					if( mq != null ) {
						// Cancelling hands the start-up packets back with reverse=true, which
						// takes back the gold and items given when the quest began.
						getReadyGive(man, mq, true);
					}
				}
			}
		}
		return (lstOver.Count > 0) ? true : false;
	}

	/// <summary>
	/// リアルタイム制限オーバーしたクエストのリストを返す
	/// </summary>
	public List<uint> GetRealOverList()
	{
		return listRealOver;
	}

	/// <summary>
	/// リアルタイム制限オーバーしたクエストのリストをクリア
	/// </summary>
	public void CleanRealOverList()
	{
		listRealOver = null;
	}

	/// <summary>
	/// リアルタイムで制限期間を過ぎているクエストの破棄
	/// </summary>
	/// <returns><c>true</c> if successful.</returns>
	/// <param name="man">Human data.</param>
	/// <param name="qID">Q i.</param>
	/// <param name="qData">mq.</param>
	private bool checkRealLimit(HumanData man, uint qID, MasterQuest qData) {
		// QuestPre needs a non-null qData; it reads qData's fields in its constructor.
		QuestPre qPre = new QuestPre(qData);

		if( qPre.TestReal() == false ) {
			//制限期間超過
			listCurrent.RemoveAll( delegate(Current r) {
				return r.QuestID == qID;
			});
			if( man != null ) {
				getReadyGive(man, qData, true);
			}
			if( listRealOver == null ) {
				listRealOver = new List<uint>();
			}
			// listRealOver is kept until CleanRealOverList, so repeated expiries build up, and the
			// same ID can appear more than once.
			listRealOver.Add(qID);
			return true;
		}
		return false;
	}

	/// <summary>
	/// 制限期間が過ぎているイベントの破棄
	/// </summary>
	public int TestRealOver() {
		if( listCurrent != null ) {
			for( int i = 0; i < listCurrent.Count; i++ ) {
				Current c = listCurrent[i];

				MasterQuest mq = c.GetMaster;
				if( mq != null ) {
					// checkRealLimit removes the entry from listCurrent, so the loop stops after
					// the first expiry to keep the index from skipping an element. Only one
					// expired quest is removed per call; callers must repeat the call to clear
					// more.
					if( checkRealLimit(WorldData.PlayerData, c.QuestID, mq ) == true ) {
						break;
					}
				}
			}
			// The remaining count tells callers whether to call again.
			return listCurrent.Count;
		}
		return 0;
	}

	/// <summary>
	/// 報酬情報の取得
	/// </summary>
	/// <returns>The reward info.</returns>
	/// <param name="qID">Qi.</param>
	public QuestArg GetRewardInfo(uint qID) {
		MasterQuest mq = findQuest(qID);
		if( mq != null ) {
			List<MasterQuest.QuestPacket> lst = mq.ListRewards;
			if( lst != null && lst.Count > 0 ) {
				return new QuestArg(lst, null);
			}
		}
		return null;
	}

	/// <summary>
	/// 必要情報の取得
	/// </summary>
	/// <returns>The need info.</returns>
	/// <param name="qID">Q i.</param>
	public QuestArg GetNeedInfo(uint qID) {
		MasterQuest mq = findQuest(qID);
		if( mq != null ) {
			List<MasterQuest.QuestPacket> lst = mq.ListNeeds;
			if( lst != null && lst.Count > 0 ) {
				return new QuestArg(lst, null);
			}
		}
		return null;
	}

	/// <summary>
	/// 条件引数の判定
	/// </summary>
	/// <returns><c>true</c> if this instance is enable quest arg the specified qArg man talk; otherwise, <c>false</c>.</returns>
	/// <param name="qArg">Q arg.</param>
	/// <param name="man">Man.</param>
	/// <param name="talk">If set to <c>true</c> talk.</param>
	private bool testQuestArg(QuestArg qArg, HumanData man, bool talk) {
		return qArg.TestNeed(man, talk);
	}

	/// <summary>
	/// 実行引数を与える
	/// </summary>
	/// <returns><c>true</c>, if successful.</returns>
	/// <param name="qArg">Q arg.</param>
	/// <param name="man">Human data.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	/// <param name="qNeed">Q need.</param>
	private bool giveQuestArg(QuestArg qArg, HumanData man, bool reverse, QuestArg qNeed) {
		if( man != null ) {
			if( reverse == false ) {
				//アチーブメント
				if( man.IsPlayer ) {
					// Rewards stop here when the achievement cannot be set. In that case nothing
					// below is paid and finished() does not record completion.
					if( qArg.IsEnableAchievement == true && WorldData.Achievement.SetCompletes(qArg.Achievement) == false ) {
						return false;
					}
				}
				//●支払い（主に完了時に支払う）
				if( qNeed != null ) {
					if( qNeed.Gold != 0 ) {
						man.AddMoney(-qNeed.Gold);
					}
	
					List<ItemData> lstItems = qNeed.Items;
					if( lstItems != null && lstItems.Count > 0 ) {
						foreach (ItemData item in lstItems) {
							// Need items with ID 0 or a count of zero or less are skipped. Reward
							// items below are applied without that filter.
							if( item.Id != 0U && item.Count > 0 ) {
								man.AddItem(item.Id, -item.Count, false);
							}
						}
					}
				}
				//ジョブポイント
				if( qArg.JobPoint > 0 ) {
					man.AddJobPoint(qArg.JobPoint, false);
				}
				//探索ポイント
				if( qArg.ExplorePoint > 0 ) {
					man.AddExplorePoint(qArg.ExplorePoint, true);
				}
				//学内ポイント
				if( qArg.SchoolPoint > 0 ) {
					man.AddSchoolPoint(qArg.SchoolPoint);
				}
	
				//条件が達成されれば、報酬として働きが上がる
				{
					int exp;
					if( (exp = qArg.Param3S(AnimalData.ParamCode.Agility)) > 0 ) {
						man.AddParamExp(AnimalData.ParamCode.Agility, exp);
					}
					if( (exp = qArg.Param3S(AnimalData.ParamCode.Strength)) > 0 ) {
						man.AddParamExp(AnimalData.ParamCode.Strength, exp);
					}
					if( (exp = qArg.Param3S(AnimalData.ParamCode.Spirit)) > 0 ) {
						man.AddParamExp(AnimalData.ParamCode.Spirit, exp);
					}

					if (man.IsPlayer && qArg.CountryExp > 0)
					{
						WorldData.SaveData.AddCountryExp(qArg.CountryExp);
					}
				}
			}
	
	
			//●お金			(報酬として支払う)
			if( qArg.Gold != 0 ) {
				// Gold and items are the only parts undone by reverse; points, parameter
				// experience and achievements are forward only.
				man.AddMoney(reverse == false ? qArg.Gold : -qArg.Gold);
			}
	
			//●アイテム		(報酬として支払う)
			{
				List<ItemData> lstItems = qArg.Items;
				if( lstItems != null && lstItems.Count > 0 ) {
					foreach (ItemData item in lstItems) {
						int count = item.Count;
						if( reverse == true ) {
							count = -count;
						}
						man.AddItem(item.Id, count, false);
					}
				}
	
				if( man.IsView ) {
					//実行者が手持ち対象なら手持ち物を更新
					man.HumanObject.UpdateHandItem();
				}
				// True is returned whenever man is not null, even if the packet list had no gold
				// or items.
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// クエスト開始
	/// </summary>
	/// <returns><c>true</c> if successful.</returns>
	/// <param name="man">Human data.</param>
	/// <param name="qID">Q identifier.</param>
	/// <param name="testOnly">If set to <c>true</c> test only.</param>
	/// <param name="owner">Owner.</param>
	public bool Begin(HumanData man, uint qID, bool testOnly, AnimalData owner = null) {
		// Begin reads man before checking for null, so man must not be null.
		if( man.IsPlayer && man.IsDeadViewPC == true ) {
			//PCムコが無効状態なら無視
			return false;
		}

		//過去に終了しているものなら開始できない
		if( IsCompleted(qID, true) == true ) {
			return false;
		}

		//現在進行中のものは開始できない
		if( listCurrent != null ) {
			if( listCurrent.FindIndex((Current c) => c.QuestID == qID) >= 0 ) {
				return false;
			}
			//リストの制限値の范囲外であれば開始できない
			if( listCurrent.Count >= limitCurrent ) {
				return false;
			}
		}

		MasterQuest mq = findQuest(qID);
		if( mq != null && begin(man, mq, testOnly, owner) == true ) {
			// After a successful test-only begin nothing is added, so c is null and the area list
			// is left alone; only a real start reaches AddQuestList.
			Current c = (listCurrent != null) ? listCurrent.Find((Current cur) => { return cur.QuestID == qID; }) : null;
			if( c != null ) {
				if( man.IsPlayer ) {
					AreaController ac = AreaController.Instance;
					if( ac != null ) {
						ac.AddQuestList(qID);
					}
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// begin the specified man, qID, testOnly and owner.
	/// </summary>
	/// <param name="man">Man.</param>
	/// <param name="qData">mq.</param>
	/// <param name="testOnly">If set to <c>true</c> test only.</param>
	/// <param name="owner">Owner.</param>
	private bool begin(HumanData man, MasterQuest qData, bool testOnly, AnimalData owner) {
		if( qData != null ) {
		    //過去に終了しているものなら開始できない
		    if( IsCompleted(qData.QuestId, true) == true ) {
			    return false;
		    }
	
		    //現在進行中のものは開始できない
		    if( listCurrent != null ) {
			    if( listCurrent.FindIndex((Current c) => c.QuestID == qData.QuestId) >= 0 ) {
				    return false;
			    }
			    //リストの制限値の范囲外であれば開始できない
			    if( listCurrent.Count >= limitCurrent ) {
				    return false;
			    }
		    }
	
			QuestPre qPre = new QuestPre(qData);
		    if( qPre.Test(man, owner) == false ) {
			    return false;
		    }
	
			//AI人の場合、必要なアチーブメントが指定されていたら確認する
			if (!man.IsPlayer)
			{
				List<AchievementData.Kind> lst = qData.NeedAchievement;
				if (lst != null && lst.Count > 0)
				{
					foreach(AchievementData.Kind ak in lst)
					{
						if (ak != AchievementData.Kind.Unknown)
						{
							return false;	//AI人はアチーブメントを目的とするクエストは対象外
						}
					}
				}
			}
	
		    //クエスト主
		    MasterQuest.OwnerType qoInfo = getOwnerValue(qData);
		    if( owner != null ) {
			    //クエスト主を指定する場合、クエスト主側からの判定もすること
			    if( qoInfo == MasterQuest.OwnerType.Unknown ) {
				    return false;
			    }
			    if( owner.IsSteward == true ) {
				    StewardData sd = owner.GetSteward;
					// Owner match: a Library steward only gives Library quests and a Tavern
					// steward only Tavern quests; any other steward group gives nothing.
					switch(sd.Company) {
					case StewardData.Group.Library:
		                if( qoInfo != MasterQuest.OwnerType.Library ) {
			                return false;
		                }
						break;
					case StewardData.Group.Tavern:
	                    if( qoInfo != MasterQuest.OwnerType.Tavern ) {
		                    return false;
	                    }
						break;
					default:
						return false;
					}
			    }
	            else if( owner.IsHuman == true ) {
					if( qoInfo == MasterQuest.OwnerType.Human ) {
						// A Human-owned quest is only offered when the player receives it from a
						// non-player owner; NPC takers and player owners are refused.
						if( owner.IsPlayer == true || man.IsPlayer == false ) {
							//NPCが相手にクエストを受注する場合
							//PC側クエストの相手は候補になれない
							return false;
						}
						if( qData.IsHumanOwner(owner.GetHuman) == false ) {
							return false;
						}
					}
					else {
						return false;
					}
	            }
			    else {
				    return false;
			    }
		    }
		    else {
			    //クエスト主の指定が無い場合、クエストが主を指定する必要はない
			    if( qoInfo != MasterQuest.OwnerType.Unknown ) {
				    return false;
			    }
				if (!qData.IsHumanOwner(null))
				{
					return false;
				}
		    }
	
		    //テストのみでなければ登録
		    if( testOnly == false ) {
			    if( listCurrent == null ) {
				    listCurrent = new List<Current>();
			    }
			    int limitDays = qData.LimitDays;
				//過去に受注し達成していたら活動履歴から削除する
			    if( listCompleted != null ) {
				    // An earlier completion record is dropped so that a repeated quest is not
				    // counted as completed while it is running again.
				    listCompleted.RemoveAll( delegate(Finished f) {
					    return f.QuestID == qData.QuestId;
				    });
			    }
			    // LimitDays of zero or less makes the entry unlimited, with leftDay held at 1.
			    listCurrent.Add(new Current(qData, limitDays, owner));
	
			    // The start-up packets are given forward here; CancelDaily and expiry apply them
			    // in reverse.
			    getReadyGive(man, qData, false);
		    }
		    return true;
		}
		return false;
	}

	//==========================================================
	// 参照操作
	//==========================================================

	/// <summary>
	/// 制限数
	/// </summary>
	private int limitCurrent { get { return 20; } }

	/// <summary>
	/// 一律終了判定
	/// </summary>
	/// <returns><c>true</c> if successful.</returns>
	/// <param name="qID">Q identifier.</param>
	/// <param name="retry">If set to <c>true</c> retry.</param>
	public bool IsCompleted(uint qID, bool retry = false) {
		if( listCompleted != null ) {
			Finished fq = listCompleted.Find((Finished f) => f.QuestID == qID);
			if( fq != null ) {
				if( retry == true ) {
					switch( fq.Mode ) {
					// Only Daily, DayOfWeek and Weekly entries can reopen; any other mode stays
					// completed forever once finished.
					case MasterQuest.Mode.Daily:
						{
							DateTime q = fq.RealDay;
							// The day boundary is 10:00, not midnight: shifting both times back
							// ten hours makes 09:59 count as the previous day. Example: finished
							// 09:30 on the 5th and checked 10:30 on the 5th compare as the 4th and
							// the 5th, so the quest reopens.
							q = q.AddHours(-10.0);
							
							DateTime today = GameSystem.Instance.GetNowDateTime;
							today = today.AddHours(-10.0);
							if( q.Year != today.Year || q.Month != today.Month || q.Day != today.Day ) {
								return false;
							}
						}
						break;
					case MasterQuest.Mode.DayOfWeek:
						{
							DateTime q = fq.RealDay;
							q = q.AddHours(-10.0);
							
							DateTime today = GameSystem.Instance.GetNowDateTime;
							today = today.AddHours(-10.0);
							// A DayOfWeek entry reopens only when a new 10:00-based day has
							// started and that day matches the stored weekday; on any other
							// weekday it still counts as completed.
							if( q.Year != today.Year || q.Month != today.Month || q.Day != today.Day ) {
								int week = (int)fq.WeekValue;
								// DayOfWeek is compared as an int with the stored Daily value, so
								// the Daily members that name weekdays must share DayOfWeek's
								// numbering, with 0 as Sunday.
								if( (int)today.DayOfWeek == week ) {
									return false;
								}
							}
						}
						break;
					case MasterQuest.Mode.Weekly:
						{
							DateTime q = fq.RealDay;
							DateTime today = GameSystem.Instance.GetNowDateTime;
							
							// This makes Monday the first day of the week: Sunday becomes 7, then
							// 1 is taken away, giving how many days to go back to Monday. Example:
							// Wednesday gives 3 - 1 = 2, so the week starts two days earlier.
							int dow = (int)q.DayOfWeek;
							if( dow == 0 ) {
								//日曜なら7に戻す
								dow = 7;
							}
							dow--;
							
							DateTime lastMonday = q.AddDays(-dow);	//週の最初の日
							// The week starts at Monday 10:00. The check uses whole days since
							// then, so the quest reopens exactly seven days later. Because this
							// starts from the Monday of the finish date, a finish on Monday at
							// 09:00 still counts toward that Monday's week.
							DateTime lastMondayTime = new DateTime(lastMonday.Year, lastMonday.Month, lastMonday.Day, 10, 0, 0);
							if( (today - lastMondayTime).Days >= 7 ) {
								return false;
							}
						}
						break;
					default:
						break;
					}
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// クエストを参照中にする（NEW解除）
	/// </summary>
	/// <returns><c>true</c> if successful.</returns>
	/// <param name="qID">Q identifier.</param>
	public bool SetReaded(uint qID) {
		if( listCurrent == null ) {
			return false;
		}
		Current cc = listCurrent.Find( delegate(Current c) {
			return c.QuestID == qID;
		});

		return (cc != null) ? cc.SetReaded() : false;
	}

	/// <summary>
	/// クリアした達成条件を確認する
	/// </summary>
	/// <returns><c>true</c> if this instance is achievement the specified man qID talk; otherwise, <c>false</c>.</returns>
	/// <param name="man">Man.</param>
	/// <param name="qID">Q identifier.</param>
	/// <param name="talk">If set to <c>true</c> talk.</param>
	public bool IsAchievement(HumanData man, uint qID, bool talk) {
		if( man != null && listCurrent != null ) {
			Current cc = listCurrent.Find((Current c) => c.QuestID == qID);
			if( cc != null ) {
				MasterQuest mq = cc.GetMaster;
				if( mq != null ) {
					if( checkRealLimit(man, qID, mq ) == true ) {
						return false;
					}
					List<MasterQuest.QuestPacket> lst = mq.ListNeeds;
					if( lst != null && lst.Count > 0 ) {
						QuestArg qArg = new QuestArg(lst, null);
						if( testQuestArg(qArg, man, talk) == true ) {
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// クリアした条件に従って完了する
	/// </summary>
	/// <returns>Complete Message.</returns>
	/// <param name="man">Man.</param>
	/// <param name="qID">Q identifier.</param>
	public string Complete(HumanData man, uint qID) {
		if( man.IsPlayer == true && man.IsDeadViewPC == true ) {
			//PCムコが無効状態なら無視
			return null;
		}
		if( listCurrent != null ) {
			Current cc = listCurrent.Find((Current c) => c.QuestID == qID);
			if( cc != null ) {
				MasterQuest mq = cc.GetMaster;
				if( mq != null ) {
					// A quest that has expired in real time is discarded with its start-up packets
					// reversed, rather than completed.
					if( checkRealLimit(man, qID, mq ) == true ) {
						return null;
					}
					List<MasterQuest.QuestPacket> lst = mq.ListNeeds;
					if( lst != null && lst.Count > 0 ) {
						QuestArg qArg = new QuestArg(lst, null);
						if( testQuestArg(qArg, man, false) == true ) {
							string ms = finished(man, qID, mq);
							// Removal follows finished(). If finished() fails because it cannot
							// give the rewards, the quest is still removed and null is returned,
							// the same as a failed check.
							listCurrent.RemoveAll( delegate(Current r) {
								return r.QuestID == qID;
							});
							if (man.IsPlayer)
							{
								//プレイヤー
								if (mq.DoneGuideId != 0U)
								{
									//クエスト完了でガイドが解放される場合
									AreaController ac = AreaController.Instance;
									if( ac != null ) {
										ac.AddQuestList(qID);
									}
								}
								ValbenixKPI.SendEndMission(qID);
								// 履歴に追加
								WorldData.History.AddHistoryMissionComplete(qID);
							}
							return ms;
						}
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 受注、達成の管理範囲を返す
	/// </summary>
	/// <returns>The mode.</returns>
	/// <param name="qID">Q identifier.</param>
	public MasterQuest.Mode Mode(uint qID) {
		MasterQuest mq = findQuest(qID);
		if( mq != null ) {
			return mq.QuestMode;
		}
		return MasterQuest.Mode.Unknown;
	}

	/// <summary>
	/// クエストの主
	/// </summary>
	/// <returns>The owner.</returns>
	/// <param name="qID">Q identifier.</param>
	public MasterQuest.OwnerType Owner(uint qID) {
		MasterQuest mq = findQuest(qID);
		if( mq != null ) {
			return mq.Owner;
		}
		return MasterQuest.OwnerType.Unknown;
	}

	/// <summary>
	/// タイトル文字列を返す
	/// </summary>
	/// <returns>The title.</returns>
	/// <param name="qID">Q identifier.</param>
	public static string Title(uint qID) {
		MasterQuest mq = findQuest(qID);
		if( mq != null ) {
			return mq.Title;
		}
		return null;
	}

	/// <summary>
	/// グループを返す
	/// </summary>
	/// <returns>The group.</returns>
	/// <param name="qID">Q identifier.</param>
	public MasterQuest.ViewGroup Group(uint qID) {
		MasterQuest mq = findQuest(qID);
		if( mq != null ) {
			return mq.Group;
		}
		return MasterQuest.ViewGroup.Unknown;
	}

	/// <summary>
	/// 説明文
	/// </summary>
	/// <returns>The message.</returns>
	/// <param name="qID">Q identifier.</param>
	public string Message(uint qID) {
		MasterQuest mq = findQuest(qID);
		if( mq != null ) {
			return mq.Message;
		}
		return null;
	}

	/// <summary>
	/// 制限日数
	/// </summary>
	/// <returns>The days.</returns>
	/// <param name="qID">Q identifier.</param>
	public int Days(uint qID) {
		MasterQuest mq = findQuest(qID);
		if( mq != null ) {
			return mq.LimitDays;
		}
		return 0;
	}

	/// <summary>
	/// 残り日数
	/// </summary>
	/// <returns>The left.</returns>
	/// <param name="qID">Q identifier.</param>
	public int Left(uint qID) {
		if( listCurrent != null ) {
			Current cc = listCurrent.Find((Current c) => c.QuestID == qID);
			if( cc != null ) {
				//残り日数は整数で返しているので、リアルタイムでの進行条件によって残り期限が切れていても
				//内部処理されるまで残り日数が見えるので、そういった場合は 0 にしておく
				if( cc.TestLimitOverReal(GameSystem.Instance.GetNowDateTime) == true ) {
					return 0;
				}
				return cc.LeftDay;
			}
		}
		return 0;
	}

	/// <summary>
	/// クエストが進行されている地域
	/// </summary>
	/// <returns>The area.</returns>
	/// <param name="qID">Q identifier.</param>
	public string Area(uint qID) {
		MasterQuest mq = findQuest(qID);
		if( mq != null ) {
			return mq.Area;
		}
		return null;
	}

	/// <summary>
	/// 発生曜日
	/// </summary>
	/// <returns>The week.</returns>
	/// <param name="qID">Q identifier.</param>
	public MasterQuest.Daily PreWeekDaily(uint qID) {
		MasterQuest mq = findQuest(qID);
		if( mq != null ) {
			return mq.PreWeekDaily;
		}
		return MasterQuest.Daily.None;
	}

	/// <summary>
	/// 発生期間の終了日
	/// </summary>
	/// <returns>The end date.</returns>
	/// <param name="qID">Q identifier.</param>
	public string PreEndDate(uint qID) {
		MasterQuest mq = findQuest(qID);
		if( mq != null ) {
			return mq.PreEndDate;
		}
		return null;
	}

	/// <summary>
	/// クエスト終了
	/// </summary>
	/// <returns>The completion message.</returns>
	/// <param name="man">Human data.</param>
	/// <param name="qID">Q identifier.</param>
	/// <param name="qData">mq.</param>
	private string finished(HumanData man, uint qID, MasterQuest qData) {
		if (qData != null)
		{
			List<MasterQuest.QuestPacket> lst = qData.ListRewards;
			if( lst != null )
			{
				// An empty but non-null reward list still completes the quest, and the needs are
				// still paid.
				QuestArg qArg = new QuestArg(qData.ListRewards, null);
	
				if( giveQuestArg(qArg, man, false, new QuestArg(qData.ListNeeds, null)) == true ) {
					if( listCompleted == null ) {
						listCompleted = new List<Finished>();
					}
					else {
						// Any older record with the same ID is replaced, so each quest has at most
						// one Finished entry.
						listCompleted.RemoveAll( delegate(Finished r) {
							return r.QuestID == qID;
						});
					}
					listCompleted.Add(new Finished(qID, qData));
					return qArg.Message;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// マスタ値：クエスト主
	/// </summary>
	/// <returns>The owner value.</returns>
	/// <param name="qData">mq.</param>
	private MasterQuest.OwnerType getOwnerValue(MasterQuest qData) {
		return qData.Owner;
	}

	/// <summary>
	/// マスタ値：クエスト受注達成動作
	/// </summary>
	/// <returns>The mode value.</returns>
	/// <param name="qData">mq.</param>
	private MasterQuest.Mode getModeValue(MasterQuest qData) {
		return qData.QuestMode;
	}

	//==========================================================
	// スキャン
	//==========================================================

    /// <summary>
    /// 進捗状況の取得
    /// </summary>
    /// <returns><c>true</c> if successful.</returns>
    /// <param name="man">Man.</param>
    /// <param name="own">Owner.</param>
    public List<uint> ScanNewer(HumanData man, HumanData own) {
		//クエストの受注限界超えをまずは確認
		if( listCurrent != null && listCurrent.Count >= limitCurrent ) {
			return null;
		}
		if( man.IsPlayer == true && man.IsDeadViewPC == true ) {
			//PCムコが無効状態なら無視
			return null;
		}
	
		List<uint> lstNewer = new List<uint>();
		foreach (MasterQuest mq in Master.Quest)
		{
			if( begin(man, mq, true, own) == true ) {
				lstNewer.Add(mq.QuestId);
			}
		}
		return lstNewer;
	}

    /// <summary>
    /// 進捗状況の取得
    /// </summary>
    /// <returns><c>true</c> if successful.</returns>
    /// <param name="man">Man.</param>
    /// <param name="own">Owner.</param>
    public List<uint> ScanNewSteward(HumanData man, StewardData own) {
		//クエストの受注限界超えをまずは確認
		if( listCurrent != null && listCurrent.Count >= limitCurrent ) {
			return null;
		}
		if( man.IsPlayer == true && man.IsDeadViewPC == true ) {
			//PCムコが無効状態なら無視
			return null;
		}
	
		List<uint> lstNewer = new List<uint>();
		foreach (MasterQuest mq in Master.Quest)
		{
			if( begin(man, mq, true, own) == true ) {
				uint qID = mq.QuestId;

				if( qID != 0U ) {
					lstNewer.Add(qID);
					// At most six quests are offered, leaving room for story quests.
					if( lstNewer.Count >= 6 ) {
						//ストーリー分を考えて、現在の6件で切っておく
						break;
					}
				}
			}
		}
		// An empty result is returned as null here, while ScanNewer returns an empty list.
		return (lstNewer.Count > 0) ? lstNewer : null;
	}
	
	//==========================================================
	// ユーティリティー
	//==========================================================

	/// <summary>
	/// 図書館従業員の用件
	/// </summary>
	/// <returns>The current library.</returns>
	/// <param name="man">Man.</param>
	/// <param name="index">Index.</param>
	public MasterQuest GetCurrentLibrary(HumanData man, int index = 0) {
		if( listCurrent != null ) {
			List<Current> quests = listCurrent.FindAll( delegate(Current c) {
				return c.IsLibrary;
			});
			if( quests != null && quests.Count > 0 ) {
				List<Current> unachievable = new List<Current>();	//こなせない物
				List<Current> achievable = new List<Current>();	//こなせる物

				foreach(Current c in quests) {
					// IsAchievement can remove expired quests from listCurrent. That is allowed
					// here because the loop runs over the FindAll copy; a removed one is not offered.
					if( IsAchievement(man, c.QuestID, true) ) {
						achievable.Add(c);
					}
					else if( listCurrent.Contains(c) ) {
						unachievable.Add(c);
					}
				}
				if( unachievable.Count > 0 ) {
					// Achievable quests come first and the rest follow, so index 0 is the best one
					// to offer.
					achievable.AddRange(unachievable);
				}
				if( index >= 0 && index < achievable.Count ) {
					return achievable[index].GetMaster;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 酒場マスタの用件
	/// </summary>
    /// <returns>The current tavern.</returns>
	/// <param name="man">Man.</param>
	/// <param name="index">Index.</param>
    public MasterQuest GetCurrentTavern(HumanData man, int index = 0) {
		if( listCurrent != null ) {
			List<Current> quests = listCurrent.FindAll( delegate(Current c) {
				return c.IsTavern;
			});
			if( quests != null && quests.Count > 0 ) {
				List<Current> unachievable = new List<Current>();	//こなせない物
				List<Current> achievable = new List<Current>();	//こなせる物

				foreach(Current c in quests) {
					if( IsAchievement(man, c.QuestID, true) ) {
						achievable.Add(c);
					}
					else if( listCurrent.Contains(c) ) {
						unachievable.Add(c);
					}
				}
				if( unachievable.Count > 0 ) {
					achievable.AddRange(unachievable);
				}
				if( index >= 0 && index < achievable.Count ) {
					return achievable[index].GetMaster;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// ←NPCからの用件
	/// </summary>
	/// <returns>The current from NP.</returns>
	/// <param name="pc">Pc.</param>
	/// <param name="own">Owner.</param>
	/// <param name="index">Index.</param>
	public MasterQuest GetCurrentHuman(HumanData pc, HumanData own, int index = 0) {
		if( pc != null && pc.IsPlayer == true && listCurrent != null && own != null ) {
			List<Current> quests = listCurrent.FindAll( delegate(Current c) {
				return c.IsHuman;
			});
			if( quests != null && quests.Count > 0 ) {
				List<Current> achievable = new List<Current>();	//こなせる物

				foreach(Current c in quests) {
					if( IsAchievement(pc, c.QuestID, true) ) {
						// Only achievable quests owned by this NPC are offered; unachievable ones
						// are left out entirely, unlike the library and tavern lists.
						if( c.Owner != null && c.Owner.AnimalId == own.AnimalId ) {
							achievable.Add(c);
						}
					}
				}
				if( index >= 0 && index < achievable.Count ) {
					return achievable[index].GetMaster;
				}
			}
		}
		return null;
	}


	/// <summary>
	/// Gets the talk quest finish achievement.
	/// </summary>
	/// <returns>The talk quest finish achievement.</returns>
	/// <param name="man">Man.</param>
	/// <param name="qID">Q identifier.</param>
	public List<AchievementData.Kind> GetTalkQuestAchievement(HumanData man, uint qID) {
		if (man != null && listCurrent != null)
		{
			Current cc = listCurrent.Find((Current c) => c.QuestID == qID);
			if (cc != null)
			{
				MasterQuest mq = cc.GetMaster;
				if (mq != null) {
					return mq.NeedAchievement;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Gets the talk quest message.
	/// </summary>
	/// <returns>The talk quest message.</returns>
	/// <param name="qData">Master Quest Data.</param>
	public string GetTalkQuestMessage(MasterQuest qData) {
		if( qData != null ) {
			return qData.Talk;
		}
		return null;
	}

	/// <summary>
	/// クエスト御用での発言
	/// </summary>
	/// <returns>The talk request message.</returns>
	/// <param name="qData">mq.</param>
	public string GetTalkRequestMessage(MasterQuest qData) {
		if( qData != null ) {
			//要求に関する文章
			return qData.ReqTalk;
		}
		return null;
	}

	//==========================================================
	// 特別なメソッド
	//==========================================================

	/// <summary>
	/// お金ブリンクに対する判定
	/// </summary>
	/// <returns><c>true</c> if successful.</returns>
	public bool TestBlinkGold() {
		if( listCurrent != null ) {
			if( listCurrent.FindIndex((Current c) => { return c.GetMaster != null && c.GetMaster.IsNeedGoldQuest(); } ) >= 0 ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// アイテムブリンクに対する判定
	/// </summary>
	/// <returns><c>true</c> if successful.</returns>
	public bool TestBlinkItem(uint what) {
		if( listCurrent != null && listCurrent.FindIndex((Current c) => { return c.GetMaster != null && c.GetMaster.IsNeedItemQuest(what); } ) >= 0 ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// ポイント点滅判定
	/// </summary>
	/// <returns><c>true</c>, if blink point was tested, <c>false</c> otherwise.</returns>
	/// <param name="nType">N type.</param>
	public bool TestBlinkPoint(MasterQuest.RewardType nType) {
		if( listCurrent != null && listCurrent.FindIndex((Current c) => { return c.GetMaster != null && c.GetMaster.IsNeedPointQuest(nType); } ) >= 0 ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// チュートリアルが終了しているか
	/// </summary>
	public bool IsTutorialFinished {
		get { return IsCompleted(999U, false); }
	}

	/// <summary>
	/// 開始可能なシステムクエストをまとめて開始する
	/// </summary>
	/// <returns>プレイヤーが開始したクエスト数.</returns>
	/// <param name="hd">Human data.</param>
	public static int StartNewSystemQuest(HumanData hd) {
		int count = 0;
		if( hd.IsLiving && !hd.IsCriticalCondition && !hd.IsDeadViewPC && !hd.IsFetus && !hd.IsBaby && !hd.IsEnemyPvP ) {
			List<uint> lstNew = hd.ScanNewQuest(null);
			if( lstNew != null ) {
				List<uint> lstBegun = new List<uint>();
				foreach(uint qID in lstNew) {
					// The count and the report include only quests started by the player; NPC
					// starts happen but are not counted.
					if( hd.BeginQuest(qID, null) && hd.IsPlayer ) {
						count++;
						lstBegun.Add(qID);
					}
				}
				if( lstBegun.Count > 0 ) {
					ValbenixKPI.SendBegMission(lstBegun);
				}
			}
		}
		return count;
	}

	//==========================================================
	// Serialize
	//==========================================================

	/// <summary>
	/// 保存
	/// </summary>
	// 5.7.92
	public void Save5792() {
		if( listCompleted != null && listCompleted.Count > 0 ) {
			// Layout: a completed count, then the entries, then a current count and its entries.
			// An empty or null list writes 0, and Load5792 reads the same order back.
			SaveManager.Write(listCompleted.Count);
			for( int i = 0; i < listCompleted.Count; i++ ) {
				listCompleted[i].Save5792();
			}
		}
		else {
			SaveManager.Write(0);
		}
		if( listCurrent != null && listCurrent.Count > 0 ) {
			SaveManager.Write(listCurrent.Count);
			for( int i = 0; i < listCurrent.Count; i++ ) {
				listCurrent[i].Save5792();
			}
		}
		else {
			SaveManager.Write(0);
		}
	}

	/// <summary>
	/// 復帰
	/// </summary>
	/// <returns>The load.</returns>
	// 5.7.92
	public static QuestData Load5792() {
		QuestData qd = new QuestData();
		int count = SaveManager.ReadInt();
		// A saved count of 0 leaves the list null, the same state a new QuestData starts in.
		if( count > 0 ) {
			qd.listCompleted = new List<Finished>();
			for( int i = 0; i < count; i++ ) {
				qd.listCompleted.Add(Finished.Load5792());
			}
		}
		count = SaveManager.ReadInt();
		if( count > 0 ) {
			qd.listCurrent = new List<Current>();
			for( int i = 0; i < count; i++ ) {
				qd.listCurrent.Add(Current.Load5792());
			}
		}
		return qd;
	}

	//==========================================================
	// 部品
	//==========================================================

	/// <summary>
	/// クエストブロック
	/// </summary>
	[Serializable]
	public class Current {
		//==========================================================
		// 要素
		//==========================================================

		// payload =================================================

		/// <summary>
		/// 新規判定
		/// </summary>
		protected bool isNew;

		/// <summary>
		/// キャッシュした割り当てデータ
		/// </summary>
		[NonSerialized]
		private MasterQuest masterQ;

		/// <summary>
		/// クエストＩＤ
		/// </summary>
		protected uint qID;

		/// <summary>
		/// 残り日数
		/// </summary>
		protected int leftDay;

		/// <summary>
		/// クエスト住民
		/// </summary>
		protected uint ownerId;

		// others ==================================================

		[NonSerialized]
		private AnimalData cacheOwner;

		/// <summary>
		/// 受注日付けの日付け（制限期間は、プログラムの起動時間に影響を受けますが、終了日でこれを思い出します）
		/// </summary>
		private DateTime begDate;

		/// <summary>
		/// 非期限
		/// </summary>
		protected bool unlimited;

		//==========================================================
		// 構築
		//==========================================================

		public Current(MasterQuest mq, int limitDays, AnimalData owner) {
			masterQ = mq;
			qID = mq.QuestId;
			// With no day limit, unlimited is set and leftDay is pinned at 1, so DecLeft never
			// brings it to 0.
			if( limitDays <= 0 ) {
				leftDay = 1;
				unlimited = true;
			}
			else {
				leftDay = limitDays;
				unlimited = false;
			}
			isNew = true;
			cacheOwner = owner;
			ownerId = (owner == null) ? 0U : owner.AnimalId;

			begDate = GameSystem.Instance.GetNowDateTime;
		}
		
		// 5.7.92
		protected Current() {
			// The field order must match Current.Save5792. A zero ID has no following fields.
			qID = SaveManager.ReadUInt();
			if( qID != 0U ) {
				isNew = SaveManager.ReadBool();
				leftDay = SaveManager.ReadInt();
				ownerId = SaveManager.ReadUInt();
				begDate = SaveManager.ReadDateTime();
				unlimited = SaveManager.ReadBool();
			}
			else {
				leftDay = 0;
				unlimited = false;

				GameSystem gs = GameSystem.Instance;
				if( gs != null ) {
					begDate = GameSystem.Instance.GetNowDateTime;
				}
				else {
					//データを復帰しているだけの時はここに入るが、本人に影響がないので
					begDate = DateTime.MinValue;
				}
			}
		}

		//==========================================================
		// 外部設定属性
		//==========================================================

		/// <summary>
		/// 新規判定を返す
		/// </summary>
		public bool IsNew {
			get { return isNew; }
		}

		/// <summary>
		/// マスタデータを返す
		/// </summary>
		public MasterQuest GetMaster {
			get {
				if( masterQ == null ) {
					masterQ = Master.GetQuestRecord(qID);
				}
				return masterQ;
			}
		}

		/// <summary>
		/// クエスト id を返す
		/// </summary>
		public uint QuestID {
			get { return qID; }
		}

		/// <summary>
		/// 図書館の会話クエスト判定
		/// </summary>
		/// <value><c>true</c> if is library talk quest; otherwise, <c>false</c>.</value>
		public bool IsLibraryTalkQuest {
			get { return (qID == 204U) ? true : false; }
		}

		/// <summary>
		/// 残り日数を返す
		/// </summary>
		public int LeftDay {
			get { return leftDay; }
		}

		/// <summary>
		/// クエスト住民を返す
		/// </summary>
		public AnimalData Owner {
			get {
				if( ownerId != 0U && cacheOwner == null ) {
					// An owner that no longer exists clears ownerId, so later lookups skip the
					// search and Owner stays null.
					if( (cacheOwner = WorldData.ListAnimals.Find((AnimalData a) => { return a.AnimalId == ownerId; }) ) == null ) {
						ownerId = 0U;
					}
				}
				return cacheOwner;
			}
		}

		/// <summary>
		/// 従業員判定
		/// </summary>
		/// <returns><c>true</c>, if steward was tested, <c>false</c> otherwise.</returns>
		/// <param name="who">Who.</param>
		private bool testSteward(StewardData.Group who) {
			if( Owner != null ) {
				StewardData sd = Owner.GetSteward;
				if( sd != null && sd.Company == who ) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// NPCからの用件判定
		/// </summary>
		/// <returns><c>true</c>, if human was tested, <c>false</c> otherwise.</returns>
		private bool testHuman() {
			if( Owner != null ) {
				HumanData hd = Owner.GetHuman;
				if( hd != null ) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 図書館の用件
		/// </summary>
		/// <value><c>true</c> if is library; otherwise, <c>false</c>.</value>
		public bool IsLibrary {
			get { return testSteward(StewardData.Group.Library); }
		}

		/// <summary>
		/// 酒場の用件
		/// </summary>
		/// <value><c>true</c> if is tavern; otherwise, <c>false</c>.</value>
		public bool IsTavern {
			get { return testSteward(StewardData.Group.Tavern); }
		}

		/// <summary>
		/// 人用件
		/// </summary>
		/// <value><c>true</c> if is human; otherwise, <c>false</c>.</value>
		public bool IsHuman {
			get { return testHuman(); }
		}

		/// <summary>
		/// 無期限
		/// </summary>
		/// <value><c>true</c> if unlimited; otherwise, <c>false</c>.</value>
		public bool Unlimited {
			get { return unlimited; }
		}

		//==========================================================
		// 関数
		//==========================================================

		/// <summary>
		/// 残り日数デクリメント
		/// </summary>
		/// <returns>残日数.</returns>
		public int DecLeft() {
			if( unlimited == false ) {
				//無期限が指定されていたら変更しない指定
				leftDay--;
			}
			return leftDay;
		}

		/// <summary>
		/// 受注日と指定日を比べ、日課・曜日・週の区切りを越えているかを判定する
		/// </summary>
		/// <returns><c>true</c> if this instance is limit over real day; otherwise, <c>false</c>.</returns>
		/// <param name="today">Today.</param>
		public bool TestLimitOverReal(DateTime today) {
			// Loads with a zero ID can set begDate to MinValue, so both ends of the range are
			// excluded; those entries never count as overdue in real time.
			if( begDate > DateTime.MinValue && begDate < DateTime.MaxValue ) {
				//開始日から比較して

				switch( this.Mode ) {
				case MasterQuest.Mode.Daily:
				case MasterQuest.Mode.DayOfWeek:
					{
						DateTime q = begDate;
						// This uses the same 10:00 day boundary as IsCompleted. Daily and
						// DayOfWeek quests expire once the 10:00-based date of the check differs
						// from the one they were taken on.
						q = q.AddHours(-10.0);
						
						DateTime t = today;
						t = t.AddHours(-10.0);

						if( q.Year != t.Year || q.Month != t.Month || q.Day != t.Day ) {
							//0時移行は日数切替にする
							return true;
						}
					}
					break;
				case MasterQuest.Mode.Weekly:
					{
						int dow = (int)begDate.DayOfWeek;

						if( dow == 0 ) {
							//日曜なら7に戻す
							dow = 7;
						}
						dow--;

						DateTime lastMonday = begDate.AddDays(-dow);	//週の最初の日
						DateTime lastMondayTime = new DateTime(lastMonday.Year, lastMonday.Month, lastMonday.Day, 10, 0, 0);
						// TimeSpan.Days truncates toward zero. A check time before the Monday
						// 10:00 anchor gives a negative or zero value, which never counts as
						// overdue.
						if( (today - lastMondayTime).Days >= 7 ) {
							return true;
						}
					}
					break;
				default:
					break;
				}
			}
			return false;
		}

		/// <summary>
		/// クエストを参照中にする（NEW解除）
		/// </summary>
		/// <returns><c>true</c> if successful.</returns>
		public bool SetReaded() {
			// Returns whether the quest was new before this call, so only the first call returns
			// true.
			bool wasNew = isNew;

			isNew = false;
			return wasNew;
		}

		/// <summary>
		/// 受注から見て、発生周期は何か（例外処理はない）
		/// </summary>
		public MasterQuest.Mode Mode {
			get {
				MasterQuest mq = this.GetMaster;
				return (mq == null) ? MasterQuest.Mode.Unknown : mq.QuestMode;
			}
		}

		/// <summary>
		/// 開始ガイドID
		/// </summary>
		/// <value>The pre start guide.</value>
		public uint PreGuideId {
			get {
				MasterQuest mq = this.GetMaster;
				return (mq == null) ? 0U : mq.PreGuideId;
			}
		}

		//==========================================================
		// Serialize
		//==========================================================

		/// <summary>
		/// 保存
		/// </summary>
		// 5.7.92
		public void Save5792() {
			SaveManager.Write(qID);
			if( qID != 0U ) {
				SaveManager.Write(isNew);
				SaveManager.Write(leftDay);
				SaveManager.Write(ownerId);
				SaveManager.Write(begDate);
				SaveManager.Write(unlimited);
			}
		}

		/// <summary>
		/// 復帰
		/// </summary>
		/// <returns>The load.</returns>
		// 5.7.92
		public static Current Load5792() {
			return new Current();
		}
	}

	/// <summary>
	/// クエストブロック
	/// </summary>
	[Serializable]
	public class Finished {
		//==========================================================
		// 要素
		//==========================================================

		// payload =================================================

		/// <summary>
		/// キャッシュした割り当てデータ
		/// </summary>
		[NonSerialized]
		private MasterQuest masterQ;

		/// <summary>
		/// クエストＩＤ
		/// </summary>
		private uint qID;

		/// <summary>
		/// 実践の日付け
		/// </summary>
		private DateTime realDay;

		/// <summary>
		/// ワーク：モード
		/// </summary>
		private byte mode;

		/// <summary>
		/// ワーク：週判定総合値（日）
		/// </summary>
		private sbyte weekValue;

		//==========================================================
		// 構築
		//==========================================================

		public Finished(uint what, MasterQuest qData) {
			qID = what;
			realDay = GameSystem.Instance.GetNowDateTime;
			Mode = MasterQuest.Mode.Unknown;
			WeekValue = MasterQuest.Daily.None;
			if( qData != null ) {
				Mode = qData.QuestMode;
				// Only DayOfWeek stores a weekday, so the same quest can reopen on another
				// weekday.
				if (Mode == MasterQuest.Mode.DayOfWeek) {
					//留め置き依頼の受注曜日から復帰させる目的のため
					//この値設定により、同じクエストでも別の曜日で復帰できるようになる
					WeekValue = qData.PreWeekDaily;
				}
			}
		}

		//==========================================================
		// Serialize
		//==========================================================

		/// <summary>
		/// 復帰
		/// </summary>
		/// <returns>The load.</returns>
		protected Finished() {
			// Reads must follow Finished.Save5792: ID, then the date, mode byte and weekday sbyte
			// only when the ID is not 0.
			qID = SaveManager.ReadUInt();
			if( qID != 0U ) {
				realDay = SaveManager.ReadDateTime();
				mode = SaveManager.ReadByte();
				weekValue = SaveManager.ReadSByte();
			}
			else {
				Mode = MasterQuest.Mode.Unknown;
				WeekValue = MasterQuest.Daily.None;
			}
		}

		//==========================================================
		// 外部設定属性
		//==========================================================

		/// <summary>
		/// マスタデータを返す
		/// </summary>
		public MasterQuest GetMaster {
			get {
				if( masterQ == null ) {
					masterQ = Master.GetQuestRecord(qID);
				}
				return masterQ;
			}
		}

		/// <summary>
		/// クエスト id を返す
		/// </summary>
		public uint QuestID {
			get { return qID; }
		}

		/// <summary>
		/// 実践の日付けを返す
		/// </summary>
		public DateTime RealDay {
			get { return realDay; }
		}

		/// <summary>
		/// 受注から見て、発生周期は何か（例外処理はない）
		/// </summary>
		public MasterQuest.Mode Mode {
			get { return (MasterQuest.Mode)mode; }
			set { mode = (byte)value; }
		}

		/// <summary>
		/// 指定曜日の判定値
		/// </summary>
		public MasterQuest.Daily WeekValue {
			get { return (MasterQuest.Daily)weekValue; }
			set { weekValue = (sbyte)value; }
		}

		/// <summary>
		/// 完了ガイドID
		/// </summary>
		/// <value>The done guide.</value>
		public uint DoneGuideId {
			get {
				MasterQuest mq = this.GetMaster;
				return (mq == null) ? 0U : mq.DoneGuideId;
			}
		}

		//==========================================================
		// Serialize
		//==========================================================

		/// <summary>
		/// 保存
		/// </summary>
		// 5.7.92
		public void Save5792() {
			SaveManager.Write(qID);
			if( qID != 0U ) {
				SaveManager.Write(realDay);
				SaveManager.Write(mode);
				SaveManager.Write(weekValue);
			}
		}

		/// <summary>
		/// 復帰
		/// </summary>
		/// <returns>The load.</returns>
		// 5.7.92
		public static Finished Load5792() {
			return new Finished();
		}
	}

	/// <summary>
	/// 引継ぎ：クエスト発生条件（ただ、公表しておくのでここで試験している条件以外にも適用される場合がありえる）
	/// </summary>
	public class QuestPre {
		//==========================================================
		// 要素
		//==========================================================

		/// <summary>
		/// マスタ値要素
		/// </summary>
		protected MasterQuest data;

		/// <summary>
		/// 実在進行テスト
		/// </summary>
		protected RealRange range;

		/// <summary>
		/// 立ち上げ条件
		/// </summary>
		private QuestData.QuestArg preArg;

		//==========================================================
		// 構築
		//==========================================================

		public QuestPre(MasterQuest qData) {
			data = qData;
			// The date range is used only when both ends are set; otherwise there is no calendar
			// limit.
			if( qData.PreBegDate != null && qData.PreEndDate != null ) {
				range = new RealRange(qData.PreBegDate, qData.PreEndDate);
			}
			else {
				range = null;
			}
			if( qData.ListPre != null && qData.ListPre.Count > 0 ) {
				preArg = new QuestArg(qData.ListPre, null);
			}
			else {
				preArg = null;
			}
		}

		//==========================================================
		// 関数
		//==========================================================
		
		/// <summary>
		/// 指定クエスト終了後（テストしない客観的操作情報）
		/// </summary>
		/// <value>The end.</value>
		public uint End {
			get { return data.PreFinished; }
		}

		/// <summary>
		/// 指定曜日でのみ発生（テストしない客観的操作情報）
		/// </summary>
		/// <value>The week.</value>
		public MasterQuest.Daily Week {
			get { return data.PreWeekDaily; }
		}

		/// <summary>
		/// 曜日指定が無いか毎日の場合
		/// </summary>
		/// <value><c>true</c> if is daily; otherwise, <c>false</c>.</value>
		public bool IsDaily {
			get { return (Week == MasterQuest.Daily.None || Week == MasterQuest.Daily.Day) ? true : false; }
		}

		/// <summary>
		/// 発生条件のアチーブメント（テストしない客観的操作情報）
		/// </summary>
		/// <value>The achievement.</value>
		public List<AchievementData.Kind> Achievement {
			get { return data.PreAchievement; }
		}

		/// <summary>
		/// 発生条件などの試験
		/// </summary>
		/// <returns><c>true</c> if test.</returns>
		/// <param name="man">Man.</param>
		/// <param name="owner">Owner.</param>
		public bool Test(HumanData man, AnimalData owner) {
			if( End != 0U ) {
				//クエスト終了後
				if( man != null ) {
					if( man.IsCompletedQuest(End, true) == false ) {
						return false;
					}
				}
				else {
					return false;
				}
			}
			if( data != null ) {
				List<AchievementData.Kind> lst = data.RewardAchievement;
				if( lst != null && lst.Count > 0 ) {
					//クエスト報酬を受け取り済みならNG
					foreach(AchievementData.Kind ak in lst) {
						// man is read here without a null check; only the End check above guards
						// against null.
						if (man.IsPlayer) {
							if (WorldData.Achievement.IsCompleted(ak)) {
								return false;
							}
						}
						else {
							// Any listed achievement rules out non-player takers, both as a reward
							// and as a condition.
							return false;	//AI人はアチーブメントを獲得対象としない
						}
					}
				}

				//条件があれば試験
				lst = Achievement;
				if( lst != null && lst.Count > 0 ) {
					foreach(AchievementData.Kind ak in lst) {
						if (man.IsPlayer) {
							if( WorldData.Achievement.IsCompleted(ak) == false ) {
								return false;
							}
						}
						else {
							return false;	//AI人はアチーブメントは条件式にしない
						}
					}
				}

				{
					//季節条件があれば試験
					GameDate.Season season = data.PreSeason;
					// The season passes if it matches either of the two season values for today.
					if( season != GameDate.Season.None && season != WorldData.SaveData.Today.ValueSeasonDay && season != WorldData.SaveData.Today.ValueSeason4 ) {
						return false;
					}
				}
			}
		
			//制限期間を試験
			if( TestReal() ) {
				if( preArg != null ) {
					bool talk = false;
					if( owner != null ) {
						// talk is passed on to TestNeed; in the code shown TestNeed
						// does not read it.
						if( owner.IsSteward || owner.IsHuman ) {
							talk = true;
						}
					}
					return preArg.TestNeed(man, talk);
				}
				else {
					//引数条件が無ければPASS
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 時間条件のテスト（internalで）
		/// </summary>
		/// <returns><c>true</c> if test real.</returns>
		public bool TestReal() {
			if( range != null && range.IsEnable == false ) {
				return false;
			}
			if( data != null ) {
				MasterQuest.Mode mode = data.QuestMode;
				if( mode == MasterQuest.Mode.DayOfWeek ) {
					//指定曜日の判定
					MasterQuest.Daily wk = data.PreWeekDaily;
					// Day, Week and None mean the quest is not tied to a weekday, so it passes;
					// any other value must equal the current shifted weekday.
					if( wk != MasterQuest.Daily.Day && wk != MasterQuest.Daily.Week && wk != MasterQuest.Daily.None) {
						// The weekday is read on the 10:00-based day, so in the early hours a
						// weekday quest still counts as the previous day's weekday.
						DateTime d = GameSystem.Instance.GetNowDateTime.AddHours(-10.0);
						if( (int)d.DayOfWeek != (int)wk ) {
							return false;
						}
					}
				}
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// 付加情報をまとめて扱えるように
	/// </summary>
	public class QuestArg {
		//==========================================================
		// 要素
		//==========================================================

		/// <summary>
		/// マスタ値要素
		/// </summary>
		protected List<MasterQuest.QuestPacket> data;

		/// <summary>
		/// 報酬メッセージ
		/// </summary>
		protected string msg;

		/// <summary>
		/// アチーブメント補完
		/// </summary>
		private List<AchievementData.Kind> achievement;

		//==========================================================
		// 構築
		//==========================================================

		/// <summary>
		/// Initializes a new instance of the <see cref="QuestData+QuestArg"/> class.
		/// </summary>
		/// <param name="arg">Argument.</param>
		public QuestArg(List<MasterQuest.QuestPacket> arg, string message) {
			data = arg;
			msg = message;
			achievement = new List<AchievementData.Kind>();
			// arg must not be null, because it is enumerated here. An empty achievement list
			// becomes null so IsEnableAchievement stays cheap.
			foreach(MasterQuest.QuestPacket qp in arg) {
				if( qp.Achievement != AchievementData.Kind.Unknown ) {
					achievement.Add(qp.Achievement);
				}
			}
			if( achievement.Count == 0 ) {
				achievement = null;
			}
		}

		//==========================================================
		// アクセサ
		//==========================================================

		/// <summary>
		/// メッセージを返す
		/// </summary>
		public string Message {
			get { return msg; }
		}

		/// <summary>
		/// 操作メソッド
		/// </summary>
		/// <returns>The count.</returns>
		/// <param name="rt">Rt.</param>
		private int accessCount(MasterQuest.RewardType rt) {
			// Only the first packet of each reward type counts; later packets of the same type are
			// ignored.
			MasterQuest.QuestPacket qp = data.Find( delegate (MasterQuest.QuestPacket q) {
				return q.RewardType == rt;
			});
			if( qp != null ) {
				return qp.Count;
			}
			return 0;
		}

		/// <summary>
		/// お金を返す
		/// </summary>
		public int Gold {
			get { return accessCount(MasterQuest.RewardType.Gold); }
		}

		/// <summary>
		/// 売買レベル
		/// </summary>
		/// <value>The country level.</value>
		public int CountryLevel {
			get { return accessCount(MasterQuest.RewardType.CountryLevel); }
		}

		/// <summary>
		/// 売買ポイントの報酬
		/// </summary>
		/// <value>The country EXP.</value>
		public int CountryExp {
			get { return accessCount(MasterQuest.RewardType.CountryExp); }
		}

		/// <summary>
		/// アイテムリストを返す
		/// </summary>
		public List<ItemData> Items {
			get {
				List<ItemData> itm = new List<ItemData>();
				List<MasterQuest.QuestPacket> lp = data.FindAll( delegate(MasterQuest.QuestPacket q) {
					return q.RewardType == MasterQuest.RewardType.Item;
				});
				if( lp != null && lp.Count > 0 ) {
					foreach(MasterQuest.QuestPacket qp in lp) {
						itm.Add( new ItemData(qp.What, qp.Count) );
					}
					return itm;
				}
				// No item packets gives null, not an empty list, so callers check for null.
				return null;
			}
		}

		/// <summary>
		/// アイテムを返す
		/// </summary>
		public uint Item(int index) {
			List<MasterQuest.QuestPacket> lp = data.FindAll( delegate(MasterQuest.QuestPacket q) {
				return q.RewardType == MasterQuest.RewardType.Item;
			});
			if( lp != null && lp.Count > 0 ) {
				if( index < lp.Count ) {
					return lp[index].What;
				}
			}
			return 0U;
		}

		/// <summary>
		/// 個数を返す
		/// </summary>
		public int Count(int index) {
			List<MasterQuest.QuestPacket> lp = data.FindAll( delegate(MasterQuest.QuestPacket q) {
				return q.RewardType == MasterQuest.RewardType.Item;
			});
			if( lp != null && lp.Count > 0 ) {
				if( index < lp.Count ) {
					return lp[index].Count;
				}
			}
			return 0;
		}

		/// <summary>
		/// アチーヴメントがあるか
		/// </summary>
		/// <value><c>true</c> if is enable achievement; otherwise, <c>false</c>.</value>
		public bool IsEnableAchievement {
			get { return (achievement != null && achievement.Count > 0) ? true : false; }
		}

		/// <summary>
		/// アチーヴメントを返す
		/// </summary>
		public List<AchievementData.Kind> Achievement {
			get { return achievement; }
		}

		/// <summary>
		/// ジョブポイント
		/// </summary>
		public int JobPoint {
			get { return accessCount(MasterQuest.RewardType.Job); }
		}

		/// <summary>
		/// 探索ポイント
		/// </summary>
		public int ExplorePoint {
			get { return accessCount(MasterQuest.RewardType.Explore); }
		}

		/// <summary>
		/// 学内ポイント
		/// </summary>
		public int SchoolPoint {
			get { return accessCount(MasterQuest.RewardType.School); }
		}

		/// <summary>
		/// パラメータを元に報酬額を返す
		/// </summary>
		/// <returns>The use.</returns>
		/// <param name="code">Code.</param>
		public int Param3S(AnimalData.ParamCode code) {
			MasterQuest.RewardType rt;

			switch(code) {
			case AnimalData.ParamCode.Agility:	rt = MasterQuest.RewardType.Speed; break;
			case AnimalData.ParamCode.Strength:	rt = MasterQuest.RewardType.Stamina; break;
			case AnimalData.ParamCode.Spirit:	rt = MasterQuest.RewardType.Spirit; break;
			default: return 0;
			}
			MasterQuest.QuestPacket qp = data.Find( delegate(MasterQuest.QuestPacket q) {
				return q.RewardType == rt;
			});
			if( qp != null ) {
				return qp.Count;
			}
			return 0;
		}

		/// <summary>
		/// 条件引数の判定
		/// </summary>
		/// <returns>true/false</returns>
		/// <param name="man">Man.</param>
		/// <param name="talk">If set to <c>true</c> talk.</param>
		public bool TestNeed(HumanData man, bool talk) {
			if( man != null ) {
				if( IsEnableAchievement == true ) {
					if( man.IsPlayer ) {
						if( WorldData.Achievement.IsCompleted(Achievement) == false ) {
							return false;
						}
					}
					else {
						return false;	//AI人はアチーブメントは条件としない
					}
				}

				// Gold is compared with the player's money and the country level with the saved
				// level. Items are checked by count per ID, so two packets for the same ID are
				// each compared alone, not added together.
				if( man.Money < Gold ) {
					return false;
				}

				if (WorldData.SaveData.CurrentCountryLevel < CountryLevel)
				{
					return false;
				}

				List<ItemData> lst = Items;
				if( lst != null && lst.Count > 0 ) {
					foreach(ItemData item in lst) {
						if( man.CountItem(item.Id) < item.Count ) {
							return false;
						}
					}
				}

				return true;
			}
			return false;
		}
	}
}
