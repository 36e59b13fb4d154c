using UnityEngine;

/// <summary>
/// Тряска камеры от взрывов: затухающее случайное смещение, если пользователь её не отключил.
/// </summary>
public class CameraEffectSnake : MonoBehaviour
{
    public float SnakePower;
    public float AddPower = 0.05f;
    public float MaxPower = 0.2f;
    // Затухание в секунду
    public float Damping = 0.5f;

    Vector3 offset;

    public void AddExplosionForSnake()
    {
        if (Managers.dataManager.UserData.EnableShake)
            SnakePower = Mathf.Min(SnakePower + AddPower, MaxPower);
    }

    // Смещение прошлого кадра снимается, так что камеру можно двигать и другим скриптам
    void LateUpdate()
    {
        if (SnakePower <= 0 && offset == Vector3.zero)
            return;
        transform.position -= offset;
        offset = new Vector3(Random.Range(-SnakePower, SnakePower), Random.Range(-SnakePower, SnakePower), 0);
        transform.position += offset;
        SnakePower = Mathf.MoveTowards(SnakePower, 0, Damping * Time.deltaTime);
    }
}
