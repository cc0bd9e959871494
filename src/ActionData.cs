/*
 * Holds an animal's current activity, destination area and talk partner; the partner is marked
 * NonSerialized, so only the first two are persisted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>今の行動（目的地・話し相手）</summary>
[Serializable]
public partial class ActionData
{
	public enum ActionCode
	{
		FreeRandom,
		DateChase,
	}

	private ActionCode action = ActionCode.FreeRandom;
	private AreaName targetArea = AreaName.unknown;
	[NonSerialized]
	private AnimalData talkTarget = null;

	public ActionCode Action
	{
		get { return action; }
		set { action = value; }
	}

	public AreaName TargetArea
	{
		get { return targetArea; }
		set { targetArea = value; }
	}

	public AnimalData TalkTarget
	{
		get { return talkTarget; }
		set { talkTarget = value; }
	}

	/// <summary>
	/// Gives 0 when there is no talk partner.
	/// </summary>
	public uint TalkWho { get { return (talkTarget == null) ? 0u : talkTarget.AnimalId; } }
}
