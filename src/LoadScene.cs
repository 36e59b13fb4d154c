/*
 * Shows a loading screen while the level named in the DataManager's user data loads in the
 * background. Start picks a random step count and launches Init. Init finds or creates the
 * DataManager, waits for it to report Started, fills the localized tip list through InitLang,
 * shows one random tip, and then starts a fade-in and LoadGameScene side by side. LoadGameScene
 * holds back scene activation and raises the shown percentage in fixed steps. The screen therefore
 * lasts at least MinimumTimeLeftLoading seconds and reaches 100 % only once the load itself is
 * nearly done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    public GameObject DataManagerPrefab;
    DataManager dataManager;

    /// <summary>
    /// Keys 0 to 16, one per loading tip, filled by InitLang; Add throws on a repeated key, so
    /// InitLang must run only once per instance.
    /// </summary>
    Dictionary<int, string> Dictionary_Description = new Dictionary<int, string>();

    Dictionary<string, string> Dictionary_Lang = new Dictionary<string, string>();

    public Text labelInfo;
    public Text labelLoading;
    public Text labelPercent;

    /// <summary>
    /// Seconds over which the percentage climbs from 0 to 100 %; a slow load can stretch this time
    /// but never shorten it.
    /// </summary>
    public float MinimumTimeLeftLoading = 3;
    /// <summary>
    /// Number of evenly spaced values the percentage passes through; the integer Random.Range
    /// excludes its upper bound, so this is 11 to 16.
    /// </summary>
    int rndStepPercent;

    public Image ImageBlackBackground;

    void Start()
    {
        // Resets the time scale so Time.deltaTime and WaitForSeconds advance even if the previous
        // scene left the game paused at zero.
        Time.timeScale = 1;
        rndStepPercent = Random.Range(11, 17);
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        // Поиск и Инициализация DataManager
        GameObject dataManagerObject = GameObject.FindGameObjectWithTag("DataManager");
        // A DataManager kept from an earlier scene is reused; a new one comes from the prefab only
        // when no object carries the tag.
        if (dataManagerObject == null)
        {
            dataManagerObject = (GameObject)Instantiate(DataManagerPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
        }
        if (dataManagerObject != null)
        {
            dataManager = dataManagerObject.GetComponent<DataManager>();
        }
        // Its language dictionary and user data are not read until it reports Started.
        while (dataManager.status != ManagerStatus.Started)
        {
            yield return null;
        }

        Dictionary_Lang = dataManager.Dictionary_Languages;

        InitLang();

        // Random.Range(0, Count) excludes Count, so with 17 tips any key from 0 to 16 can be
        // picked.
        labelInfo.text = Dictionary_Description[Random.Range(0, Dictionary_Description.Count)];
        labelPercent.text = "0 %";

        // Переход через экран затемнения
        StartCoroutine(dataManager.FadeTransitionScene(ImageBlackBackground, 0f, string.Empty));

        // Runs alongside the fade coroutine rather than after it.
        StartCoroutine(LoadGameScene());
    }

    // Init Language
    void InitLang()
    {
        // Indexing throws KeyNotFoundException if the language dictionary lacks any of these keys.
        labelLoading.text = Dictionary_Lang["LABEL_LOADING"];

        int i = 0;
        Dictionary_Description.Add(i, Dictionary_Lang["LABEL_LOADING_INFO_1"]);
        i++;
        Dictionary_Description.Add(i, Dictionary_Lang["LABEL_LOADING_INFO_2"]);
        i++;
        Dictionary_Description.Add(i, Dictionary_Lang["LABEL_LOADING_INFO_3"]);
        i++;
        Dictionary_Description.Add(i, Dictionary_Lang["LABEL_LOADING_INFO_4"]);
        i++;
        Dictionary_Description.Add(i, Dictionary_Lang["LABEL_LOADING_INFO_5"]);
        i++;
        Dictionary_Description.Add(i, Dictionary_Lang["LABEL_LOADING_INFO_6"]);
        i++;
        Dictionary_Description.Add(i, Dictionary_Lang["LABEL_LOADING_INFO_7"]);
        i++;
        Dictionary_Description.Add(i, Dictionary_Lang["LABEL_LOADING_INFO_8"]);
        i++;
        Dictionary_Description.Add(i, Dictionary_Lang["LABEL_LOADING_INFO_9"]);
        i++;
        Dictionary_Description.Add(i, Dictionary_Lang["LABEL_LOADING_INFO_10"]);
        i++;
        Dictionary_Description.Add(i, Dictionary_Lang["LABEL_LOADING_INFO_11"]);
        i++;
        Dictionary_Description.Add(i, Dictionary_Lang["LABEL_LOADING_INFO_12"]);
        i++;
        Dictionary_Description.Add(i, Dictionary_Lang["LABEL_LOADING_INFO_13"]);
        i++;
        Dictionary_Description.Add(i, Dictionary_Lang["LABEL_LOADING_INFO_14"]);
        i++;
        Dictionary_Description.Add(i, Dictionary_Lang["LABEL_LOADING_INFO_15"]);
        i++;
        Dictionary_Description.Add(i, Dictionary_Lang["LABEL_LOADING_INFO_16"]);
        i++;
        Dictionary_Description.Add(i, Dictionary_Lang["LABEL_LOADING_INFO_17"]);
    }

    // Переход на игровое поле
    IEnumerator LoadGameScene()
    {
        yield return new WaitForSeconds(0.6f);
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(dataManager.UserData.CurrentLevelName);
        // LoadSceneAsync returns null when the name does not match a loadable scene; the saved
        // name is then replaced with Level 01 and flagged as modified, and a second failure ends
        // the coroutine with an exception.
        if (asyncLoad == null)
        {
            dataManager.UserData.CurrentLevelName = "Level 01";
            dataManager.ModifyUserData = true;
            asyncLoad = SceneManager.LoadSceneAsync(dataManager.UserData.CurrentLevelName);
            if (asyncLoad == null)
            {
                Debug.LogError("LoadSceneAsync(" + dataManager.UserData.CurrentLevelName + ") Error");
                throw new System.Exception("LoadSceneAsync(" + dataManager.UserData.CurrentLevelName + ") Error");
            }
        }
        // While activation is held back, Unity's load progress stops at 0.9, so the loop below
        // treats 0.9 as finished.
        asyncLoad.allowSceneActivation = false;

        float currentTimeleft = 0;
        float[] stepList = new float[rndStepPercent];
        // Evenly spaced fractions from 0 to 1 inclusive; with 11 steps they are 0, 0.1 … 1.0, and
        // the last is exactly 1 because i equals the divisor.
        for (int i = 0; i < rndStepPercent; i++) { stepList[i] = ((float)i / (rndStepPercent - 1)); }// RND step        
        int indexStepList = 0;
        float progress = 0;

        while (true)
        {
            currentTimeleft += Time.deltaTime;
            // While the load is below 0.9, elapsed time is capped just under the minimum so the
            // ratio stays below 1 and the final step cannot be reached; with 3 seconds and 11
            // steps it peaks at 2.9 / 3 ≈ 0.97, which shows 90 %.
            if (asyncLoad.progress < 0.9f)
            {
                if (currentTimeleft > MinimumTimeLeftLoading)
                {
                    currentTimeleft = MinimumTimeLeftLoading - 0.1f;
                }
            }
            // Advances at most one step per frame; with 3 seconds and 11 steps, each 0.3 seconds
            // adds 10 %.
            if ((currentTimeleft / MinimumTimeLeftLoading) >= stepList[indexStepList])
            {
                progress = stepList[indexStepList];
                if (indexStepList < (rndStepPercent - 1))
                {
                    indexStepList++;
                }
            }

            labelPercent.text = ((int)(progress * 100)).ToString() + " %";

            // The exact comparison works because the last step value is exactly 1; allowing
            // activation then lets the new scene replace this one.
            if (progress == 1)
            {
                asyncLoad.allowSceneActivation = true;
                break;
            }

            yield return null;
        }

    }
    
} // End of Script
