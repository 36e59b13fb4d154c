using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml; 
using System.Xml.Serialization;

//========================================================================   
// класс для работы с XML файлом
// 1) Содержит интенарий
// 2) Формирует дерево игровых объектов
// 3) Формирует слоты в инветаире
// 4) Перемещает объекты в слотах в зависимости от сформированного дерева
//========================================================================   
public class InventoryManager : MonoBehaviour {

    // Префаб объекта предмета инвентаря
    public GameObject ItemInventoryPrefab;

    /// <summary>
    /// Slot layout XML: Slot elements under root, each with a name attribute and child elements
    /// such as SizeX and SizeY.
    /// </summary>
    public TextAsset xml_InventorySlots;

    // объект данного класса
    public static InventoryManager _InventoryManager;

    // признак перетаскивания предмета в инвентаре
    public bool IsDragItem = false;

    //-------------------------------------------------------------------------
    // Слот в инветаре, представляет собой некоторую игровую рамку, префаб которой содержит интенарь
    //-------------------------------------------------------------------------
    private class SlotInventory {
        // массив состояний всех ячеек слота
        public int[,] InventoryArray;

        // кол-во ячеек по горизонтали
        public int SizeX = 0;

        // кол-во ячеек по вертикали
        public int SizeY = 0;

        // префаб игровой рамки для инветаря
        public DropInventory dropInventory = null;

        // список предметов слота
        public List<ItemInventory> Items = new List<ItemInventory>();

        // Словарь данных
        public Dictionary<string, string> Dictionary_Data = new Dictionary<string, string>();

        //---------------------------------------------------------------------
        // Инициализация
        //---------------------------------------------------------------------
        public bool Init() {
            // SizeX and SizeY are required. A missing key makes Init fail, and the slot is left
            // out. Non-numeric text makes Int32.Parse throw.
            if (Dictionary_Data.ContainsKey("SizeX")) {
                SizeX = Int32.Parse(Dictionary_Data["SizeX"]);
            } else {
                return false;
            }

            if (Dictionary_Data.ContainsKey("SizeY")) {
                SizeY = Int32.Parse(Dictionary_Data["SizeY"]);
            } else {
                return false;
            }

            // определяем префаб на сцене, иначе выдадим ошибку
            GameObject CanvasUI = GameObject.Find(Dictionary_Data["name"]);
            // The "name" entry is always present because LoadSlotsData adds it before Init. The
            // scene object with that name must carry DropInventory.
            if(CanvasUI != null)
                 dropInventory = CanvasUI.GetComponent<DropInventory>(); 
            if (dropInventory == null) {
                Debug.LogError("ERROR Объект dropInventory не найден");
                return false;
            }

            // Пересоздаем массив размером SizeX, SizeY
            InventoryArray = new int[SizeX, SizeY];
            if (InventoryArray == null) {
                return false;
            }

            return true;
        }
    }

    // Словарь первоначального распределения предметов по слотам
    private Dictionary<string, SlotInventory> Dictionary_Slots = new Dictionary<string, SlotInventory>(); 

    // Константы для тэга XML
    private static string NAME_ATTRIBUTES     = "name";
    /// <summary>
    /// SaveState writes these attribute names and LoadState reads them back, so renaming one stops
    /// older state files from loading.
    /// </summary>
    private static string FILENAME_ATTRIBUTES = "filename";
    private static string SLOTNAME_ATTRIBUTES = "slotname"; 

    // Слот для присоединения предметов без явного указания слота
    private static string SLOTNAME_INVENTARY = "Slot_Inventary"; 

    // Имя файла для сохранения состояния инвентаря
    private static string INVENTARY_STATE_FILENAME = "InventoryState.xml";

    // Данные xml элемента Item
    private static string ITEM_TAG = "Item";
    // Данные xml элемента Slot
    private static string SLOT_TAG = "Slot"; 

    // директория с данными библиотеки предметов
    private static string DIRECTORY_PATH_TO_LIBRARY = "/Scripts/Other/Inventory/xml/ItemsLibrary/" ;

