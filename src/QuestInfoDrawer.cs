/*
 * Fills a quest view from a HumanData and one current quest. Initialize must run first: it stores
 * both, caches whether the quest can be reported, then writes title, owner, rewards, deadlines,
 * progress, guide message and the go button, skipping any inspector field left null. The computed
 * properties read the stored quest and humanData, so they throw NullReferenceException before
 * Initialize; RewardTexts builds a new list on every read.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// クエスト情報を取得し、それを表示するコンポーネント
/// </summary>
public class QuestInfoDrawer : MonoBehaviour
{
	/// <summary>タイトル表示ラベル群</summary>
	public UILabel TitleLabel;
	/// <summary>依頼主表示ラベル</summary>
	public UILabel OwnerLabel;
	/// <summary>依頼主表示書式</summary>
	public string OwnerFormat;
	/// <summary>報酬表示ラベル群</summary>
	public UILabel[] RewardLabels;
	/// <summary>報酬の有無で表示切り替えを行うオブジェクト</summary>
	public GameObject[] RewardObjects;
	/// <summary>残日数ラベル</summary>
	public UILabel LeftDayLabel;
	/// <summary>残日数表示書式</summary>
	public string LeftDayFormat;
	/// <summary>提出物納品状況表示ラベル</summary>
	public UILabel ProgressLabel;
	/// <summary> progressLabel の 項目達成チェックマークの配列（最大3件）</summary>
	public GameObject[] ProgressCheckObjects;
	/// <summary>現在のクエスト状態ラベル</summary>
	public UILabel MessageLabel;
	/// <summary> 現在の状態のキャラクター画像</summary>
	public GuideView GuideImage;
	/// <summary>依頼場所へ移動ボタン</summary>
	public UIButton GoButton;
	/// <summary>リアル時間の表示終了日時</summary>
	public UILabel RealLeftDayLabel;
	/// <summary>リアル時間の前描き文字列</summary>
	public string RealLeftDayFormat;
	/// <summary>ゲーム内時間の表示終了日時</summary>
	public UILabel GameLeftDayLabel;
	/// <summary>ゲーム内時間の前描き文字列</summary>
	public string GameLeftDayFormat;

	/// <summary>ターゲットクエスト</summary>
	QuestData.Current quest;
	/// <summary>記憶する主人公情報</summary>
	HumanData humanData;
	/// <summary>cache : 報告可能</summary>
	bool isWaitReport;

	/// <summary>
	/// ターゲットのクエスト
	/// </summary>
	public QuestData.Current Quest
	{
		get
		{ 
			return quest;
		}
	}
	/// <summary>
	/// ターゲットのクエストID
	/// </summary>
	uint questId
	{
		get
		{
			return quest.QuestID;
		}
	}
	/// <summary>
	/// ターゲットクエストの報酬品
	/// </summary>
	public List<string> RewardTexts
	{
		get
		{
			// Each positive reward adds one line in the order items, gold, job, explore, school,
			// then parameters; items with count 0 and non-positive amounts are skipped. Example:
			// one item x2 plus 50 gold gives two lines. With no rewards or null args the list
			// holds the single None text, so it is never empty.
			List<string> ret = new List<string>();
			QuestData.QuestArg args = humanData.GetRewardInfoQuest(questId);
			if (args != null)
			{
				string rewardFormat = SystemTextExt.GetText(SystemText.MissionRewardFormat);
				// アイテム
				if (args.Items != null)
				{
					for (int i = 0; i < args.Items.Count; ++i)
					{
						ItemData item = args.Items[i];
						if (item.Count > 0)
						{
							ret.Add(string.Format(rewardFormat, item.Name, item.Count));
						}
					}
				}
				// ゴールド
				if (args.Gold > 0)
				{
					ret.Add(string.Format(rewardFormat, SystemTextExt.GetText(SystemText.Money), args.Gold));
				}
				// 仕事経験値
				if (args.JobPoint > 0)
				{
					// The job line shows the value returned by AddJobPoint with true as second
					// argument, not args.JobPoint itself.
					int jobPoint = humanData.AddJobPoint(args.JobPoint, true);
					ret.Add(string.Format(rewardFormat, SystemTextExt.GetText(SystemText.JobP), jobPoint));
				}
				// 探索経験値
				if (args.ExplorePoint > 0)
				{
					ret.Add(string.Format(rewardFormat, SystemTextExt.GetText(SystemText.ExploreP), args.ExplorePoint));
				}
				// 学習経験値
				if (args.SchoolPoint > 0)
				{
					ret.Add(string.Format(rewardFormat, SystemTextExt.GetText(SystemText.SchoolP), args.SchoolPoint));
				}
				// 能力値
				foreach (AnimalData.ParamCode code in AnimalData.ParamCodes)
				{
					int value = args.Param3S(code);
					if (value > 0)
					{
						ret.Add(string.Format(rewardFormat, AnimalData.GetParamText(code), value));
					}
				}
			}
			if (ret.Count == 0)
			{
				ret.Add(SystemTextExt.GetText(SystemText.None));
			}
			return ret;
		}
	}

	/// <summary>
	/// 依頼人
	/// </summary>
	AnimalData owner
	{
		get
		{
			return quest.Owner;
		}
	}

	/// <summary>
	/// ターゲットのクエストは成功報告可能か
	/// </summary>
	public bool IsWaitReport
	{
		get
		{
			return isWaitReport;
		}
	}

	/// <summary>
	/// クエストがあるエリアを取得
	/// </summary>
	public AreaName Area
	{
		get
		{
			return humanData.AreaQuest(questId);
		}
	}

	/// <summary>
	/// 成功報告ボタン押下処理可能かを取得
	/// </summary>
	public bool IsEnableButtonReport
	{
		get
		{
			if (owner != null)
			{
				// A quest with an owner is never reported by this button; only ownerless quests
				// fall through to IsWaitReport.
				return false;
			}
			return IsWaitReport;
		}
	}

	/// <summary>
	/// r「クエストエリアへ行く」ボタン押下処理可能かを取得 : 処理可能
	/// </summary>
	bool isEnableGoButton
	{
		get
		{
			// 権限によっては飛ばない
			if (humanData.IsHomeRestraint || humanData.IsDeadViewPC)
			{
				// When IsHomeRestraint or IsDeadViewPC is set the go button is hidden before any
				// other check.
				return false;
			}

			// ヘルメスが依頼主の場合
			if (IsEnableButtonReport)
			{
				// When the report button is usable the go button is hidden.
				return false;
			}

			// エリアが限定される場合
			AreaName area = Area;
			// With a valid quest area, going is allowed only if it differs from the current area,
			// the dungeon license test passes, and IsFomosArea is false or WorldData.IsBoost is
			// true.
			if (AreaNameExt.IsEnable(area))
			{
				if (!AreaNameExt.IsEqual(area, humanData.NowArea))
				{
					{
						if (AreaData.TestDungeonLicense(humanData, area, true))
						{
							// プレイヤーの所属を考慮
							if (!AreaData.IsFomosArea(area) || WorldData.IsBoost)
							{
								return true;
							}
						}
					}
				}
			}
			// 人間が依頼人の場合
			else if (isWaitReport && 
				humanData.OwnerQuest(questId) == MasterQuest.OwnerType.Human &&
				owner != null && owner.IsLiving)
			{
				// Without a valid area, going is allowed only for a reportable quest whose owner
				// type is Human and whose owner exists and is living.
				return true;
			}
			
			return false;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="humanData"></param>
	/// <param name="quest"></param>
	public void Initialize(HumanData humanData, QuestData.Current quest)
	{
		this.humanData = humanData;
		// isWaitReport is computed once here: true only when the deadline has not passed and
		// TestAchievementQuest passes; IsWaitReport and the later checks read this cached value.
		this.quest = quest;

		// 報告可能かを記録しておく
		isWaitReport = (!humanData.IsLeftDayOverQuest(questId) && humanData.TestAchievementQuest(questId, false));

		// タイトルを表示
		if (TitleLabel != null)
		{
			TitleLabel.text = humanData.TitleQuest(questId);
		}

		// 依頼主
		if (OwnerLabel != null)
		{
			if (owner != null)
			{
				string name;
				if (owner.IsHuman)
				{
					// Human owners show their long auto name, others their plain Name; an empty
					// OwnerFormat shows the name alone.
					name = owner.GetHuman.AutoNameLong;
				}
				else
				{
					name = owner.Name;
				}
				if (!string.IsNullOrEmpty(OwnerFormat))
				{
					OwnerLabel.text = string.Format(SystemTextLabel.ParseText(OwnerFormat), name);
				}
				else
				{
					OwnerLabel.text = name;
				}
			}
			else
			{
				OwnerLabel.text = string.Empty;
			}
		}

		// 報酬                    
		List<string> texts = RewardTexts;
		// Label i gets reward text i, or null past the end; e.g. 2 texts and 3 labels leave the
		// third blank, and the third RewardObject is deactivated.
		for (int i = 0; i < RewardLabels.Length; ++i)
		{
			UILabel label = RewardLabels[i];
			if (label != null)
			{
				label.text = texts.Count > i ? texts[i] : null;
			}
		}
		for (int i = 0; i < RewardObjects.Length; ++i)
		{
			GameObject rewardObject = RewardObjects[i];
			if (rewardObject != null)
			{
				rewardObject.SetActive(texts.Count > i);
			}
		}

		// 期日
		if (LeftDayLabel != null)
		{
			// When a format is set it is parsed by SystemTextLabel.ParseText and the value fills
			// its first placeholder.
			string leftDayHms = humanData.LeftDayTextQuest(questId);
			if (!string.IsNullOrEmpty(LeftDayFormat))
			{
				LeftDayLabel.text = string.Format(SystemTextLabel.ParseText(LeftDayFormat), leftDayHms);
			}
			else
			{
				LeftDayLabel.text = leftDayHms;
			}
		}
		// 残日数 リアル時間
		if (RealLeftDayLabel != null)
		{
			string realLeftDay = humanData.RealLeftDayTextQuest(questId);
			string extCaption = string.Empty;
			if ( !string.IsNullOrEmpty(RealLeftDayFormat) && !string.IsNullOrEmpty(extCaption) )
			{
				RealLeftDayLabel.text = string.Format(SystemTextLabel.ParseText(RealLeftDayFormat), realLeftDay);
			}
			else
			{
				RealLeftDayLabel.text = realLeftDay;
			}
		}

		// 残日数 ゲーム内時間
		if (GameLeftDayLabel != null)
		{
			// The game-time label follows the same format rule as the deadline label.
			string gameLeftDay = humanData.GameLeftDayTextQuest(questId);
			if (!string.IsNullOrEmpty(GameLeftDayFormat) )
			{
				GameLeftDayLabel.text = string.Format(SystemTextLabel.ParseText(GameLeftDayFormat), gameLeftDay);
			}
			else
			{
				GameLeftDayLabel.text = gameLeftDay;
			}
		}


		// 進行度合いはプレイヤーに表示
		if (ProgressLabel != null)
		{
			string text = string.Empty;
			string format = SystemTextExt.GetText(SystemText.MissionProgressFormat);
			// checks gets one entry per progress line, in the same order, so
			// ProgressCheckObjects[i] marks line i.
			List<bool> checks = new List<bool>();
			QuestData.QuestArg args = humanData.GetNeedInfoQuest(questId);

			if (args != null)
			{
				int now;
				int need;

				// アイテム取り出し
				if (args.Items != null)
				{
					for (int i = 0; i < args.Items.Count; i++)
					{
						ItemData item = args.Items[i];
						// Only items whose IsExist is true produce a line.
						if (item.IsExist)
						{
							if (!string.IsNullOrEmpty(text))
							{
								text += "\n";
							}
							now = humanData.CountItem(item.Id);
							need = item.Count;
							text += string.Format(SystemTextExt.GetText(SystemText.MissionProgressFormat), item.Name, now, need);
							// Example: need 3 while holding 5 fills the format with the name, 5
							// and 3 and adds a true check; holding 2 adds false.
							checks.Add(now >= need);
						}

					}
				}

				// お金
				if (args.Gold > 0)
				{
					if (!string.IsNullOrEmpty(text))
					{
						text += "\n";
					}
					// Gold is compared with Money, points with the Local values, and parameters
					// with their Now value.
					now = humanData.Money;
					need = args.Gold;
					text += string.Format(format, SystemTextExt.GetText(SystemText.Money), now, need);
					checks.Add(now >= need);
				}
				
				// 仕事経験値
				if (args.JobPoint > 0)
				{
					if (!string.IsNullOrEmpty(text))
					{
						text += "\n";
					}
					now = humanData.JobPointLocal;
					need = args.JobPoint;
					text += string.Format(format, SystemTextExt.GetText(SystemText.JobP), now, need);
					checks.Add(now >= need);
				}
				
				// 探索経験値
				if (args.ExplorePoint > 0)
				{
					if (!string.IsNullOrEmpty(text))
					{
						text += "\n";
					}
					now = humanData.ExplorePointLocal;
					need = args.ExplorePoint;
					text += string.Format(format, SystemTextExt.GetText(SystemText.ExploreP), now, need);
					checks.Add(now >= need);
				}
				
				// 学習経験値
				if (args.SchoolPoint > 0)
				{
					if (!string.IsNullOrEmpty(text))
					{
						text += "\n";
					}
					now = humanData.SchoolPointLocal;
					need = args.SchoolPoint;
					text += string.Format(format, SystemTextExt.GetText(SystemText.SchoolP), now, need);
					checks.Add(now >= need);
				}

				// 要求の能力値
				foreach (AnimalData.ParamCode code in AnimalData.ParamCodes)
				{
					int theNeed = args.Param3S(code);
					if (theNeed > 0)
					{
						if (!string.IsNullOrEmpty(text))
						{
							text += "\n";
						}
						now = humanData.GetParam(code).Now;
						need = theNeed;
						text += string.Format(format, AnimalData.GetParamText(code), now, need);
						checks.Add(now >= need);
					}
				}
			}
			ProgressLabel.text = text;

			if (ProgressCheckObjects != null && ProgressCheckObjects.Length > 0)
			{
				for (int i = 0; i < ProgressCheckObjects.Length; ++i)
				{
					if (ProgressCheckObjects[i] != null)
					{
						// Check objects beyond the number of lines, e.g. the third object when
						// only two requirements exist, stay inactive.
						bool check = checks.Count > i && checks[i];
						ProgressCheckObjects[i].SetActive(check);
					}
				}
			}
		}

		// メッセージ
		if (GuideImage != null)
		{
			string text;
			// Message priority: report available, then waiting for the player's report, then
			// expired, otherwise the quest's own progress message.
			if (IsEnableButtonReport)
			{
				// 成功報告可能
				text = SystemTextExt.GetText(SystemText.MissionWaitReport1);
			}
			else if (IsWaitReport)
			{
				// （プレイヤーの成功報告待ち）
				text = SystemTextExt.GetText(SystemText.MissionWaitReport2);

			}
			else if (humanData.IsLeftDayOverQuest(questId))
			{
				// 期限切れ
				text = SystemTextExt.GetText(SystemText.MissionLeftDayOver);
			}
			else
			{
				// ペンディング中(進行中)
				text = humanData.MessageQuest(questId);
			}
			text = AbstractWidget.GetKinsokuText(MessageLabel, text);
			GuideImage.ChangeData(GuideCharacter.Wiala, text);
		}

		// 依頼場所へ飛ぶボタン
		if (GoButton != null)
		{
			// The go button is shown or hidden from isEnableGoButton on every Initialize.
			GoButton.gameObject.SetActive(isEnableGoButton);
		}
	}
}
