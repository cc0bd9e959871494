/*
 * A value type for one owned skill: its master ID, its accumulated experience and its equipped
 * slot. Display and battle properties look the skill up in the master data on every access. They
 * fall back to zero, null or a default when the ID is 0 or unknown. It converts to and from a
 * string dictionary for the server, works out level progress from Master's experience tables, and
 * decides attribute advantage between two attributes.
 */
using System.Collections.Generic;

/// <summary>
/// 持っているスキル一つ分（スキルID、経験値、装備スロット）。中身はマスター参照。
/// </summary>
public struct SkillData
{
    public enum AttributeBonusType
    {
        None,
        Up,
        Down,
    }

    private uint skillId;
    private int exp;
    private SkillSlot slot;

    public SkillData(uint skillId, SkillSlot slot = SkillSlot.None, int exp = 0)
    {
        this.skillId = skillId;
        this.slot = slot;
        this.exp = exp;
    }

    //サーバアイテム
    public SkillData(Dictionary<string, object> json)
    {
        // Every value arrives as a string. A missing skill_id or slot key throws, while a missing
        // exp means 0.
        this.skillId = uint.Parse((string)json["skill_id"]);
        this.exp = json.ContainsKey("exp") ? int.Parse((string)json["exp"]) : 0;
        // Enum.Parse accepts the numeric string that JsonValue writes, as well as a member name.
        this.slot = (SkillSlot)System.Enum.Parse(typeof(SkillSlot), (string)json["slot"]);
    }

    /// <summary>セーブ用データ.</summary>
    public Dictionary<string, object> JsonValue
    {
        get
        {
            Dictionary<string, object> objData = new Dictionary<string, object>();
            objData.Add("skill_id", this.skillId.ToString());
            objData.Add("exp", this.exp.ToString());
            // The slot is saved as its number, not its name.
            objData.Add("slot", ((int)this.slot).ToString());
            return objData;
        }
    }

    /// <summary>スキルがセットされていないSkillData</summary>
    public static SkillData None { get { return new SkillData(0u); } }

    /// <summary>
    /// Performs a fresh master lookup on every read; ID 0 skips the lookup.
    /// </summary>
    private MasterSkill master { get { return this.skillId == 0 ? null : Master.GetSkillRecord(this.skillId); } }

    public bool IsExist { get { return this.skillId != 0 && master != null; } }
    public uint SkillId { get { return this.skillId; } }
    public int Exp { get { return this.exp; } }
    public SkillSlot Slot
    {
        get { return this.slot; }
        set { this.slot = value; }
    }

    public string Name { get { var m = master; return m == null ? null : m.Name; } }
    public string IconName { get { var m = master; return m == null ? null : m.IconName; } }
    public string EventIconName { get { var m = master; return m == null ? null : m.EventIconName; } }
    public int Rarity { get { var m = master; return m == null ? 0 : m.Rarity; } }
    /// <summary>
    /// Without a master record, the range defaults to ShortSingle, so IsAllRange is false.
    /// </summary>
    public SkillRange Range { get { var m = master; return m == null ? SkillRange.ShortSingle : m.Range; } }
    public SkillType Type { get { var m = master; return m == null ? SkillType.None : m.Type; } }
    public WeaponAttribute WeaponAttribute { get { var m = master; return m == null ? WeaponAttribute.None : m.Attribute; } }
    public int Cost { get { var m = master; return m == null ? 0 : m.Cost; } }
    public int EffectValue { get { var m = master; return m == null ? 0 : m.EffectValue; } }
    public bool IsAttack { get { var m = master; return m != null && m.IsAttack; } }
    public bool IsSpSkill { get { var m = master; return m != null && m.IsSpSkill; } }
    public bool IsGuard { get { return Type == SkillType.Guard; } }
    /// <summary>
    /// Relies on enum order: every range declared from ShortAll onward counts as all-range.
    /// </summary>
    public bool IsAllRange { get { return Range >= SkillRange.ShortAll; } }

    //---------------------------------------------------------------
    // レベル

    public int LevelMax { get { var m = master; return m == null ? 0 : m.LevelMax; } }
    public int Level
    {
        // Derives the level from the total exp through the skill's experience table, passing
        // LevelMax along.
        get { var m = master; return m == null ? 0 : Master.GetLevelFromExp(m.ExpId, this.exp, m.LevelMax); }
    }
    /// <summary>
    /// With no master, Level and LevelMax are both 0, so an unknown skill counts as maxed and
    /// AddExp adds nothing.
    /// </summary>
    public bool IsLevelMax { get { return this.Level >= this.LevelMax; } }
    public int ExpNow
    {
        // Gives the experience gained within the current level: with 150 in total and the level
        // starting at 100, ExpNow is 50.
        get { var m = master; return m == null ? 0 : this.exp - Master.GetExpFromLevel(m.ExpId, this.Level); }
    }
    public int ExpNext
    {
        get
        {
            var m = master;
            // Returns 0 at max level, for an unknown skill, or when the table has no row for the
            // level.
            if (m != null && !IsLevelMax)
            {
                MasterExp rec = Master.GetExpRecord(m.ExpId, this.Level);
                if (rec != null)
                {
                    return rec.NextExp;
                }
            }
            return 0;
        }
    }
    /// <summary>経験値を足す。レベル最大になったらtrue</summary>
    public bool AddExp(int value)
    {
        // Non-positive amounts and maxed skills are ignored. Exp is not trimmed, so one large gain
        // can pass the max level's threshold.
        if (value > 0 && !this.IsLevelMax)
        {
            // SkillData is a struct, so this changes only the copy it is called on; a value read
            // from a list or property must be stored back.
            this.exp += value;
        }
        return this.IsLevelMax;
    }

    //---------------------------------------------------------------
    // 属性相性（斬→打→射→斬 の順に強い）

    public static AttributeBonusType GetAttributeBonusType(SkillAttribute self, SkillAttribute target)
    {
        // The same attribute on both sides, or None on either side, gives no bonus.
        if (self == SkillAttribute.None || target == SkillAttribute.None || self == target)
        {
            return AttributeBonusType.None;
        }
        // These are the winning pairs; every other mixed pair is the reverse and gives Down. For
        // example, Slash against Blow is Up and Blow against Slash is Down.
        if ((self == SkillAttribute.Slash && target == SkillAttribute.Blow)
         || (self == SkillAttribute.Blow && target == SkillAttribute.Shoot)
         || (self == SkillAttribute.Shoot && target == SkillAttribute.Slash))
        {
            return AttributeBonusType.Up;
        }
        return AttributeBonusType.Down;
    }
}
