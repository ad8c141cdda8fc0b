/*
 * Keeps app-wide player, settings and progress state in one scene object, reachable through a
 * static instance set in Awake. It stores that state through PlayerPrefsData as JSON. Start runs
 * the launch order: derive the port text, load avatars, record then adjust the camera size, load
 * stored data in Initialise, and only then instantiate the main menu. Each Set method writes both
 * the field and storage. SaveAllData writes all three records again and flushes them on quit.
 * LoadScene swaps scene prefabs, and WaitAndDestroyOldScreen later unloads unused assets and runs
 * garbage collection.
 */
using System;
using System.Collections;
using UnityEngine;

public class GlobalGameManager : MonoBehaviour
{
    /// <summary>
    /// Overwritten in Start with text sliced from GameConstants.COMMON_API_URL, so an Inspector
    /// value does not last past Start.
    /// </summary>
    [SerializeField]
    private string GAME_PORT = "";
    public GamePackage gamePackage;
    [SerializeField]
    private LoginType LoginType;
    private GameObject previousScene;
    public int CardBackIndex;
    public int CardFrontIndex;
    public static GlobalGameManager instance;
    /// <summary>
    /// Holds -1 only until Initialise replaces it with the stored id. That id is 0 when none is
    /// stored, and LogOut also sets it to 0.
    /// </summary>
    public static int USER_ID = -1;
    public static bool isFirstTimeLoading = true;
    public static bool IsRoomJoiner = false;
    /// <summary>
    /// Indexed by the integer value of GameScenes in LoadScene, so the array order must match the
    /// enum order.
    /// </summary>
    public GameObject[] gameScensPrefabs;
    public float cameraPosAdjustAmount;
    [SerializeField]
    private PlayerPersonalDetails playerPersonalDetails = new PlayerPersonalDetails();
    [SerializeField]
    private SettingsData settingsData = new SettingsData();
    [SerializeField]
    private PlayerProgressData playerProgressData = new PlayerProgressData();
    [SerializeField]
    private GameScenes currentScene;
    [SerializeField]
    private GameMode gameMode;
    private bool isPreviousMatchAvailable;
    [SerializeField]
    private RoomData currentRoomDetails;
    /// <summary>
    /// Replaced in Start with the camera's size, read before CalculateCameraAdjustAmount changes
    /// it, so it keeps the unadjusted size.
    /// </summary>
    public static float INITITAL_CAM_SIZE = 7f;
    public Sprite defaultUserProfileSprite;
    /// <summary>
    /// May point at the default sprite's texture. Teardown code compares against that texture so it
    /// never destroys the shared sprite asset.
    /// </summary>
    public static Texture2D playerProfileImage = null;
    public static Texture2D AdhaarFront = null;
    public static Texture2D AdhaarBack = null;
    public static Texture2D Pan = null;
    public static Texture2D front = null;
    public static Texture2D back = null;
    public static Texture2D face = null;
    public bool ImageCaptureFunctionCallFromKYCManager;
    public float timeWhenClickOnTournamentPlayButton;
    public Sprite[] avatarSprites;
    public bool cardSelected;

    public string dummyLogin = "";
    public string dummySettings = "";

    public string privateAvtarIndex = "";
    public string privateUserName = "";

    internal bool isPractice;

    internal GameType gameType;
    internal bool canchange_card;

    private void Awake()
    {
        GlobalGameManager.instance = this;
    }

    /// <summary>
    /// The offset grows as the screen gets wider than 3:2. For 1920x1080: 1080/1920 = 0.5625,
    /// offset = 0.9375, cameraPosAdjustAmount = 1.35, and orthographicSize grows by about 2.784. A
    /// 3:2 screen gives 0 and no change. Because it adds to the size, calling it twice would
    /// enlarge the camera twice.
    /// </summary>
    private void CalculateCameraAdjustAmount()
    {
        float camSizeFactor = 2.97f;
        float camPosFactor = 1.44f;
        float aspectOffset = 1.5f - (float)Screen.height / Screen.width;
        this.cameraPosAdjustAmount = camPosFactor * aspectOffset;
        Camera.main.orthographicSize += camSizeFactor * aspectOffset;
    }

