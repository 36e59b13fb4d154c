using System;

// Запись по уровням, хранится в PlayerPrefs "UserDataLevels" (JSON); полей пока никто не читает
[Serializable]
public class UserDataLevels
{
}
