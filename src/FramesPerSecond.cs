/*
 * Shows the data manager's frames-per-second value with two decimals in the Text on the same
 * object, refreshing it about every half second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using EngineDefine;

using GameManagers;

public class FramesPerSecond : MonoBehaviour {
    private Text textMesh;
    static float updateInterval = 0.5F;
    
    void Start() {
        textMesh = GetComponent<Text>();
        // Without a Text component the coroutine never starts and nothing is shown.
        if (textMesh != null) {
            StartCoroutine(ShowFps());
        }
    }

    private IEnumerator ShowFps() {
        // Waits frame by frame until the data manager reports Started before reading FPS.
        while(Managers.dataManager.status != ManagerStatus.Started) {
            yield return null;
        }

        while (true)
        {
            textMesh.text = Managers.dataManager.FPS.ToString("f2");
            float timeLeft = updateInterval;
            while (timeLeft > 0.0f)
            {
                timeLeft -= Time.deltaTime;
                yield return null;
            }
        }
    }
}