    //---------------------------------------------------------------------
    // Старт
    //---------------------------------------------------------------------
    void Start () {
        // Загружаем страницу со слотами
        if (!LoadSlotsData()) {
            Debug.LogError("ERROR LoadSlotsData");
        }

        // Загружаем данные в слоты
        if (!LoadItems()) {
            Debug.LogError("ERROR LoadItemsToSlot");
        }

        // The static reference is assigned only after both loads finish, so other scripts cannot
        // reach it while slots and items are being built.
        _InventoryManager = this;
    }
	
	void Update () {
	}

    void OnApplicationQuit() { SaveState(); } // запоминаем расстановку предметов при выходе

    //---------------------------------------------------------------------
    // Проверяем существует ли слот
    //---------------------------------------------------------------------
    public bool CheckExistSlot(string slotName) {
        // Keys are slot names from the layout XML. Slots whose Init failed are never added.
        return Dictionary_Slots.ContainsKey(slotName);
    }

    //---------------------------------------------------------------------
    // Удаляем предмет из слота
    //---------------------------------------------------------------------
    public bool RemoveItemFromSlot(string slotName, ItemInventory itemData) {

        if (!CheckExistSlot(slotName)) {
            Debug.LogWarning("ERROR такого слота нету " + slotName);
            return false;
        }

        // The match is by reference. A different instance with the same name counts as absent.
        bool Exist = false;
        foreach (ItemInventory cItemData in Dictionary_Slots[slotName].Items) {
            if (cItemData == itemData) {
                Exist = true;
                break;
            }
        }
        if (!Exist) {
            Debug.LogWarning("ERROR такого предмета в слоту нету " + itemData.name);
            return false; 
        }

        // очищаем занятые ячейки под предметом
        for(int i = 0; i < itemData.SizeX; i++) {
            for(int j = 0; j < itemData.SizeY; j++) {
                // On an out-of-range cell this returns before Items is touched. Cells cleared in
                // earlier iterations stay at 0.
                if ((Dictionary_Slots[slotName].SizeX <= (itemData.IndexX + i)) ||
                    (Dictionary_Slots[slotName].SizeY <= (itemData.IndexY + j))) {
                    Debug.LogWarning("ERROR выход на пределы массива slotName = " + slotName + " itemData = " + itemData.name);
                    return false;
                }

                Dictionary_Slots[slotName].InventoryArray[itemData.IndexX + i, itemData.IndexY + j] = 0;
            }
        }

        // IndexX, IndexY and SlotName keep their old values after removal.
        Dictionary_Slots[slotName].Items.Remove(itemData);
        Debug.Log("Удален предмет " + itemData.name + " из слота " + slotName);
        return true;
    }

    //---------------------------------------------------------------------
    // Добавляем предмет в слот
    //---------------------------------------------------------------------
    public bool AddItemToSlot(string slotName, ItemInventory itemData) {

        if (!CheckExistSlot(slotName)) {
            Debug.LogWarning("ERROR такого слота нету " + slotName);
            return false;
        }

        // Ищем пустое место в слоте
        for (int i=0; i<Dictionary_Slots[slotName].SizeX; i++) {
            // This is a first-fit scan with columns outer and rows inner. In a 3x2 slot with cell
            // (0,0) taken, a 2x1 item lands at (0,1) and covers (0,1) and (1,1).
            for (int j=0; j<Dictionary_Slots[slotName].SizeY; j++) {
                bool IsComplete = true;
                // Проверяем, достаточно ли свободного пространства для предмета
                for(int x = 0; x < itemData.SizeX; x++) {
                    for(int y = 0; y < itemData.SizeY; y++) {
                        // The bounds are checked before indexing. An item wider or taller than the
                        // slot is never placed.
                        if ((Dictionary_Slots[slotName].SizeX <= (i + x)) ||
                            (Dictionary_Slots[slotName].SizeY <= (j + y))) {
                            IsComplete = false;
                        } else {
                            if (Dictionary_Slots[slotName].InventoryArray[i + x,j + y] != 0) {
                                IsComplete = false;
                            }
                        }
                        // The breaks leave only the cell test; the scan then moves on to the next
                        // (i, j).
                        if(!IsComplete)
                            break;
                    }
                    if(!IsComplete)
                        break;
                }

                if (IsComplete) {
                    // The index is written only on success. An unplaced item keeps the -1 set by
                    // its Init.
                    itemData.IndexX = i;
                    itemData.IndexY = j;
                    // записываем предмет в ячкйки
                    for(int x = 0; x < itemData.SizeX; x++) {
                        for(int y = 0; y < itemData.SizeY; y++) {
                            Dictionary_Slots[slotName].InventoryArray[i + x,j + y] = 1;
                        }
                    }

                    Dictionary_Slots[slotName].Items.Add(itemData);

                    // Переносим предмет в контейнер слота
                    itemData.transform.SetParent( Dictionary_Slots[slotName].dropInventory.ReceivingContent );

                    itemData.SlotName = slotName;

                    RectTransform itemTransform = itemData.GetComponent<RectTransform>();

                    // Local position is the cell index times the icon size, e.g. IndexX 2 with
                    // IconWidth 32 gives x = 64. Y is not negated, so higher rows sit higher.
                    itemTransform.localPosition = new Vector3(
                        itemData.IndexX * itemData.IconWidth,
                        itemData.IndexY * itemData.IconHeight,
                        0
                    );

                    Debug.Log("Добавляем предмет " +itemData.name+" в стол "+slotName);
                    return true;
                }
            }
        }

        // LoadItems ignores this result, so an item that does not fit stays under its prefab
        // parent.
        Debug.Log("ERROR свободная ячейка не найдена");
        return false;
    }