    /// <summary>
    /// Runs after Destroy(gm, 1f) in WaitAndDestroyOldScreen. Waiting 2 seconds lets that
    /// destruction finish first, so the old scene's assets are unreferenced when UnloadUnusedAssets
    /// runs. GC.Collect follows another 2 seconds later.
    /// </summary>
    private IEnumerator CollectGarbages()
    {
        yield return new WaitForSeconds(2f);
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(2f);
        GC.Collect();
        yield break;
    }

    public int GetCardBackIndex()
    {
        return this.CardBackIndex;
    }

    public int GetCardFrontIndex()
    {
        return this.CardFrontIndex;
    }

    /// <summary>
    /// Returns the same fixed string on every call, whatever the device.
    /// </summary>
    public string GetDeviceId()
    {
        return "aabbccdd";
    }

    /// <summary>
    /// Builds the picture address by plain concatenation, so the social id is inserted without any
    /// escaping.
    /// </summary>
    public string GetFacebookImageURL(string socialID)
    {
        return "http://graph.facebook.com/" + socialID + "/picture?type=large";
    }

    public GameMode GetGameMode()
    {
        return this.gameMode;
    }

    public LoginType GetLoginType()
    {
        this.LoginType = (LoginType)PlayerPrefsData.GetInt(PrefsKey.LoginType, 0);
        return this.LoginType;
    }

    public PlayerPersonalDetails GetPlayerPersonalDetails()
    {
        return this.playerPersonalDetails;
    }

    public PlayerProgressData GetPlayerPrgressData()
    {
        return this.playerProgressData;
    }

    public string GetPortalURL()
    {
        return "";
    }

    public RoomData GetRoomDetails()
    {
        return this.currentRoomDetails;
    }

    public GameScenes GetSceneName()
    {
        return this.currentScene;
    }

    public string GetServerPort()
    {
        return this.GAME_PORT;
    }

    public SettingsData GetSettingsData()
    {
        return this.settingsData;
    }

    /// <summary>
    /// The arrays are sized from the GamePoints and SettingsType enum counts. When no Settings key
    /// is stored, this counts as a first run: defaults are written and flushed. Otherwise the
    /// stored JSON replaces both objects, and their arrays come from that JSON.
    /// </summary>
    public void Initialise()
    {
        this.playerPersonalDetails.gamePoints = new string[Enum.GetNames(typeof(GamePoints)).Length];
        this.settingsData.settings = new bool[Enum.GetNames(typeof(SettingsType)).Length];
        this.playerProgressData = PlayerPrefsData.GetPlayerProgressData("");
        if (!PlayerPrefsData.HasKey(PrefsKey.Settings))
        {
            this.playerPersonalDetails.userName = "Guest";
            for (int i = 0; i < this.settingsData.settings.Length; i++)
            {
                this.settingsData.settings[i] = true;
            }
            for (int j = 0; j < this.playerPersonalDetails.gamePoints.Length; j++)
            {
                this.playerPersonalDetails.gamePoints[j] = "000";
            }
            this.CardBackIndex = PlayerPrefsData.GetInt(PrefsKey.BackSideCardIndex, 0);
            this.CardFrontIndex = PlayerPrefsData.GetInt(PrefsKey.FrontSideCardIndex, 0);
            PlayerPrefsData.SaveData(PrefsKey.PersonalDetails, JsonUtility.ToJson(this.playerPersonalDetails));
            PlayerPrefsData.SaveData(PrefsKey.Settings, JsonUtility.ToJson(this.settingsData));
            PlayerPrefsData.SaveAll();
        }
        else
        {
            try
            {
                // If parsing throws, the catch builds an all-true settings array of the enum size
                // and saves it through SetSettingsData.
                this.settingsData = JsonUtility.FromJson<SettingsData>(PlayerPrefsData.GetString(PrefsKey.Settings, ""));
                this.dummySettings = PlayerPrefsData.GetString(PrefsKey.Settings, "");
            }
            catch (Exception ex)
            {
                this.settingsData = new SettingsData
                {
                    settings = new bool[Enum.GetNames(typeof(SettingsType)).Length]
                };
                for (int k = 0; k < this.settingsData.settings.Length; k++)
                {
                    this.settingsData.settings[k] = true;
                }
                this.SetSettingsData(this.settingsData);
                Debug.LogError("Exception foubnd= " + ex);
            }
            try
            {
                // On a parse failure the details are rebuilt with an empty gamePoints array of the
                // enum size (every entry null) and saved again.
                this.playerPersonalDetails = JsonUtility.FromJson<PlayerPersonalDetails>(PlayerPrefsData.GetString(PrefsKey.PersonalDetails, ""));
                this.dummyLogin = PlayerPrefsData.GetString(PrefsKey.PersonalDetails, "");
            }
            catch (Exception)
            {
                this.playerPersonalDetails = new PlayerPersonalDetails
                {
                    gamePoints = new string[Enum.GetNames(typeof(GamePoints)).Length]
                };
                this.SetPlayerPersonalDetails(this.playerPersonalDetails);
            }
            this.CardBackIndex = PlayerPrefsData.GetInt(PrefsKey.BackSideCardIndex, 0);
            this.CardFrontIndex = PlayerPrefsData.GetInt(PrefsKey.FrontSideCardIndex, 0);
        }
        // Runs in both branches. A missing UserId key yields 0, the same value LogOut stores.
        GlobalGameManager.USER_ID = PlayerPrefsData.GetInt(PrefsKey.UserId, 0);
        Debug.Log("Loading Game With User Id" + GlobalGameManager.USER_ID);
    }

