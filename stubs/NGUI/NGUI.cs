// Stand-in for NGUI (global namespace): the widgets, UICamera's raycast and NGUITools that the project calls,
// and the inventory example classes (Inv*, UIItemSlot) that EquipItems, EquipRandomItem and UIEquipmentSlot use.
// Written from the project's calls.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
    public int width = 100;
    public int height = 100;
}

public class UIButton : MonoBehaviour { }

/// <summary>A UI camera: Raycast casts a ray from a screen position through each UICamera's Camera.</summary>
public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();
    static UICamera() { EngineLoop.Resetting += () => { list.Clear(); lastHit = default(RaycastHit); }; }

    public static RaycastHit lastHit;

    void Awake() { list.Add(this); }
    void OnDestroy() { list.Remove(this); }

    public static bool Raycast(Vector3 inPos)
    {
        foreach (UICamera uc in list)
        {
            Camera cam = uc == null ? null : uc.GetComponent<Camera>();
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(inPos), out lastHit)) return true;
        }
        lastHit = default(RaycastHit);
        return false;
    }
}

public static class NGUITools
{
    /// <summary>A random int from min to max, both included.</summary>
    public static int RandomRange(int min, int max)
    {
        return min == max ? min : Random.Range(min, max + 1);
    }
}

[System.Serializable]
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body }

    public int id;
    public string name;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}

public class InvGameItem
{
    public enum Quality { Lowest = 0, Highest = 11 }

    public int id;
    public InvBaseItem baseItem;
    public Quality quality;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem bi) { this.id = id; baseItem = bi; }
}

/// <summary>An item database in the scene; list holds the enabled ones.</summary>
public class InvDatabase : MonoBehaviour
{
    public static readonly List<InvDatabase> list = new List<InvDatabase>();
    static InvDatabase() { EngineLoop.Resetting += list.Clear; }

    public List<InvBaseItem> items = new List<InvBaseItem>();

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }

    public static InvBaseItem FindByID(int id)
    {
        foreach (InvDatabase db in list)
            foreach (InvBaseItem item in db.items)
                if (item.id == id) return item;
        return null;
    }
}

/// <summary>The items worn, one per slot.</summary>
public class InvEquipment : MonoBehaviour
{
    readonly Dictionary<InvBaseItem.Slot, InvGameItem> items = new Dictionary<InvBaseItem.Slot, InvGameItem>();

    /// <summary>Puts item into its base item's slot; returns the item it replaced.</summary>
    public InvGameItem Equip(InvGameItem item)
    {
        return item == null || item.baseItem == null ? null : Replace(item.baseItem.slot, item);
    }

    /// <summary>Puts item (or nothing) into slot and returns what was there; an item of another slot is handed back.</summary>
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (slot == InvBaseItem.Slot.None || (item != null && item.baseItem.slot != slot)) return item;
        InvGameItem previous = GetItem(slot);
        items[slot] = item;
        Debug.Log("InvEquipment " + slot + ": " + (item == null ? "empty" : item.baseItem.name));
        return previous;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        InvGameItem item;
        return items.TryGetValue(slot, out item) ? item : null;
    }
}

/// <summary>A slot of the inventory UI. A click swaps the item held (picked up) with the slot's item.</summary>
public abstract class UIItemSlot : MonoBehaviour
{
    static InvGameItem held;
    static UIItemSlot() { EngineLoop.Resetting += () => held = null; }

    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);

    void OnClick()
    {
        if (held != null || observedItem != null) held = Replace(held);
    }
}
