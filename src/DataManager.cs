/*
 * Keeps the game's shared data alive across scene loads. It loads the chosen language's XML
 * strings and the player's JSON settings and level progress from PlayerPrefs, applies frame rate
 * and volumes, and can wait for Play Games sign-in before marking itself Started. Other code edits
 * UserData and UserDataLevels, sets the Modify flags and calls the Save methods, which write
 * PlayerPrefs and, when signed in with the service enabled, push the same JSON to cloud saves.
 * Right-to-left text goes through ConvertLanguageText, which shapes Arabic and Farsi letters and
 * reverses each line. Ad counts per key live in a static dictionary backed by PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.Purchasing;

// Менеджер данных: языки, данные игрока, экранные переходы, сервисы. Живёт между сценами (тег "DataManager")
public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Set to Initializing in Awake and to Started only at the end of Start, after data is loaded
    /// and any sign-in wait has ended.
    /// </summary>
    public ManagerStatus status { get; private set; }

    // Языки: имя ассета = имя языка (English, Russian...)
    public TextAsset[] xmlLanguage;
    /// <summary>
    /// Filled by LoadLanguages: each child element name of the XML root is a key and its inner text
    /// the value; a repeated element name keeps the last text.
    /// </summary>
    public Dictionary<string, string> Dictionary_Languages = new Dictionary<string, string>();

    // Музыка меню; звуки игры идут через группу микшера, громкость - параметр SoundVolume (дБ)
    public AudioSource AudioSourceMusic;
    public AudioMixer audioMixer;
    /// <summary>
    /// Fade length in unscaled seconds, so fades still run when Time.timeScale is zero.
    /// </summary>
    const float FadeTime = 0.5f; // секунды перехода

    public UserData UserData = new UserData();
    public UserDataLevels UserDataLevels = new UserDataLevels();
    /// <summary>
    /// SaveUserData and SaveUserDataLevels write nothing unless the matching flag is set or force
    /// is passed, and they clear it after writing.
    /// </summary>
    public bool ModifyUserData;
    public bool ModifyUserDataLevels;

    public enum CLOUD_STATUS { NOT_WORK, CONNECT, PROCESS_SAVE }
    public CLOUD_STATUS CloudStatus_UserData = CLOUD_STATUS.NOT_WORK;
    public CLOUD_STATUS CloudStatus_UserDataLevels = CLOUD_STATUS.NOT_WORK;

    /// <summary>
    /// Smoothed frame rate kept by Update, starting from 60 before any frame is measured.
    /// </summary>
    public float FPS = 60f;

    // Переход на уровень: сцена загрузки, продолжение с волны
    public string LoadGameSceneName = "LoadScene";
    public bool isContinueLoadLevel;
    public int WaveNumberLoadLevel;

    // Сервисы
    public bool isConnected { get { return Social.localUser.authenticated; } }
    /// <summary>
    /// True from the start of Authenticate until its callback runs; Start polls it to wait for
    /// sign-in.
    /// </summary>
    bool isSigning;
    public Dictionary<string, string> Dictionary_LeaderBoard = new Dictionary<string, string> { { "All", "leaderboard_all" } };
    public const string RemoveAdsProductID = "net.defensezone3.removeads";

    // Реклама: запись на ключ = число загрузок с последнего показа
    [Serializable]
    public class ShowAdsData { public int Count; }
    /// <summary>
    /// Static, so it outlives any one DataManager; each key is both the dictionary key and the
    /// PlayerPrefs key.
    /// </summary>
    public static Dictionary<string, ShowAdsData> Dictionary_ShowAds = new Dictionary<string, ShowAdsData>();
    // Цены: ["LOAD_LEVEL"]["ads"] = реклама на каждой N-й загрузке уровня
    public Dictionary<string, Dictionary<string, int>> Dictionary_Price = new Dictionary<string, Dictionary<string, int>>
    {
        { "LOAD_LEVEL", new Dictionary<string, int> { { "ads", 3 } } }
    };
    public delegate void RewardedVideoAdsCallBackDelegate(ShowResult result);

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        status = ManagerStatus.Initializing;
        // Cleared so that GetShowAdsData re-reads counts from PlayerPrefs rather than keeping them
        // from an earlier instance.
        Dictionary_ShowAds.Clear(); // записи читаются заново из PlayerPrefs
    }

    IEnumerator Start()
    {
        // Languages and player data must load before the lines below read UserData for frame rate
        // and volumes.
        LoadLanguages();
        LoadUserData();
        LoadUserDataLevels();
        Application.targetFrameRate = UserData.Enable60FPS ? 60 : 30;
        SetSoundVolume(UserData.SoundVolume);
        SetMusicVolume(UserData.MusicVolume);
        if (AudioSourceMusic != null && !AudioSourceMusic.isPlaying) AudioSourceMusic.Play();
        // Вход в Play Games, если игрок его включил; ждём ответа
        if (UserData.PlayGameService)
        {
            Authenticate(false);
            float t = 0;
            // Waits until the callback clears isSigning or 5 unscaled seconds pass, so an
            // unanswered sign-in never blocks startup.
            while (isSigning && t < 5f) { t += Time.unscaledDeltaTime; yield return null; }
        }
        status = ManagerStatus.Started;
    }

    void Update()
    {
        float dt = Time.unscaledDeltaTime;
        // Moving average with weight 0.1: at FPS 60 and a 0.02 s frame (50 fps) it becomes 60 +
        // (50 - 60) * 0.1 = 59. A zero delta is skipped to avoid dividing by zero.
        if (dt > 0f) FPS += (1f / dt - FPS) * 0.1f;
    }

    // ---------- Языки ----------
    public void LoadLanguages()
    {
        // Falls back to English when the saved language has no asset; if English is missing too,
        // the dictionary stays empty and an error is logged.
        TextAsset asset = FindLanguage(PlayerPrefs.GetString("LanguageSelected", "English"));
        if (asset == null) asset = FindLanguage("English");
        // Cleared before the null check, so a failed reload leaves no strings of the previous
        // language.
        Dictionary_Languages.Clear();
        if (asset == null) { Debug.LogError("DataManager: no language file"); return; }
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(asset.text);
        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
        {
            // Only element nodes are kept; comments and text between elements are skipped.
            if (node.NodeType == XmlNodeType.Element) Dictionary_Languages[node.Name] = node.InnerText;
        }
    }

    /// <summary>
    /// Matches the asset name exactly and skips null entries; returns null when the array is null
    /// or nothing matches.
    /// </summary>
    TextAsset FindLanguage(string languageName)
    {
        if (xmlLanguage != null)
            foreach (TextAsset asset in xmlLanguage)
                if (asset != null && asset.name == languageName) return asset;
        return null;
    }

    // Формы арабских букв 0621..064A: 1 - не соединяется, 2 - только с предыдущей, 4 - с обеих сторон.
    // Формы (отдельная, конечная, начальная, средняя) идут подряд с U+FE80.
    const string ArabicFormsTable = "122224242444442222444444440000004444444224";
    // Персидские буквы: код, отдельная форма, число форм
    static readonly int[] FarsiForms = { 0x067E, 0xFB56, 4, 0x0686, 0xFB7A, 4, 0x0698, 0xFB8A, 2, 0x06A9, 0xFB8E, 4, 0x06AF, 0xFB92, 4, 0x06CC, 0xFBFC, 4 };

    /// <summary>
    /// Also covers the presentation-form blocks, so text that is already shaped still counts as
    /// right-to-left.
    /// </summary>
    static bool IsArabic(char c)
    {
        return (c >= '\u0600' && c <= '\u06FF') || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
    }

    /// <summary>
    /// Returns how many forms a letter has (0 when it is not shaped) and, through iso, the code of
    /// its isolated form. For U+0621..U+064A the form counts of all earlier letters are summed onto
    /// 0xFE80, since each letter's forms follow the previous letter's; for U+0621 the loop runs
    /// zero times and iso stays 0xFE80. Other letters are looked up in FarsiForms by triples.
    /// </summary>
    static int LetterForms(char c, out int iso)
    {
        iso = 0xFE80;
        if (c >= '\u0621' && c <= '\u064A')
        {
            for (int i = 0; i < c - 0x0621; i++) iso += ArabicFormsTable[i] - '0';
            return ArabicFormsTable[c - 0x0621] - '0';
        }
        for (int i = 0; i < FarsiForms.Length; i += 3)
            if (c == FarsiForms[i]) { iso = FarsiForms[i + 1]; return FarsiForms[i + 2]; }
        return 0;
    }

    /// <summary>
    /// The tatweel U+0640 joins on both sides; other letters join the next letter only with four
    /// forms, and the previous letter with two or more.
    /// </summary>
    static bool JoinsNext(char c) { int iso; return c == '\u0640' || LetterForms(c, out iso) == 4; }
    static bool JoinsPrev(char c) { int iso; return c == '\u0640' || LetterForms(c, out iso) >= 2; }

    // Соседняя буква, огласовки (064B..0652) пропускаются
    static char Neighbour(string s, int i, int step)
    {
        // Walks from i in the step direction, skipping harakat, and returns a space past either
        // end; a space has no forms, so string edges never join.
        for (i += step; i >= 0 && i < s.Length; i += step)
            if (s[i] < '\u064B' || s[i] > '\u0652') return s[i];
        return ' ';
    }

    static string ShapeArabic(string s)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            int iso, n = LetterForms(c, out iso);
            // Characters with no forms, such as spaces, digits and harakat, are copied unchanged.
            if (n == 0) { sb.Append(c); continue; }
            bool prev = JoinsNext(Neighbour(s, i, -1));
            // лам-алиф - лигатура
            int lam = (c == '\u0644' && i + 1 < s.Length) ? "\u0622\u0623\u0625\u0627".IndexOf(s[i + 1]) : -1;
            // Lam followed by one of four alef variants becomes one ligature and i++ consumes the
            // alef; the variant's index picks the pair, and prev picks its final form. Lam plus
            // U+0627 (index 3) with no joining letter before gives 0xFEF5 + 6 = 0xFEFB.
            if (lam >= 0) { sb.Append((char)(0xFEF5 + lam * 2 + (prev ? 1 : 0))); i++; continue; }
            bool next = n == 4 && JoinsPrev(Neighbour(s, i, 1));
            // A letter with one form can't take a final shape, so prev is dropped; next was
            // already limited to four-form letters.
            prev = prev && n > 1;
            // Offset from the isolated form by joins: a four-form letter between two joining
            // letters gets iso + 3, one joined only on the right gets iso + 1.
            sb.Append((char)(iso + (prev ? (next ? 3 : 1) : (next ? 2 : 0))));
        }
        return sb.ToString();
    }

    // Текст справа налево (арабский, фарси) для надписи слева направо: формы букв и обратный порядок,
    // латиница и цифры остаются как есть. Остальной текст не меняется.
    public string ConvertLanguageText(string text)
    {
        if (string.IsNullOrEmpty(text)) return text;
        bool rtl = false;
        // One Arabic character anywhere makes the whole text right-to-left.
        foreach (char c in text) rtl |= IsArabic(c);
        if (!rtl) return text;
        // Each line is shaped and reversed on its own, so lines stay in top-to-bottom order.
        string[] lines = text.Split('\n');
        for (int l = 0; l < lines.Length; l++)
        {
            char[] a = ShapeArabic(lines[l]).ToCharArray();
            // Reversing puts the first letter at the right end for a left-to-right renderer.
            Array.Reverse(a);
            // Single pass over the reversed line; brackets outside Latin or digit runs are
            // mirrored so they still face the text they enclose.
            for (int i = 0; i < a.Length; i++)
            {
                int j = i;
                while (j < a.Length && (char.IsDigit(a[j]) || (char.IsLetter(a[j]) && !IsArabic(a[j])))) j++;
                // Runs of digits and non-Arabic letters were reversed as well, so they are
                // reversed back in place: "ab12" comes out of the line reversal as "21ba" and is
                // restored to "ab12". i jumps to the run's last character, and the loop's i++
                // steps past it.
                if (j > i) { Array.Reverse(a, i, j - i); i = j - 1; }
                else if (a[i] == '(') a[i] = ')';
                else if (a[i] == ')') a[i] = '(';
            }
            lines[l] = new string(a);
        }
        return string.Join("\n", lines);
    }

    // ---------- Данные игрока ----------
    static T LoadJson<T>(string key) where T : new()
    {
        // A missing key yields an empty string, which skips parsing.
        string json = PlayerPrefs.GetString(key, string.Empty);
        if (json != string.Empty)
        {
            // Bad JSON is logged and a null result ignored; in both cases a new default object is
            // returned below.
            try { T data = JsonUtility.FromJson<T>(json); if (data != null) return data; }
            catch (Exception e) { Debug.LogWarning("DataManager: " + key + " " + e.Message); }
        }
        return new T();
    }

    public void LoadUserData() { UserData = LoadJson<UserData>("UserData"); }
    public void LoadUserDataLevels() { UserDataLevels = LoadJson<UserDataLevels>("UserDataLevels"); }

    // Пишет только изменённые данные (или force), затем в облако, если включено
    public void SaveUserData(bool force)
    {
        if (!ModifyUserData && !force) return;
        string json = JsonUtility.ToJson(UserData);
        SavePlayerPrefs("UserData", json);
        ModifyUserData = false;
        // The local write above happens regardless; the cloud copy is made only when authenticated
        // and the Play Games option is on.
        if (isConnected && UserData.PlayGameService) CloudSave("UserData", json, s => CloudStatus_UserData = s);
    }

    public void SaveUserDataLevels(bool force)
    {
        if (!ModifyUserDataLevels && !force) return;
        string json = JsonUtility.ToJson(UserDataLevels);
        SavePlayerPrefs("UserDataLevels", json);
        ModifyUserDataLevels = false;
        if (isConnected && UserData.PlayGameService) CloudSave("UserDataLevels", json, s => CloudStatus_UserDataLevels = s);
    }

    public void SavePlayerPrefs(string key, string json)
    {
        PlayerPrefs.SetString(key, json);
        // Flushes to disk now rather than at application quit.
        PlayerPrefs.Save();
    }

    // Сохранение в облако: CONNECT (открытие) -> PROCESS_SAVE (запись) -> NOT_WORK
    void CloudSave(string fileName, string json, Action<CLOUD_STATUS> setStatus)
    {
        // Status goes to CONNECT before the open request and ends at NOT_WORK on every path: on a
        // failed open, or when the commit answers, whatever its result.
        setStatus(CLOUD_STATUS.CONNECT);
        ISavedGameClient client = PlayGamesPlatform.Instance.SavedGame;
        // Opens or creates the saved game named like the PlayerPrefs key; among conflicting
        // copies, the one with the longest play time wins.
        client.OpenWithAutomaticConflictResolution(fileName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (status, game) =>
        {
            if (status != SavedGameRequestStatus.Success) { setStatus(CLOUD_STATUS.NOT_WORK); return; }
            setStatus(CLOUD_STATUS.PROCESS_SAVE);
            // Metadata is left unchanged; the payload is the local JSON encoded as UTF-8.
            client.CommitUpdate(game, new SavedGameMetadataUpdate.Builder().Build(), Encoding.UTF8.GetBytes(json), (status2, game2) => setStatus(CLOUD_STATUS.NOT_WORK));
        });
    }

    // ---------- Экран и звук ----------
    // Плавно меняет прозрачность картинки, затем загружает сцену (если указана)
    public IEnumerator FadeTransitionScene(Image image, float targetAlpha, string sceneName)
    {
        if (image != null)
        {
            image.raycastTarget = true; // на время перехода нажатия закрыты
            Color color = image.color;
            float startAlpha = color.a, time = 0f;
            while (time < FadeTime)
            {
                time += Time.unscaledDeltaTime;
                // Lerp clamps its factor, so the last frame lands exactly on targetAlpha even when
                // time overshoots FadeTime.
                color.a = Mathf.Lerp(startAlpha, targetAlpha, time / FadeTime);
                image.color = color;
                yield return null;
            }
            // Afterwards the image blocks touches only while it is visible, so a fade to 0
            // releases input.
            image.raycastTarget = targetAlpha > 0f;
        }
        // With a null image the scene loads at once, without a fade.
        if (!string.IsNullOrEmpty(sceneName)) SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Converts linear volume to decibels: 1 gives 0 dB and 0.5 about -6 dB, and 0 is clamped to
    /// 0.0001, giving -80 dB instead of Log10(0), which is negative infinity.
    /// </summary>
    public void SetSoundVolume(float volume) { if (audioMixer != null) audioMixer.SetFloat("SoundVolume", Mathf.Log10(Mathf.Max(volume, 0.0001f)) * 20f); }
    public void SetMusicVolume(float volume) { if (AudioSourceMusic != null) AudioSourceMusic.volume = volume; }

    public void FadeOutMusic() { StartCoroutine(cFadeOutMusic()); }

    IEnumerator cFadeOutMusic()
    {
        if (AudioSourceMusic == null) yield break;
        float startVolume = AudioSourceMusic.volume, time = 0f;
        while (time < 1f)
        {
            time += Time.unscaledDeltaTime;
            // Time itself is the Lerp factor, so the fade to silence takes one unscaled second.
            AudioSourceMusic.volume = Mathf.Lerp(startVolume, 0f, time);
            yield return null;
        }
        AudioSourceMusic.Stop();
        // Restores the saved volume after stopping, so the next Play uses the user's level.
        AudioSourceMusic.volume = UserData.MusicVolume;
    }

    // ---------- Play Games ----------
    public void SignIn() { Authenticate(true); }

    // После входа по кнопке сцена открывается заново, чтобы меню увидело вход
    void Authenticate(bool reloadScene)
    {
        // Set before the request so the wait loop in Start sees it; the callback clears it on
        // success and on failure.
        isSigning = true;
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(success =>
        {
            isSigning = false;
            Debug.Log("DataManager: sign-in " + (success ? "ok" : "failed"));
            // Only sign-in from the button reloads the active scene; sign-in at startup passes
            // false.
            if (success && reloadScene) SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        });
    }

    public void SignOut()
    {
        // Read before signing out, because sign-out changes the state that isConnected reports;
        // the scene reloads only if someone was signed in.
        bool wasConnected = isConnected;
        PlayGamesPlatform.Instance.SignOut();
        if (wasConnected) SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void DM_ShowLeaderboard(string leaderboardID)
    {
        if (isConnected) PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
    }

    // ---------- Покупки ----------
    // Реклама убрана, только если магазин говорит, что покупка есть
    public bool isRemoveAds { get { return Store.IsOwned(RemoveAdsProductID); } }

    public void BuyProductID(string productID)
    {
        // The result is only logged; isRemoveAds reads ownership from Store later.
        Store.Buy(productID, (id, paid) => Debug.Log("DataManager: purchase " + id + (paid ? " paid" : " not paid")));
    }

    public void RestorePurchases()
    {
        Store.Restore(owned => Debug.Log("DataManager: restore " + (owned ? "found purchases" : "found nothing") + ", ads removed: " + isRemoveAds));
    }

    // ---------- Реклама ----------
    ShowAdsData GetShowAdsData(string key)
    {
        // On first use of a key, its count is loaded from PlayerPrefs, or starts at zero when
        // nothing is stored; later calls share that object.
        if (!Dictionary_ShowAds.ContainsKey(key)) Dictionary_ShowAds[key] = LoadJson<ShowAdsData>(key);
        return Dictionary_ShowAds[key];
    }

    // Каждый вызов - одна загрузка; реклама нужна, когда загрузок набралось price
    public bool isShowAdsVideo(int price, string key)
    {
        if (isRemoveAds || price <= 0) return false;
        ShowAdsData data = GetShowAdsData(key);
        // Each call adds one and saves at once. With the LOAD_LEVEL price of 3, the first two
        // calls return false and the third returns true if ads are supported; the count keeps
        // rising until a shown ad resets it.
        data.Count++;
        SavePlayerPrefs(key, JsonUtility.ToJson(data));
        return data.Count >= price && Advertisement.isSupported;
    }

    // Показ рекламы; после показа счёт начинается заново. Ответ всегда приходит в callBack
    public void ShowAdsVideo(int price, string key, RewardedVideoAdsCallBackDelegate callBack)
    {
        ShowAdsData data = GetShowAdsData(key);
        // Answers Failed at once when the count is below price or ads are removed or unsupported,
        // so the caller always gets a result.
        if (isRemoveAds || data.Count < price || !Advertisement.isSupported) { callBack(ShowResult.Failed); return; }
        Advertisement.Show("video", new ShowOptions
        {
            resultCallback = result =>
            {
                // Any result other than Failed resets the count in memory; SaveAdsData or the next
                // isShowAdsVideo writes it to PlayerPrefs.
                if (result != ShowResult.Failed) data.Count = 0;
                callBack(result);
            }
        });
    }

    public void SaveAdsData()
    {
        foreach (KeyValuePair<string, ShowAdsData> item in Dictionary_ShowAds)
            PlayerPrefs.SetString(item.Key, JsonUtility.ToJson(item.Value));
        PlayerPrefs.Save();
    }

    // Номер уровня из имени: "Level 01" -> 1
    public int GetLevelNumber(string levelName)
    {
        string digits = string.Empty;
        // Collects every digit in order from anywhere in the name, so "Level 1 b2" gives 12.
        foreach (char c in levelName) if (char.IsDigit(c)) digits += c;
        int number;
        // With no digits, TryParse fails and number stays 0.
        int.TryParse(digits, out number);
        return number;
    }

    // --- level statics (EngineLevel helper) ---
    // Счётчик оружия для уникальных имён (Weapon.Init)
    public static int NumberOfWeapon;
    // Случайность оружия от его позиции, чтобы повторять прогон
    public static bool IS_INIT_RANDOM_WEAPON;

    // Начальные значения вида юнита (Assets/Data/UnitEnemyData.xml)
    [Serializable]
    public class UnitEnemyData
    {
        public string Name;
        public float Health;
        public float Armor;     // доля урона, которую забирает броня
        public float Velosity;  // UnitEnemyMove.MaxVelosity
        public string ExplosionPosition; // "x,y;x,y"
    }

    // "x,y;x,y;…" -> точки, числа в инвариантной культуре
    public static Vector2[] Vector2ArrayFromString(string text)
    {
        // Null text gives an empty array, and items that are blank after trimming, such as one
        // after a trailing semicolon, are skipped; "1,2;3.5,4" gives (1, 2) and (3.5, 4).
        List<Vector2> points = new List<Vector2>();
        if (text != null)
            foreach (string item in text.Split(';'))
            {
                if (item.Trim().Length == 0) continue;
                string[] xy = item.Split(',');
                // The invariant culture keeps the dot as the decimal separator on any device
                // locale; an item with no comma throws.
                points.Add(new Vector2(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture),
                    float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture)));
            }
        return points.ToArray();
    }
}
