/*
 * Holds the player's settings; field initializers give a new instance full volumes and most
 * effects on.
 */
using System;

// Настройки игрока, хранятся в PlayerPrefs "UserData" (JSON)
[Serializable]
public class UserData
{
    public string CurrentLevelName = "Level 01";
    public int SelectedDifficulty;
    public float SoundVolume = 1f;
    public float MusicVolume = 1f;
    public float TreesAlpha = 1f;
    public bool PlayGameService;
    public bool EnableShake = true;
    public bool EnableCanvasAnimate = true;
    /// <summary>
    /// Off makes EngineLevel.ExplodeObject return before creating any explosion or crater.
    /// </summary>
    public bool EnableExplosion = true;
    public bool EnableSmoke = true;
    public bool EnableLeaves = true;
    public bool EnableWater = true;
    public bool Enable60FPS = true;
    public bool MaxScale;
    /// <summary>
    /// Turns on the Debug.Log line for each hit in UnitEnemy.AddDamage.
    /// </summary>
    public bool DamageLog;
    public bool DisplayFPS;
    public bool NearestPath;
    public bool FontShadow = true;
}