    //---------------------------------------------------------------------
    // Формируем таблицу  для каждого слота и расставляем по ним предметы
    //---------------------------------------------------------------------
    private bool LoadSlotsData() {  
        // Создаем объект класса XmlDocument, который представляет XML-документ.
        XmlDocument doc = new XmlDocument();  
        // With no resolver, external DTDs and entities in the layout text are not fetched.
        doc.XmlResolver = null;

        // Загружем со страницы
        doc.LoadXml(xml_InventorySlots.text);

        // Найдем все элементы с тегом "root"
        XmlNodeList elemList = doc.GetElementsByTagName("root");
        if (elemList == null) {
            return false;
        }

        // Переберем в цикле все найденные элементы
        foreach (XmlNode xmlRoot in elemList) { 
            // Проигнорируем все элементы, содержащие символ "#"
            if (xmlRoot.Name == "#comment")
                continue;

            // Для каждого элемента "#root" найдем и переберем в цикле его все дочерние элементы 
            XmlNodeList childList = xmlRoot.ChildNodes;
            // Only direct children of root named Slot are read; other element names are skipped.
            foreach (XmlNode childQuery in childList) {
                // Проигнорируем все элементы, содержащие символ "#"
                if(childQuery.Name == "#comment")
                    continue;

                if (childQuery.Name == SLOT_TAG) {  
                    // Создаем элемент слота
                    SlotInventory slotInventory = new SlotInventory();

                    // A Slot without a name attribute throws. An empty name aborts the whole load,
                    // and slots added before it are kept.
                    string NameslotInventory = childQuery.Attributes[NAME_ATTRIBUTES].Value;
                    if (NameslotInventory.Length == 0) {
                        return false;
                    }

                    // Добавляем имя слота в словарь
                    slotInventory.Dictionary_Data.Add(NAME_ATTRIBUTES, NameslotInventory);

                    // Найдем и перебирем все дочерние элемены слота
                    XmlNodeList childList2 = childQuery.ChildNodes;
                    foreach (XmlNode childQuery2 in childList2) {
                        // Проигнорируем все элементы, содержащие символ "#"
                        if(childQuery2.Name == "#comment")
                            continue;
                        
                        // Any empty child element aborts the whole load, not just this slot.
                        if (childQuery2.InnerText.Length == 0) {
                            return false;
                        }

                        // Dictionary.Add throws on a repeated child name, including a child
                        // element called "name".
                        slotInventory.Dictionary_Data.Add(childQuery2.Name, childQuery2.InnerText);
                    }

                    // A slot that fails Init is skipped. A second slot with the same name makes
                    // Add throw.
                    if (slotInventory.Init()) { 
                        Dictionary_Slots.Add(NameslotInventory, slotInventory);
                    }
                }
            }
        }

        // Если Проблема с загрузкой данных
        if (Dictionary_Slots.Count == 0) {
            // Returns false only when no slot initialized at all.
            return false;
        }
        return true;
    }



