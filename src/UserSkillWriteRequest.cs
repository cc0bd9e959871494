/*
 * Queues at most one pending upload of User.Skill to user_skill_write.php, sending each skill's
 * id, slot name and level. SaveSkill saves the local file first, and MakeForm frees the waiting
 * slot so later changes queue again.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ユーザースキル書き込み (User.Skill をサーバーへ)
/// </summary>
public partial class UserSkillWriteRequest : HttpRequest
{
	private static UserSkillWriteRequest waiting;

	private UserSkillWriteRequest()
		: base(WorldData.MakeSkipParam(), null, null)
	{
	}

	public override string File { get { return "user_skill_write.php"; } }

	/// <summary>User.Skill を端末に保存し、サーバーへの書き込みを待ち行列に入れる</summary>
	public static void SaveSkill()
	{
		User.Save();
		if (waiting == null) {
			waiting = new UserSkillWriteRequest();
		}
	}

	public override Dictionary<string, string> MakeForm()
	{
		if (waiting == this) {
			waiting = null;
		}
		Dictionary<string, string> form = base.MakeForm();
		List<Dictionary<string, string>> skills = new List<Dictionary<string, string>>();
		if (User.Skill != null) {
			foreach (SkillData skill in User.Skill) {
				Dictionary<string, string> row = new Dictionary<string, string>();
				row["skill_id"] = skill.SkillId.ToString();
				// The slot is sent as its enum name, not its number.
				row["slot"] = skill.Slot.ToString();
				// Sends the level, whereas the local file stores Exp.
				row["level"] = skill.Level.ToString();
				skills.Add(row);
			}
		}
		form["skills"] = ToJson(skills);
		return form;
	}
}