    public bool IsPreviousTableAvailable()
    {
        return this.isPreviousMatchAvailable;
    }

    public void LoadScene(GameScenes gameScene)
    {
        // a scene left inactive (an offline table left with Leave_Room) stays, and is shown again when the previous match is resumed
        if (this.previousScene != null && this.previousScene.activeSelf)
        {
            this.WaitAndDestroyOldScreen(this.previousScene);
        }
        // Resuming needs all three conditions. Otherwise a fresh copy of the prefab for this scene
        // is instantiated, even for GamePlay.
        if (gameScene == GameScenes.GamePlay && this.isPreviousMatchAvailable && InGameManager.instance != null)
        {
            this.previousScene = InGameManager.instance.gameObject;
            this.previousScene.SetActive(true);
        }
        else
        {
            this.previousScene = UnityEngine.Object.Instantiate(this.gameScensPrefabs[(int)gameScene], Vector3.zero, Quaternion.identity);
        }
        this.currentScene = gameScene;
    }

    /// <summary>
    /// Resets the in-memory details, saves them and the cleared progress, and refreshes any open
    /// menu or profile screen.
    /// </summary>
    public void LogOut()
    {
        // Only the id is written to storage here. The other fields reach storage through
        // SetPlayerPersonalDetails further down.
        PlayerPrefsData.SaveData(PrefsKey.UserId, 0);
        this.playerPersonalDetails.password = "";
        this.playerPersonalDetails.emailId = "";
        this.playerPersonalDetails.mobileNo = "";
        this.playerPersonalDetails.password = "";
        this.playerPersonalDetails.userName = "Guest";
        this.playerPersonalDetails.IsOtpVerified = false;
        this.playerPersonalDetails.referralCode = "------";
        GlobalGameManager.USER_ID = 0;
        for (int i = 0; i < this.playerPersonalDetails.gamePoints.Length; i++)
        {
            this.playerPersonalDetails.gamePoints[i] = "000";
        }
        // Loops over winMatches but also writes totalMatches by the same index, so totalMatches
        // must be at least as long as winMatches.
        for (int j = 0; j < this.playerProgressData.winMatches.Length; j++)
        {
            this.playerProgressData.totalMatches[j] = 0;
            this.playerProgressData.winMatches[j] = 0;
        }
        this.SetPlayerProgressData(this.playerProgressData, false);
        this.SetPlayerPersonalDetails(this.playerPersonalDetails);
        // A downloaded profile texture is destroyed at once. The default sprite's texture is
        // skipped because it belongs to a shared asset, and the field is then pointed back at it.
        if (GlobalGameManager.playerProfileImage != null && GlobalGameManager.playerProfileImage != this.defaultUserProfileSprite.texture)
        {
            UnityEngine.Object.DestroyImmediate(GlobalGameManager.playerProfileImage);
        }
        GlobalGameManager.playerProfileImage = this.defaultUserProfileSprite.texture;
        if (MainMenuController.instance != null)
        {
            MainMenuController.instance.UpdateUserProfile();
            MainMenuController.instance.UpdateLevel();
        }
        if (PlayerProfileManager.instance != null)
        {
            PlayerProfileManager.instance.OnProfileDownloaded();
        }
    }

