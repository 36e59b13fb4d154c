using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Кнопка авиаудара: префаб оружия и значения, которые оружие читает из Dictionary_CurrentValue.
/// ButtonSendMessage вызывает ButtonClick_Down, удар взводится, EngineStrike запускает его.
/// </summary>
public class StrikeBase : MonoBehaviour
{
    [System.Serializable]
    public class StrikeValue
    {
        public string Name;
        public float Value;
    }

    public GameObject WeaponPrefab;
    // Копируются в Dictionary_CurrentValue оружия
    public List<StrikeValue> Values;
    // Точка вылета относительно цели (мина и шаровая молния появляются в самой цели)
    public Vector2 StartOffset;

    public void ButtonClick_Down()
    {
        Managers.engineStrike.ArmedStrike = this;
    }
}
