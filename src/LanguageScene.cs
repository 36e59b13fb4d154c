/// <summary>
/// Language scene.cs
/// Menu and other game settings
/// </summary>
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Lets the player pick a game language from a group of toggles, stores it in PlayerPrefs and
/// returns to "SplashScene". Start maps toggles by GameObject name, turns on the saved one and
/// disables OK. Init then finds or creates the tagged DataManager and waits for it to start before
/// converting two texts and running a fade. Update enables OK only while a toggle is on, and Escape
/// fades back without saving. The Clear button wipes all saved data on its third press, rewrites
/// user data, waits for cloud saves and quits.
/// </summary>
public class LanguageScene : MonoBehaviour 
{
    public GameObject DataManagerPrefab;
    private DataManager dataManager;
    public ToggleGroup Language_Group;
    public Button btnOK;
    public Image ImageBlackBackground;
    public Toggle[] ToggleList;
    public Text ArabFix;
    public Text FarsiFix;
    /// <summary>
    /// Keys are toggle GameObject names, so they must match the saved "LanguageSelected" value and
    /// the xmlLanguage entry names; Add throws if two toggles share a name.
    /// </summary>
    private Dictionary<string, Toggle> Dictionary_Toggle = new Dictionary<string, Toggle>();
    /// <summary>
    /// Counts Clear presses; it is only ever incremented.
    /// </summary>
    private int double_click;

    void Start()
    {
        foreach (Toggle itemToggle in ToggleList)
        {
            Dictionary_Toggle.Add(itemToggle.name, itemToggle);
        }

        // Falls back to "English" when no language has been saved.
        string languageSelected = PlayerPrefs.GetString ("LanguageSelected", "English");
        if (Dictionary_Toggle.ContainsKey (languageSelected))
        {
            Dictionary_Toggle [languageSelected].isOn = true;
        }

        // Stays disabled until Update sees an active toggle in the group.
        btnOK.interactable = false;

        StartCoroutine(Init());
    }
	
    IEnumerator Init()
    {
        GameObject dataManagerObject = GameObject.FindGameObjectWithTag("DataManager");
        if (dataManagerObject == null)
        {
            dataManagerObject = Instantiate(DataManagerPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        }
		if (dataManagerObject != null)
		{
            dataManager = dataManagerObject.GetComponent<DataManager>();
        }

        // Polls once per frame until the DataManager reports Started, since the text conversion
        // and fade below rely on it.
        while (dataManager.status != ManagerStatus.Started)
        {
            yield return null;
        }

        ArabFix.text = dataManager.ConvertLanguageText(ArabFix.text);
        FarsiFix.text = dataManager.ConvertLanguageText(FarsiFix.text);

        // Called with target 0 and an empty scene name, unlike the exits, which pass 1 and
        // "SplashScene".
        StartCoroutine(dataManager.FadeTransitionScene(ImageBlackBackground, 0f, string.Empty));
    }

    void Update()
    {
        if (Language_Group.AnyTogglesOn()) 
		{
            btnOK.interactable = true;
        } 
		else 
		{
            btnOK.interactable = false;
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            StartCoroutine(dataManager.FadeTransitionScene(ImageBlackBackground, 1f, "SplashScene"));
        }
    }

    public void ButtonClick_OK()
    {
        // Only the first active toggle is read.
        IEnumerator activeToggles = Language_Group.ActiveToggles().GetEnumerator();
        if (activeToggles != null)
        {
            activeToggles.MoveNext();
            Toggle activeToggle = activeToggles.Current as Toggle;
            if (activeToggle != null)
            {
                // The choice is saved and languages reloaded only when an xmlLanguage entry has
                // the same name; the scene fades back either way.
                for (int i = 0; i < dataManager.xmlLanguage.Length; i++)
                {
                    if (dataManager.xmlLanguage[i].name == activeToggle.name)
                    {
                        PlayerPrefs.SetString("LanguageSelected", activeToggle.name);
                        PlayerPrefs.Save();

                        dataManager.LoadLanguages();
                        break;
                    }
                }
                StartCoroutine(dataManager.FadeTransitionScene(ImageBlackBackground, 1f, "SplashScene"));
            }
        }
    }

    public void ButtonClick_Clear()
    {
        // The counter is checked before it is incremented: presses one and two only count, press
        // three sees 2 and resets, and later presses see 3 or more and do nothing.
        if (double_click == 2)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
            dataManager.LoadUserData();
            dataManager.LoadUserDataLevels();
            dataManager.ModifyUserData = true;
            dataManager.ModifyUserDataLevels = true;
            dataManager.SaveUserData(true);
            dataManager.SaveUserDataLevels(true);
            StartCoroutine(QuitCorutine());   
        }
        double_click++;
    }

    IEnumerator QuitCorutine()
    {
        // For each data set whose cloud status is not NOT_WORK, waits until CONNECT ends and then
        // until PROCESS_SAVE ends, so the forced saves can finish before the application quits.
        if (dataManager.CloudStatus_UserData != DataManager.CLOUD_STATUS.NOT_WORK)
        {
            while (dataManager.CloudStatus_UserData == DataManager.CLOUD_STATUS.CONNECT)
            {
                yield return null;
            }
            while (dataManager.CloudStatus_UserData == DataManager.CLOUD_STATUS.PROCESS_SAVE)
            {
                yield return null;
            }
        }
        if (dataManager.CloudStatus_UserDataLevels != DataManager.CLOUD_STATUS.NOT_WORK)
        {
            while (dataManager.CloudStatus_UserDataLevels == DataManager.CLOUD_STATUS.CONNECT)
            {
                yield return null;
            }
            while (dataManager.CloudStatus_UserDataLevels == DataManager.CLOUD_STATUS.PROCESS_SAVE)
            {
                yield return null;
            }
        }

        Application.Quit();
    }
}
