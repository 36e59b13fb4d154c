/*
 * Collects the DataManager and the scene's engine components into static properties that any code
 * can reach, then starts the engines. Awake finds or creates the DataManager, looks up each engine
 * by tag and builds the start order. StartupManagers waits for the device identifier and the
 * DataManager, calls Startup on each engine, and then polls until all of them report Started.
 * isGameWork reads the level engine's flags to tell whether play is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Managers : MonoBehaviour
{
    /// <summary>
    /// These are static, so their values outlive this component; a tag that is not found in a later
    /// scene leaves the previous value in place.
    /// </summary>
    public static DataManager dataManager { get; private set; }
    public static EngineLevel engineLevel { get; private set; }
    public static EngineStrike engineStrike { get; private set; }
    public static EngineTower engineTower { get; private set; }
    public static EngineAudio engineAudio { get; private set; }
    public static EngineShop engineShop { get; private set; }

    public static DataLevel dataLevel { get; private set; }

    public GameObject DataManagerPrefab;

    private List<IGameManager> _startSequence;

    /// <summary>
    /// True only when Awake created the DataManager because no object carried its tag.
    /// </summary>
    bool isCreateDataManager;
    // Load DataManager & Engines
    void Awake()
    {
        GameObject dataManagerObject = GameObject.FindGameObjectWithTag("DataManager");
        if (dataManagerObject == null)
        {
            dataManagerObject = (GameObject)Instantiate(DataManagerPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
            isCreateDataManager = true;
        }

        dataManager = dataManagerObject.GetComponent<DataManager>();

        GameObject dataLevelObject = GameObject.FindGameObjectWithTag("DataLevel");
        if (dataLevelObject != null)
        {
            dataLevel = dataLevelObject.GetComponent<DataLevel>();
        }


        GameObject engineLevelObject = GameObject.FindGameObjectWithTag("EngineLevel");
        if (engineLevelObject != null)
        {
            engineLevel = engineLevelObject.GetComponent<EngineLevel>();
        }

        GameObject engineStrikeObject = GameObject.FindGameObjectWithTag("EngineStrike");
        if (engineStrikeObject != null)
        {
            engineStrike = engineStrikeObject.GetComponent<EngineStrike>();
        }

        GameObject engineTowerObject = GameObject.FindGameObjectWithTag("EngineTower");
        if (engineTowerObject != null)
        {
            engineTower = engineTowerObject.GetComponent<EngineTower>();
        }

        GameObject engineAudioObject = GameObject.FindGameObjectWithTag("EngineAudio");
        if (engineAudioObject != null)
        {
            engineAudio = engineAudioObject.GetComponent<EngineAudio>();
        }

        GameObject engineShopObject = GameObject.FindGameObjectWithTag("EngineShop");
        if (engineShopObject != null)
        {
            engineShop = engineShopObject.GetComponent<EngineShop>();
        }


        // Startup is called in this order: strike, tower, level, audio, shop. Every entry is
        // dereferenced later, so all five tagged engines must exist in the scene.
        _startSequence = new List<IGameManager>();
        _startSequence.Add(engineStrike);
        _startSequence.Add(engineTower);
        _startSequence.Add(engineLevel);
        _startSequence.Add(engineAudio);
        _startSequence.Add(engineShop);

        StartCoroutine(StartupManagers());
    }

    /// <summary>
    /// Holds the last result of isGameWork and changes only when isGameWork is called.
    /// </summary>
    public static bool isGameWork_cached = false;
    
    public static bool isGameWork()
    {
        // Play counts as running only when the level engine exists, has started, and is not
        // loading, paused, in options or at game over.
        if ((engineLevel != null) && (engineLevel.status == ManagerStatus.Started) && (engineLevel.isLoadingGame == false) && (engineLevel.isPause == false) && (engineLevel.isOptions == false) && (engineLevel.isGameOver == false))
        {
            isGameWork_cached = true;
            return true;
        }
        isGameWork_cached = false;
        return false;
    }

    // Активация всех Engine
    IEnumerator StartupManagers()
    {
        // Ждём пока Device не получит уникальный ID.
        while (SystemInfo.deviceUniqueIdentifier == null)
        {
            yield return null;
        }
        while (dataManager.status != ManagerStatus.Started)
        {
            yield return null;
        }

        // Stores the open scene as the current level, so a later load through LoadScene returns to
        // it.
        if (isCreateDataManager)
        {
            dataManager.UserData.CurrentLevelName = SceneManager.GetActiveScene().name;
        }

        // Распределяем запуск
        foreach (IGameManager manager in _startSequence)
        {
            // Startup is called on every engine before any status is checked, so the engines may
            // finish starting in any order.
            manager.Startup();
        }

        // Ожидаем перезарядку всех менеджеров
        int numModules = _startSequence.Count;
        int numReady = 0;

        // The count restarts from zero each frame, so the loop ends only on a frame where every
        // engine reports Started at the same time.
        while (numReady < numModules)
        {
            numReady = 0;

            foreach (IGameManager manager in _startSequence)
            {
                if (manager.status == ManagerStatus.Started)
                {
                    numReady++;
                }
            }

            yield return null;
        }
    }
}