    /// <summary>
    /// Saves all three records before InGameManager flushes its game data, then frees a downloaded
    /// profile texture.
    /// </summary>
    private void OnApplicationQuit()
    {
        this.SaveAllData();
        if (InGameManager.instance != null)
        {
            InGameManager.instance.FlushGameData(false);
        }
        if (GlobalGameManager.playerProfileImage != null && GlobalGameManager.playerProfileImage != this.defaultUserProfileSprite.texture)
        {
            UnityEngine.Object.DestroyImmediate(GlobalGameManager.playerProfileImage);
        }
    }

    /// <summary>
    /// The settings array is set to all true only in memory. It reaches storage through a later
    /// SetSettingsData, such as SaveAllData on quit. The personal details are saved and flushed
    /// here.
    /// </summary>
    public void ResetPlayerDetails()
    {
        PlayerPersonalDetails personalDetails = new PlayerPersonalDetails
        {
            gamePoints = new string[Enum.GetNames(typeof(GamePoints)).Length],
            userName = "Guest"
        };
        for (int i = 0; i < this.settingsData.settings.Length; i++)
        {
            this.settingsData.settings[i] = true;
        }
        for (int j = 0; j < personalDetails.gamePoints.Length; j++)
        {
            personalDetails.gamePoints[j] = "000";
        }
        this.CardBackIndex = PlayerPrefsData.GetInt(PrefsKey.BackSideCardIndex, 0);
        this.CardFrontIndex = PlayerPrefsData.GetInt(PrefsKey.FrontSideCardIndex, 0);
        UnityEngine.Debug.LogError(PlayerPrefsData.GetInt(PrefsKey.BackSideCardIndex, 0) + "   " + PlayerPrefsData.GetInt(PrefsKey.FrontSideCardIndex, 0));
        PlayerPrefsData.SaveData(PrefsKey.PersonalDetails, JsonUtility.ToJson(personalDetails));
        PlayerPrefsData.SaveAll();
        this.playerPersonalDetails = personalDetails;
        if (MainMenuController.instance != null)
        {
            MainMenuController.instance.UpdateAllText();
        }
    }

    private void SaveAllData()
    {
        this.SetPlayerPersonalDetails(this.playerPersonalDetails);
        this.SetSettingsData(this.settingsData);
        this.SetPlayerProgressData(this.playerProgressData, false);
        PlayerPrefsData.SaveAll();
    }

    public void SetCardBackStyle(int BackSidecardIndex)
    {
        this.CardBackIndex = BackSidecardIndex;
        PlayerPrefsData.SaveData(PrefsKey.BackSideCardIndex, this.CardBackIndex);
    }

    public void SetCardFrontStyle(int index)
    {
        this.CardFrontIndex = index;
        PlayerPrefsData.SaveData(PrefsKey.FrontSideCardIndex, this.CardFrontIndex);
    }

    public void SetGameMode(GameMode gameModeToBeAssign)
    {
        this.gameMode = gameModeToBeAssign;
    }

    public void SetLoginType(LoginType type)
    {
        this.LoginType = type;
        PlayerPrefsData.SaveData(PrefsKey.LoginType, (int)type);
    }

    /// <summary>
    /// A missing or short gamePoints array is replaced by a new one of enum size, so earlier values
    /// are lost, unlike SetSettingsData, which keeps them. The data is saved through
    /// PlayerPrefsData.SaveData but not flushed with SaveAll.
    /// </summary>
    public void SetPlayerPersonalDetails(PlayerPersonalDetails playerDetails)
    {
        int pointsCount = Enum.GetNames(typeof(GamePoints)).Length;
        if (playerDetails.gamePoints == null || playerDetails.gamePoints.Length < pointsCount)
        {
            playerDetails.gamePoints = new string[pointsCount];
        }
        this.playerPersonalDetails = playerDetails;
        PlayerPrefsData.SaveData(PrefsKey.PersonalDetails, JsonUtility.ToJson(this.playerPersonalDetails));
    }

