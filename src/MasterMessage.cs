/*
 * One candidate text for a $(key)$ placeholder in dialogue, with the conditions it applies under:
 * hour, weather, season, speaker, listener, and two character columns. Each condition column is
 * read as its ConvertMessage enum, and the key is kept as plain text.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター メッセージ行 (会話の $(key)$ の置き換え候補と条件)
/// </summary>
[Serializable]
public partial class MasterMessage
{
	private string key;
	private string message;
	private ConvertMessage.MsgHour hour;
	private ConvertMessage.MsgWeather weather;
	private ConvertMessage.MsgSeason season;
	private ConvertMessage.MsgPerson speaker;
	private ConvertMessage.MsgPerson listener;
	private ConvertMessage.MsgCharacter character;
	private ConvertMessage.MsgCharacter youCharacter;

	public string Key { get { return key; } }
	public string Message { get { return message; } }
	public ConvertMessage.MsgHour Hour { get { return hour; } }
	public ConvertMessage.MsgWeather Weather { get { return weather; } }
	public ConvertMessage.MsgSeason Season { get { return season; } }
	public ConvertMessage.MsgPerson Speaker { get { return speaker; } }
	public ConvertMessage.MsgPerson Listener { get { return listener; } }
	public ConvertMessage.MsgCharacter Character { get { return character; } }
	public ConvertMessage.MsgCharacter YouCharacter { get { return youCharacter; } }

	public MasterMessage(Dictionary<string, object> json)
	{
		key = MasterRow.Str(json, "key");
		message = MasterRow.Str(json, "message");
		// Each blank condition column falls back to its enum's None member. A row that sets only
		// key and message therefore keeps every condition at None.
		hour = MasterRow.Enum(json, "hour", ConvertMessage.MsgHour.None);
		weather = MasterRow.Enum(json, "weather", ConvertMessage.MsgWeather.None);
		season = MasterRow.Enum(json, "season", ConvertMessage.MsgSeason.None);
		speaker = MasterRow.Enum(json, "speaker", ConvertMessage.MsgPerson.None);
		listener = MasterRow.Enum(json, "listener", ConvertMessage.MsgPerson.None);
		character = MasterRow.Enum(json, "character", ConvertMessage.MsgCharacter.None);
		youCharacter = MasterRow.Enum(json, "you_character", ConvertMessage.MsgCharacter.None);
	}
}