    //---------------------------------------------------------------------
    // Формируем список предметов и первоначальный список распределения предметов в слотах
    //---------------------------------------------------------------------
    private bool LoadItems() { 

        int ItemCount = 0;

        // Saved state must be read before any item is placed. It maps item file name to slot name.
        Dictionary<string, string> dict_State = new Dictionary<string, string>();
        LoadState(dict_State);

        // Создаем объект класса XmlDocument, который представляет XML-документ.
        string directory = Application.dataPath + DIRECTORY_PATH_TO_LIBRARY;
        // Directory.GetFiles does not guarantee an order, so with first-fit placement the cells
        // each item gets can differ between runs. A missing directory throws.
        string[] files = Directory.GetFiles(directory, "*.xml");

        foreach (string xmlFilePath in files) {
            XmlDocument doc = new XmlDocument();  
        
            using FileStream fileStream = new FileStream(xmlFilePath, FileMode.Open);  
            using XmlReader reader = XmlReader.Create(fileStream);  
            doc.Load(reader);

            // Найдем все элементы с тегом ITEM_TAG
            XmlNodeList elemList = doc.GetElementsByTagName("root");
            if (elemList == null) {
                Debug.LogError("ERROR тег root не найден");
                return false;
            }

            // Переберем в цикле все найденные элементы
            foreach (XmlNode xmlRoot in elemList) { 
                // Проигнорируем все элементы, содержащие символ "#"
                if (xmlRoot.Name == "#comment")
                    continue;

                // Для каждого элемента "root" найдем и переберем в цикле его все дочерние элементы 
                XmlNodeList childList = xmlRoot.ChildNodes;
                foreach (XmlNode childQuery in childList) {
                    // Проигнорируем все элементы, содержащие символ "#"
                    if(childQuery.Name == "#comment")
                        continue;
                
                    if (childQuery.Name == ITEM_TAG) {
                        GameObject goItem = GameObject.Instantiate(ItemInventoryPrefab) as GameObject;
                        ItemInventory itemInventory = goItem.GetComponent<ItemInventory>();

                        // The file name becomes the object name. SaveState writes it as filename
                        // and LoadState keys on it. Several Item elements in one file share it.
                        string FileName = Path.GetFileNameWithoutExtension(xmlFilePath);
                        goItem.name = FileName;

                        // Ставим имя в качестве названия игрового объекта
                        string FullName = childQuery.Attributes[NAME_ATTRIBUTES].Value;
                        // A missing name attribute throws. An empty one stops the load, and the
                        // remaining files are not read.
                        if (FullName.Length == 0) {
                            Debug.LogError("ERROR атрибут name у тега "+ITEM_TAG+" не найден");
                            return false;
                        }

                        itemInventory.Dictionary_Data.Add("name", FullName);

                        // Найдем и перебирем все дочерние элемены предмета инвентаря
                        XmlNodeList childList2 = childQuery.ChildNodes;
                        foreach (XmlNode childQuery2 in childList2) {
                            // Проигнорируем все элементы, содержащие символ "#"
                            if(childQuery2.Name == "#comment")
                                continue;

                            // An empty value stops the whole item load, not just this item.
                            if (childQuery2.InnerText.Length == 0) {
                                Debug.LogError("ERROR значение переменной "+childQuery2.Name+" пустое");
                                return false;
                            }

                            // A repeated child name, or a child called "name", makes Add throw.
                            itemInventory.Dictionary_Data.Add(childQuery2.Name, childQuery2.InnerText);
                        }

                        // If the saved slot no longer exists, AddItemToSlot returns false. There
                        // is no fallback to the default slot.
                        if (itemInventory.Init()) {

                            // Если такой предмет сохранен, ставим в купе с его слотом
                            if (dict_State.ContainsKey(FileName)) {
                                // Присоединяем предмет в слот
                                AddItemToSlot(dict_State[FileName], itemInventory);
                            } else {
                                // Присоединяем предмет в слот, по умолчанию
                                AddItemToSlot(SLOTNAME_INVENTARY, itemInventory);
                            }

                            // Counts every item whose Init passed, whether or not it found space.
                            ItemCount++;
                        }
                    }
                }
            }
        }

        // False only when the library yields no valid item.
        if (ItemCount == 0) {
            return false;
        }
        Debug.Log("Инвентарь загружен, кол-во предметов = "+ItemCount);
        return true;
    }

