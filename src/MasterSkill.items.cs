using System.Collections.Generic;

public partial class MasterSkill
{
    public string SkillName { get; private set; }
    public string IconName { get; private set; }
    public string EventIconName { get; private set; }
    public int Rarity { get; private set; }
    public SkillRange Range { get; private set; }
    public SkillType Type { get; private set; }
    public WeaponAttribute Attribute { get; private set; }
    public bool IsSpSkill { get; private set; }
    public int LevelMax { get; private set; }
    public uint ExpId { get; private set; }

    /// <summary>
    /// Reads the columns SkillData shows (name, icon_name, event_icon_name, rarity, range, type,
    /// attribute, sp, level_max, exp_id); the row constructor calls it.
    /// </summary>
    internal void ReadSkillColumns(Dictionary<string, object> json)
    {
        SkillName = text(json, "name");
        IconName = text(json, "icon_name");
        EventIconName = text(json, "event_icon_name");
        Rarity = number(json, "rarity");
        Range = enumValue(json, "range", SkillRange.ShortSingle);
        Type = enumValue(json, "type", number(json, "attack") != 0 ? SkillType.Attack : SkillType.None);
        Attribute = enumValue(json, "attribute", WeaponAttribute.None);
        IsSpSkill = number(json, "sp") != 0;
        LevelMax = System.Math.Max(1, number(json, "level_max"));
        ExpId = (uint)number(json, "exp_id");
    }

    private static string text(Dictionary<string, object> json, string key)
    {
        object value;
        return json.TryGetValue(key, out value) ? value as string : null;
    }
    private static int number(Dictionary<string, object> json, string key)
    {
        string s = text(json, key);
        return string.IsNullOrEmpty(s) ? 0 : int.Parse(s);
    }
    private static T enumValue<T>(Dictionary<string, object> json, string key, T defaultValue)
    {
        string s = text(json, key);
        return string.IsNullOrEmpty(s) ? defaultValue : (T)System.Enum.Parse(typeof(T), s);
    }
}
