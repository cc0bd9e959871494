/*
 * Fetches one master table from the server and stores its rows. The constructor sends the table
 * name and cached date for a Master.Type to load.php. success turns each entry of the response
 * into the matching Master record and saves the cache for that type. The type given to the
 * constructor decides both the request parameters and which record class parses each row, so one
 * instance serves a single table.
 */
using System.Collections.Generic;

/// <summary>
/// マスターリクエスト
/// </summary>
public class MasterRequest : HttpRequest
{
	/// <summary>
	/// 送信タイプ
	/// </summary>
	protected Master.Type	type;

	// ============================================================ //
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MasterRequest(Master.Type type)
		:
		base( makeParam( Master.GetName( type ), Master.GetCashDate( type ) ), null, null )
	{
		this.type	= type ;
	}
	
	// ============================================================ //
	
	/// <summary>
	/// ファイル
	/// </summary>
	public override string File { get { return "load.php"; } }
	
	// ============================================================ //
	
	/// <summary>
	/// パラメーター作成
	/// </summary>
	protected static Dictionary<string, string> makeParam( string name, string date )
	{
		// Static so it can run inside the base(...) call, before this instance exists. table_date
		// carries the value from Master.GetCashDate for the same type.
		Dictionary<string, string> param = new Dictionary<string, string>();
		param[ "table_name" ]	= name;
		param[ "table_date" ]	= date;
		return( param );
	}
	
	/// <summary>
	/// 成功通知
	/// </summary>
	protected override void success()
	{
		bool	hasRows	= false;

		// Each response value must be a Dictionary<string, object> holding one row, or the cast
		// throws. The keys themselves are only used to look up the rows.
		foreach( string key in Response.Keys ) {
			Dictionary<string, object> json = (Dictionary<string, object>)Response[ key ];
			// A type with no case here adds no record but still sets hasRows, so the cache for it
			// is still saved.
			switch( type )
			{
				case Master.Type.Version: 		Master.AddVersionRecord( new MasterVersion(json) ); break;
				case Master.Type.Skill: 		Master.AddSkillRecord( new MasterSkill(json) ); break;
				case Master.Type.Weapon: 		Master.AddWeaponRecord( new MasterWeapon(json) ); break;
				case Master.Type.Enemy: 		Master.AddEnemyRecord( new MasterEnemy(json) ); break;
				case Master.Type.EnemyGroup: 	Master.AddEnemyGroupRecord( new MasterEnemyGroup(json) ); break;
				case Master.Type.EnemyLottery: 	Master.AddEnemyLotteryRecord( new MasterEnemyLottery(json) ); break;

				case Master.Type.Trap: 			Master.AddTrapRecord( new MasterTrap(json) ); break;
				case Master.Type.TrapLottery: 	Master.AddTrapLotteryRecord( new MasterTrapLottery(json) ); break;

				case Master.Type.Dungeon: 		Master.AddDungeonRecord( new MasterDungeon(json) ); break;
				case Master.Type.DungeonStage: 	Master.AddDungeonStageRecord( new MasterDungeonStage(json) ); break;
				case Master.Type.DungeonLottery: Master.AddDungeonLotteryRecord( new MasterDungeonLottery(json) ); break;

				case Master.Type.Item: 			Master.AddItemRecord( new MasterItem(json) ); break;
				case Master.Type.ItemLottery: 	Master.AddItemLotteryRecord( new MasterItemLottery(json) ); break;
				case Master.Type.ItemFusion:	Master.AddItemFusionRecord(new MasterItemFusion(json) ); break;
				case Master.Type.RewardLottery: Master.AddRewardLotteryRecord( new MasterRewardLottery(json) ); break;

				case Master.Type.Shop: 			Master.AddShopRecord( new MasterShop(json) ); break;
				case Master.Type.Crop:			Master.AddCropRecord( new MasterCrop(json) ); break;
				case Master.Type.Exp:			Master.AddExpRecord( new MasterExp(json) ); break;

				case Master.Type.Costume:		Master.AddCostumeRecord( new MasterCostume(json) ); break;
				case Master.Type.Accessory:		Master.AddAccessoryRecord( new MasterAccessory(json) ); break;

				case Master.Type.Fish:			Master.AddFishRecord( new MasterFish(json) ); break;
				case Master.Type.FishLottery:	Master.AddFishLotteryRecord( new MasterFishLottery(json) ); break;
				case Master.Type.Loginbonus:	Master.AddLoginbonusRecord( new MasterLoginbonus(json) ); break;
				
				case Master.Type.Quest: 		Master.AddQuestRecord( new MasterQuest(json) ); break;
				case Master.Type.Message:		Master.AddMessageRecord( new MasterMessage(json) ); break;
				case Master.Type.Fortune:		Master.AddFortuneRecord( new MasterFortune(json) ); break;
				case Master.Type.Food:			Master.AddFoodRecord( new MasterFood(json) ); break;
				
				case Master.Type.Guide:			Master.AddGuideRecord( new MasterGuide(json) ); break;
				case Master.Type.Book:			Master.AddBookRecord( new MasterBook(json) ); break;
				case Master.Type.Distribution:	Master.AddDistributionRecord( new MasterDistribution(json) ); break;
				case Master.Type.History:		Master.AddHistoryRecord( new MasterHistory(json) ); break;

				case Master.Type.GuideBook:		Master.AddGuideBookRecord( new MasterGuideBook(json) ); break;

				case Master.Type.Gem:           Master.AddGemRecord( new MasterGem(json) ); break;

				case Master.Type.LimitedEvent:	Master.AddLimitedEventRecord( new MasterLimitedEvent(json) ); break;

				case Master.Type.LocalNotice:	Master.AddLocalNoticeRecord( new MasterLocalNotice(json) ); break;

				case Master.Type.Effect:		Master.AddEffectRecord( new MasterEffect(json) ); break;

				case Master.Type.Interior:		Master.AddInteriorRecord( new MasterInterior(json) ); break;

                case Master.Type.Gacha:         Master.AddGachaRecord(new MasterGacha(json)); break;
			}
			hasRows = true;
		}
		// With an empty response nothing is added or saved, but base.success still runs.
		if( hasRows ) {
			Master.SaveCash( type );
			// Checked only after a save. When EnumUtility.IsEnumError is set, the save data is
			// flagged so that its cache is cleared.
			if ( EnumUtility.IsEnumError ) {
				GameSystem.Instance.SaveDataInfo.IsNeedCacheClear = true;
			}
		}
		// Called last, so the base class hears of success only after every record is added and the
		// cache is saved.
		base.success();
	}
}
