/*
 * Holds one date appointment: the partner's id, the hour and the meeting area. Data resolves the
 * partner through WorldData each time it is read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>デートの約束</summary>
[Serializable]
public partial class CoupleDate
{
	private uint who;
	private GameDate.Hour when;
	private AreaName rendezvous;

	public CoupleDate(HumanData you, GameDate.Hour when, AreaName rendezvous)
	{
		// A null partner is stored as 0. Load5792 relies on this to build an empty date before it
		// fills the fields.
		this.who = (you == null) ? 0u : you.ManId;
		this.when = when;
		this.rendezvous = rendezvous;
	}

	public uint Who { get { return who; } }
	public HumanData Data { get { return WorldData.FindHuman(who); } }
	public GameDate.Hour When { get { return when; } }
	public AreaName Rendezvous { get { return rendezvous; } }

	public void Save5792()
	{
		SaveManager.Write(who);
		// The hour is written as one byte and the area as two. Load5792 reads the same widths in
		// the same order.
		SaveManager.Write((byte)when);
		SaveManager.Write((ushort)rendezvous);
	}

	public static CoupleDate Load5792()
	{
		// The constructor values are placeholders that are overwritten right below.
		CoupleDate date = new CoupleDate(null, GameDate.Hour.Morning, AreaName.unknown);
		date.who = SaveManager.ReadUInt();
		date.when = (GameDate.Hour)SaveManager.ReadByte();
		date.rendezvous = (AreaName)SaveManager.ReadUShort();
		return date;
	}
}
