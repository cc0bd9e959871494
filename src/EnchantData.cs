/*
 * Holds the item ids that supply equipment effects and sums or describes their effects through the
 * master item table. Id 0 marks an empty slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>装備しているアイテムの効果</summary>
[Serializable]
public partial class EnchantData
{
	private uint[] items;

	public EnchantData(uint[] items)
	{
		// Copies the array, so later changes to the caller's array do not reach here. Null becomes
		// empty.
		this.items = (items == null) ? new uint[0] : (uint[])items.Clone();
	}

	public bool IsExist
	{
		get {
			foreach (uint id in items) {
				if (id != 0 && Master.GetItemRecord(id) != null) {
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>効果の表示: 装備しているアイテムの名前と効果</summary>
	public string EffectText
	{
		get {
			List<string> texts = new List<string>();
			foreach (uint id in items) {
				ItemData item = new ItemData(id, 1);
				if (item.IsEnchant) {
					texts.Add(item.Name + " " + item.EnchantEffectText);
				}
			}
			// Returns "-" when no held item is an enchant. Otherwise entries are joined with ", ".
			return texts.Count == 0 ? "-" : string.Join(", ", texts.ToArray());
		}
	}

	public void Save5792() { SaveManager.Write(items); }

	public static EnchantData Load5792() { return new EnchantData(SaveManager.ReadArrayUInt()); }

	/// <summary>その種類の効果値の合計</summary>
	public int GetEffectValue(ItemType type)
	{
		int value = 0;
		foreach (uint id in items) {
			if (id == 0) {
				continue;
			}
			MasterItem item = Master.GetItemRecord(id);
			// An item listed twice is counted twice.
			if (item != null && item.Type == type) {
				value += item.EffectValue;
			}
		}
		return value;
	}
}
