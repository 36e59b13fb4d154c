using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Grid-sized inventory item. InventoryManager fills Dictionary_Data before calling Init.
/// </summary>
public class ItemInventory : MonoBehaviour {
    // Имя предмета
    public string ItemName;
    // Имя слота, в котором лежит предмет
    public string SlotName;

    // Размер ячейки данной вещи
    public int SizeX;
    public int SizeY;
    // Координаты ячейки данной вещи
    public int IndexX;
    public int IndexY;

    // компоненты отображения 
    public Image ImageItem;
    // этикетка скоращенная
    public Text LabelItem;
    // панель для формирования этикетки
    public GameObject PanelLabelItem;

    // Словарь данных
    public Dictionary<string, string> Dictionary_Data = new Dictionary<string, string>();

    // Ширина иконки
    public int IconWidth = 32;
    // Высота иконки
    public int IconHeight = 32;

    // директория со спрайтами
    private static string DIRECTORY_SPRITE = "ImageInventory/";

    //-------------------------------------------------------------------------
    // Инициализация
    //-------------------------------------------------------------------------
    public bool Init() {

        if (Dictionary_Data.ContainsKey("name")) {
            ItemName = Dictionary_Data["name"];
        } else {
            return false;
        }

        // SizeX and SizeY are the item's footprint in cells. Non-numeric text makes Int32.Parse
        // throw.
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

        // Предмет вне инвентаря
        IndexX = -1;
        IndexY = -1;

        // Метод установки размера иконки
        SetImageSize(1.0f);

        // Rarity is required here: a missing key throws KeyNotFoundException. LabelItem and
        // PanelLabelItem must be assigned on the prefab.
        LabelItem.text = Dictionary_Data["name"]+ "\r\nRarity: "+Dictionary_Data["Rarity"] ;
        HideLabelItem();

        // По умолчанию выставляем размер предмета 1x1
        SetSpriteItem("SpriteName1X");

        return true;
    }

    //---------------------------------------------------------------------
    // Показываем этикетку скороченную
    //---------------------------------------------------------------------
    public void ShowLabelItem() {
        PanelLabelItem.SetActive(true);
    }

    //---------------------------------------------------------------------
    // Прячем этикетку скороченную
    //---------------------------------------------------------------------
    public void HideLabelItem() {
        PanelLabelItem.SetActive(false);
    }

    //---------------------------------------------------------------------
    // Установка картинки из ресурсов
    //---------------------------------------------------------------------
    public void SetSpriteItem(string spriteName) {
        // A missing key leaves the sprite unchanged. A key whose sprite is not under Resources
        // sets it to null.
        if (Dictionary_Data.ContainsKey(spriteName)) { 
            ImageItem.sprite = Resources.Load<Sprite>(DIRECTORY_SPRITE + Dictionary_Data[spriteName]);
        }
    }

    //---------------------------------------------------------------------
    // Установка размер иконки с учетом коэффициента масштабирования szCoeff
    //---------------------------------------------------------------------
    public void SetImageSize(float szCoeff) {
        // With 32-pixel icons, a 2x3 item at coefficient 1 becomes 64 by 96.
        RectTransform myTransform = GetComponent<RectTransform>();

        // Меняем размер спрайта 
        myTransform.sizeDelta = new Vector2(
            IconWidth * SizeX * szCoeff, 
            IconHeight * SizeY * szCoeff
        );
    }
}
