/*
 * Refers to a person by ID, 0 when made from null, and looks the person up through
 * WorldData.FindHuman on each read of Data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>人間をIDで持つ</summary>
[Serializable]
public partial class ManID
{
	public ManID(HumanData man)
	{
		Who = (man == null) ? 0u : man.ManId;
	}

	public uint Who { get; private set; }

	public HumanData Data { get { return WorldData.FindHuman(Who); } }

	/// <summary> セーブから読んだ人のID </summary>
	public ManID(uint who)
	{
		Who = who;
	}
}
