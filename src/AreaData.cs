/*
 * Serves static per-area data from a JSON resource that is loaded on first use and keyed by
 * AreaName. The private allAreaInfo property parses that resource into an array of areaInfo
 * records, and getAreaInfo looks records up with a one-entry cache. Most public getters just read
 * one field of one record. Derived queries filter the whole table by area type or flag, and
 * several keep their first result in static fields. Rules built on top of this decide home prices
 * and locks, dungeon and arena entry, and random destinations for characters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class AreaData
{
	/// <summary>
	/// One parsed row of the area table. The parser starts each row as a copy of None and
	/// overwrites only the columns that are present and non-empty, so any field without a column
	/// keeps None's value.
	/// </summary>
	private struct areaInfo
	{
		public AreaName Area;
		public string Name;
		public AreaData.AreaType Type;
		public AreaData.HomeCategory Keyword;
		public int Price;
		public AreaData.AreaType Discount;
		public string Bgm;
		public string BgmNight;
		public string Scene;
		public AreaData.WeatherZone Weather;
		public bool IsMofu;
		public bool IsMine;
		public bool IsHerb;
		public bool IsFishing;
		public bool IsPlant;
		public bool IsDateSpot;
		public bool IsDelivery;
		public AreaData.MapType Map;
		public float AutoMoveX;
		public float AutoMoveY;
		public int CameraType;
		public float MapX;
		public float MapY;
		public float ColliderR;

		/// <summary>
		/// Positional constructor covering every field. None is the only shown caller, and the JSON
		/// parser assigns fields one at a time instead.
		/// </summary>
		public areaInfo(AreaName area, string name, AreaData.AreaType type, AreaData.HomeCategory keyword, int price, AreaData.AreaType discount, string bgm, string bgmNight, string scene, AreaData.WeatherZone weather, AreaData.MapType map, bool isMofu, bool isMine, bool isHerb, bool isFishing, bool isPlant, bool isDateSpot, bool isDelivery, float autoMoveX, float autoMoveY, int cameraType, float mapX, float mapY, float colliderR)
		{
			this.Area = area;
			this.Name = name;
			this.Type = type;
			this.Keyword = keyword;
			this.Price = price;
			this.Discount = discount;
			this.Bgm = bgm;
			this.BgmNight = bgmNight;
			this.Scene = scene;
			this.Weather = weather;
			this.IsMofu = isMofu;
			this.IsMine = isMine;
			this.IsHerb = isHerb;
			this.IsFishing = isFishing;
			this.IsPlant = isPlant;
			this.IsDateSpot = isDateSpot;
			this.IsDelivery = isDelivery;
			this.Map = map;
			this.AutoMoveX = autoMoveX;
			this.AutoMoveY = autoMoveY;
			this.CameraType = cameraType;
			this.MapX = mapX;
			this.MapY = mapY;
			this.ColliderR = colliderR;
		}

		/// <summary>
		/// Fallback record returned for areas that are not in the table. Its Price of 10000000 and
		/// ColliderR of 2 are also the defaults for loaded rows that leave those columns blank. All
		/// other fields are zero, false, null or the None/Unknown enum member.
		/// </summary>
		public static AreaData.areaInfo None
		{
			get
			{
				return new AreaData.areaInfo(AreaName.unknown, null, AreaData.AreaType.None, AreaData.HomeCategory.Unknown, 10000000, AreaData.AreaType.None, null, null, null, AreaData.WeatherZone.Unknown, AreaData.MapType.None, false, false, false, false, false, false, false, 0f, 0f, 0, 0f, 0f, 2f);
			}
		}

		/// <summary>
		/// Separates a real record from the None fallback. getAreaInfo relies on this so that it
		/// never serves an empty cache slot as a hit.
		/// </summary>
		public bool IsExist
		{
			get
			{
				return this.Area != AreaName.unknown;
			}
		}
	}

	/// <summary>
	/// The "type" and "discount" JSON columns are converted to these members through
	/// EnumUtility.Parse, so member names have to match the text in the data. Discount reuses this
	/// enum, and HomePrice pairs Farm, Knight and Magic with the Farmer, Knight and Gunner groups.
	/// </summary>
	public enum AreaType
	{
		None,
		Port,
		Home,
		Farm,
		Dungeon,
		King,
		Knight,
		Striker,
		Magic,
		Tavern,
		Miko,
		Priest,
		Entrance,
		AccessFarm,
		Stadium1,
		Stadium2,
		Stadium3,
		Pub,
		Market,
		PublicSpace,
		AccessDungeon,
		AccessDungeon1_k,
		AccessDungeon2_k,
		AccessDungeon3_k,
		AccessDungeon1_s,
		AccessDungeon2_s,
		AccessDungeon3_s,
		AccessDungeon1_m,
		AccessDungeon2_m,
		AccessDungeon3_m,
		AtriumGarden,
		GreenHouse,
		CraftKnight,
		CraftStriker,
		CraftGunner,
		Ranch,
		CowShed,
		CraftCheese,
		Orchard,
		ImportShop,
		SocietyHall,
		Parliament,
		Thermae,
		Rendezvous,
		Alter,
		OutsideStadium1,
		OutsideStadium2,
		StrikerVillage,
		Bazaar,
		EventDungeon,
		Reserved
	}

	/// <summary>
	/// The outdoor and BGM predicates below switch on these members. Adding a zone means checking
	/// each of those switches, because unlisted zones fall to their default branch.
	/// </summary>
	public enum WeatherZone
	{
		Unknown,
		Indoor,
		Plain,
		Forest,
		Mountain,
		ShadyForest,
		DuskyForest,
		DarkForest,
		ShadyCave,
		DuskyCave,
		DarkCave
	}

	/// <summary>
	/// Read from the "keyword" column. Unknown doubles as the "no restriction" result of
	/// IsUnlockedHouse and as the "All" label in GetHomeCategoryLabel.
	/// </summary>
	public enum HomeCategory
	{
		Unknown,
		Unique,
		Residence,
		Castle,
		Striker,
		Gunner,
		Farmer,
		Fountain,
		Tavern
	}

	public enum MapType
	{
		None,
		Normal,
		MyHome,
		MyFarm,
		Tavern,
		Library
	}

	/// <summary>
	/// Parsed table. It stays null until the JSON loads successfully, and after that it is never
	/// rebuilt, even if the language footer changes.
	/// </summary>
	private static AreaData.areaInfo[] areaInfos;

	/// <summary>
	/// Last record found by getAreaInfo, so repeated lookups of the same area skip the linear scan.
	/// </summary>
	private static AreaData.areaInfo cacheAreaInfo;

	/// <summary>
	/// The cache fields from here down, and the single-area fields further on, are filled lazily
	/// the first time their property is read. While a field still tests IsUnknown(), the property
	/// searches the table again.
	/// </summary>
	private static AreaName cacheMikoHome;

	private static AreaName cachePriestHome;

	private static AreaName cacheKingHome;

	private static AreaName cacheKnightLeaderHome;

	private static AreaName cacheGunnerLeaderHome;

	public const int FarmBlockNum = 8;

	public const int FarmSoilNum = 12;

	private static AreaName thermaeArea;

	private static AreaName ladaHouse;

	private static AreaName cheeseArea;

	private static AreaName craftKnightArea;

	private static AreaName craftStrikerArea;

	private static AreaName craftGunnerArea;

	private static AreaName atriumGardenArea;

	private static AreaName greenHouseArea;

	private static AreaName orchardArea;

	private static AreaName pubArea;

	private static AreaName marketArea;

	private static AreaName importShopArea;

	private static AreaName stadium2Area;

	private static AreaName societyHallArea;

	private static AreaName parliamentArea;

	private static AreaName accessFarmArea;

	/// <summary>
	/// Flag-filtered area lists, built once with NPC-forbidden areas already removed.
	/// </summary>
	private static AreaName[] mofuAreas;

	private static AreaName[] mineAreas;

	private static AreaName[] herbAreas;

	private static AreaName[] fishingAreas;

	private static AreaName[] plantAreas;

	private static AreaName[] deliveryAreas;

	/// <summary>
	/// Free slot for an override track. Nothing in this class reads it except its own property.
	/// </summary>
	private static string eventBGM;

	/// <summary>
	/// A value of 0 means "not computed yet" to GetFoutainPrice.
	/// </summary>
	private static int cacheFountainPrice;

	public static AreaName YomiArea
	{
		get
		{
			return AreaName.area_yomi;
		}
	}

	public static AreaName BegBeastArea
	{
		get
		{
			return AreaName.area_trail;
		}
	}

	/// <summary>
	/// Lazily builds the table from the resource "AreaData" plus LanguageSettings.ResourceFooter.
	/// If the JSON is null, areaInfos stays null and the next access tries the load again. Each
	/// top-level key is parsed as the AreaName, and its value must be a dictionary of string
	/// columns, because each column is cast to string. Column keys are case-sensitive and mixed in
	/// style ("name" and "bgm_night", but "WeatherType" and "Mofu"). Rows keep JSON iteration
	/// order, which sets the order of every list derived from them.
	/// </summary>
	private static areaInfo[] allAreaInfo
	{
		get
		{
			if (areaInfos == null)
			{
				List<areaInfo> list = new List<areaInfo>();
				Dictionary<string, object> json = ResourceLoad.Json("AreaData" + LanguageSettings.ResourceFooter);
				if (json != null)
				{
					foreach (KeyValuePair<string, object> entry in json)
					{
						AreaName area = EnumUtility.Parse<AreaName>(entry.Key);
						areaInfo info = areaInfo.None;
						info.Area = area;
						// A null column dictionary still adds a row: the area is known, but every
						// other field is the None default.
						Dictionary<string, object> columns = (Dictionary<string, object>)entry.Value;
						if (columns != null)
						{
							string value = (!columns.ContainsKey("name")) ? null : ((string)columns["name"]);
							if (!string.IsNullOrEmpty(value))
							{
								info.Name = value;
							}
							value = ((!columns.ContainsKey("type")) ? null : ((string)columns["type"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.Type = EnumUtility.Parse<AreaType>(value);
							}
							value = ((!columns.ContainsKey("keyword")) ? null : ((string)columns["keyword"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.Keyword = EnumUtility.Parse<HomeCategory>(value);
							}
							value = ((!columns.ContainsKey("price")) ? null : ((string)columns["price"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.Price = UnityUtility.ParseInt(value);
							}
							value = ((!columns.ContainsKey("discount")) ? null : ((string)columns["discount"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.Discount = EnumUtility.Parse<AreaType>(value);
							}
							value = ((!columns.ContainsKey("bgm")) ? null : ((string)columns["bgm"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.Bgm = value;
							}
							value = ((!columns.ContainsKey("bgm_night")) ? null : ((string)columns["bgm_night"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.BgmNight = value;
							}
							value = ((!columns.ContainsKey("scene")) ? null : ((string)columns["scene"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.Scene = value;
							}
							value = ((!columns.ContainsKey("WeatherType")) ? null : ((string)columns["WeatherType"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.Weather = EnumUtility.Parse<WeatherZone>(value);
							}
							value = ((!columns.ContainsKey("map_type")) ? null : ((string)columns["map_type"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.Map = EnumUtility.Parse<MapType>(value);
							}
							value = ((!columns.ContainsKey("Mofu")) ? null : ((string)columns["Mofu"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.IsMofu = UnityUtility.ParseBool(value);
							}
							value = ((!columns.ContainsKey("Mine")) ? null : ((string)columns["Mine"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.IsMine = UnityUtility.ParseBool(value);
							}
							value = ((!columns.ContainsKey("Herb")) ? null : ((string)columns["Herb"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.IsHerb = UnityUtility.ParseBool(value);
							}
							value = ((!columns.ContainsKey("Fishing")) ? null : ((string)columns["Fishing"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.IsFishing = UnityUtility.ParseBool(value);
							}
							value = ((!columns.ContainsKey("Plant")) ? null : ((string)columns["Plant"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.IsPlant = UnityUtility.ParseBool(value);
							}
							value = ((!columns.ContainsKey("DateSpot")) ? null : ((string)columns["DateSpot"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.IsDateSpot = UnityUtility.ParseBool(value);
							}
							value = ((!columns.ContainsKey("Delivery")) ? null : ((string)columns["Delivery"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.IsDelivery = UnityUtility.ParseBool(value);
							}
							value = ((!columns.ContainsKey("automove_x")) ? null : ((string)columns["automove_x"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.AutoMoveX = UnityUtility.ParseFloat(value);
							}
							value = ((!columns.ContainsKey("automove_y")) ? null : ((string)columns["automove_y"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.AutoMoveY = UnityUtility.ParseFloat(value);
							}
							value = ((!columns.ContainsKey("CameraType")) ? null : ((string)columns["CameraType"]));
							if (!string.IsNullOrEmpty(value))
							{
								// The stored camera value is the JSON number times three. For
								// example, "2" is stored as 6, and GetEventCameraType returns the
								// scaled value.
								info.CameraType = UnityUtility.ParseInt(value) * 3;
							}
							value = ((!columns.ContainsKey("map_x")) ? null : ((string)columns["map_x"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.MapX = UnityUtility.ParseFloat(value);
							}
							value = ((!columns.ContainsKey("map_y")) ? null : ((string)columns["map_y"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.MapY = UnityUtility.ParseFloat(value);
							}
							value = ((!columns.ContainsKey("collider_r")) ? null : ((string)columns["collider_r"]));
							if (!string.IsNullOrEmpty(value))
							{
								info.ColliderR = UnityUtility.ParseFloat(value);
							}
						}
						list.Add(info);
					}
					areaInfos = list.ToArray();
				}
			}
			return areaInfos;
		}
	}

	/// <summary>
	/// Returns the first row whose Area matches, so with duplicate keys the earlier row wins. If
	/// the table did not load or the area is absent, it returns None, whose fields are null, zero
	/// or Unknown. Callers therefore get defaults rather than an exception.
	/// </summary>
	private static areaInfo getAreaInfo(AreaName area)
	{
		areaInfo[] infos = allAreaInfo;
		if (infos != null)
		{
			// The cache is only trusted when it holds a real record for this exact area. A miss
			// overwrites it with the next found row.
			if (cacheAreaInfo.IsExist && cacheAreaInfo.Area == area)
			{
				return cacheAreaInfo;
			}
			for (int i = 0; i < infos.Length; i++)
			{
				if (infos[i].Area == area)
				{
					cacheAreaInfo = infos[i];
					return infos[i];
				}
			}
		}
		return areaInfo.None;
	}

	/// <summary>
	/// Maps each category to its localized label. Unknown produces the "all categories" text, which
	/// makes it usable as a filter heading. Values outside the listed cases return null.
	/// </summary>
	public static string GetHomeCategoryLabel(AreaData.HomeCategory category)
	{
		switch (category)
		{
		case AreaData.HomeCategory.Unknown:
			return SystemText.HomeCategoryAll.GetText();
		case AreaData.HomeCategory.Unique:
			return SystemText.HomeCategoryUnique.GetText();
		case AreaData.HomeCategory.Residence:
			return SystemText.HomeCategoryResidence.GetText();
		case AreaData.HomeCategory.Castle:
			return SystemText.HomeCategoryCastle.GetText();
		case AreaData.HomeCategory.Striker:
			return SystemText.HomeCategoryStriker.GetText();
		case AreaData.HomeCategory.Gunner:
			return SystemText.HomeCategoryGunner.GetText();
		case AreaData.HomeCategory.Farmer:
			return SystemText.HomeCategoryFarmer.GetText();
		case AreaData.HomeCategory.Fountain:
			return SystemText.HomeCategoryFountain.GetText();
		case AreaData.HomeCategory.Tavern:
			return SystemText.HomeCategoryTavern.GetText();
		}
		return null;
	}

	public static AreaData.HomeCategory GetHomeKeyword(AreaName home)
	{
		return AreaData.getAreaInfo(home).Keyword;
	}

	/// <summary>
	/// In Unique, Residence and Striker homes, this returns false only when the man, or his
	/// husband, is his family's leader. Homes with any other keyword always return true. man must
	/// not be null, because its home and family are read without a check.
	/// </summary>
	public static bool TestEnableLeaderHouse(HumanData man)
	{
		AreaData.HomeCategory homeKeyword = AreaData.GetHomeKeyword(man.HomeArea);
		if (homeKeyword != AreaData.HomeCategory.Unique && homeKeyword != AreaData.HomeCategory.Residence && homeKeyword != AreaData.HomeCategory.Striker)
		{
			return true;
		}
		if (man.Familys.Leader != man.ManId)
		{
			HumanData husband = man.GetHusband;
			if (husband == null || man.Familys.Leader != husband.ManId)
			{
				return true;
			}
		}
		return false;
	}

	public static AreaData.WeatherZone GetWeatherZone(AreaName area)
	{
		return AreaData.getAreaInfo(area).Weather;
	}

	/// <summary>
	/// Cave zones, Indoor and Unknown give false. Plain, Forest, Mountain and the Shady, Dusky and
	/// Dark forests give true. The nested switch is just a second group of false cases.
	/// </summary>
	public static bool IsOutsideOption(AreaName area)
	{
		AreaData.WeatherZone weatherZone = AreaData.GetWeatherZone(area);
		switch (weatherZone)
		{
		case AreaData.WeatherZone.ShadyCave:
		case AreaData.WeatherZone.DuskyCave:
		case AreaData.WeatherZone.DarkCave:
			return false;
		default:
			switch (weatherZone)
			{
			case AreaData.WeatherZone.Unknown:
			case AreaData.WeatherZone.Indoor:
				return false;
			default:
				return true;
			}
		}
	}

	public static bool IsInside(AreaName area)
	{
		AreaData.WeatherZone weatherZone = AreaData.GetWeatherZone(area);
		return weatherZone == AreaData.WeatherZone.Indoor;
	}

	/// <summary>
	/// Within the shown enum, the default branch is reached only by Plain, Forest and Mountain.
	/// That is the same set IsOutsideTalk accepts, whereas IsOutsideOption also includes the darker
	/// forests.
	/// </summary>
	public static bool IsOutsideBGM(AreaName area)
	{
		AreaData.WeatherZone weatherZone = AreaData.GetWeatherZone(area);
		switch (weatherZone)
		{
		case AreaData.WeatherZone.Unknown:
		case AreaData.WeatherZone.Indoor:
		case AreaData.WeatherZone.ShadyForest:
		case AreaData.WeatherZone.DuskyForest:
		case AreaData.WeatherZone.DarkForest:
		case AreaData.WeatherZone.ShadyCave:
		case AreaData.WeatherZone.DuskyCave:
		case AreaData.WeatherZone.DarkCave:
			return false;
		default:
			return true;
		}
	}

	public static bool IsOutsideTalk(AreaName area)
	{
		AreaData.WeatherZone weatherZone = AreaData.GetWeatherZone(area);
		switch (weatherZone)
		{
		case AreaData.WeatherZone.Plain:
		case AreaData.WeatherZone.Forest:
		case AreaData.WeatherZone.Mountain:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// EventDungeon counts as a dungeon here, but the DungeonAreas list only collects the plain
	/// Dungeon type.
	/// </summary>
	public static bool IsDungeon(AreaName area)
	{
		AreaData.AreaType areaType = AreaData.GetAreaType(area);
		return areaType == AreaData.AreaType.Dungeon || areaType == AreaData.AreaType.EventDungeon;
	}

	public static bool IsEventDungeon(AreaName area)
	{
		return AreaData.GetAreaType(area) == AreaData.AreaType.EventDungeon;
	}

	/// <summary>
	/// Returns a localized reason the man cannot enter, or null when entry is allowed. Null is also
	/// returned when man is null or the area is not a dungeon. Checks run in this order and the
	/// first failure wins: record missing or out of its active dates, midnight, license (with a
	/// separate message for premium dungeons without premium), then a pending schedule reservation.
	/// </summary>
	public static string CheckDungeonLicense(AreaName area, HumanData man)
	{
		string result = null;
		if (man != null)
		{
			if (AreaData.IsDungeon(area))
			{
				MasterDungeon dungeonRecord = Master.GetDungeonRecord(area);
				if (dungeonRecord == null || !dungeonRecord.IsActiveDate)
				{
					result = SystemText.DungeonOutOfPeriod.GetText();
				}
				else if (WorldData.SaveData.Today.IsMidNight)
				{
					result = SystemText.DungeonCancelNight.GetText();
				}
				else if (!AreaData.TestDungeonLicense(man, area, false))
				{
					if (AreaData.IsPremiumArea(area) && !PremiumData.IsPremium)
					{
						MasterItem itemRecord = Master.GetItemRecord(4420u);
						result = string.Format(SystemText.PremiumDungeonCannotEnter.GetText(), (!(itemRecord == null)) ? itemRecord.Name : string.Empty);
					}
					else
					{
						result = string.Format(SystemText.DungeonCannotEnter.GetText(), AreaData.GetDungeonLicenseText(area));
					}
				}
				else if (GameSystem.Instance.ScheduleManager.TestReserve(WorldData.PlayerData))
				{
					result = SystemText.DungeonCancelEnter.GetText();
				}
			}
		}
		return result;
	}

	/// <summary>
	/// True whenever CheckDungeonLicense has no message. That includes a null man and any area that
	/// is not a dungeon.
	/// </summary>
	public static bool IsDungeonLicense(AreaName area, HumanData man)
	{
		return AreaData.CheckDungeonLicense(area, man) == null;
	}

	public static string GetSceneName(AreaName key)
	{
		return AreaData.getAreaInfo(key).Scene;
	}

	/// <summary>
	/// The Current* properties resolve the area through WorldData.LoadCurrentAreaName, so they
	/// follow whatever area the world data reports.
	/// </summary>
	public static string CurrentSceneName
	{
		get
		{
			return AreaData.GetSceneName(WorldData.LoadCurrentAreaName);
		}
	}

	public static string GetAreaName(AreaName key)
	{
		return AreaData.getAreaInfo(key).Name;
	}

	public static string CurrentAreaName
	{
		get
		{
			return AreaData.GetAreaName(WorldData.LoadCurrentAreaName);
		}
	}

	public static AreaData.AreaType GetAreaType(AreaName key)
	{
		return AreaData.getAreaInfo(key).Type;
	}

	public static AreaData.AreaType GetDiscountType(AreaName key)
	{
		return AreaData.getAreaInfo(key).Discount;
	}

	public static AreaData.AreaType CurrentAreaType
	{
		get
		{
			return AreaData.GetAreaType(WorldData.LoadCurrentAreaName);
		}
	}

	/// <summary>
	/// Scans every row and returns a new list on each call, so callers may modify it freely. Order
	/// follows the JSON.
	/// </summary>
	private static List<AreaName> findAreas(AreaData.AreaType type)
	{
		List<AreaName> list = new List<AreaName>();
		foreach (areaInfo info in allAreaInfo)
		{
			if (info.Type == type)
			{
				list.Add(info.Area);
			}
		}
		return list;
	}

	/// <summary>
	/// The flag finders below scan the same way. Their results are stored as arrays only through
	/// the public properties that also drop NPC-forbidden areas.
	/// </summary>
	private static List<AreaName> findMofuAreas()
	{
		List<AreaName> list = new List<AreaName>();
		foreach (areaInfo info in allAreaInfo)
		{
			if (info.IsMofu)
			{
				list.Add(info.Area);
			}
		}
		return list;
	}

	private static List<AreaName> findMineAreas()
	{
		List<AreaName> list = new List<AreaName>();
		foreach (areaInfo info in allAreaInfo)
		{
			if (info.IsMine)
			{
				list.Add(info.Area);
			}
		}
		return list;
	}

	private static List<AreaName> findHerbAreas()
	{
		List<AreaName> list = new List<AreaName>();
		foreach (areaInfo info in allAreaInfo)
		{
			if (info.IsHerb)
			{
				list.Add(info.Area);
			}
		}
		return list;
	}

	private static List<AreaName> findFishingAreas()
	{
		List<AreaName> list = new List<AreaName>();
		foreach (areaInfo info in allAreaInfo)
		{
			if (info.IsFishing)
			{
				list.Add(info.Area);
			}
		}
		return list;
	}

	private static List<AreaName> findPlantAreas()
	{
		List<AreaName> list = new List<AreaName>();
		foreach (areaInfo info in allAreaInfo)
		{
			if (info.IsPlant)
			{
				list.Add(info.Area);
			}
		}
		return list;
	}

	private static List<AreaName> findDateSpotAreas()
	{
		List<AreaName> list = new List<AreaName>();
		foreach (areaInfo info in allAreaInfo)
		{
			if (info.IsDateSpot)
			{
				list.Add(info.Area);
			}
		}
		return list;
	}

	private static List<AreaName> findDeliveryAreas()
	{
		List<AreaName> list = new List<AreaName>();
		foreach (areaInfo info in allAreaInfo)
		{
			if (info.IsDelivery)
			{
				list.Add(info.Area);
			}
		}
		return list;
	}

	/// <summary>
	/// Linear membership test. A null array gives false.
	/// </summary>
	public static bool IsContainsArea(AreaName[] areas, AreaName key)
	{
		if (areas != null)
		{
			for (int i = 0; i < areas.Length; i++)
			{
				if (areas[i] == key)
				{
					return true;
				}
			}
		}
		return false;
	}

	public static List<AreaName> HomeAreas
	{
		get
		{
			return AreaData.findAreas(AreaData.AreaType.Home);
		}
	}

	public static List<AreaName> DungeonAreas
	{
		get
		{
			return AreaData.findAreas(AreaData.AreaType.Dungeon);
		}
	}

	public static List<AreaName> TravelerHomes
	{
		get
		{
			return AreaData.findAreas(AreaData.AreaType.Tavern);
		}
	}

	public static List<AreaName> StrikerHomes
	{
		get
		{
			return AreaData.findAreas(AreaData.AreaType.Striker);
		}
	}

	/// <summary>
	/// Takes the first area of the given type. The table must contain at least one, because
	/// indexing [0] on an empty list throws. The result stays cached for the rest of the session.
	/// </summary>
	public static AreaName MikoHomes
	{
		get
		{
			if (AreaData.cacheMikoHome.IsUnknown())
			{
				AreaData.cacheMikoHome = AreaData.findAreas(AreaData.AreaType.Miko)[0];
			}
			return AreaData.cacheMikoHome;
		}
	}

	public static AreaName PriestHomes
	{
		get
		{
			if (AreaData.cachePriestHome.IsUnknown())
			{
				AreaData.cachePriestHome = AreaData.findAreas(AreaData.AreaType.Priest)[0];
			}
			return AreaData.cachePriestHome;
		}
	}

	public static AreaName KingHomes
	{
		get
		{
			if (AreaData.cacheKingHome.IsUnknown())
			{
				AreaData.cacheKingHome = AreaData.findAreas(AreaData.AreaType.King)[0];
			}
			return AreaData.cacheKingHome;
		}
	}

	/// <summary>
	/// Picks the Knight-type area whose home keyword is Unique. If none matches, Find returns the
	/// enum's default value and that value is stored.
	/// </summary>
	public static AreaName KnightLeaderHomes
	{
		get
		{
			if (AreaData.cacheKnightLeaderHome.IsUnknown())
			{
				List<AreaName> list = AreaData.findAreas(AreaData.AreaType.Knight);
				if (list != null && list.Count > 0)
				{
					AreaData.cacheKnightLeaderHome = list.Find((AreaName g) => AreaData.GetHomeKeyword(g) == AreaData.HomeCategory.Unique);
				}
			}
			return AreaData.cacheKnightLeaderHome;
		}
	}

	/// <summary>
	/// Uses AreaType.Magic, which is the type this class pairs with the Gunner group elsewhere. The
	/// selection rule is the same as for knights.
	/// </summary>
	public static AreaName GunnerLeaderHomes
	{
		get
		{
			if (AreaData.cacheGunnerLeaderHome.IsUnknown())
			{
				List<AreaName> list = AreaData.findAreas(AreaData.AreaType.Magic);
				if (list != null && list.Count > 0)
				{
					AreaData.cacheGunnerLeaderHome = list.Find((AreaName g) => AreaData.GetHomeKeyword(g) == AreaData.HomeCategory.Unique);
				}
			}
			return AreaData.cacheGunnerLeaderHome;
		}
	}

	public static List<AreaName> Farms
	{
		get
		{
			return AreaData.findAreas(AreaData.AreaType.Farm);
		}
	}

	/// <summary>
	/// Returns Home-type areas whose discount column equals aType. These are the homes that
	/// HomePrice discounts for members of the matching group.
	/// </summary>
	private static List<AreaName> getDiscountHouse(AreaData.AreaType aType)
	{
		List<AreaName> homes = findAreas(AreaType.Home);
		List<AreaName> discounted = new List<AreaName>();
		foreach (AreaName home in homes)
		{
			if (GetDiscountType(home) == aType)
			{
				discounted.Add(home);
			}
		}
		homes = null;
		return discounted;
	}

	public static List<AreaName> KnightHomes
	{
		get
		{
			return AreaData.getDiscountHouse(AreaData.AreaType.Knight);
		}
	}

	public static List<AreaName> GunnerHomes
	{
		get
		{
			return AreaData.getDiscountHouse(AreaData.AreaType.Magic);
		}
	}

	public static List<AreaName> FarmersHomes
	{
		get
		{
			return AreaData.getDiscountHouse(AreaData.AreaType.Farm);
		}
	}

	/// <summary>
	/// The single-area properties from here down all follow the MikoHomes pattern. Each needs at
	/// least one area of its type to exist.
	/// </summary>
	public static AreaName ThermaeArea
	{
		get
		{
			if (AreaData.thermaeArea.IsUnknown())
			{
				AreaData.thermaeArea = AreaData.findAreas(AreaData.AreaType.Thermae)[0];
			}
			return AreaData.thermaeArea;
		}
	}

	public static AreaName LadaHouse
	{
		get
		{
			if (AreaData.ladaHouse.IsUnknown())
			{
				AreaData.ladaHouse = AreaData.findAreas(AreaData.AreaType.CowShed)[0];
			}
			return AreaData.ladaHouse;
		}
	}

	public static AreaName CraftCheeseArea
	{
		get
		{
			if (AreaData.cheeseArea.IsUnknown())
			{
				AreaData.cheeseArea = AreaData.findAreas(AreaData.AreaType.CraftCheese)[0];
			}
			return AreaData.cheeseArea;
		}
	}

	public static AreaName CraftKnightArea
	{
		get
		{
			if (AreaData.craftKnightArea.IsUnknown())
			{
				AreaData.craftKnightArea = AreaData.findAreas(AreaData.AreaType.CraftKnight)[0];
			}
			return AreaData.craftKnightArea;
		}
	}

	public static AreaName CraftStrikerArea
	{
		get
		{
			if (AreaData.craftStrikerArea.IsUnknown())
			{
				AreaData.craftStrikerArea = AreaData.findAreas(AreaData.AreaType.CraftStriker)[0];
			}
			return AreaData.craftStrikerArea;
		}
	}

	public static AreaName CraftGunnerArea
	{
		get
		{
			if (AreaData.craftGunnerArea.IsUnknown())
			{
				AreaData.craftGunnerArea = AreaData.findAreas(AreaData.AreaType.CraftGunner)[0];
			}
			return AreaData.craftGunnerArea;
		}
	}

	public static AreaName AtriumGardenArea
	{
		get
		{
			if (AreaData.atriumGardenArea.IsUnknown())
			{
				AreaData.atriumGardenArea = AreaData.findAreas(AreaData.AreaType.AtriumGarden)[0];
			}
			return AreaData.atriumGardenArea;
		}
	}

	public static AreaName GreenHouseArea
	{
		get
		{
			if (AreaData.greenHouseArea.IsUnknown())
			{
				AreaData.greenHouseArea = AreaData.findAreas(AreaData.AreaType.GreenHouse)[0];
			}
			return AreaData.greenHouseArea;
		}
	}

	public static AreaName OrchardArea
	{
		get
		{
			if (AreaData.orchardArea.IsUnknown())
			{
				AreaData.orchardArea = AreaData.findAreas(AreaData.AreaType.Orchard)[0];
			}
			return AreaData.orchardArea;
		}
	}

	public static AreaName PubArea
	{
		get
		{
			if (AreaData.pubArea.IsUnknown())
			{
				AreaData.pubArea = AreaData.findAreas(AreaData.AreaType.Pub)[0];
			}
			return AreaData.pubArea;
		}
	}

	public static AreaName MarketArea
	{
		get
		{
			if (AreaData.marketArea.IsUnknown())
			{
				AreaData.marketArea = AreaData.findAreas(AreaData.AreaType.Market)[0];
			}
			return AreaData.marketArea;
		}
	}

	public static AreaName ImportShopArea
	{
		get
		{
			if (AreaData.importShopArea.IsUnknown())
			{
				AreaData.importShopArea = AreaData.findAreas(AreaData.AreaType.ImportShop)[0];
			}
			return AreaData.importShopArea;
		}
	}

	public static AreaName Stadium2Area
	{
		get
		{
			if (AreaData.stadium2Area.IsUnknown())
			{
				AreaData.stadium2Area = AreaData.findAreas(AreaData.AreaType.Stadium2)[0];
			}
			return AreaData.stadium2Area;
		}
	}

	public static AreaName SocietyHallArea
	{
		get
		{
			if (AreaData.societyHallArea.IsUnknown())
			{
				AreaData.societyHallArea = AreaData.findAreas(AreaData.AreaType.SocietyHall)[0];
			}
			return AreaData.societyHallArea;
		}
	}

	public static AreaName ParliamentArea
	{
		get
		{
			if (AreaData.parliamentArea.IsUnknown())
			{
				AreaData.parliamentArea = AreaData.findAreas(AreaData.AreaType.Parliament)[0];
			}
			return AreaData.parliamentArea;
		}
	}

	public static AreaName AccessFarmArea
	{
		get
		{
			if (AreaData.accessFarmArea.IsUnknown())
			{
				AreaData.accessFarmArea = AreaData.findAreas(AreaData.AreaType.AccessFarm)[0];
			}
			return AreaData.accessFarmArea;
		}
	}

	public static List<AreaName> LadaRanch
	{
		get
		{
			return AreaData.findAreas(AreaData.AreaType.Ranch);
		}
	}

	/// <summary>
	/// Built once: areas flagged in the Mofu column minus those IsCanNotEnterNPCArea rejects. Later
	/// changes to the table would not be picked up. The Mine, Herb, Fishing, Plant and Delivery
	/// properties repeat this pattern with their own flags.
	/// </summary>
	public static AreaName[] MofuAreas
	{
		get
		{
			if (AreaData.mofuAreas == null)
			{
				List<AreaName> list = AreaData.findMofuAreas();
				list.RemoveAll((AreaName g) => AreaData.IsCanNotEnterNPCArea(g));
				AreaData.mofuAreas = list.ToArray();
			}
			return AreaData.mofuAreas;
		}
	}

	public static AreaName[] MineAreas
	{
		get
		{
			if (AreaData.mineAreas == null)
			{
				List<AreaName> list = AreaData.findMineAreas();
				list.RemoveAll((AreaName g) => AreaData.IsCanNotEnterNPCArea(g));
				AreaData.mineAreas = list.ToArray();
			}
			return AreaData.mineAreas;
		}
	}

	public static AreaName[] HerbAreas
	{
		get
		{
			if (AreaData.herbAreas == null)
			{
				List<AreaName> list = AreaData.findHerbAreas();
				list.RemoveAll((AreaName g) => AreaData.IsCanNotEnterNPCArea(g));
				AreaData.herbAreas = list.ToArray();
			}
			return AreaData.herbAreas;
		}
	}

	public static AreaName[] FishingAreas
	{
		get
		{
			if (AreaData.fishingAreas == null)
			{
				List<AreaName> list = AreaData.findFishingAreas();
				list.RemoveAll((AreaName g) => AreaData.IsCanNotEnterNPCArea(g));
				AreaData.fishingAreas = list.ToArray();
			}
			return AreaData.fishingAreas;
		}
	}

	/// <summary>
	/// Checks the filtered FishingAreas, so a flagged area that NPCs cannot enter still answers
	/// false.
	/// </summary>
	public static bool IsAreaFishing(AreaName area)
	{
		return AreaData.IsContainsArea(AreaData.FishingAreas, area);
	}

	public static AreaName[] PlantAreas
	{
		get
		{
			if (AreaData.plantAreas == null)
			{
				List<AreaName> list = AreaData.findPlantAreas();
				list.RemoveAll((AreaName g) => AreaData.IsCanNotEnterNPCArea(g));
				AreaData.plantAreas = list.ToArray();
			}
			return AreaData.plantAreas;
		}
	}

	/// <summary>
	/// Not cached, unlike the flag lists, and not filtered for NPC entry.
	/// </summary>
	public static List<AreaName> RendezvousAreas
	{
		get
		{
			return AreaData.findAreas(AreaData.AreaType.Rendezvous);
		}
	}

	public static AreaName[] DeliveryAreas
	{
		get
		{
			if (AreaData.deliveryAreas == null)
			{
				List<AreaName> list = AreaData.findDeliveryAreas();
				list.RemoveAll((AreaName g) => AreaData.IsCanNotEnterNPCArea(g));
				AreaData.deliveryAreas = list.ToArray();
			}
			return AreaData.deliveryAreas;
		}
	}

	/// <summary>
	/// Despite the name, this returns the category that blocks purchase, or Unknown when nothing
	/// blocks it. Unknown results when pc is null or not the player, when the house is already
	/// theirs, for Residence and unlisted keywords, and when the matching achievement is completed.
	/// For example, a Castle home returns Castle until the Knight achievement is done.
	/// </summary>
	public static AreaData.HomeCategory IsUnlockedHouse(HumanData pc, AreaName house)
	{
		if (pc != null && pc.IsPlayer)
		{
			if (pc.TestHome(house))
			{
				return AreaData.HomeCategory.Unknown;
			}
			switch (AreaData.GetHomeKeyword(house))
			{
			case AreaData.HomeCategory.Residence:
				break;
			case AreaData.HomeCategory.Castle:
				if (!WorldData.Achievement.IsCompleted(AchievementData.Kind.Knight))
				{
					return AreaData.HomeCategory.Castle;
				}
				break;
			case AreaData.HomeCategory.Farmer:
				if (!WorldData.Achievement.IsCompleted(AchievementData.Kind.Farmer))
				{
					return AreaData.HomeCategory.Farmer;
				}
				break;
			case AreaData.HomeCategory.Gunner:
				if (!WorldData.Achievement.IsCompleted(AchievementData.Kind.Gunner))
				{
					return AreaData.HomeCategory.Gunner;
				}
				break;
			case AreaData.HomeCategory.Fountain:
				if (!WorldData.Achievement.IsCompleted(AchievementData.Kind.Rich))
				{
					return AreaData.HomeCategory.Fountain;
				}
				break;
			}
		}
		return AreaData.HomeCategory.Unknown;
	}

	/// <summary>
	/// Returns -2 when IsUnlockedHouse reports a block. Otherwise it returns the table price, or
	/// 10000000 from None when the area has no price. With a man whose company matches the house's
	/// discount type, the price is divided by ten with integer division, so 123456 becomes 12345. A
	/// null man gets the full price and is never blocked.
	/// </summary>
	public static int HomePrice(AreaName key, HumanData man)
	{
		if (IsUnlockedHouse(man, key) != HomeCategory.Unknown)
		{
			return -2;
		}
		int price = getAreaInfo(key).Price;
		if (man != null)
		{
			AreaType discountType = GetDiscountType(key);
			if (discountType != AreaType.None)
			{
				bool isDiscounted = false;
				switch (discountType)
				{
				case AreaType.Farm:
					if (man.Company == HumanData.Group.Farmer)
					{
						isDiscounted = true;
					}
					break;
				case AreaType.Knight:
					if (man.Company == HumanData.Group.Knight)
					{
						isDiscounted = true;
					}
					break;
				case AreaType.Magic:
					if (man.Company == HumanData.Group.Gunner)
					{
						isDiscounted = true;
					}
					break;
				}
				if (isDiscounted)
				{
					price /= 10;
				}
			}
		}
		return price;
	}

	public static string GetAreaBGM(AreaName key)
	{
		return AreaData.getAreaInfo(key).Bgm;
	}

	public static string GetAreaNightBGM(AreaName key)
	{
		return AreaData.getAreaInfo(key).BgmNight;
	}

	public static string EventBGM
	{
		get
		{
			return AreaData.eventBGM;
		}
		set
		{
			AreaData.eventBGM = value;
		}
	}

	/// <summary>
	/// Null when the master data has no record for the area.
	/// </summary>
	public static string GetDungeonLicenseText(AreaName area)
	{
		MasterDungeon dungeonRecord = Master.GetDungeonRecord(area);
		return (dungeonRecord == null) ? null : dungeonRecord.LicenseText;
	}

	/// <summary>
	/// Decides whether mob may enter area. Non-players are refused NPC-forbidden areas first. A
	/// dungeon requires a human who can enter dungeons, an active master record, premium for
	/// premium dungeons and, when testReserve is set, no pending reservation. Then the record's
	/// license level decides. The pvp arena admits only the player while a pvp limited event is in
	/// its holding period. Any other area is open. A null mob, and every unmatched path, ends in
	/// false.
	/// </summary>
	public static bool TestDungeonLicense(AnimalData mob, AreaName area, bool testReserve)
	{
		if (mob != null)
		{
			if (!mob.IsPlayer && AreaData.IsCanNotEnterNPCArea(area))
			{
				return false;
			}
			if (AreaData.IsDungeon(area))
			{
				HumanData getHuman = mob.GetHuman;
				if (getHuman != null && getHuman.IsCanDungeon)
				{
					MasterDungeon dungeonRecord = Master.GetDungeonRecord(area);
					if (dungeonRecord != null && dungeonRecord.IsActiveDate)
					{
						if (AreaData.IsPremiumArea(area) && !PremiumData.IsPremium)
						{
							return false;
						}
						if (testReserve && GameSystem.Instance.ScheduleManager.TestReserve(getHuman))
						{
							return false;
						}
						DungeonLicense license = dungeonRecord.License;
						if (license == DungeonLicense.PlayerOnly)
						{
							return mob.IsPlayer;
						}
						// Dragon slayers, kings and wearers of the Royal costume licence pass
						// every license level except DragonSlayer, which still needs the player.
						// PlayerOnly was already settled just above.
						if (getHuman.IsDragonSlayer || getHuman.IsKing || getHuman.IsCostumeLicence(new HumanData.Group[]
						{
							HumanData.Group.Royal
						}))
						{
							return license != DungeonLicense.DragonSlayer || getHuman.IsPlayer;
						}
						switch (license)
						{
						case DungeonLicense.All:
							return true;
						// Adult admits any adult, and AdultNotTraveler admits adults who are not
						// travelers. Anyone else passes only with one of the listed costume
						// licences.
						case DungeonLicense.Adult:
						case DungeonLicense.AdultNotTraveler:
							if (getHuman.IsAdult)
							{
								if (license == DungeonLicense.Adult || !getHuman.IsTraveler)
								{
									return true;
								}
							}
							if (getHuman.IsCostumeLicence(new HumanData.Group[]
							{
								HumanData.Group.Knight,
								HumanData.Group.Striker,
								HumanData.Group.Gunner,
								HumanData.Group.Farmer,
								HumanData.Group.Temple,
								HumanData.Group.People
							}))
							{
								return true;
							}
							break;
						// Fighter admits adults who are royal or belong to the older knight,
						// striker or gunner groups, and also holders of those three costume
						// licences. The single-group cases below work the same way for one group
						// each.
						case DungeonLicense.Fighter:
							if (getHuman.IsAdult)
							{
								if (getHuman.IsRoyal || getHuman.IsKnightOld || getHuman.IsStrikerOld || getHuman.IsGunnerOld)
								{
									return true;
								}
							}
							if (getHuman.IsCostumeLicence(new HumanData.Group[]
							{
								HumanData.Group.Knight,
								HumanData.Group.Striker,
								HumanData.Group.Gunner
							}))
							{
								return true;
							}
							break;
						case DungeonLicense.Knight:
							if (getHuman.IsAdult && getHuman.IsKnightOld)
							{
								return true;
							}
							if (getHuman.IsCostumeLicence(new HumanData.Group[]
							{
								HumanData.Group.Knight
							}))
							{
								return true;
							}
							break;
						case DungeonLicense.Striker:
							if (getHuman.IsAdult && getHuman.IsStrikerOld)
							{
								return true;
							}
							if (getHuman.IsCostumeLicence(new HumanData.Group[]
							{
								HumanData.Group.Striker
							}))
							{
								return true;
							}
							break;
						case DungeonLicense.Gunner:
							if (getHuman.IsAdult && getHuman.IsGunnerOld)
							{
								return true;
							}
							if (getHuman.IsCostumeLicence(new HumanData.Group[]
							{
								HumanData.Group.Gunner
							}))
							{
								return true;
							}
							break;
						}
					}
				}
			}
			else if (AreaData.IsPvpArea(area))
			{
				if (mob.IsPlayer)
				{
					MasterLimitedEvent limitedEventRecord = Master.GetLimitedEventRecord();
					if (limitedEventRecord != null && limitedEventRecord.IsPvp)
					{
						return limitedEventRecord.IsHoldingPeriod;
					}
				}
			}
			else
			{
				if (AreaData.IsCanNotEnterNPCArea(area) && !mob.IsPlayer)
				{
					return false;
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Collects destinations a character may wander to. Humans skip Farm areas, and everyone skips
	/// Bazaar, Entrance and CowShed areas, NPC-forbidden areas, areas with any home keyword and
	/// names containing "_2F". Each remaining area must pass TestDungeonLicense including the
	/// reservation check, which lets ordinary areas through and limits dungeons by license. A null
	/// mob gives null, not an empty array.
	/// </summary>
	public static AreaName[] FreeRandomAreas(AnimalData mob)
	{
		if (mob != null)
		{
			List<AreaName> list = new List<AreaName>();
			for (int i = 0; i < allAreaInfo.Length; i++)
			{
				AreaName area = allAreaInfo[i].Area;
				AreaData.AreaType areaType = AreaData.GetAreaType(area);
				if (!mob.IsHuman || areaType != AreaData.AreaType.Farm)
				{
					switch (areaType)
					{
					case AreaData.AreaType.Bazaar:
					case AreaData.AreaType.Entrance:
						continue;
					}
					if (areaType != AreaData.AreaType.CowShed)
					{
						if (!AreaData.IsCanNotEnterNPCArea(area) && AreaData.GetHomeKeyword(area) == AreaData.HomeCategory.Unknown && !area.ToString().Contains("_2F"))
						{
							if (AreaData.TestDungeonLicense(mob, area, true))
							{
								list.Add(area);
							}
						}
					}
				}
			}
			return list.ToArray();
		}
		return null;
	}

	/// <summary>
	/// Draws one area by weight. Each weight is UnityUtility.Range(1, 50, ...) applied to 50 minus
	/// the area's traffic, so traffic 10 passes in 40 and traffic 0 passes in 50. A null or empty
	/// array gives AreaName.unknown.
	/// </summary>
	public static AreaName LotteryRandomArea(AreaName[] areas)
	{
		if (areas != null && areas.Length > 0)
		{
			int[] weights = new int[areas.Length];
			for (int i = 0; i < areas.Length; i++)
			{
				weights[i] = UnityUtility.Range(1, 50, 50 - WorldData.GetAreaTraffic(areas[i]));
			}
			return areas[UnityUtility.Lottery(weights)];
		}
		return AreaName.unknown;
	}

	/// <summary>
	/// Knights draw from the NorthForest category, gunners from OldCity and strikers from Mountain.
	/// Everyone else draws from all Dungeon-type areas. Areas the man fails TestDungeonLicense for,
	/// reservations included, are removed before a uniform pick. man must not be null, and an empty
	/// result gives unknown.
	/// </summary>
	public static AreaName ChoiceRandomDungeon(HumanData man)
	{
		List<AreaName> list;
		if (man.IsKnight)
		{
			// The category areas are copied into a new list so that RemoveAll below cannot alter
			// what MasterDungeon returned. DungeonAreas already builds a fresh list on every call.
			list = new List<AreaName>(MasterDungeon.GetCategoryAreas(MasterDungeon.Categories.NorthForest));
		}
		else if (man.IsGunner)
		{
			list = new List<AreaName>(MasterDungeon.GetCategoryAreas(MasterDungeon.Categories.OldCity));
		}
		else if (man.IsStriker)
		{
			list = new List<AreaName>(MasterDungeon.GetCategoryAreas(MasterDungeon.Categories.Mountain));
		}
		else
		{
			list = AreaData.DungeonAreas;
		}
		if (list != null && list.Count > 0)
		{
			list.RemoveAll((AreaName d) => !AreaData.TestDungeonLicense(man, d, true));
			if (list.Count > 0)
			{
				return list[UnityUtility.RangeRandom(0, list.Count)];
			}
		}
		return AreaName.unknown;
	}

	/// <summary>
	/// The map and auto-move getters return 0 or None for unknown areas, because they read the None
	/// fallback.
	/// </summary>
	public static AreaData.MapType GetMapType(AreaName area)
	{
		return AreaData.getAreaInfo(area).Map;
	}

	public static float GetMapPositionX(AreaName area)
	{
		return AreaData.getAreaInfo(area).MapX;
	}

	public static float GetMapPositionY(AreaName area)
	{
		return AreaData.getAreaInfo(area).MapY;
	}

	public static float GetAutoMovePositionX(AreaName area)
	{
		return AreaData.getAreaInfo(area).AutoMoveX;
	}

	public static float GetAutoMovePositionY(AreaName area)
	{
		return AreaData.getAreaInfo(area).AutoMoveY;
	}

	/// <summary>
	/// Price of one fixed fountain area, computed with a null man, so it is never blocked and never
	/// discounted. It is cached after the first non-zero result, and a missing row yields None's
	/// 10000000.
	/// </summary>
	public static int GetFoutainPrice
	{
		get
		{
			if (AreaData.cacheFountainPrice == 0)
			{
				AreaData.cacheFountainPrice = AreaData.HomePrice(AreaName.area_fountain_1_1_1, null);
			}
			return AreaData.cacheFountainPrice;
		}
	}

	public static int GetEventCameraType(AreaName key)
	{
		return getAreaInfo(key).CameraType;
	}

	public static float GetColliderRadius(AreaName area)
	{
		return AreaData.getAreaInfo(area).ColliderR;
	}

	/// <summary>
	/// For a MyHome-map area, returns the first neighbour from LinkAreaData whose type is Entrance.
	/// Every other case gives unknown.
	/// </summary>
	public static AreaName GetHomeAreaLinkEntrance(AreaName areaName)
	{
		if (IsHomeArea(areaName))
		{
			AreaName[] adjoin = LinkAreaData.GetAdjoin(areaName);
			if (adjoin != null)
			{
				for (int i = 0; i < adjoin.Length; i++)
				{
					if (IsEntranceArea(adjoin[i]))
					{
						return adjoin[i];
					}
				}
			}
		}
		return AreaName.unknown;
	}

	/// <summary>
	/// The reverse step: from an Entrance area, returns the first neighbour that is not a home map.
	/// With GetHomeAreaLinkEntrance this leads from home to entrance to the outside.
	/// </summary>
	public static AreaName GetEntranceAreaExit(AreaName areaName)
	{
		if (IsEntranceArea(areaName))
		{
			AreaName[] adjoin = LinkAreaData.GetAdjoin(areaName);
			if (adjoin != null)
			{
				for (int i = 0; i < adjoin.Length; i++)
				{
					if (!IsHomeArea(adjoin[i]))
					{
						return adjoin[i];
					}
				}
			}
		}
		return AreaName.unknown;
	}

	public static bool IsEntranceArea(AreaName areaName)
	{
		return AreaData.GetAreaType(areaName) == AreaData.AreaType.Entrance;
	}

	public static bool IsHomeArea(AreaName areaName)
	{
		return AreaData.GetMapType(areaName) == AreaData.MapType.MyHome;
	}

	public static bool IsPvpArea(AreaName area)
	{
		return area == AreaName.area_pvp_arena;
	}

	public static bool IsPremiumArea(AreaName area)
	{
		switch (area)
		{
		case AreaName.dungeon_challenge1:
		case AreaName.dungeon_challenge2:
		case AreaName.dungeon_challenge3:
		case AreaName.dungeon_challenge4:
			return true;
		default:
			return false;
		}
	}

	public static bool IsFomosArea(AreaName area)
	{
		return area == AreaName.area_fomos;
	}

	/// <summary>
	/// Areas closed to NPCs: the pvp arena, any Reserved-type area and the fomos area. The flag
	/// lists, FreeRandomAreas and TestDungeonLicense all exclude these areas.
	/// </summary>
	public static bool IsCanNotEnterNPCArea(AreaName area)
	{
		return AreaData.IsPvpArea(area) || AreaData.GetAreaType(area) == AreaData.AreaType.Reserved || AreaData.IsFomosArea(area);
	}
}
