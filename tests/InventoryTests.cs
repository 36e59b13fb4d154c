/*
 * Runs the inventory against a throwaway copy of its assets. The constructor walks up from the
 * test binary to the repo's Assets folder, copies the inventory scripts and sprites into a unique
 * temp folder, points Application.dataPath there and sends console output to `log`. Each test
 * loads the Inventory scene through Run and checks item placement, moves between slots and the
 * state file written on quit. State can write that file before Run to set up a saved layout.
 * Dispose restores the data path and the console, then deletes the temp folder.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Runs on a temp copy of the inventory's Assets (layout, library, sprites): the state file is written beside it, not in the repo.
public class InventoryTests : IDisposable
{
    /// <summary>
    /// A fresh GUID per test instance gives each test its own folder, so two tests never share
    /// InventoryState.xml.
    /// </summary>
    readonly string oldDataPath = Application.dataPath, tmp = Path.Combine(Path.GetTempPath(), "inventory-" + Guid.NewGuid().ToString("N"));
    readonly TextWriter oldOut = Console.Out;
    readonly StringWriter log = new StringWriter();

    public InventoryTests()
    {
        // Resets the host before anything is loaded, so this test's scene starts from a reset
        // engine.
        Host.Reset();
        string assets = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(assets, "Assets/Scripts/Other/Inventory"))) assets = Path.GetDirectoryName(assets);
        assets = Path.Combine(assets, "Assets");
        foreach (string d in new[] { "Scripts/Other/Inventory", "Resources/ImageInventory" })
            foreach (string f in Directory.GetFiles(Path.Combine(assets, d), "*", SearchOption.AllDirectories))
            {
                // The path stays relative to Assets: Assets/Resources/ImageInventory/a.png is
                // copied to tmp/Resources/ImageInventory/a.png.
                string to = Path.Combine(tmp, Path.GetRelativePath(assets, f));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
        // Set only after the copy is complete. From here the scene reads its layout and library
        // from tmp and writes its state file there.
        Application.dataPath = tmp;
        // Everything the scene prints lands in `log`, which the tests search for messages.
        Console.SetOut(log);
    }

    public void Dispose()
    {
        // The host is reset before dataPath is restored and tmp is deleted, so no scene object is
        // left pointing at the removed folder.
        Host.Reset();
        Console.SetOut(oldOut);
        Application.dataPath = oldDataPath;
        Directory.Delete(tmp, true);
    }

    /// <summary>
    /// A single frame after loading is enough for every item to be placed, which the assertions
    /// rely on.
    /// </summary>
    static void Run() { Scenes.RegisterAll(); SceneManager.LoadScene("Inventory"); Host.Frame(); }
    static InventoryManager M => InventoryManager._InventoryManager;
    static ItemInventory Item(string name) => Host.SceneObjects().Find(g => g.name == name).GetComponent<ItemInventory>();
    /// <summary>
    /// Gives the item's grid cell. The tests treat (-1, -1) as not placed.
    /// </summary>
    static (int, int) Cell(string name) => (Item(name).IndexX, Item(name).IndexY);
    string StatePath => Path.Combine(tmp, "InventoryState.xml");
    /// <summary>
    /// Takes name and slot pairs and uses the name as the filename too. For example, State("Ring",
    /// "Slot_Belt") writes &lt;root&gt;&lt;Item name="Ring" filename="Ring"
    /// slotname="Slot_Belt"/&gt;&lt;/root&gt;. An odd count of arguments reads past the end of the
    /// array.
    /// </summary>
    void State(params string[] fileSlot)
    {
        string s = "<root>";
        for (int i = 0; i < fileSlot.Length; i += 2)
            s += $"<Item name=\"{fileSlot[i]}\" filename=\"{fileSlot[i]}\" slotname=\"{fileSlot[i + 1]}\"/>";
        File.WriteAllText(StatePath, s + "</root>");
    }

    [Fact]
    public void ItemsArePlacedAndTheirSlotsRememberedOnTheNextRun()
    {
        Run();
        // ReceivingContent is the transform every placed item must be parented to.
        Transform content = GameObject.Find("Slot_Inventary").GetComponent<DropInventory>().ReceivingContent;
        foreach (string n in new[] { "Potion", "Ring", "Shield", "Sword" })
        {
            Assert.Equal("Slot_Inventary", Item(n).SlotName);
            Assert.True(Item(n).IndexX >= 0 && Item(n).IndexY >= 0);
            Assert.Same(content, Item(n).transform.parent);
            Assert.NotNull(Item(n).ImageItem.sprite);
        }
        Assert.Equal("Shield\r\nRarity: Epic", Item("Shield").LabelItem.text);
        Assert.Equal(new Vector2(64, 64), Item("Shield").GetComponent<RectTransform>().sizeDelta);
        Assert.Contains("кол-во предметов = 4", log.ToString());
        // Opening with FileShare.None throws an IOException if any handle on the library file is
        // still open.
        foreach (string f in Directory.GetFiles(Path.Combine(tmp, "Scripts/Other/Inventory/xml/ItemsLibrary"), "*.xml"))
            new FileStream(f, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose(); // the load closed each file

        // Moves Ring out of the main slot and into the belt.
        Assert.True(M.RemoveItemFromSlot("Slot_Inventary", Item("Ring")));
        Assert.True(M.AddItemToSlot("Slot_Belt", Item("Ring")));
        // Quit writes the state file at once, so it can be read on the next line.
        Application.Quit();
        Assert.Contains("filename=\"Ring\" slotname=\"Slot_Belt\"", File.ReadAllText(StatePath));
        Assert.Contains("filename=\"Sword\" slotname=\"Slot_Inventary\"", File.ReadAllText(StatePath));

        // The second run must rebuild the layout from the saved file alone. Ring is the only item
        // in the belt, so it lands at (0, 0).
        Host.Reset();
        Run();
        Assert.Equal("Slot_Belt", Item("Ring").SlotName);
        Assert.Equal((0, 0), Cell("Ring"));
        Assert.Equal("Slot_Inventary", Item("Sword").SlotName);
    }

    [Fact]
    public void FirstFitScansColumnsThenRows()
    {
        Run();
        string[] order = { "Potion", "Sword", "Shield", "Ring" };
        // Emptying the slot and re-adding in a fixed order makes first fit deterministic.
        foreach (string n in order) Assert.True(M.RemoveItemFromSlot("Slot_Inventary", Item(n)));
        foreach (string n in order) Assert.True(M.AddItemToSlot("Slot_Inventary", Item(n)));
        // Trace in the 5x3 slot, filling column 0 top to bottom first. Potion takes (0,0) and
        // Sword takes rows 1 and 2 of column 0. Shield, at 2x2, moves to (1,0). Ring finds column
        // 0 full and rows 0 and 1 of column 1 taken by Shield, so it lands at (1,2).
        Assert.Equal((0, 0), Cell("Potion"));
        Assert.Equal((0, 1), Cell("Sword"));  // 1x2 under the potion
        Assert.Equal((1, 0), Cell("Shield")); // 2x2 no longer fits in column 0
        Assert.Equal((1, 2), Cell("Ring"));
        // The expected position is the cell index times 32 (1x32 and 2x32), which matches the
        // 64x64 size of the 2x2 Shield.
        Assert.Equal(32f, Item("Ring").transform.localPosition.x);
        Assert.Equal(64f, Item("Ring").transform.localPosition.y);
    }

    [Fact]
    public void ItemTooBigForTheSlotIsNotPlaced()
    {
        // The saved state puts the 2x2 Shield in the belt, where it cannot fit. It stays unplaced,
        // and the item count still reports all four items.
        State("Shield", "Slot_Belt");
        Run();
        Assert.Equal((-1, -1), Cell("Shield"));
        Assert.Null(Item("Shield").SlotName);
        Assert.Contains("ERROR свободная ячейка не найдена", log.ToString());
        Assert.Contains("кол-во предметов = 4", log.ToString());

        ItemInventory sword = Item("Sword");
        Transform parent = sword.transform.parent;
        // The removal succeeds, but a failed add afterwards leaves SlotName and the parent as they
        // were before the removal.
        Assert.True(M.RemoveItemFromSlot("Slot_Inventary", sword));
        Assert.False(M.AddItemToSlot("Slot_Belt", sword)); // 1x2 in a 4x1 slot
        Assert.Equal("Slot_Inventary", sword.SlotName);
        Assert.Same(parent, sword.transform.parent);
    }

    [Fact]
    public void RemoveMatchesByReference()
    {
        Run();
        ItemInventory ring = Item("Ring");
        // The clone has the same cell indices but is a different object, so the removal that
        // matches by reference refuses it.
        ItemInventory copy = UnityEngine.Object.Instantiate(ring.gameObject).GetComponent<ItemInventory>();
        Assert.Equal(Cell("Ring"), (copy.IndexX, copy.IndexY));
        Assert.False(M.RemoveItemFromSlot("Slot_Inventary", copy));
        Assert.True(M.RemoveItemFromSlot("Slot_Inventary", ring));
        // Once removed, the same reference is no longer found in the slot.
        Assert.False(M.RemoveItemFromSlot("Slot_Inventary", ring));
    }

    [Fact]
    public void ItemSavedInASlotThatNoLongerExistsIsNotPlaced()
    {
        // The saved slot name is missing from the layout. Only Ring is affected; the other items
        // still go to the main slot.
        State("Ring", "Slot_Gone");
        Run();
        Assert.Equal((-1, -1), Cell("Ring"));
        Assert.Contains("такого слота нету Slot_Gone", log.ToString());
        Assert.Equal("Slot_Inventary", Item("Potion").SlotName);
    }

    [Fact]
    public void FirstEntryOfADuplicateInTheStateFileWins()
    {
        // The same item appears twice in the state file. The first entry is used, and the second
        // is logged as a duplicate.
        State("Ring", "Slot_Belt", "Ring", "Slot_Inventary");
        Run();
        Assert.Equal("Slot_Belt", Item("Ring").SlotName);
        Assert.Contains("дублирование предмета с именем Ring", log.ToString());
    }

    [Fact]
    public void LayoutWithAnEmptyValueAbortsTheLoad()
    {
        // Written before Run so the load reads it. Belt's empty SizeX aborts loading at that slot,
        // while the slot read before it stays registered.
        File.WriteAllText(Path.Combine(tmp, "Scripts/Other/Inventory/xml/InventorySlots.xml"),
            "<root><Slot name=\"Slot_Inventary\"><SizeX>5</SizeX><SizeY>3</SizeY></Slot>" +
            "<Slot name=\"Slot_Belt\"><SizeX></SizeX><SizeY>1</SizeY></Slot></root>");
        Run();
        Assert.Contains("[Error] ERROR LoadSlotsData", log.ToString());
        Assert.True(M.CheckExistSlot("Slot_Inventary"));
        Assert.False(M.CheckExistSlot("Slot_Belt"));
    }
}
