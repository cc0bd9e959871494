/*
 * Collects, on first read, the IDs of costume items whose costume record has a licence group other
 * than Unknown, and keeps that list in a static field for all later reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>アイテムの分類</summary>
public static partial class ItemLabel
{
	private static List<uint> listCostumeLicences = null;

	/// <summary>許可証付き衣装のアイテムID</summary>
	public static List<uint> ListCostumeLicences
	{
		get {
			if (listCostumeLicences == null) {
				List<uint> list = new List<uint>();
				if (Master.Item != null) {
					foreach (MasterItem item in Master.Item) {
						if (item.Type != ItemType.Costume) {
							continue;
						}
						// The true lookup is tried first, and the false one only when it gives
						// null.
						MasterCostume costume = MasterCostume.CvtItem2Costume(item.Id, true) ?? MasterCostume.CvtItem2Costume(item.Id, false);
						if (costume != null && costume.Licence != HumanData.Group.Unknown) {
							list.Add(item.Id);
						}
					}
				}
				// Stored even when empty, so a read made before the item table is filled keeps an
				// empty list, and this getter does not build it again.
				listCostumeLicences = list;
			}
			return listCostumeLicences;
		}
	}
}
