using UnityEngine;
using UnityEngine.UI;

// HorizontalScrollSnap as its scene sets it up: the snap and its ScrollRect (horizontal only) on a
// 400-wide viewport, the content ScreensContainer 5 pages of 400 wide; the page it reports goes to the
// label SelectedItem. `call HorizontalScrollSnap Init` starts it; a press and a release elsewhere drag.
public static class HorizontalScrollSnapScene
{
    public static void Build()
    {
        Transform canvas = MenuSceneScene.Canvas();
        GameObject go = MenuSceneScene.Ui("HorizontalScrollSnap", canvas);
        go.SetActive(false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(400, 300);
        HorizontalScrollSnap snap = go.AddComponent<HorizontalScrollSnap>();
        snap.Screens = 5;
        snap.ScrollRectObject = go.GetComponent<ScrollRect>();
        snap.ScrollRectObject.vertical = false;
        RectTransform content = (RectTransform)MenuSceneScene.Ui("ScreensContainer", go.transform).transform;
        content.sizeDelta = new Vector2(400 * snap.Screens, 300);
        snap.ScrollRectObject.content = content;
        snap.ScreensContainer = content;
        Text page = MenuSceneScene.Label("SelectedItem", canvas);
        snap.SelectedItem = i => page.text = i.ToString();
        ComponentScene.Root = go; // show prints its inspector numbers
        go.SetActive(true);
    }
}
