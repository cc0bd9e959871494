using UnityEngine;

/// <summary>
/// Attach to a button to randomize the item it tries to equip.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Always picks from the first database only.
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		int qualityLevels = (int)InvGameItem.Quality._LastDoNotUse;
		// The list index doubles as the item ID here.
		int id = Random.Range(0, items.Count);
		InvBaseItem bi = items[id];

		InvGameItem item = new InvGameItem(id, bi);
		item.quality = (InvGameItem.Quality)Random.Range(0, qualityLevels);
		item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
		equipment.Equip(item);
	}
}
