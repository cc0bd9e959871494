using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>人間をIDで持つ</summary>
[Serializable]
public partial class ManID
{
	private uint who;

	public ManID(HumanData man)
	{
		who = (man == null) ? 0u : man.ManId;
	}

	public ManID(uint who)
	{
		this.who = who;
	}

	public uint Who { get { return who; } }

	public HumanData Data { get { return WorldData.FindHuman(who); } }
}
