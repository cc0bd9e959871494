using System.Collections.Generic;

public partial class HumanData
{
	/// <summary>装備中のスキル（スロット付き）。戦闘の参加者を作るときに使う</summary>
	public List<SkillData> GetEquippedSkills()
	{
		List<SkillData> list = new List<SkillData>();
		if (equipSkills != null) {
			for (int i = 0; i < equipSkills.Length; ++i) {
				uint id = equipSkills[i];
				if (id != 0) {
					int exp;
					skills.TryGetValue(id, out exp);
					list.Add(new SkillData(id, (SkillSlot)i, exp));
				}
			}
		}
		return list;
	}
}
