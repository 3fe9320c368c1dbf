using UnityEngine;

/// <summary>
/// This script is just for testing the inventory system.
/// In production, the equipment would be given as loot on certain objects.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
    public int[] itemIDs;

    void Start()
    {
        if (itemIDs != null && itemIDs.Length > 0)
        {
            InvEquipment ie = GetComponent<InvEquipment>();
            // Adds the equipment component if missing, so the listed items always have somewhere
            // to go.
            if (ie == null) ie = gameObject.AddComponent<InvEquipment>();

            int maxQuality = 12;

            for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
            {
                int id = itemIDs[i];
                InvBaseItem bi = InvDatabase.FindByID(id);

                if (bi != null)
                {
                    InvGameItem gi = new InvGameItem(id, bi);
                    // Integer Random.Range excludes the maximum, so quality runs from 0 to 11.
                    gi.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
                    gi.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
                    ie.Equip(gi);
                }
                else Debug.LogWarning("Can't resolve the item ID of " + id);
            }
        }

        // Removes only this script after one run. The equipment stays.
        Destroy(this);
    }
}
