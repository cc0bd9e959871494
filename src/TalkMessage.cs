/*
 * Swaps a message for relation-specific text when the two humans are related by blood. It returns
 * msg unchanged on empty input, a missing human, an unknown relation or a failed conversion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>会話文の変換</summary>
public static partial class TalkMessage
{
	/// <summary>
	/// 相手が家族なら、続柄のキーワード "$(続柄)$" をマスターのメッセージで置き換える。なければ msg のまま
	/// </summary>
	public static string Convert(string msg, HumanData me, HumanData you)
	{
		if (string.IsNullOrEmpty(msg) || me == null || you == null) {
			return msg;
		}
		BloodData.Relation relation = BloodData.GetRelation(me.Profile, you.Profile);
		if (relation == BloodData.Relation.Unknown) {
			return msg;
		}
		// The key is the relation name wrapped in "$(" and ")$".
		string key = "$(" + relation.ToString() + ")$";
		string text = ConvertMessage.Convert(key, me, you);
		// A result that is empty or still equal to the key counts as no entry.
		return (string.IsNullOrEmpty(text) || text == key) ? msg : text;
	}
}
