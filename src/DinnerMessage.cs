/*
 * Fills `$(keyword)$` placeholders in a dinner-time line of dialogue with people's names or with
 * text picked from a language-specific JSON table. `Convert` is the entry point. It takes the
 * first placeholder, replaces it, then looks again until none is left. Birthday, funeral and
 * wedding keywords resolve to a `HumanData`, which is rendered through `ConvertMessage` and then
 * `TalkMessage`. Any other keyword is looked up in a single JSON entry chosen once per call by
 * `findJsonDinner`. That entry is filtered by the day's conditions and by highest priority.
 * `EventData` is shared by every lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 夕食時に発生する会話
/// </summary>
public class DinnerMessage
{
	public enum Condition // キーワードの発動条件
	{
		None,			// （無し）無条件で発生する
		Funeral,		// 葬式（昨日亡くなった人のお葬式）
		BirthDay,		// 誕生日
		Marriage,		// 結婚式の日
		WhiteNight,		// 雪の夜
	}

	/// <summary>
	/// Cached on first successful load; stays null if the resource is missing, so loading is
	/// retried on the next access.
	/// </summary>
	private List<Dictionary<string, object>> listJsonDinner;

	private EventData evtData;


	// ----
	// メソッド

	public DinnerMessage(EventData eDat)
	{
		evtData = eDat;
	}

	// jsonデータの読込みプロパティ
	private List<Dictionary<string, object>> loadJsonDinner
	{
		get
		{
			if (listJsonDinner == null) {
				var jsonDic = ResourceLoad.Json("DinnerMessage" + LanguageSettings.ResourceFooter);
				if (jsonDic != null) {
					listJsonDinner = new List<Dictionary<string, object>>();
					foreach (var keyValue in jsonDic) {
						// Each top-level JSON value must itself be an object, and its key is
						// stored as the entry's "id".
						var dic = (Dictionary<string, object>)keyValue.Value;
						// id（JSONのキー名）を付加する
						dic["id"] = keyValue.Key;
						// リストに追加する
						listJsonDinner.Add(dic);
					}
					// JSONの登録順と記述順を合わせるためIDで並べ替えておく
					listJsonDinner.Sort(delegate(Dictionary<string, object> x, Dictionary<string, object> y) {
						// Ids are parsed as integers, so every JSON key must be numeric or the
						// sort throws.
						int jx = int.Parse((string)x["id"]);
						int jy = int.Parse((string)y["id"]);
						return jx - jy;
					});
				}
			}
			return listJsonDinner;
		}
	}

	// Jsonから取得するプロパティ
	private Dictionary<string, object> findJsonDinner
	{
		get
		{
			if (evtData != null) {
				string keyName = "condition";
				List<HumanData> list;

				// 発動可能なキーワードのリスト
				List<Dictionary<string, object>> filterList = new List<Dictionary<string, object>>();

				// Entries with no "condition" key always qualify; a condition that fails to parse
				// is treated as None.
				foreach (var dic in loadJsonDinner) {
					if (dic.ContainsKey(keyName)) {
						var sValue = (string)dic[keyName];

						Condition condition;
						try {
							condition = EnumUtility.Parse<Condition>(sValue);
						}catch{
							condition = Condition.None;
						};
						switch (condition) {
						case Condition.None:	// （無し）無条件で発生する
							filterList.Add(dic);
							break;

						case Condition.Funeral:	// 葬式
							if (evtData.IsTodayFuneralFamily()) {
								filterList.Add(dic);
							}
							break;

						case Condition.BirthDay:	// 誕生日
							// Qualifies if at least one family member in the current area has a
							// birthday today; the inner break stops after the first match so the
							// entry is added once.
							list = evtData.ScanFamilyHome(evtData.CurrentArea);
							if (list != null && list.Count > 0) {
								foreach (HumanData human in list) {
									if (evtData.IsTodayBirthday(human)) {
										filterList.Add(dic);
										break;
									}
								}
							}
							break;

						case Condition.Marriage:	// 結婚式
							WeddingData.Info tWedding = WorldData.WeddingSchedules.Today;
							if (tWedding != null && tWedding.Male != null && tWedding.Female != null) {
								list = evtData.ScanFamilyHome(evtData.CurrentArea);
								if (list != null && list.Count > 0) {
									foreach (HumanData human in list) {
										// Qualifies when either today's groom or bride is among
										// the family in the current area.
										if (tWedding.Male.ManId == human.ManId ||
										    tWedding.Female.ManId == human.ManId) {
											filterList.Add(dic);
											break;
										}
									}
								}
							}
							break;

						case Condition.WhiteNight:	// 雪の夜
							if (WorldData.SaveData.Today.IsWhiteNight) {
								filterList.Add(dic);
							}
							break;

						default:
							try {
								// A value reaching the default case is read as a day number: "5"
								// qualifies when `ValueDay` is 4. Non-numeric values are silently
								// skipped.
								int day = int.Parse(sValue);
								if ((day -1) == WorldData.SaveData.Today.ValueDay) {
									filterList.Add(dic);
								}
							}catch{}
							break;
						}
					}
					else {
						filterList.Add(dic);
					}
				}

				// 条件に合致したリストの中から無作為に取り出す
				if (filterList != null && filterList.Count > 0) {
					// セリフの優先順位
					string keyPriority = "priority";

					// セリフの優先順でリストを分ける
					filterList.Sort(delegate(Dictionary<string, object> x, Dictionary<string, object> y) {
						// Sorts by descending "priority", so `filterList[0]` holds the highest
						// value.
						return int.Parse((string)y[keyPriority]) -
							int.Parse((string)x[keyPriority]);
					});
					int topPri = 0;
					int maxPri = int.Parse((string)filterList[0][keyPriority]);
					foreach (var dic in filterList) {
						// Counts the leading run of entries that share the top priority. With
						// priorities 3, 3, 1 the count `topPri` becomes 2 and the pick is made
						// among the first two.
						if (topPri == 0 || maxPri == int.Parse((string)dic[keyPriority]))
						{
							topPri++;
						}
						else {
							// 違ったらリストを終わりにする
							break;
						}
					}

					// 優先順位が最高位の者が複数いたらその中から取り出す
					if (topPri > 0) {
						return filterList[UnityUtility.RangeRandom(0, topPri)];
					}
					else {
						// 該当が無ければリスト全体から取り出す
						return filterList[UnityUtility.RangeRandom(0, filterList.Count)];
					}
				}
			}
			return null;
		}
	}

	// 識別文字列（ファイル）
	private static string headKey { get { return "$("; } }
	private static string footKey { get { return ")$"; } }

	// 識別文字列（文章）
	private string getKeyword(string msg)
	{
		if (!string.IsNullOrEmpty(msg)) {
			// Finds the first "$(" marker and the first ")$" at or after it. "a$(BDName)$b" gives
			// head 1 and foot 9; head becomes 3 and the result is "BDName".
			int head = msg.IndexOf(headKey);
			if (head >= 0) {
				int foot = msg.IndexOf(footKey, head);
				head += 2;
				// Requires a non-empty keyword. An unterminated marker returns null, which also
				// ends `Convert`'s loop even if later markers exist.
				if (foot > head) {
					return msg.Substring(head, foot -head);
				}
			}
		}
		return null;
	}

	// 表示する会話を取得
	private string getSpeakMsg(HumanData speaker, Dictionary<string, object> json)
	{
		if (speaker != null) {
			// A child uses the "boy" or "girl" text when present and otherwise falls back to the
			// adult "man" or "woman" text. A speaker who is neither male nor female gets null.
			if (speaker.IsMale) {
				if (speaker.IsChild) {
					// 男子
					string boy = "boy";
					if (json.ContainsKey(boy)) {
						return (string)json[boy];
					}
				}
				// 男
				string man = "man";
				if (json.ContainsKey(man)) {
					return (string)json[man];
				}
			}
			else if (speaker.IsFemale) {
				string girl = "girl";
				if (speaker.IsChild) {
					// 女子
					if (json.ContainsKey(girl)) {
						return (string)json[girl];
					}
				}
				// 女
				string woman = "woman";
				if (json.ContainsKey(woman)) {
					return (string)json[woman];
				}
			}
		}
		return null;
	}

	// 取得する誕生日の名前リスト
	private static Dictionary<string, string> birthdayNames = new Dictionary<string, string> {
		{ "Act01Name", "Actor01" },
		{ "Act02Name", "Actor02" },
		{ "Act03Name", "Actor03" },
		{ "Act04Name", "Actor04" },
		{ "Act05Name", "Actor05" },
		{ "Act06Name", "Actor06" },
		{ "Act07Name", "Actor07" },
		{ "Act08Name", "Actor08" },
		{ "Act09Name", "Actor09" },
	};

	// キーに合致した名前を取得
	private HumanData scanBirthdayNamesKey(string key)
	{
		if (!string.IsNullOrEmpty(key) && birthdayNames.ContainsKey(key)) {
			// キーに合致した名前を探す
			HumanData actor = evtData.GetActorHuman(birthdayNames[key]);
			// Only a living actor is returned, so a dead actor's keyword falls through to the
			// other keyword checks below.
			if (actor != null && actor.IsLiving) {
				return actor;
			}
		}
		return null;
	}

	// 文章を変換する
	public string Convert(HumanData speaker, string msg)
	{
		// Returns null whenever any placeholder cannot be filled, so callers get either a fully
		// substituted line or nothing.
		if (!string.IsNullOrEmpty(msg)) {
			string keyword;
			// The JSON entry is chosen at most once per call, so every JSON keyword in one line
			// comes from the same randomly picked entry.
			Dictionary<string, object> json = null;

			// `Replace` swaps every occurrence of the current identifier, so the next search finds
			// a different keyword. Substituted text containing markers is expanded in turn.
			while ((keyword = getKeyword(msg)) != null) {
				HumanData change = null;

				if ((change = scanBirthdayNamesKey(keyword)) != null) {
					// 何もしない
				}
				else if (keyword == "BDName") {
					// 誕生日を迎えた人
					List<HumanData> listHuman = evtData.GetHomeMember();
					if (listHuman != null && listHuman.Count > 0) {
						change = listHuman.Find(b => evtData.IsTodayBirthday(b));
					}
					if (change == null) {
						return null;
					}
				}
				else if (keyword == "FuneralName") {
					// 故人
					if (WorldData.SaveData.TodayDead != null &&
						WorldData.SaveData.TodayDead.Data != null) {
						change = WorldData.SaveData.TodayDead.Data;
					}
					if (change == null) {
						return null;
					}
				}
				else if (keyword == "Marryname") {
					// 結婚する人
					WeddingData.Info wed = WorldData.WeddingSchedules.Today;
					if (wed != null && wed.Male != null && wed.Female != null) {
						List<HumanData> listHuman = evtData.GetHomeMember();
						if (listHuman != null && listHuman.Count > 0) {
							change = listHuman.Find(m => m.ManId == wed.Male.ManId || m.ManId == wed.Female.ManId);
						}
					}
					if (change == null) {
						return null;
					}
				}

				// 合致したキーワードを会話に変換する
				string identifier = headKey + keyword + footKey;
				if (change != null) {
					// 会話で決めた人名に変換する（日本語に合わせているため文章中にこだわりがある）
					string word = ConvertMessage.Convert("$(You)$", speaker, change);
					if (string.IsNullOrEmpty(word)) {
						return null;
					}
					// 関係性などを考慮して二人称を変える
					string altered = TalkMessage.Convert(word, speaker, change);
					if (string.IsNullOrEmpty(altered)) {
						altered = word;
					}
					msg = msg.Replace(identifier, altered);
				}
				else {
					// 条件が合致するキーワードをJSONから取得してくる
					if ((json == null) && ((json = findJsonDinner) == null)) {
						// With no qualifying JSON entry the loop stops and the message is returned
						// with its remaining placeholders intact.
						break;
					}
					if (json != null) {
						if (json.ContainsKey(keyword)) {
							string wrap = getSpeakMsg(speaker,
								(Dictionary<string, object>)json[keyword]);

							if (string.IsNullOrEmpty(wrap)) {
								return null;
							}
							// 置き換える
							msg = msg.Replace(identifier, wrap);
						}
						else {
							// 候補なしなら置き換え失敗
							return null;
						}
					}
				}
			}
		}
		return msg;
	}
}
