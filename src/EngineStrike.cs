using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Авиаудары. Кнопка (StrikeBase) взводит удар, следующий drop или отпускание на карте
/// (PanelStrikeEvent) запускает его оружие в эту точку мира. Без взведённого удара ничего не летит.
/// </summary>
public class EngineStrike : MonoBehaviour, IGameManager
{
    public ManagerStatus status { get; private set; }

    // Взведённый удар, null - ни один
    public StrikeBase ArmedStrike;

    public void Startup()
    {
        status = ManagerStatus.Initializing;
        PanelStrikeEvent.OnDropAction += OnPanelRelease;
        PanelStrikeEvent.OnUpAction += OnPanelRelease;
        status = ManagerStatus.Started;
    }

    void OnDestroy()
    {
        PanelStrikeEvent.OnDropAction -= OnPanelRelease;
        PanelStrikeEvent.OnUpAction -= OnPanelRelease;
    }

    void OnPanelRelease(PointerEventData eventData)
    {
        if (ArmedStrike == null) return;
        StrikeBase strike = ArmedStrike;
        // Один удар на одно нажатие кнопки
        ArmedStrike = null;
        Launch(strike, Camera.main.ScreenToWorldPoint(eventData.position));
    }

    /// <summary>
    /// Создаёт оружие удара: вылет из point + StartOffset, цель point; дальше оружие живёт само (Start).
    /// </summary>
    public void Launch(StrikeBase strike, Vector2 point)
    {
        Vector2 start = point + strike.StartOffset;
        Vector2 direction = (point - start).normalized;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90;
        GameObject weaponObject = Instantiate(strike.WeaponPrefab, start, Quaternion.Euler(0, 0, angle)) as GameObject;
        Weapon weapon = weaponObject.GetComponent<Weapon>();
        foreach (StrikeBase.StrikeValue item in strike.Values)
            weapon.Dictionary_CurrentValue[item.Name] = item.Value;
        weapon.VirtualPosition = start;
        weapon.VirtualAngle = angle;
        weapon.TargetPoint = point;

        // Шаровая молния - живой юнит башен, EngineTower убирает её по окончании жизни
        if (weapon is WLightningFireBall)
            Managers.engineTower.TowerList.Add(weapon);
    }
}
