using UnityEngine;

/// <summary>
/// This script is just for testing the inventory system. In a production game, the item would automatically take
/// its place, and you would use the ItemSlot.Type enum to dictate it. If you're going to do this yourself, just
/// copy UIItemSlot to UIEquipmentSlot, then replace 'replacement' and 'retrieval' to check the 'tag' against the
/// Item.SLot enum instead of creating a drag-n-drop window.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
    [HideInInspector]
    public InvEquipment equipment;

    public InvBaseItem.Slot slot; // Which slot are we tracking?

    /// <summary>
    /// Without equipment the slot shows no item.
    /// </summary>
    protected override InvGameItem observedItem
    {
        get { return (equipment != null) ? equipment.GetItem(slot) : null; }
    }

    protected override InvGameItem Replace(InvGameItem item)
    {
        // Without equipment the item is handed back unchanged, so the slot keeps nothing.
        return (equipment != null) ? equipment.Replace(slot, item) : item;
    }
}