    /// <summary>
    /// Always stores the data locally. Only when isReflectToServer is true is it also sent to the
    /// server, with no response callback.
    /// </summary>
    public void SetPlayerProgressData(PlayerProgressData datToAssign, bool isReflectToServer = false)
    {
        this.playerProgressData = datToAssign;
        PlayerPrefsData.SaveData(PrefsKey.PlayerProgressData, JsonUtility.ToJson(datToAssign));
        if (isReflectToServer)
        {
            SetPlayerProgressRequestData setPlayerProgressRequestData = new SetPlayerProgressRequestData
            {
                userId = string.Concat(GlobalGameManager.USER_ID),
                playerProgress = LitJson.JsonMapper.ToJson(this.playerProgressData)
            };
            WebServices.instance.SendRequest(RequestType.SetPlayerprogressData, LitJson.JsonMapper.ToJson(setPlayerProgressRequestData), true, true, null, null);
        }
    }

    /// <summary>
    /// Also copies the room's gameMode, so GetGameMode follows the last room set.
    /// </summary>
    public void SetRoomData(RoomData room)
    {
        this.currentRoomDetails = room;
        this.SetGameMode(room.gameMode);
    }

    /// <summary>
    /// A short or missing array is rebuilt at enum size: saved values are kept by index, and new
    /// slots default to true. Example: 3 saved values with 5 types gives [s0, s1, s2, true, true].
    /// </summary>
    public void SetSettingsData(SettingsData settings)
    {
        int settingsCount = Enum.GetNames(typeof(SettingsType)).Length;
        if (settings.settings == null || settings.settings.Length < settingsCount)
        {
            UnityEngine.Debug.LogError("Null Reference exception storing null value... settingsLength");
            bool[] saved = settings.settings ?? new bool[0];
            settings.settings = new bool[settingsCount];
            for (int i = 0; i < settingsCount; i++)
            {
                settings.settings[i] = i < saved.Length ? saved[i] : true;
            }
        }
        this.settingsData = settings;
        PlayerPrefsData.SaveData(PrefsKey.Settings, JsonUtility.ToJson(this.settingsData));
    }

    private void SetText()
    {
    }

    /// <summary>
    /// The camera size is recorded before CalculateCameraAdjustAmount changes it. Initialise must
    /// run before LoadScene so that the main menu sees the loaded player data.
    /// </summary>
    private void Start()
    {
        this.GAME_PORT = GameConstants.COMMON_API_URL.Substring(GameConstants.COMMON_API_URL.Length - 5, 4);
        this.avatarSprites = Resources.LoadAll<Sprite>("Avatars");
        GlobalGameManager.INITITAL_CAM_SIZE = Camera.main.orthographicSize;
        UnityEngine.Debug.LogError("cam size = " + GlobalGameManager.INITITAL_CAM_SIZE);
        Screen.fullScreen = true;
        this.CalculateCameraAdjustAmount();
        GlobalGameManager.isFirstTimeLoading = true;
        // -1 is the value of Unity's SleepTimeout.NeverSleep, which keeps the screen from dimming
        // while the game runs.
        Screen.sleepTimeout = -1;
        this.Initialise();
        this.LoadScene(GameScenes.MainMenu);
        // Resets the stored table and ambience choices to index 0 on every launch.
        PlayerPrefsData.SaveData(PrefsKey.SelectedTableIndex, 0);
        PlayerPrefsData.SaveData(PrefsKey.SelectedAmbienceIndex, 0);
    }

    public void TogglePreviousMatchStatus(bool isMatchAvailable)
    {
        this.isPreviousMatchAvailable = isMatchAvailable;
    }

    /// <summary>
    /// The object is destroyed after one second. The asset and garbage cleanup coroutine starts
    /// even when gm is null.
    /// </summary>
    private void WaitAndDestroyOldScreen(GameObject gm)
    {
        if (gm == null)
        {
            UnityEngine.Debug.LogError("Null reference exception found gm is null in GlobalGameManager.WaitAndDestroyOldScreen ");
        }
        else
        {
            UnityEngine.Object.Destroy(gm, 1f);
        }
        base.StartCoroutine(this.CollectGarbages());
    }
}
