/*
 * Holds a creature's inborn talents as a bit set plus an enabled flag. A newborn gets one random
 * talent. A child gets the union of the talents its parents pass on, and RandomTalent picks one
 * held talent to pass down. Save5792 and Load5792 store the raw bits and then the flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>生まれつきの才能</summary>
[Serializable]
public partial class NativeAbility
{
	/// <summary>
	/// Each kind's position is its bit index in Talent flags, so reordering this list changes what
	/// saved flags mean.
	/// </summary>
	public enum Kind
	{
		Agility,
		Strength,
		Spirit,
		Charisma,
		Lucky,
		Agriculture,
	}

	/// <summary>才能の組（ビット）</summary>
	[Serializable]
	public partial class Talent
	{
		private uint flags;

		public Talent(uint flags)
		{
			this.flags = flags;
		}

		public uint Flags { get { return flags; } }

		public bool Has(Kind kind)
		{
			// Spirit is index 2, so it tests bit 1u << 2 = 4.
			return (flags & (1u << (int)kind)) != 0;
		}

		public static Talent Random()
		{
			int count = Enum.GetValues(typeof(Kind)).Length;
			return new Talent(1u << UnityUtility.RangeRandom(0, count));
		}
	}

	private Talent talent;
	private bool isEnable;

	public NativeAbility(NativeAbility src)
	{
		talent = new Talent(src.talent.Flags);
		isEnable = src.isEnable;
	}

	/// <summary>才能をひとつ持って生まれる</summary>
	public NativeAbility(bool enable)
	{
		talent = Talent.Random();
		isEnable = enable;
	}

	/// <summary>両親から受け継ぐ</summary>
	public NativeAbility(Talent mama, Talent papa)
	{
		// Flags are combined with OR: mama 1 and papa 4 give 5, both talents. Two null parents
		// give a child with no talent.
		uint flags = 0;
		if (mama != null) { flags |= mama.Flags; }
		if (papa != null) { flags |= papa.Flags; }
		talent = new Talent(flags);
		isEnable = true;
	}

	private NativeAbility(uint flags, bool enable)
	{
		talent = new Talent(flags);
		isEnable = enable;
	}

	public bool IsEnable { get { return isEnable; } }

	public bool IsAgility { get { return talent.Has(Kind.Agility); } }
	public bool IsStrength { get { return talent.Has(Kind.Strength); } }
	public bool IsSpirit { get { return talent.Has(Kind.Spirit); } }
	public bool IsCharisma { get { return talent.Has(Kind.Charisma); } }
	public bool IsLucky { get { return talent.Has(Kind.Lucky); } }
	public bool IsAgriculture { get { return talent.Has(Kind.Agriculture); } }

	/// <summary>持っている才能からひとつ（子に渡す分）</summary>
	public Talent RandomTalent
	{
		get {
			List<Kind> list = new List<Kind>();
			foreach (Kind k in Enum.GetValues(typeof(Kind))) {
				if (talent.Has(k)) { list.Add(k); }
			}
			// With no talent held, an empty Talent with flags 0 is returned rather than null.
			if (list.Count == 0) {
				return new Talent(0);
			}
			return new Talent(1u << (int)list[UnityUtility.RangeRandom(0, list.Count)]);
		}
	}

	/// <summary>才能の占い結果</summary>
	public string GetFortuneString
	{
		get {
			List<string> list = new List<string>();
			foreach (Kind k in Enum.GetValues(typeof(Kind))) {
				if (talent.Has(k)) { list.Add(k.ToString()); }
			}
			// Names are the enum names in declaration order joined by spaces; with no talent the
			// result is an empty string.
			return string.Join(" ", list.ToArray());
		}
	}

	public void Save5792()
	{
		SaveManager.Write(talent.Flags);
		SaveManager.Write(isEnable);
	}

	public static NativeAbility Load5792()
	{
		// Flags are read in their own statement before ReadBool, keeping the order Save5792
		// writes.
		uint flags = SaveManager.ReadUInt();
		return new NativeAbility(flags, SaveManager.ReadBool());
	}
}
