/*
 * Chooses a weather type for a weather zone from a JSON table keyed by zone, then day, then hour.
 * The day and hour levels fall back to a "*" entry, and the hour entry gives a weight for each
 * weather name. The table is loaded once and shared by all instances. UpdateWeather sets the zone,
 * clears the cached result and reads CurrentWeather to roll a new value, which it stores and
 * compares with the old one; only that value goes into the save stream.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class WeatherData
{
	public enum Background
	{
		Unknown = 0,
		Fine, //晴れ
		Cloudy, //曇り
		Night,
	}

	/// <summary>
	/// 天候種別.
	/// </summary>
	public enum WeatherType
	{
		Unknown = 0,    //不明
		Fine,   //晴れ
		Clear,  //快晴
		Cloudy, //曇り
		Rain,   //雨
		Snow,   //雪
		Mist,   //霧
		Fog,    //霞
		Dead,   //終焉
		ShadyForest,    //木漏れ日
		DuskyForest,    //薄暗い
		DarkForest,     //暗い
		ShadyCave,      //木漏れ日
		DuskyCave,      //薄暗い
		DarkCave,       //暗い
	}

	[System.NonSerialized]
	private static Dictionary<string, object> jsonWeather;

	/// <summary>
	/// ゾーンごとに日付時間で天候を確定する作業用変数.
	/// </summary>
	[System.NonSerialized]
	private AreaData.WeatherZone tmpZone = AreaData.WeatherZone.Unknown;

	/// <summary>
	/// This is the cached result. While it is Unknown, each read of CurrentWeather rolls again
	/// without storing the outcome.
	/// </summary>
	private WeatherType curWeather = WeatherType.Unknown;

	/// <summary>
	/// 現在の天候種別
	/// </summary>
	public WeatherType CurrentWeather
	{
		get
		{
			if (this.curWeather != WeatherType.Unknown)
			{
				return this.curWeather;
			}
			// Day keys are one-based: ValueDay 0 looks up "1".
			int day = WorldData.SaveData.Today.ValueDay + 1;
			GameDate.Hour hour = WorldData.SaveData.Today.ValueHour;
			// Without a zone, the player's area decides it, or NewPortArea if there is no player.
			if (this.tmpZone == AreaData.WeatherZone.Unknown)
			{
				HumanData player = WorldData.PlayerData;
				AreaName currentArea;
				if (player != null)
				{
					currentArea = player.NowArea;
				}
				else
				{
					currentArea = WorldData.NewPortArea;
				}
				this.tmpZone = AreaData.GetWeatherZone(currentArea);
			}
			AreaData.WeatherZone zone = this.tmpZone;
			string dayKey = day.ToString();
			initialyze();
			if (jsonWeather.ContainsKey(zone.ToString()))
			{
				Dictionary<string, object> zoneDic = (Dictionary<string, object>)jsonWeather[zone.ToString()];
				if (zoneDic != null)
				{
					if (!zoneDic.ContainsKey(dayKey))
					{
						dayKey = "*";
					}
					if (zoneDic.ContainsKey(dayKey))
					{
						Dictionary<string, object> dayDic = (Dictionary<string, object>)zoneDic[dayKey];
						if (dayDic != null)
						{
							string hourKey = hour.ToString();
							if (!dayDic.ContainsKey(hourKey))
							{
								hourKey = "*";
							}
							if (dayDic.ContainsKey(hourKey))
							{
								Dictionary<string, object> hourDic = (Dictionary<string, object>)dayDic[hourKey];
								if (hourDic != null)
								{
									// This is a weighted roll. With Fine 60 and Rain 40, a roll of
									// 70 leaves 10 after Fine and -30 after Rain, so Rain is
									// chosen. If the weights add up to less than the roll, nothing
									// is chosen and Unknown is returned.
									int randomKey = UnityUtility.RangeRandom(0, 100);
									foreach (KeyValuePair<string, object> pair in hourDic)
									{
										randomKey -= int.Parse((string)pair.Value);
										if (randomKey <= 0)
										{
											return EnumUtility.Parse<WeatherType>(pair.Key);
										}
									}
									return WeatherType.Unknown;
								}
							}
							return WeatherType.Unknown;
						}
					}
					return WeatherType.Unknown;
				}
			}
			return WeatherType.Unknown;
		}
	}

	private static void initialyze()
	{
		if (jsonWeather == null)
		{
			jsonWeather = ResourceLoad.Json("WeatherData");
			if (jsonWeather == null)
			{
				//ゲームデータがぶっ壊れている
				return;
			}
		}
	}

	public WeatherData()
	{
		initialyze();
		this.curWeather = WeatherType.Unknown;
		UpdateWeather(AreaData.WeatherZone.Unknown);
	}

	public WeatherData(AreaData.WeatherZone zone)
	{
		initialyze();
		this.curWeather = WeatherType.Unknown;
		UpdateWeather(zone);
	}

	/// <summary>
	/// 現在のゾーンを指定して天候を更新.
	/// </summary>
	/// <returns>true：天候が変化、false：不変</returns>
	public bool UpdateWeather(AreaData.WeatherZone zone)
	{
		WeatherType oldWeather = this.curWeather;
		this.tmpZone = zone;
		this.curWeather = WeatherType.Unknown;
		WeatherType newWeather = this.CurrentWeather;
		bool isChanged = (oldWeather != newWeather);
		this.curWeather = newWeather;
		return isChanged;
	}

	//----------------------------------------------------------------
	/// <summary>
	/// セーブデータを記入.
	/// </summary>
	public void Save5792()
	{
		SaveManager.Write((byte)this.curWeather);
	}

	/// <summary>
	/// セーブデータを読み込む.
	/// </summary>
	protected WeatherData(bool load)
	{
		// Restores the cached weather so CurrentWeather returns it directly. The zone is left
		// Unknown and is worked out again on the next roll.
		this.curWeather = (WeatherType)SaveManager.ReadByte();
		this.tmpZone = AreaData.WeatherZone.Unknown;
		initialyze();
	}

	public static WeatherData Load5792()
	{
		return new WeatherData(true);
	}

}
