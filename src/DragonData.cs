/*
 * Remembers which hero the dragon is attached to and a trust count. Each successful raising by the
 * same hero adds one. A different hero replaces the owner and restarts the count.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ドラ子：育てた英雄と信頼度
/// </summary>
[System.Serializable]
public partial class DragonData
{
	private uint ownerId;
	private int trust;

	public DragonData()
	{
	}

	protected DragonData(bool load)
	{
		ownerId	= SaveManager.ReadUInt();
		trust	= SaveManager.ReadInt();
	}

	/// <summary>
	/// 育成に成功した英雄に懐く（英雄が変われば信頼度は一から）
	/// </summary>
	public void InitialyzeDragon(HumanData man)
	{
		if (null == man)
		{
			return;
		}
		// A new owner resets trust to 0 before the increment, so the first raising by a new hero
		// leaves trust at 1.
		if (ownerId != man.ManId)
		{
			ownerId = man.ManId;
			trust = 0;
		}
		trust++;
	}

	public void Save5792()
	{
		SaveManager.Write(ownerId);
		SaveManager.Write(trust);
	}

	public static DragonData Load5792()
	{
		return new DragonData(true);
	}
}
