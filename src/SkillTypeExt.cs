/*
 * Picks the label text for a skill's effect value by its SkillType. Attack-like types, guard and
 * scapegoat, dodge, counter and heal each get their own text, and every other type falls back to
 * the generic EffectValue text.
 */
using UnityEngine;

public static class SkillTypeExt
{
	public static string GetEffectValueText(this SkillType self)
	{
		switch (self)
		{
			case (SkillType.Attack):
			case (SkillType.Drain):
			case (SkillType.GuardBreak):
			case (SkillType.Destruct):
			case (SkillType.AttackGuard):
				return SystemText.SkillEffectValueAttack.GetText();
			case (SkillType.Guard):
			case (SkillType.Scapegoat):
				return SystemText.SkillEffectValueGuard.GetText();
			case (SkillType.Dodge):
				return SystemText.SkillEffectValueDodge.GetText();
			case (SkillType.Counter):
				return SystemText.SkillEffectValueCounter.GetText();
			case (SkillType.Heal):
				return SystemText.SkillEffectValueHeal.GetText();
		}
		return SystemText.EffectValue.GetText();
	}
}
