/*
 * Builds the inventory scene in one pass: a canvas with two slot frames, an item prefab whose
 * ItemInventory links its Image, label panel and Text, and an InventoryManager handed that prefab
 * and the slot layout XML read from under Application.dataPath. Slot and Child give every UI piece
 * a RectTransform parented under the object passed in.
 */
using UnityEngine;
using UnityEngine.UI;

// The Inventory scene: the manager with its slot layout and item prefab, and the slot frames on a canvas.
public static class InventoryScene
{
    public static void Build()
    {
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        Slot(canvas, "Slot_Inventary");
        Slot(canvas, "Slot_Belt");

        GameObject prefab = Host.NewPrefab("ItemInventoryPrefab");
        prefab.AddComponent<RectTransform>();
        ItemInventory item = prefab.AddComponent<ItemInventory>();
        item.ImageItem = prefab.AddComponent<Image>();
        item.PanelLabelItem = Child(prefab, "PanelLabelItem");
        item.LabelItem = Child(item.PanelLabelItem, "LabelItem").AddComponent<Text>();

        InventoryManager manager = new GameObject("InventoryManager").AddComponent<InventoryManager>();
        manager.ItemInventoryPrefab = prefab;
        manager.xml_InventorySlots = TextAsset.FromFile(Application.dataPath + "/Scripts/Other/Inventory/xml/InventorySlots.xml");
    }

    /// <summary>
    /// A slot frame is a canvas child with a DropInventory whose ReceivingContent points at the
    /// frame's own child of that name.
    /// </summary>
    static void Slot(GameObject canvas, string name)
    {
        GameObject slot = Child(canvas, name);
        slot.AddComponent<DropInventory>().ReceivingContent = Child(slot, "ReceivingContent").transform;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
