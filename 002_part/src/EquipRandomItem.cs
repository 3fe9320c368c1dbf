using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script is just for testing the inventory system.
/// In a production game, the equipment would be given as loot on certain objects.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
    public InvEquipment equipment;

    void OnClick()
    {
        if (equipment == null) return;
        // Draws only from the first database in InvDatabase.list.
        List<InvBaseItem> items = InvDatabase.list[0].items;
        if (items.Count == 0) return;
        int maxQuality = 12;
        // Integer Random.Range excludes Count, so the index always lies within items.
        int index = Random.Range(0, items.Count);
        InvBaseItem bi = items[index];
        InvGameItem gi = new InvGameItem(index, bi);
        gi.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
        gi.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
        equipment.Equip(gi);
    }
}
