/*
 * Runs before the game scene loads. It resets timeScale, finds or creates the tagged DataManager,
 * and waits for it to start. It then either shows a video ad under key ads_ll_12 and loads the
 * game scene from the ad's callback, or loads the scene directly. In the ad path, the callback
 * first saves the ad record, then sends two Analytics events that depend on whether a level load
 * or a continue is in progress, and only then changes scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using System.Collections.Generic;


public class UnityAdsShow : MonoBehaviour {

  public GameObject DataManagerPrefab;

  DataManager dataManager;
	// Use this for initialization
	void Start ()
  {
    // timeScale persists across scenes, and the WaitForSeconds below uses scaled time, so it would
    // never finish at scale zero.
    Time.timeScale = 1f;
    StartCoroutine(Init());    		 
	}

  IEnumerator Init()
  {
    // Reuses an existing object tagged DataManager and instantiates the prefab only when none is
    // found.
    GameObject dataManagerObject = GameObject.FindGameObjectWithTag("DataManager");
	  if (dataManagerObject == null)
	  {
      dataManagerObject = Instantiate(DataManagerPrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
    }
	  if (dataManagerObject != null)
	  {
      dataManager = dataManagerObject.GetComponent<DataManager>();
    }
    // Polls each frame until the manager reports Started. dataManager must be non-null here, so
    // the found or created object needs a DataManager component.
    while (dataManager.status != ManagerStatus.Started)
	  {
      yield return null;
    }
    yield return new WaitForSeconds(0.3f);

	  // The LOAD_LEVEL "ads" price entry and the key ads_ll_12 decide whether an ad is due, and
	  // the same pair is passed to ShowAdsVideo.
	  if (dataManager.isShowAdsVideo(dataManager.Dictionary_Price["LOAD_LEVEL"]["ads"], "ads_ll_12"))
	  {
      DataManager.RewardedVideoAdsCallBackDelegate rewardedAction = (result) =>
      {
        // Stores the record for this key as JSON through SavePlayerPrefs under the same key.
        if (DataManager.Dictionary_ShowAds.ContainsKey("ads_ll_12"))
        {
          dataManager.SavePlayerPrefs("ads_ll_12", JsonUtility.ToJson(DataManager.Dictionary_ShowAds["ads_ll_12"]));
        }

        // For example, if GetLevelNumber returns 3, levelno is "Level 3".
        string levelno = "Level " + dataManager.GetLevelNumber(dataManager.UserData.CurrentLevelName);
        // Both branches send a general event and a per-level event; they differ only in the first
        // key, Load Level versus Continue Level.
        if (!dataManager.isContinueLoadLevel)
        {
          string eventName = "_SkippableVideoAd";
          Analytics.CustomEvent(eventName, new Dictionary<string, object>
          {
              { "Load Level", levelno + "(" + dataManager.UserData.CurrentLevelName + ")"},
              { "Level Name", dataManager.UserData.CurrentLevelName},
              { "Level Display Name", levelno},
              { "Difficulty", dataManager.UserData.SelectedDifficulty},
              { "Version", Application.version}
          });


          string eventName2 = "_SkippableVideoAd - " + levelno + "(" + dataManager.UserData.CurrentLevelName + ")";
          Analytics.CustomEvent(eventName2, new Dictionary<string, object>
          {
              { "Wave", "Wave " + dataManager.WaveNumberLoadLevel},
              { "Difficulty", dataManager.UserData.SelectedDifficulty},
              { "Version", Application.version},              
          });          

        }
        else
        {
          string eventName = "_SkippableVideoAd";
          Analytics.CustomEvent(eventName, new Dictionary<string, object>
          {
              { "Continue Level", levelno + "(" + dataManager.UserData.CurrentLevelName + ")"},
              { "Level Name", dataManager.UserData.CurrentLevelName},
              { "Level Display Name", levelno},
              { "Difficulty", dataManager.UserData.SelectedDifficulty},
              { "Version", Application.version}
          });


          string eventName2 = "_SkippableVideoAd - " + levelno + "(" + dataManager.UserData.CurrentLevelName + ")";
          Analytics.CustomEvent(eventName2, new Dictionary<string, object>
          {
              { "Wave", "Wave " + dataManager.WaveNumberLoadLevel},
              { "Difficulty", dataManager.UserData.SelectedDifficulty},
              { "Version", Application.version},
          });
        }

        // The scene change happens only inside this callback, so the game scene loads once
        // ShowAdsVideo calls back.
        SceneManager.LoadScene(dataManager.LoadGameSceneName);
      };
      dataManager.ShowAdsVideo(dataManager.Dictionary_Price["LOAD_LEVEL"]["ads"],
                               "ads_ll_12",
                               rewardedAction);
    }
    else
	  {
      // When no ad is due, the game scene loads without analytics or saving.
      SceneManager.LoadScene(dataManager.LoadGameSceneName);
    }
  }

}
