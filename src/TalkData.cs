/*
 * Spawns a named emotion effect at a visible animal's center target, or at its root when it has
 * none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>会話の演出</summary>
public static partial class TalkData
{
	public enum Tags
	{
		emo_Broken,
	}

	/// <summary>頭の上に感情のエフェクトを出す</summary>
	public static void AddEmotionEffect(AnimalData who, int tag, bool isTalk)
	{
		if (who == null || !who.IsView) {
			return;
		}
		// Defined tags use their enum name, so 0 gives "emo_Broken"; any other number becomes
		// "emo_" plus the number, e.g. 3 gives "emo_3".
		string name = Enum.IsDefined(typeof(Tags), tag) ? ((Tags)tag).ToString() : "emo_" + tag;
		Effect effect = Effect.Create(name, isTalk ? 20 : 10);
		if (effect != null) {
			Transform top = (who.ViewObject.CenterTarget != null) ? who.ViewObject.CenterTarget : who.ViewObject.transform;
			effect.transform.parent = top;
			// Setting the parent keeps the effect's old world position, so the target's position
			// is copied onto it.
			effect.transform.position = top.position;
		}
	}
}