    //---------------------------------------------------------------------
    // Сохраняем состояние инвентаря
    //---------------------------------------------------------------------
    private bool SaveState() {

        // Имя файла для записи состояние инвентаря
        string path = Application.dataPath + "/" + INVENTARY_STATE_FILENAME;

        // Writes one Item element for each item held in a slot's Items list. Unplaced items are
        // not written.
        XmlDocument doc = new XmlDocument();
        XmlElement root = doc.CreateElement("root");

        // Перебираем слоты в инветраре
        foreach (KeyValuePair<string, SlotInventory> kvSlot in Dictionary_Slots) {
            string SlotName = kvSlot.Key;
            SlotInventory SlotInvent = kvSlot.Value;

            // формируем тег
            foreach (ItemInventory cItemInventory in SlotInvent.Items) {

                XmlElement ItemElement = doc.CreateElement(ITEM_TAG);
                // LoadState only requires name to be non-empty; restoring is keyed on filename.
                ItemElement.SetAttribute(NAME_ATTRIBUTES,     cItemInventory.ItemName);
                ItemElement.SetAttribute(FILENAME_ATTRIBUTES, cItemInventory.gameObject.name);
                ItemElement.SetAttribute(SLOTNAME_ATTRIBUTES, SlotName);
                root.AppendChild(ItemElement);
            }
        }

        doc.AppendChild(root);
        // Overwrites any existing state file at this path.
        doc.Save(path);

        return true;
    }

    //---------------------------------------------------------------------
    // Загружаем состояние инвентаря
    //---------------------------------------------------------------------
    private void LoadState(Dictionary<string, string> dict_State) {

        // Имя файла для записи состояние инвентаря
        string path = Application.dataPath + "/" + INVENTARY_STATE_FILENAME;

        XmlDocument doc = new XmlDocument();  
        // External DTDs and entities in the state file are not fetched.
        doc.XmlResolver = null;

        // Если есть файл, то грузим его
        if (File.Exists(path)) {
            // With no state file the map stays empty, and every item goes to Slot_Inventary.
            doc.Load(path);
        } else {
            return;
        }

        // Найдем все элементы с тегом ITEM_TAG
        XmlNodeList elemList = doc.GetElementsByTagName("root");

        // Переберем в цикле все найденные элементы
        foreach (XmlNode xmlRoot in elemList) { 
            // Проигнорируем все элементы, содержащие символ "#"
            if (xmlRoot.Name == "#comment")
                continue;

            // Для каждого элемента "root" найдем и переберем в цикле его все дочерние элементы 
            XmlNodeList childList = xmlRoot.ChildNodes;
            foreach (XmlNode childQuery in childList) {
                // Проигнорируем все элементы, содержащие символ "#"
                if(childQuery.Name == "#comment")
                    continue;
                
                if (childQuery.Name == ITEM_TAG) {

                    // Any of the three attributes missing makes this throw. An empty value only
                    // logs a warning.
                    string NamePrefab = childQuery.Attributes[NAME_ATTRIBUTES].Value;
                    string NameFile   = childQuery.Attributes[FILENAME_ATTRIBUTES].Value;
                    string NameSlot   = childQuery.Attributes[SLOTNAME_ATTRIBUTES].Value;

                    if (NamePrefab.Length !=0 && NameFile.Length != 0 && NameSlot.Length != 0) {
                        // The first entry for a file name wins; later duplicates are only logged.
                        if (!dict_State.ContainsKey(NameFile)) {
                            dict_State.Add(NameFile, NameSlot);
                        } else {
                            Debug.LogWarning("дублирование предмета с именем " + NameFile); 
                        }
                    } else {
                        Debug.LogWarning("текущая запись состояние предмета пустая или не заполнена");
                    }
                }
            }
        }
    }
}
