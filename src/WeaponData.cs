/*
 * Describes a weapon as a small value holding a master record ID, accumulated experience and an
 * equip flag. Everything else (name, stance, power, rarity, models) is looked up from the master
 * weapon table on demand and cached. Level is derived from experience through the master exp
 * table, and power and defense grow linearly with level; they can be scaled for events and
 * adjusted by enchant effects. A changed flag marks data that needs saving, and a delete mark
 * travels with it. The struct round-trips through .NET serialization, a string-valued dictionary,
 * or SaveManager's binary stream, while WeaponAttributeExt maps attack attributes to skill
 * attributes, stat codes and display names.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 武器属性の拡張.
/// </summary>
internal static class WeaponAttributeExt
{
	/// <summary>
	/// Any attribute other than the three listed, None included, maps to SkillAttribute.None.
	/// </summary>
	public static SkillAttribute GetSkillAttribute(this WeaponAttribute self)
	{
		switch (self)
		{
			case WeaponAttribute.Slash:
				return SkillAttribute.Slash;
			case WeaponAttribute.Blow:
				return SkillAttribute.Blow;
			case WeaponAttribute.Shoot:
				return SkillAttribute.Shoot;
		}
		return SkillAttribute.None;
	}

	/// <summary>
	/// Blow uses Strength and Shoot uses Spirit; Slash, None and any other value fall through to
	/// Agility.
	/// </summary>
	public static AnimalData.ParamCode GetParamCode(this WeaponAttribute self)
	{
		switch (self)
		{
			case WeaponAttribute.Blow:
				return AnimalData.ParamCode.Strength;
			case WeaponAttribute.Shoot:
				return AnimalData.ParamCode.Spirit;
		}
		return AnimalData.ParamCode.Agility;
	}

	/// <summary>
	/// Returns null for None and any unlisted value, so callers showing a label must handle a
	/// missing name.
	/// </summary>
	public static string GetName(this WeaponAttribute self)
	{
		switch (self)
		{
			case WeaponAttribute.Slash:
				return SystemTextExt.GetText(SystemText.WeaponSlash);
			case WeaponAttribute.Blow:
				return SystemTextExt.GetText(SystemText.WeaponBlow);
			case WeaponAttribute.Shoot:
				return SystemTextExt.GetText(SystemText.WeaponShoot);
		}
		return null;
	}

	/// <summary>
	/// Every attribute value, with None first.
	/// </summary>
	public static readonly WeaponAttribute[] Attributes = new WeaponAttribute[]
	{
		WeaponAttribute.None,
		WeaponAttribute.Slash,
		WeaponAttribute.Blow,
		WeaponAttribute.Shoot,
	};
}

/// <summary>
/// 各TeamSlotにセットした武器パラメータ関連クラス.
/// </summary>
[System.Serializable]
public struct WeaponData : System.Runtime.Serialization.ISerializable
{
	// 初期装備
	public const uint DefaultSlash = 101u;
	public const uint DefaultBlow = 301u;
	public const uint DefaultShoot = 501u;

	//----------------------------------------------------------------
	/// ヘッダ部分
	//----------------------------------------------------------------

	[System.NonSerialized]
	private bool changed;
	/// <summary>
	/// 更新されたらtrue.
	/// </summary>
	public bool IsChanged
	{
		// The changed flag is set by the ID constructor, by experience gains, equip changes and
		// the delete mark. The dictionary and serialization constructors start with it cleared.
		get { return changed; }
	}

	/// <summary>
	/// 更新されたかどうかのフラグを下げる.
	/// </summary>
	public void ClearChanged()
	{
		changed = false;
	}

	/// <summary>
	/// Raises the changed flag again so the weapon counts as unsaved.
	/// </summary>
	public void RetrySaveMark()
	{
		changed = true;
	}

	//----------------------------------------------------------------
	/// 固有 
	//----------------------------------------------------------------

	private uint weaponId; // 武器元ID
	private int exp; // 武器経験値
	private byte equipFlag; // 装備フラグ

	/// <summary>
	/// Neither mark is serialized as a field. isDelete is written and read explicitly as
	/// delete_flag, while defaultMark is reset to false by every constructor.
	/// </summary>
	[System.NonSerialized]
	private bool defaultMark;
	[System.NonSerialized]
	private bool isDelete;

	/// <summary>
	/// 武器IDがセットされている場合はtrue.
	/// </summary>
	public bool IsExist
	{
		// A weapon ID of 0 means an empty slot, which is exactly what None builds.
		get { return this.weaponId != default(uint); }
	}
	/// <summary>
	/// 武器がセットされていないWeaponDataを返す.
	/// </summary>
	public static WeaponData None
	{
		get { return new WeaponData(0u); }
	}

	//----------------------------------------------------------------
	/// 戦闘用のふるまい補助
	//----------------------------------------------------------------

	public static int GetPower(WeaponData weapon, EnchantData enchant, bool isEvent)
	{
		// Adds the enchant's specialization bonus that matches the stance (one-hand, two-hand or
		// dual wield; any other stance gets none), then floors the sum at 0. An empty weapon gives
		// 0.
		if (weapon.IsExist)
		{
			int power = isEvent ? weapon.EventPower : weapon.Power;
			if (enchant != null)
			{
				switch (weapon.Stance)
				{
					case WeaponStance.OneHand:
						power += enchant.GetEffectValue(ItemType.SpecializeOneHand);
						break;
					case WeaponStance.TwoHand:
						power += enchant.GetEffectValue(ItemType.SpecializeTwoHand);
						break;
					case WeaponStance.DuelWield:
						power += enchant.GetEffectValue(ItemType.SpecializeDuelWield);
						break;
				}
			}
			if (power < 0)
			{
				power = 0;
			}
			return power;
		}
		return 0;
	}

	public static int GetDefense(WeaponData weapon, EnchantData enchant, bool isEvent)
	{
		if (weapon.IsExist)
		{
			int defense = isEvent ? weapon.EventDefense : weapon.Defense;
			if (enchant != null)
			{
				// Unlike GetPower, this has no floor at 0, so a negative enchant effect can give
				// negative defense.
				defense += enchant.GetEffectValue(ItemType.Defense);
			}
			return defense;
		}
		return 0;
	}

	//----------------------------------------------------------------
	/// ステータス取得(基礎)
	//----------------------------------------------------------------

	/// <summary>武器元ID.</summary>
	public uint WeaponId
	{
		get { return this.weaponId; }
	}

	/// <summary>武器経験値.</summary>
	public int Exp
	{
		get { return this.exp; }
	}

	/// <summary>装備フラグ.</summary>
	public byte EquipFlag
	{
		get { return this.equipFlag; }
	}

	public bool DefaultMark
	{
		get { return this.defaultMark; }
		set { this.defaultMark = value; }
	}

	public bool IsDelete
	{
		get { return this.isDelete; }
	}

	/// <summary>データの破棄フラグを立てる.</summary>
	public void SetDeleteMark()
	{
		this.isDelete = true;
		this.changed = true;
	}

	private MasterWeapon master
	{
		get
		{
			// The master record is fetched on first use and kept in a non-serialized field. An ID
			// of 0 yields null, which the getters below turn into 0, false, None or null.
			if (this.weaponId != 0)
			{
				if (this.masterWeapon == null)
				{
					this.masterWeapon = Master.GetWeaponRecord(this.weaponId);
				}
				return this.masterWeapon;
			}
			return null;
		}
	}
	[System.NonSerialized]
	private MasterWeapon masterWeapon;

	/// <summary>名前.</summary>
	public string Name
	{
		get { return this.master == null ? null : this.master.Name; }
	}

	/// <summary>ステータスタイプ.</summary>
	public WeaponStance Stance
	{
		get { return this.master == null ? WeaponStance.None : this.master.Stance; }
	}

	/// <summary>攻撃属性.</summary>
	public WeaponAttribute Attribute
	{
		get { return this.master == null ? WeaponAttribute.None : this.master.Attribute; }
	}

	/// <summary>技属性.</summary>
	public SkillAttribute SkillAttribute
	{
		get { return this.master == null ? global::SkillAttribute.None : this.master.SkillAttribute; }
	}

	/// <summary>レアリティ.</summary>
	public int Rarity
	{
		get { return this.master == null ? 0 : this.master.Rarity; }
	}

	/// <summary>レアリティが ☆3: ノーマル のカード.</summary>
	public bool IsRarityNormal
	{
		get { return this.master == null ? false : this.master.IsRarityNormal; }
	}

	/// <summary>レアリティが ☆4: ノーマルプラス のカード.</summary>
	public bool IsRarityNormalPlus
	{
		get { return this.master == null ? false : this.master.IsRarityNormalPlus; }
	}

	/// <summary>レアリティが ☆5: レア のカード.</summary>
	public bool IsRarityRare
	{
		get { return this.master == null ? false : this.master.IsRarityRare; }
	}

	/// <summary>レアリティが ☆6: レアプラス のカード.</summary>
	public bool IsRarityRarePlus
	{
		get { return this.master == null ? false : this.master.IsRarityRarePlus; }
	}

	/// <summary>レアリティが ☆7: レジェンド のカード.</summary>
	public bool IsRarityLegend
	{
		get { return this.master == null ? false : this.master.IsRarityLegend; }
	}

	/// <summary>レアリティが ☆8: レジェンドプラス のカード.</summary>
	public bool IsRarityLegendPlus
	{
		get { return this.master == null ? false : this.master.IsRarityLegendPlus; }
	}

	public int GetLevel(int exp)
	{
		// Converts an experience total to a level using the weapon's exp table, passing LevelMax
		// to the master lookup.
		return this.master == null ? 0 : Master.GetLevelFromExp(this.master.ExpId, exp, this.LevelMax);
	}
	/// <summary>現在の武器レベル.</summary>
	public int Level
	{
		get { return GetLevel(this.exp); }
	}

	/// <summary>武器レベルの最大値.</summary>
	public int LevelMax
	{
		get { return this.master == null ? 0 : this.master.LevelMax; }
	}

	/// <summary>武器経験値テーブルID.</summary>
	public uint ExpId
	{
		get { return this.master == null ? 0 : this.master.ExpId; }
	}

	private static int getPowerFromLevel(int power, int risePower, int level)
	{
		// Level 1 and below give the base value, and each level above that adds the rise. For
		// example, base 100 with rise 12 at level 5 gives 100 + 4 × 12 = 148. Defense uses the
		// same formula.
		int rise = (level <= 1) ? 0 : (level - 1) * risePower;
		return power + rise;
	}
	public int GetPowerFromLevel(int level)
	{
		return this.master == null ? 0 : getPowerFromLevel(this.master.Power, this.master.RisePower, level);
	}

	/// <summary>現在の武器攻撃力(戦闘力).</summary>
	public int Power
	{
		get { return GetPowerFromLevel(Level); }
	}

	public int GetDefenseFromLevel(int level)
	{
		return this.master == null ? 0 : getPowerFromLevel(this.master.Defense, this.master.RiseDefense, level);
	}
	/// <summary>現在の武器防御力.</summary>
	public int Defense
	{
		get { return GetDefenseFromLevel(Level); }
	}

	/// <summary>武器の基礎CP値.</summary>
	public int Cp
	{
		get { return this.master == null ? 0 : this.master.Cp; }
	}

	/// <summary>武器の命中値.</summary>
	public int Hit
	{
		get { return this.master == null ? 0 : this.master.Hit; }
	}

	/// <summary>武器の回避値.</summary>
	public int Dodge
	{
		get { return this.master == null ? 0 : this.master.Dodge; }
	}

	/// <summary>武器の必殺値.</summary>
	public int Critical
	{
		get { return this.master == null ? 0 : this.master.Critical; }
	}

	/// <summary>右手用武器モデル名.</summary>
	public string RightModelName
	{
		get { return this.master == null ? null : this.master.RightModelName; }
	}

	/// <summary>左手用武器モデル名.</summary>
	public string LeftModelName
	{
		get { return this.master == null ? null : this.master.LeftModelName; }
	}

	/// <summary>アイコン名.</summary>
	public string IconName
	{
		get { return this.master == null ? null : this.master.IconName; }
	}

	/// <summary>説明文.</summary>
	public string Description
	{
		get { return this.master == null ? null : this.master.Description; }
	}

	/// <summary>イベント時強さ補正倍率.</summary>
	public float EventMag
	{
		get { return this.master == null ? default(float) : this.master.EventMag; }
	}

	/// <summary>現在の武器攻撃力(戦闘力).</summary>
	public int EventPower
	{
		// An EventMag of 0 or less leaves Power unchanged; otherwise Power is scaled and
		// truncated. For example, Power 148 gives 222 at 1.5 and 185 at 1.25.
		get { return this.master == null ? 0 : ((this.EventMag <= 0f) ? this.Power : (int)(this.Power * this.EventMag)); }
	}

	/// <summary>現在の武器防御力.</summary>
	public int EventDefense
	{
		// A non-positive EventMag leaves defense unscaled, as it leaves EventPower.
		get { return this.master == null ? 0 : ((this.EventMag <= 0f) ? this.Defense : (int)(this.Defense * this.EventMag)); }
	}

	/// <summary>右手用武器モデル名.</summary>
	public string EventRightModelName
	{
		get
		{
			if (this.master != null)
			{
				string eventModelName = this.master.EventRightModelName;
				// Falls back to the normal right-hand model when the event model name is null or
				// empty.
				return string.IsNullOrEmpty(eventModelName) ? this.RightModelName : eventModelName;
			}
			return null;
		}
	}

	/// <summary>左手用武器モデル名.</summary>
	public string EventLeftModelName
	{
		get
		{
			if (this.master != null)
			{
				string eventModelName = this.master.EventLeftModelName;
				// Same fallback as the right hand, using the left-hand model.
				return string.IsNullOrEmpty(eventModelName) ? this.LeftModelName : eventModelName;
			}
			return null;
		}
	}

	/// <summary>合成(分解)ポイント.</summary>
	public uint Point
	{
		get { return this.master == null ? 0 : this.master.Point; }
	}

	/// <summary>リサイクルクエストで使用可能な武器か.</summary>
	public bool IsCanRecycle
	{
		get { return this.master == null ? false : this.master.IsCanRecycle; }
	}

	/// <summary>武器の経験値を増やす.</summary>
	/// <param name="value">経験値.</param>
	/// <returns>武器がレベルアップ可能上限に達したらtrue.</returns>
	public bool AddExp(int value)
	{
		// Gains are ignored for non-positive values or once the weapon is at max level. Experience
		// itself is not capped, so one large gain can go past the last level. Returns true only
		// when this gain brought the weapon to max level.
		if (value > 0 && !this.IsLevelMax)
		{
			this.exp += value;
			this.changed = true;
			return this.IsLevelMax;
		}
		return false;
	}

	/// <summary>レベル内での現在経験値.</summary>
	public int ExpNow
	{
		// Subtracts the experience the table gives for the current level from the running total.
		get { return this.master != null ? this.exp - Master.GetExpFromLevel(this.master.ExpId, this.Level) : 0; }
	}

	/// <summary>Nextまでの必要経験値.</summary>
	public int ExpNext
	{
		get
		{
			if (this.master != null)
			{
				MasterExp rec = Master.GetExpRecord(this.master.ExpId, this.Level);
				if (rec != null)
				{
					return rec.NextExp;
				}
			}
			return 0;
		}
	}

	/// <summary>最大レベルまで育ったときに必要な総経験値.</summary>
	public int ExpMax
	{
		get
		{
			if (this.master != null)
			{
				int total = 0;
				// Sums NextExp over levels 1 to LevelMax, skipping any level that has no record.
				for (int level = 1; level <= this.LevelMax; ++level)
				{
					MasterExp rec = Master.GetExpRecord(this.master.ExpId, level);
					if (rec != null)
					{
						total += rec.NextExp;
					}
				}
				return total;
			}
			return 0;
		}
	}

	/// <summary>武器が最大レベルに達したか.</summary>
	public bool IsLevelMax
	{
		// With no master both sides are 0, so an empty weapon counts as maxed and AddExp ignores
		// it.
		get { return this.Level >= this.LevelMax; }
	}

	/// <summary>装備中かどうか.</summary>
	public bool IsEquipped
	{
		get { return this.equipFlag != 0; }
	}

	/// <summary>装備中にするかどうか.</summary>
	/// <param name="isEquipped">true=装備中、false=外している.</param>
	public void SetEquipped(bool isEquipped)
	{
		byte oldFlag = this.equipFlag;
		this.equipFlag = isEquipped ? (byte)1 : (byte)0;
		// The changed flag is raised only when the stored flag actually flips.
		if (oldFlag != this.equipFlag)
		{
			this.changed = true;
		}
	}

	public static WeaponData Clone(WeaponData weapon)
	{
		// Copies only the three saved fields, so the copy starts with changed set, both marks
		// cleared and an empty master cache.
		return weapon.IsExist ? new WeaponData(weapon.weaponId, weapon.exp, weapon.equipFlag) : WeaponData.None;
	}

	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		info.AddValue("weapon_id", this.weaponId, typeof(uint));
		info.AddValue("exp", this.exp, typeof(int));
		info.AddValue("equip_flag", this.equipFlag, typeof(byte));
		// delete_flag is written only for deleted weapons, and the serialization constructor
		// treats its absence as not deleted.
		if (isDelete)
		{
			info.AddValue("delete_flag", 1, typeof(int));
		}
	}

	//セーブデータ
	public WeaponData(uint weaponId,int exp = 0,byte equipFlag = 0)
	{
		//ヘッダ
		this.weaponId = weaponId;
		// A weapon built from an ID starts marked changed so it is included in the next save.
		this.exp = exp;
		this.equipFlag = equipFlag;
		this.changed = true;
		this.isDelete = false;
		this.masterWeapon = null;
		defaultMark = false;
	}

	//サーバアイテム
	public WeaponData(System.Collections.Generic.Dictionary<string, object> json)
	{
		//ヘッダ
		this.weaponId = uint.Parse((string)json["weapon_id"]);
		// Every value is stored as a string, matching JsonValue, and a parse failure throws. Data
		// read this way starts unchanged.
		this.exp = int.Parse((string)json["exp"]);
		this.equipFlag = byte.Parse((string)json["equip_flag"]);
		this.changed = false;
		this.isDelete = false;
		if (json.ContainsKey("delete_flag"))
		{
			int delete = int.Parse((string)json["delete_flag"]);
			if(delete != 0)
			{
				this.isDelete = true;
			}
		}
		this.masterWeapon = null;
		defaultMark = false;
	}

	/// <summary>
	/// セーブ用データ.
	/// </summary>
	public System.Collections.Generic.Dictionary<string, object> JsonValue
	{
		get
		{
			System.Collections.Generic.Dictionary<string, object> objData = new System.Collections.Generic.Dictionary<string, object>();
			//ヘッダ
			objData.Add("weapon_id", this.weaponId.ToString());
			objData.Add("exp", this.exp.ToString());
			objData.Add("equip_flag", this.equipFlag.ToString());
			if(this.isDelete)
			{
				objData.Add("delete_flag", "1");
			}
			return objData;
		}
	}

	public WeaponData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		//ヘッダ
		this.weaponId = info.GetUInt32("weapon_id");
		this.exp = info.GetInt32("exp");
		this.equipFlag = (byte)info.GetValue("equip_flag", typeof(byte));
		this.changed = false;
		this.isDelete = false;
		try
		{
			// GetInt32 throws SerializationException when the entry is missing, which here simply
			// means the weapon is not deleted.
			int delete = info.GetInt32("delete_flag");
			if (delete != 0)
			{
				this.isDelete = true;
			}
		}
		catch (System.Runtime.Serialization.SerializationException)
		{
		}
		this.masterWeapon = null;
		defaultMark = false;
	}

	//----------------------------------------------------------------
	/// <summary>
	/// セーブデータを記入.
	/// </summary>
	public void Save5792()
	{
		// Field order must stay uint ID, int exp, byte flag to match Load5792. The delete mark is
		// not part of this format.
		SaveManager.Write(this.weaponId);
		SaveManager.Write(this.exp);
		SaveManager.Write(this.equipFlag);
	}

	/// <summary>
	/// セーブデータを読み込む.
	/// </summary>
	public static WeaponData Load5792()
	{
		uint weaponId = SaveManager.ReadUInt();
		int exp = SaveManager.ReadInt();
		byte equipFlag = SaveManager.ReadByte();
		// Uses the ID constructor, so weapons loaded this way start with changed set.
		return new WeaponData(weaponId, exp, equipFlag);
	}

}
