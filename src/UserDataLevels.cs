using System;
using System.Collections.Generic;

// Запись по уровням, хранится в PlayerPrefs "UserDataLevels" (JSON)
[Serializable]
public class UserDataLevels
{
    public List<string> CompleteLevels = new List<string>();
}
