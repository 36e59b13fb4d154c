using UnityEngine;
using UnityEngine.UI;

// "Level 01", the HUD widgets: the clear-path button, the shop panel's animation event, PanelAutoResize,
// and on the camera the right and setting panels (local z 1 shown, -7 behind the camera) and the two
// button rows that place themselves from the camera.
public static class WidgetsScenePart
{
    public static void Build(Transform canvas, Transform camera)
    {
        GameObject clear = MenuSceneScene.Ui("ButtonClearPathUnitEnemy", canvas);
        clear.AddComponent<Image>();
        clear.AddComponent<ButtonClearPathUnitEnemy>();
        MenuSceneScene.Ui("PanelShop", canvas).AddComponent<UIAnimationEvent>();
        MenuSceneScene.Ui("PanelAutoResize", canvas).AddComponent<PanelAutoResize>();
        OnCamera<RightPanel>(camera, new Vector3(5.69f, 0, 1));
        OnCamera<SettingPanel>(camera, new Vector3(0, 3, 1));
        OnCamera<TowerButtonsAutoResize>(camera, new Vector3(0, 0, 0));
        OnCamera<DownMenuButtonsAutoResize>(camera, new Vector3(0, -4.5f, 0));
    }

    static void OnCamera<T>(Transform camera, Vector3 local) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.SetParent(camera, false);
        go.transform.localPosition = local;
        go.AddComponent<T>();
    }
}
