using DG.Tweening;
using Facebook.Unity;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;

public class MainMenuController : MonoBehaviour
{
    #region - PUBLIC
    public static MainMenuController instance;
    public Canvas canvas;
    public ScreenType showScreen;
    public Image backgroundImage;
    public GameObject userProfileImage;
    public Transform[] screenLayer;
    public GameObject[] screens;
    public Text coinText;
    public Text userName;
    public Text currentTimeText;
    public Text onlinePlayersText;
    public Text ReferralCodeText;
    bool isButtonLock = false;
    public GameObject previousGameStatus;
    public Image TableSelected;
    public Image AmbienceSelected;
    public Sprite[] tableSprites;
    public Sprite[] ambienceSprites;
    #endregion

    #region - PRIVATE 
    Image progressBarImage;
    public GameObject dummyObject;

    private bool isLoadInGame = false;
    private string runningGameName = "";

    public GameObject levelBar;

    public Sprite thunderLogo, fairLogo, rockLogo;

    public bool isSupportProfile = false;
    public profile_screens_enums profile_screen_type;
    #endregion

    public GameObject gamehide;
    #region - UNTIY METHODS

    private void Awake()
    {
        instance = this;

        if (canvas == null)
        {
            Debug.LogError("Null Reference Exception found canvas is null in MAinMenuController.Awake");
            return;
        }

        canvas.worldCamera = Camera.main;
    }

    public GameObject runningGameObject, noGameObject;
    bool isRunningGameAvailable = false, isShowingNoGameScreenAnimation = false;
    /// <summary>
    /// Init is delayed while gamehide covers the menu, and Init removes that cover when it runs.
    /// </summary>
    void Start()
    {
        ToggleCurrentGamePopUp(false);

        gamehide.SetActive(true);
        Invoke("Init", 0.2f);

        CheckPreviousGameAvailable();

        InvokeRepeating("UpdateCurrentTime", 0.1f, 60f);

        SetTableImageIcon();
        SetAmbienceIcon();
        UpdateLevel();

        if (GlobalGameManager.isFirstTimeLoading)
        {
            if (GlobalGameManager.playerProfileImage != null)
            {
                userProfileImage.transform.Find("Mask/Photo").GetComponent<RawImage>().texture = GlobalGameManager.playerProfileImage;
            }
        }
        else
        {
            if (GlobalGameManager.playerProfileImage != null)
            {
                userProfileImage.transform.Find("Mask/Photo").GetComponent<RawImage>().texture = GlobalGameManager.playerProfileImage;
            }
        }
    }

    #endregion

    #region - PRIVATE METHODS

    public void ChangeCanvasScallerProperty(float valueToAssign)
    {
        canvas.gameObject.GetComponent<CanvasScaler>().matchWidthOrHeight = valueToAssign;
    }

    public void CheckAppVersion()
    {
        WebServices.instance.SendRequest(RequestType.GetAppVersion, "{}", true, true, OnServerResponseFound);
    }

    void CheckInternetConnectivity()
    {
        if (WebServices.instance.IsInternetAvailable())
        {

            ToggleNetCheckRoutine(false);
            FetchUserRecords();
            CheckPreviousGameAvailable();
        }
    }

    public void CheckPreviousGameAvailable()
    {
        Instantiate(previousGameStatus, transform.parent);
    }

    /// <summary>
    /// Closes tables still held by a session on another port. The base URL loses its last 5
    /// characters, which assumes it ends in a 4-digit port and a separator, and the old port is
    /// appended in their place. An empty table list only refreshes the records.
    /// </summary>
    public void CloseOtherSessions(string oldPortNumber, string otherTables)
    {
        FetchUserRecords(true);
        if (otherTables.Length > 0)
        {
            string[] tableRefIds = null;

            // Split on its own also returns a single-element array when there is no comma, so both
            // branches produce the same list.
            if (otherTables.Contains(","))
            {
                tableRefIds = otherTables.Split(',');
            }
            else
            {
                tableRefIds = new string[] { otherTables };
            }


            string referenceURL = WebServices.URL.Substring(0, WebServices.URL.Length - 5);
            referenceURL += oldPortNumber + "/forceLeftPlayer";

            WebServices.instance.ClosePreviousTableSessions(tableRefIds, referenceURL);
        }
    }

    /// <summary>
    /// Hides every screen of the given type on its layer and then sets the button lock, which
    /// unlocks after 0.5 s when true. isAvoidDestroy is passed on to the screen.
    /// </summary>
    public void DestroyOldScreens(ScreenType screenType, bool isLockButton = true, bool isAvoidDestroy = false)
    {
        UIScreenLayers layerToDestroyScreen = GetScreenLayer(screenType);

        for (int j = 0; j < screenLayer[(int)layerToDestroyScreen].childCount; j++)
        {
            ScreenScript script = screenLayer[(int)layerToDestroyScreen].GetChild(j).gameObject.GetComponent<ScreenScript>();
            ScreenType sType = (ScreenType)script.GetScreenType();
            if (sType == screenType)
            {
                script.ToggleScreen(false, isAvoidDestroy);
            }
        }

        ToggleButtonLock(isLockButton);
    }

    public void DestroyOldScreens(UIScreenLayers uiLayer)
    {
        for (int j = 0; j < screenLayer[(int)uiLayer].childCount; j++)
        {
            screenLayer[(int)uiLayer].GetChild(j).gameObject.GetComponent<ScreenScript>().ToggleScreen(false, false);
        }
    }

    /// <summary>
    /// Sweeps one layer so that at most one screen stays on it. Children already hiding are
    /// skipped, so a screen in its exit animation is neither counted nor toggled twice. Any screen
    /// of another type is hidden. A matching screen is kept when isShow is true and hidden
    /// otherwise. The return value follows the codes ToggleScreen checks: 0, 1 or 2.
    /// </summary>
    int DestroyOldScreens(UIScreenLayers uiLayer, ScreenType screenType, bool isShow, string messageToShow, bool isAvoidDestroy)
    {
        bool isDestroyingScreens = false;
        ScreenScript matchingScript = null;

        int layerIndex = (int)uiLayer;

        for (int j = 0; j < screenLayer[layerIndex].childCount; j++)
        {
            ScreenScript script = screenLayer[layerIndex].GetChild(j).gameObject.GetComponent<ScreenScript>();

            if (script.IsHiding())
            {
                continue;
            }

            ScreenType sType = (ScreenType)script.GetScreenType();
            if (sType == screenType)
            {
                matchingScript = script;
                isDestroyingScreens = true;
            }
            else
            {
                screenLayer[layerIndex].GetChild(j).gameObject.GetComponent<ScreenScript>().ToggleScreen(false, isAvoidDestroy);
                isDestroyingScreens = true;
            }

        }

        if (isShow == false && matchingScript != null)
        {
            matchingScript.ToggleScreen(false, isAvoidDestroy);
        }

        // A matching screen is found whether or not others were hidden, and either way the result
        // is 0. So asking to show a screen that is already open never spawns a second copy, even
        // if other screens on the layer were just closed.
        if (isDestroyingScreens)
        {
            if (matchingScript == null)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            if (matchingScript != null)
            {
                return 0;
            }

            return 2;
        }
    }

    public void DownloadProfilePhoto()
    {
        PlayerPersonalDetails pDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();

        if (GlobalGameManager.playerProfileImage == null)
        {
            if (pDetails.userProfileImageUrl.Length > 0)
            {
                Debug.LogError("ImageURl = " + pDetails.userProfileImageUrl);
                WebServices.instance.DownloadImage(pDetails.userProfileImageUrl, "userProfile", OnUserProfileDownloaded);
            }
            else
            {
                Debug.LogError("Profile url not found to download");
            }
        }
    }

    /// <summary>
    /// It will hit and fetch the record for existing users
    /// </summary>
    public void FetchUserRecords(bool isUpdateDeviceId = false, bool isCheckLoginSessions = false)
    {
        Debug.Log("Fetching user records isUpdateDeviceId = " + isUpdateDeviceId + "  isCheckLoginSessions = " + isCheckLoginSessions);
        if (isCheckLoginSessions)
        {
            ToggleScreen(ScreenType.LOADING, true);
        }
        else
        {
            ToggleScreen(ScreenType.FETCHING_DATA, true);
        }

        PlayerPersonalDetails pDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
        LoginData loginData = new LoginData();
        LoginType loginType = GlobalGameManager.instance.GetLoginType();

        loginData.email = (loginType == LoginType.Normal) ? pDetails.mobileNo : pDetails.socialId;
        loginData.password = (loginType == LoginType.Normal) ? pDetails.password : pDetails.socialId;
        loginData.LoginType = (loginType == LoginType.Normal) ? "phone" : "Facebook";

        loginData.deviceId = GlobalGameManager.instance.GetDeviceId();

        string jsonStr = LitJson.JsonMapper.ToJson(loginData);

        if (progressBarImage != null)
        {
            progressBarImage.fillAmount = 0;
        }

        WebServices.instance.SendRequest(RequestType.Login, jsonStr, true, true, OnServerResponseFound, OnProgressBarUpdated);

        if (isLoadInGame == false && isUpdateDeviceId == false)
        {
            CheckAppVersion();
        }
    }

    public void OnClickOnLogOut()
    {
        SoundManager.instance.PlayClickSound();
        instance.ShowMessage("Are you sure you want to logout?", OnLogoutConfirmed, null, "Yes", "No");
    }

    public void OnLogoutConfirmed()
    {
        GlobalGameManager.instance.LogOut();
        Screen.orientation = ScreenOrientation.Portrait;
        ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.LOGIN).ToString());
        instance.UpdateAllText();
    }

    public string getCoins()
    {
        return Utility.ConvertAmountText(GlobalGameManager.instance.GetPlayerPersonalDetails().gamePoints[(int)GamePoints.Coin] ?? "");
    }

    /// <summary>
    /// Returns the type of the first child on the highest populated layer, checked in the order 6,
    /// 5, 4, 2, 1, or NULL when all of them are empty. Each loop returns on its first pass.
    /// </summary>
    public ScreenType GetDestroyableActiveScreen()
    {
        for (int i = 0; i < screenLayer[(int)UIScreenLayers.LAYER_6].childCount; i++)
        {
            return (ScreenType)screenLayer[(int)UIScreenLayers.LAYER_6].GetChild(i).gameObject.GetComponent<ScreenScript>().GetScreenType();
        }

        for (int i = 0; i < screenLayer[(int)UIScreenLayers.LAYER_5].childCount; i++)
        {
            return (ScreenType)screenLayer[(int)UIScreenLayers.LAYER_5].GetChild(i).gameObject.GetComponent<ScreenScript>().GetScreenType();
        }

        for (int i = 0; i < screenLayer[(int)UIScreenLayers.LAYER_4].childCount; i++)
        {
            return (ScreenType)screenLayer[(int)UIScreenLayers.LAYER_4].GetChild(i).gameObject.GetComponent<ScreenScript>().GetScreenType();
        }

        for (int i = 0; i < screenLayer[(int)UIScreenLayers.LAYER_4].childCount; i++)
        {
            return (ScreenType)screenLayer[(int)UIScreenLayers.LAYER_4].GetChild(i).gameObject.GetComponent<ScreenScript>().GetScreenType();
        }

        for (int i = 0; i < screenLayer[(int)UIScreenLayers.LAYER_2].childCount; i++)
        {
            return (ScreenType)screenLayer[(int)UIScreenLayers.LAYER_2].GetChild(i).gameObject.GetComponent<ScreenScript>().GetScreenType();
        }

        for (int i = 0; i < screenLayer[(int)UIScreenLayers.LAYER_1].childCount; i++)
        {
            return (ScreenType)screenLayer[(int)UIScreenLayers.LAYER_1].GetChild(i).gameObject.GetComponent<ScreenScript>().GetScreenType();
        }

        return ScreenType.NULL;
    }

    /// <summary>
    /// Maps each screen type to the layer transform it is parented under. Screens on the same layer
    /// replace each other, because the sweep hides other types on that layer. Unlisted types fall
    /// back to LAYER_1, the layer of the main menu screens.
    /// </summary>
    public UIScreenLayers GetScreenLayer(ScreenType screenType)
    {
        switch (screenType)
        {
            case ScreenType.REGISTRATION:
            case ScreenType.TABLE_SELECTION:
            case ScreenType.TUTORIAL:
            case ScreenType.HOW_TO_PLAY:
            case ScreenType.FORTUNE_WHEEL:
            case ScreenType.IDENTITY_SCREEN:
            case ScreenType.AMBIENCE:
            case ScreenType.TOURNAMENT:
                {
                    return UIScreenLayers.LAYER_4;
                }

            case ScreenType.PRIVATE_ROOM:
            case ScreenType.SETTINGS:
            case ScreenType.PAYMENT:
            case ScreenType.CARD_SELECTION:
            case ScreenType.SUPPORT:
            case ScreenType.COUPON_SCREEN:
            case ScreenType.LEADERBOARD:
                {
                    return UIScreenLayers.LAYER_2;
                }

            case ScreenType.MESSAGE:
                {
                    return UIScreenLayers.LAYER_5;
                }
            case ScreenType.FETCHING_DATA:
                {
                    return UIScreenLayers.LAYER_6;
                }

            case ScreenType.LOADING:
            case ScreenType.SPLASH:
                {
                    return UIScreenLayers.LAYER_7;
                }

            case ScreenType.ROOM_SELECTION:
                {
                    return UIScreenLayers.LAYER_8;
                }

            case ScreenType.MAIN_MENU:
            case ScreenType.TOP_MENU:
            case ScreenType.BOTTOM_MENU:
            case ScreenType.GAMES:
            case ScreenType.PLAYER_PROFILE:
                {
                    return UIScreenLayers.LAYER_1;
                }

            default:
                return UIScreenLayers.LAYER_1;

        }
    }

    private void OnApplicationFocus(bool focus)
    {
        isFocus = focus;
    }

    /// <summary>
    /// isProcessing stays set until the app regains focus after the share sheet, so repeated taps
    /// cannot open several choosers.
    /// </summary>
    private void ShareReferralCode()
    {
        if (isProcessing == false)
        {
            StartCoroutine(ShareTextInAndroid());
        }
    }

    bool isFocus = false, isProcessing = false;
    public IEnumerator ShareTextInAndroid()
    {
        string subject = "Refer And Earn";
        string message = "Get the Card Game application to play with your friends and family! \n" + "Use my Referral  code:  https://reg.cardgame.example/index.php/registeruser?referralcode=" + GlobalGameManager.instance.GetPlayerPersonalDetails().referralCode;
        isProcessing = true;
        // The Android intent is built only outside the editor. In the editor the coroutine just
        // waits for focus.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

            AndroidJavaObject unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share your Referral code");

            currentActivity.Call("startActivity", jChooser);
        }

        // The coroutine resumes only when OnApplicationFocus reports focus. isFocus may already be
        // true, in which case it ends on the next frame.
        yield return new WaitUntil(() => isFocus);
        isProcessing = false;
    }

    /// <summary>
    /// Every press plays the click sound and hides the running-game pop-up, even when the button
    /// lock then ignores the press. Most actions return early while the lock is held.
    /// </summary>
    public void HandleUiEvents(MainMenuButtonEvent eventType)
    {
        SoundManager.instance.PlayClickSound();
        ToggleCurrentGamePopUp(false);
        switch (eventType)
        {
            case MainMenuButtonEvent.HOME:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    ToggleScreen(ScreenType.MAIN_MENU, true);

                    break;
                }

            case MainMenuButtonEvent.GAME:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    ShowMessage("Coming Soon", null, "OK"); ;
                    break;
                }

            case MainMenuButtonEvent.TURNAMENT:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    ShowMessage("Coming Soon", null, "OK"); ;
                    break;
                }

            case MainMenuButtonEvent.SETTINGS:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    if (IsScreenActive(ScreenType.SETTINGS))
                    {
                        ToggleScreen(ScreenType.SETTINGS, false);
                    }
                    else
                    {
                        ToggleScreen(ScreenType.SETTINGS, true);
                    }
                }
                break;

            case MainMenuButtonEvent.PLAY_NOW:
                GlobalGameManager.instance.SetRoomData(new RoomData());
                GlobalGameManager.instance.SetGameMode(GameMode.ONLINE);
                StartCoroutine(WaitAndLoadScene());
                break;

            case MainMenuButtonEvent.PLAYER_PROFILE:
                if (GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified == false)
                {
                    ShowMessage("Please login to continue", () =>
                    {
                        ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.LOGIN).ToString());
                    }, () =>
                    {
                        ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.REGISTER).ToString());
                    }, "Login", "Register");
                    return;
                }

                {
                    // Profile actions are also refused while a PlayerProfileManager instance
                    // exists, which stops a second profile screen from opening.
                    if (isButtonLock == true || PlayerProfileManager.instance != null)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    ToggleScreen(ScreenType.PLAYER_PROFILE, true);
                }
                break;

            case MainMenuButtonEvent.UPDATE_APP:
                Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
                break;

            case MainMenuButtonEvent.QUIT_GAME:
                ShowMessage("Do you really want to exit?", () => { Debug.LogError("Quit Game Called..."); Application.Quit(); }, () => { }, "Yes", "No");
                break;

            case MainMenuButtonEvent.HELP:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }
                    Application.OpenURL("https://www.cardgame.example/how-to-play.php");
                    break;
                }

            case MainMenuButtonEvent.PRIVATE_TABLE:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    // Pressing private table again while it is open closes it and switches the
                    // room handler mode instead.
                    if (IsScreenActive(ScreenType.PRIVATE_ROOM))
                    {
                        DestroyOldScreens(ScreenType.PRIVATE_ROOM);
                        MainMenuRoomHandller.instance.OnChangeMode((int)GameMode.FUN_MODE);
                    }
                    else
                    {
                        if (WebServices.instance.IsInternetAvailable() == false)
                        {
                            ShowMessage("Internet connection not found, please check your internet connection.", () =>
                            {
                                ToggleScreen(ScreenType.MAIN_MENU, true);
                            }, "OK");
                            return;
                        }

                        ToggleScreen(ScreenType.PRIVATE_ROOM, true);
                    }
                }
                break;

            case MainMenuButtonEvent.Withdrawl:
                if (GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified == false)
                {
                    ShowMessage("Please login to continue", () =>
                    {
                        ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.LOGIN).ToString());
                    }, () =>
                    {
                        ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.REGISTER).ToString());
                    }, "Login", "Register");
                    return;
                }
                {
                    if (isButtonLock == true || PlayerProfileManager.instance != null)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }
                    isSupportProfile = true;
                    profile_screen_type = profile_screens_enums.withdraw;

                    ToggleScreen(ScreenType.PLAYER_PROFILE, true);
                }
                break;
            case MainMenuButtonEvent.Transaction:
                Debug.LogError("transaction button click");
                if (GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified == false)
                {
                    ShowMessage("Please login to continue", () =>
                    {
                        ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.LOGIN).ToString());
                    }, () =>
                    {
                        ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.REGISTER).ToString());
                    }, "Login", "Register");
                    return;
                }
                {
                    if (isButtonLock == true || PlayerProfileManager.instance != null)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }
                    isSupportProfile = true;
                    profile_screen_type = profile_screens_enums.transaction;
                    ToggleScreen(ScreenType.PLAYER_PROFILE, true);
                }
                break;

            case MainMenuButtonEvent.CREATE_ROOM:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    if (WebServices.instance.IsInternetAvailable() == false)
                    {
                        ShowMessage("Internet connection not found, please check your internet connection.", null, "OK");
                        return;
                    }

                    // The private room pop-up is closed before the room selection screen is shown,
                    // and the role is set to creator. Join instead sets the role to joiner and the
                    // friends mode, then loads the game scene directly.
                    DestroyOldScreens(ScreenType.PRIVATE_ROOM);
                    GlobalGameManager.IsRoomJoiner = false;
                    ToggleScreen(ScreenType.ROOM_SELECTION, true);
                    break;
                }

            case MainMenuButtonEvent.JOIN_ROOM:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    if (WebServices.instance.IsInternetAvailable() == false)
                    {
                        ShowMessage("Internet connection not found, please check your internet connection.", null, "OK");
                        return;
                    }

                    DestroyOldScreens(ScreenType.PRIVATE_ROOM);
                    GlobalGameManager.IsRoomJoiner = true;
                    GlobalGameManager.instance.SetGameMode(GameMode.PLAY_WITH_FRIENDS);
                    LoadInGameScene();
                    break;
                }

            case MainMenuButtonEvent.ADD_CASH:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    if (WebServices.instance.IsInternetAvailable() == false)
                    {
                        ShowMessage("Internet connection not found, please check your internet connection.", null, "OK");
                        return;
                    }

                    if (GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified == false)
                    {
                        ShowMessage("Please login to continue", () =>
                        {
                            ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.LOGIN).ToString());
                        }, () =>
                        {
                            ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.REGISTER).ToString());
                        }, "Login", "Register");
                        return;
                    }

                    {
                        if (IsScreenActive(ScreenType.PAYMENT))
                        {
                            ToggleScreen(ScreenType.PAYMENT, false);
                        }
                        else
                        {
                            ToggleScreen(ScreenType.PAYMENT, true);
                        }
                    }
                }
                break;

            case MainMenuButtonEvent.ROOMS:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    ToggleScreen(ScreenType.ROOM_SELECTION, true);
                }
                break;

            case MainMenuButtonEvent.SELECT_TABLE:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    if (IsScreenActive(ScreenType.TABLE_SELECTION))
                    {
                        ToggleScreen(ScreenType.TABLE_SELECTION, false);
                    }
                    else
                    {
                        ToggleScreen(ScreenType.TABLE_SELECTION, true);
                    }
                }
                break;

            case MainMenuButtonEvent.CARD_BUTTON:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    ToggleScreen(ScreenType.CARD_SELECTION, !IsScreenActive(ScreenType.CARD_SELECTION));
                }
                break;

            case MainMenuButtonEvent.SUPPORT_BUTTON:
                if (GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified == false)
                {
                    ShowMessage("Please login to continue", () =>
                    {
                        ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.LOGIN).ToString());
                    }, () =>
                    {
                        ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.REGISTER).ToString());
                    }, "Login", "Register");




                    return;
                }
                {
                    if (isButtonLock == true || PlayerProfileManager.instance != null)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    Application.OpenURL("https://www.cardgame.example/support.php");
                }
                break;


            case MainMenuButtonEvent.SCRATCH_CARD_POINTS:
                break;
            case MainMenuButtonEvent.SHARE:
                break;

            case MainMenuButtonEvent.FORTUNE_WHEEL:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    ToggleScreen(ScreenType.FORTUNE_WHEEL, !IsScreenActive(ScreenType.FORTUNE_WHEEL));
                }
                break;

            case MainMenuButtonEvent.IDENTITY:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    ToggleScreen(ScreenType.IDENTITY_SCREEN, !IsScreenActive(ScreenType.IDENTITY_SCREEN));
                }
                break;

            case MainMenuButtonEvent.AMBIENCE:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    ToggleScreen(ScreenType.AMBIENCE, !IsScreenActive(ScreenType.AMBIENCE));
                }
                break;

            case MainMenuButtonEvent.COUPON:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    ToggleScreen(ScreenType.COUPON_SCREEN, !IsScreenActive(ScreenType.COUPON_SCREEN));
                }
                break;

            case MainMenuButtonEvent.LEADERBOARD:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                        return;
                    }

                    ToggleScreen(ScreenType.LEADERBOARD, !IsScreenActive(ScreenType.LEADERBOARD));
                }
                break;
            case MainMenuButtonEvent.TOURNAMENT:
                ShowMessage("Coming Soon!", null, "OK");
                break;

            case MainMenuButtonEvent.FACEBOOK:
                break;

            default:
                Debug.LogError("Unhandled Main Menu Event Found = " + eventType);
                break;
        }
    }

    /// <summary>
    /// Runs 0.2 s after Start. It empties layers 1, 2 and 4 so no design-time screens remain. On
    /// the first load it shows the splash screen, and later loads go straight to the menu.
    /// </summary>
    private void Init()
    {
        gamehide.SetActive(false);

        UpdateAllText();
        for (int i = 0; i < screenLayer[(int)UIScreenLayers.LAYER_1].childCount; i++)
        {
            Destroy(screenLayer[(int)UIScreenLayers.LAYER_1].GetChild(i).gameObject);
        }

        for (int i = 0; i < screenLayer[(int)UIScreenLayers.LAYER_2].childCount; i++)
        {
            Destroy(screenLayer[(int)UIScreenLayers.LAYER_2].GetChild(i).gameObject);
        }

        for (int i = 0; i < screenLayer[(int)UIScreenLayers.LAYER_4].childCount; i++)
        {
            Destroy(screenLayer[(int)UIScreenLayers.LAYER_4].GetChild(i).gameObject);
        }

        // The flag is cleared here, so the splash screen appears only once per app session.
        if (GlobalGameManager.isFirstTimeLoading)
        {
            GlobalGameManager.isFirstTimeLoading = false;
            ToggleScreen(ScreenType.SPLASH, true, false);
            StartCoroutine(WaitAndHideSplashScreen());
        }
        else
        {
            ToggleScreen(ScreenType.MAIN_MENU, true);

            if (GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified)
            {
                if (WebServices.instance.IsInternetAvailable() == true)
                {
                    FetchUserRecords();
                }
                else
                {
                    ToggleNetCheckRoutine(true);
                }
            }
        }
    }

    public bool IsButtonLock()
    {
        return isButtonLock;
    }

    /// <summary>
    /// A screen counts as active while its instance sits under its layer, including while it is
    /// still playing its hide animation.
    /// </summary>
    bool IsScreenActive(ScreenType screenName)
    {
        UIScreenLayers sLayer = GetScreenLayer(screenName);
        for (int k = 0; k < screenLayer[(int)sLayer].childCount; k++)
        {
            if ((ScreenType)screenLayer[(int)sLayer].GetChild(k).gameObject.GetComponent<ScreenScript>().GetScreenType() == screenName)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// It will join the in game scene.
    /// </summary>
    public void LoadInGameScene()
    {
        StartCoroutine(WaitAndLoadScene());
        return;
    }

    /// <summary>
    /// Resumes the match saved in preferences. Missing or empty data returns without loading,
    /// although the previous match status has already been set true.
    /// </summary>
    public void OnClickOnCurrentGame()
    {
        GlobalGameManager.instance.TogglePreviousMatchStatus(true);

        RoomData room = new RoomData();

        string data = PlayerPrefsData.GetString(PrefsKey.PreviousMatchDetails, "");

        if (data.Length <= 0)
        {
            Debug.LogError("Null Reference excption found previous match details not found...");
            return;
        }

        room = JsonUtility.FromJson<RoomData>(data);

        if (room == null)
        {
            Debug.LogError("Null Reference exception got null object while parsing previous match data.");
            return;
        }

        GlobalGameManager.instance.SetRoomData(room);
        GlobalGameManager.IsRoomJoiner = room.isRoomJoiner;
        LoadInGameScene();
    }

    void OnLoginFailed()
    {
    }

    /// <summary>
    /// Progress is eased in steps of 0.1 over 0.1 s. Once the reported progress reaches 0.8 the bar
    /// jumps to progress + 0.1, for example 0.9 at 0.8 and 1.1 at 1.0, and fillAmount clamps that
    /// to 1. Below 0.8, each update adds 0.1 to the current fill, but only while the fill is at
    /// most 0.8, so early updates cannot fill the bar.
    /// </summary>
    public void OnProgressBarUpdated(float progress, RequestType requestType)
    {
        if (progressBarImage != null)
        {
            if (progress >= 0.8f)
            {
                progressBarImage.DOFillAmount(progress + 0.1f, 0.1f);
            }
            else
            {
                float currentValue = progressBarImage.fillAmount;
                if (currentValue <= 0.8f)
                {
                    progressBarImage.DOFillAmount(currentValue + 0.1f, 0.1f);
                }
            }
        }
    }

    /// <summary>
    /// It will be called once we receives the response from the server
    /// </summary>
    /// <param name="requestType"></param>
    public void OnServerResponseFound(RequestType requestType, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        // A failed login carries a message in "response" or "message". Blocked accounts get a
        // contact prompt. Unverified users go to OTP entry. A device mismatch goes to the device
        // takeover flow. Any other failure logs the player out and returns to the login screen.
        if (requestType == RequestType.Login)
        {
            DestroyOldScreens(ScreenType.FETCHING_DATA);

            if (isShowErrorMessage && errorMessage.Length > 0)
            {
                ShowMessage(errorMessage, OnLoginFailed, "OK");
                if (WebServices.instance.IsInternetAvailable() == false)
                {
                    ToggleNetCheckRoutine(true);
                }

                DestroyOldScreens(ScreenType.LOADING);
            }
            else
            {
                if (serverResponse.Length <= 0)
                {
                    ShowMessage("Server is not responding please try again later.", null, "OK");
                    DestroyOldScreens(ScreenType.LOADING);
                    return;
                }

                if (serverResponse.Length > 0)
                {
                    DestroyOldScreens(ScreenType.LOADING);
                    LitJson.JsonData loginResult = LitJson.JsonMapper.ToObject(serverResponse);

                    // A failure is handled only when "status" is false and "success" is not "6".
                    // Any other reply, including one with success "6", falls through to reading
                    // the result block, which then must contain userId and the profile fields.
                    if (loginResult["success"].ToString() != "6" && loginResult["status"].Equals(false))
                    {
                        string message = "";

                        // This checks the raw response text, so "response" appearing anywhere in
                        // the body, even inside a value, selects the "response" key.
                        if (serverResponse.Contains("response"))
                        {
                            message = loginResult["response"].ToString();
                        }
                        else
                        {
                            message = loginResult["message"].ToString();
                        }

                        Debug.LogError(message);
                        if (message.Contains("User is blocked by admin"))
                        {

                            ShowMessage("Your record is obstructed by administrator please reach us to unblock your account.", () =>
                            {
                                Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
                            }, () => { }, "Contact Us", "Cancel");

                            return;
                        }
                        else if (message.Contains("User Not Verified"))
                        {
                            ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.ENTER_OTP).ToString());
                            return;
                        }
                        else if (message.Contains("Device Id not matched"))
                        {
                            PlayerPersonalDetails pDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
                            UpdateDeviceID(pDetails.mobileNo, pDetails.password);

                            return;
                        }
                        else
                        {
                            GlobalGameManager.instance.LogOut();
                            UpdateAllText();
                            ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.LOGIN).ToString());
                            ShowMessage("Authorization failed " + loginResult["message"] + " please login again to continue", null, "OK");

                            return;
                        }
                    }
                    else
                    {
                        PlayerPersonalDetails pDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();

                        // userId must be an integer string, otherwise int.Parse throws and the
                        // rest of the profile is not updated.
                        GlobalGameManager.USER_ID = int.Parse(loginResult["result"]["userId"].ToString());
                        pDetails.userName = loginResult["result"]["userName"].ToString();
                        pDetails.emailId = loginResult["result"]["emailId"].ToString();
                        pDetails.mobileNo = loginResult["result"]["mobile"].ToString();
                        pDetails.countryName = loginResult["result"]["countryName"].ToString();
                        pDetails.socialId = loginResult["result"]["socialId"].ToString();

                        // A profile URL is used only when it is longer than 69 characters. A
                        // shorter value falls back to the Facebook picture for the socialId, or to
                        // no image when there is no socialId.
                        if (loginResult["result"]["userProfile"] != null && loginResult["result"]["userProfile"].ToString().Length > 69)
                        {
                            pDetails.userProfileImageUrl = loginResult["result"]["userProfile"].ToString();
                        }
                        else
                        {
                            if (loginResult["result"]["socialId"] != null && loginResult["result"]["socialId"].ToString().Length > 0)
                            {
                                pDetails.userProfileImageUrl = GlobalGameManager.instance.GetFacebookImageURL(loginResult["result"]["socialId"].ToString());
                            }
                            else
                            {
                                pDetails.userProfileImageUrl = "";
                            }
                        }

                        if (loginResult["result"]["referalCode"] != null && loginResult["result"]["referalCode"].ToString().Length > 0)
                        {
                            pDetails.referralCode = loginResult["result"]["referalCode"].ToString();
                        }

                        // Both the bonus and the real money slots are filled from mainWallet, and
                        // an empty or missing wallet reads as "000".
                        if (loginResult["result"]["mainWallet"] == null || loginResult["result"]["mainWallet"].ToString().Length <= 0)
                        {
                            pDetails.gamePoints[(int)GamePoints.Bonus] = "000";
                        }
                        else
                        {
                            pDetails.gamePoints[(int)GamePoints.Bonus] = Utility.DeleteDecimals(loginResult["result"]["mainWallet"].ToString());
                        }

                        if (loginResult["result"]["mainWallet"] == null || loginResult["result"]["mainWallet"].ToString().Length <= 0)
                        {
                            pDetails.gamePoints[(int)GamePoints.Coin] = "000";
                        }
                        else
                        {
                            pDetails.gamePoints[(int)GamePoints.Coin] = Utility.DeleteDecimals(loginResult["result"]["mainWallet"].ToString());
                        }

                        // A positive referral amount first calls the referral update, whose reply
                        // sends a new login. Wallets, privileges and the saved details are written
                        // only on that later login, once the amount comes back as zero or empty. A
                        // non-numeric referredAmt makes float.Parse throw.
                        if (loginResult["result"]["referredAmt"] != null && loginResult["result"]["referredAmt"].ToString().Length > 0 && float.Parse(loginResult["result"]["referredAmt"].ToString()) > 0)
                        {
                            UpdateUserReferrAmount();
                        }
                        else
                        {
                            if (loginResult["result"]["mainWallet"] == null || loginResult["result"]["mainWallet"].ToString().Length <= 0)
                            {
                                pDetails.mainWallet = "0";
                            }
                            else
                            {
                                pDetails.mainWallet = Utility.DeleteDecimals(loginResult["result"]["mainWallet"].ToString());
                            }

                            if (loginResult["result"]["winWallet"] == null || loginResult["result"]["winWallet"].ToString().Length <= 0)
                            {
                                pDetails.winWallet = "0";
                            }
                            else
                            {
                                pDetails.winWallet = Utility.DeleteDecimals(loginResult["result"]["winWallet"].ToString());
                            }
                            if (loginResult["result"]["privilage"] == null || loginResult["result"]["privilage"].ToString().Length <= 0)
                            {
                                GlobalGameManager.instance.canchange_card = false;
                            }
                            else
                            {
                                // Only the exact string "1" grants the card change privilege. Any
                                // other or missing value revokes it.
                                if (loginResult["result"]["privilage"].ToString() == "1")
                                {
                                    GlobalGameManager.instance.canchange_card = true;
                                }
                                else
                                {
                                    GlobalGameManager.instance.canchange_card = false;
                                }
                            }


                            GlobalGameManager.instance.SetPlayerPersonalDetails(pDetails);
                            UpdateAllText();
                            WebServices.instance.SendRequest(RequestType.GetPlayerProgressData, "{\"userId\":\"" + GlobalGameManager.USER_ID + "\"}", true, true, OnServerResponseFound);

                            // isLoadInGame is cleared before joining the room, so each pending
                            // join runs only once after a fresh login.
                            if (isLoadInGame)
                            {
                                isLoadInGame = false;
                                ProcedToJoinRoom();
                            }

                            if (GlobalGameManager.playerProfileImage == null)
                            {
                                if (pDetails.userProfileImageUrl.Length > 0)
                                {
                                    WebServices.instance.DownloadImage(pDetails.userProfileImageUrl, "userProfile", OnUserProfileDownloaded);
                                }
                            }
                        }
                    }
                }
            }
        }
        else if (requestType == RequestType.GetAppVersion)
        {
            // The maintenance check comes before the version check, so during maintenance the only
            // choice is to quit. A version string that differs from Application.version in any
            // way, older or newer, counts as outdated.
            if (errorMessage.Length <= 0 && serverResponse.Length > 0)
            {
                LitJson.JsonData appData = LitJson.JsonMapper.ToObject(serverResponse);
                if (appData[0]["maintainance"].ToString() == "Yes")
                {
                    string maintainanceMessage = appData[0]["maintainanceMsg"].ToString();
                    ShowMessage(maintainanceMessage, () =>
                    {
                        Application.Quit();
                    }, "OK");
                    return;
                }
                if (appData[0]["version"].ToString() == Application.version)
                {
                    Debug.Log("Version upto date.. ");
                }
                else
                {
                    ShowMessage("New app version found, please download latest version to continue.", () =>
                    {
                        StartCoroutine(WaitAndCloseApplication());
                    }, () => { Application.Quit(); }, "Download", "Cancel");
                }
            }
        }
        else if (requestType == RequestType.GetPlayerProgressData)
        {
            LitJson.JsonData playerData = LitJson.JsonMapper.ToObject(serverResponse);

            // "success" is tested with Contains("1"), so any value holding the digit 1 passes.
            if (playerData["success"].ToString().Contains("1") == false)
            {
                Debug.LogError("Unable to update player progress data raw data is empty");
                return;
            }

            string rawData = playerData["data"][0]["playerProgress"].ToString();

            // Progress text of 10 characters or fewer is treated as empty. Backslashes are then
            // stripped so escaped JSON inside the field can be parsed.
            if (rawData.Length <= 10)
            {
                Debug.LogError("Unable to update player progress data raw data is empty");
                return;
            }

            rawData = rawData.Replace(@"\", "");

            GlobalGameManager.instance.SetPlayerProgressData(PlayerPrefsData.GetPlayerProgressData(rawData), false);
            UpdateLevel();
        }
        else if (requestType == RequestType.UpdateDeviceId)
        {
            LitJson.JsonData registeredResult = LitJson.JsonMapper.ToObject(serverResponse);

            PlayerPersonalDetails pDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();

            // When the server confirms the device takeover, a fresh login is sent with the current
            // device id; taken over from LOGIN (not signed in yet), RegistrationManager answers it as
            // a LOGIN. Any other reply drops OTP verification and returns to the login screen.
            if (registeredResult["message"].ToString().Contains("Device Id updated successfully"))
            {
                LoginData ldata = new LoginData();

                LoginType loginType = GlobalGameManager.instance.GetLoginType();

                ldata.email = (loginType == LoginType.Normal) ? pDetails.mobileNo : pDetails.socialId;
                ldata.password = (loginType == LoginType.Normal) ? pDetails.password : pDetails.socialId;
                ldata.LoginType = (loginType == LoginType.Normal) ? "phone" : "Facebook";
                ldata.deviceId = GlobalGameManager.instance.GetDeviceId();

                string jsonStr = LitJson.JsonMapper.ToJson(ldata);

                WebServices.instance.SendRequest(RequestType.Login, jsonStr, true, true, pDetails.IsOtpVerified ? OnServerResponseFound : RegistrationManager.instance.OnServerResponseFound, null);
            }
            else
            {
                DestroyOldScreens(ScreenType.LOADING, false);
                ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.LOGIN).ToString());
                pDetails.IsOtpVerified = false;

                string message = "";

                if (serverResponse.Contains("response"))
                {
                    message = registeredResult["response"].ToString();
                }
                else
                {
                    message = registeredResult["message"].ToString();
                }

                if (message.Contains("User is blocked by admin"))
                {
                    instance.ShowMessage(message + " Please contact us to unblock your account", () =>
                    {
                        Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
                    }, () => { }, "Contact Us", "Cancel");
                }
                else
                {
                    if (isShowErrorMessage && message.Length > 0)
                    {
                        instance.ShowMessage(message, null, "OK");
                    }
                }
            }
        }
        else if (requestType == RequestType.UpdateReferredAmount)
        {
            // The referral update reply is not inspected. A fresh login always follows, and that
            // login reloads the wallets.
            instance.DestroyOldScreens(ScreenType.LOADING, false);

            PlayerPersonalDetails pDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
            LitJson.JsonData registeredResult = LitJson.JsonMapper.ToObject(serverResponse);

            LoginData ldata = new LoginData();

            LoginType loginType = GlobalGameManager.instance.GetLoginType();

            ldata.email = (loginType == LoginType.Normal) ? pDetails.mobileNo : pDetails.socialId;
            ldata.password = (loginType == LoginType.Normal) ? pDetails.password : pDetails.socialId;
            ldata.LoginType = (loginType == LoginType.Normal) ? "phone" : "Facebook";
            ldata.deviceId = GlobalGameManager.instance.GetDeviceId();

            string jsonStr = LitJson.JsonMapper.ToJson(ldata);

            WebServices.instance.SendRequest(RequestType.Login, jsonStr, true, true, OnServerResponseFound, OnProgressBarUpdated);
        }
        else
        {
            Debug.LogError("Unexpected Request type found = " + requestType);
        }
    }

    public void OnTestUserSelected(int index)
    {
        PlayerPersonalDetails pDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();

        if (index == 1)
        {
            pDetails.emailId = "test.user2@mail.example";
            pDetails.password = "<TEST_PASSWORD>";

            pDetails.userProfileImageUrl = "";
        }
        else
        {
            pDetails.emailId = "test.user1@mail.example";
            pDetails.password = "<TEST_PASSWORD>";
            pDetails.userProfileImageUrl = "";
        }

        FetchUserRecords();
    }

    /// <summary>
    /// A null texture falls back to the default profile sprite, so playerProfileImage is always set
    /// afterwards. The Unity null check skips the UI update when this controller was destroyed
    /// before the download finished.
    /// </summary>
    public void OnUserProfileDownloaded(Texture2D userProfileSprite)
    {
        if (userProfileSprite != null)
        {
            GlobalGameManager.playerProfileImage = userProfileSprite;
        }
        else
        {
            GlobalGameManager.playerProfileImage = GlobalGameManager.instance.defaultUserProfileSprite.texture;
        }


        if (PlayerProfileManager.instance != null)
        {
            PlayerProfileManager.instance.OnProfileDownloaded();
        }

        if (this != null)
        {
            userProfileImage.transform.Find("Loading").gameObject.SetActive(false);
            userProfileImage.transform.Find("Mask/Photo").GetComponent<RawImage>().texture = GlobalGameManager.playerProfileImage;
        }
    }

    /// <summary>
    /// Joining is allowed in offline mode or when the entry fee is no more than the real money
    /// balance. Both values are parsed as floats and throw if not numeric. Online play also
    /// requires an internet connection.
    /// </summary>
    void ProcedToJoinRoom()
    {
        RoomData cRoom = GlobalGameManager.instance.GetRoomDetails();

        if (cRoom.gameMode == GameMode.OFFLINE || float.Parse(cRoom.requireAmountForEntry) <= float.Parse(GlobalGameManager.instance.GetPlayerPersonalDetails().gamePoints[(int)GamePoints.Coin]))
        {
            if (cRoom.gameMode != GameMode.OFFLINE && WebServices.instance.IsInternetAvailable() == false)
            {
                Debug.LogError("Internet connection not available");
                ShowMessage("Internet connection not available, please check your internet connection and try again.", null, "OK");
                return;
            }

            LoadInGameScene();
        }
        else
        {
            ShowMessage("You don't have enough coins to get into the room, so please buy some coins to start. You want to buy some coins?", () =>
            {
                Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
            }, () => { }, "Yes", "No");
        }
    }

    public void SetAmbienceIcon()
    {
        // The saved index must be within the sprite array, otherwise the lookup throws.
        int selectedAmbienceIndex = PlayerPrefsData.GetInt(PrefsKey.SelectedAmbienceIndex, 0);
        AmbienceSelected.sprite = ambienceSprites[selectedAmbienceIndex];
    }

    public void SetBackground(Sprite spriteToAssign)
    {
        backgroundImage.sprite = spriteToAssign;
    }

    public void SetTableImageIcon()
    {
        int selectedTableIndex = PlayerPrefsData.GetInt(PrefsKey.SelectedTableIndex, 0);
        TableSelected.sprite = tableSprites[selectedTableIndex];
    }

    /// <summary>
    /// A single-button pop-up. Its button text travels in the yes text slot, which is the slot
    /// SpawnScreen reads.
    /// </summary>
    public void ShowMessage(string messageToShow, Action callBackMethod = null, string okButtonText = "OK")
    {
        ToggleScreen(ScreenType.MESSAGE, true, false, messageToShow, false, true, callBackMethod, null, null, okButtonText);
    }
    public void ShowMessage(string messageToShow, Action onClickOnYes, Action onClickOnNo, string yesButtonText = "Yes", string noButtontext = "No")
    {
        ToggleScreen(ScreenType.MESSAGE, true, false, messageToShow, false, false, null,
            onClickOnYes, onClickOnNo, yesButtonText, noButtontext);
    }

    void SpawnScreen(ScreenType screenType, UIScreenLayers uiLayer, string messageToShow, bool isShowSingleButtonPopUp = true, Action onClickOnMessageOkButton = null, Action onClickOnMessageYesButton = null, Action onClickOnMessageNoButton = null, string messagePopUpYesButtonText = "", string messagePopUpNoButtonText = "")
    {
        // Registration runs in portrait and every other screen in landscape. Message pop-ups keep
        // whatever orientation is current, so they can appear over either.
        if (screenType == ScreenType.REGISTRATION)
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }
        else if (screenType != ScreenType.MESSAGE)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        // The screens array is indexed by the ScreenType value, so its order in the inspector must
        // match the enum.
        GameObject go = Instantiate(screens[(int)screenType], screenLayer[(int)uiLayer]);

        go.GetComponent<ScreenScript>().ToggleScreen(true);

        if (screenType == ScreenType.MESSAGE)
        {
            if (isShowSingleButtonPopUp)
            {
                go.GetComponent<MessageScript>().ShowSingleButtonPopUp(messageToShow, onClickOnMessageOkButton, messagePopUpYesButtonText);
            }
            else
            {
                go.GetComponent<MessageScript>().ShowDualButtonPopUp(messageToShow, onClickOnMessageYesButton, onClickOnMessageNoButton, messagePopUpYesButtonText, messagePopUpNoButtonText);
            }
        }
        else if (screenType == ScreenType.REGISTRATION)
        {
            go.GetComponent<RegistrationManager>().ShowScreen(messageToShow);
        }
        else if (screenType == ScreenType.FETCHING_DATA)
        {
            // The progress bar reference is captured from the freshly spawned fetching screen.
            // FetchUserRecords and OnProgressBarUpdated null-check it because no fetching screen
            // may exist yet.
            progressBarImage = go.transform.Find("BarBg/Bar").GetComponent<Image>();
        }
        else if (screenType == ScreenType.SPLASH)
        {
            if (GlobalGameManager.instance.gamePackage == GamePackage.SelnoVan)
            {
                go.transform.Find("Icon").GetComponent<Image>().sprite = thunderLogo;
            }
            else if (GlobalGameManager.instance.gamePackage == GamePackage.PriveRex)
            {
                go.transform.Find("Icon").GetComponent<Image>().sprite = rockLogo;
            }
            else
            {
                go.transform.Find("Icon").GetComponent<Image>().sprite = fairLogo;
            }
        }
    }

    public void StartGame(RoomData room)
    {
        // For friend games the room takes its joiner role and mode from the global state before
        // the login and balance checks run.
        if (GlobalGameManager.instance.GetGameMode() == GameMode.PLAY_WITH_FRIENDS)
        {
            room.isRoomJoiner = GlobalGameManager.IsRoomJoiner;
            room.gameMode = GameMode.PLAY_WITH_FRIENDS;
            GlobalGameManager.instance.SetGameMode(GameMode.PLAY_WITH_FRIENDS);
        }

        if (room.gameMode != GameMode.OFFLINE && GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified == false)
        {
            ShowMessage("Please login to continue", () =>
            {
                ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.LOGIN).ToString());
            }, () =>
            {
                ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.REGISTER).ToString());
            }, "Login", "Register");
            return;
        }

        Debug.LogError(room.requireAmountForEntry);

        // isPractice bypasses the balance check. It is tested last, after the fee and balance have
        // already been parsed.
        if (room.gameMode == GameMode.OFFLINE || float.Parse(room.requireAmountForEntry) <= float.Parse(GlobalGameManager.instance.GetPlayerPersonalDetails().gamePoints[(int)GamePoints.Coin]) || GlobalGameManager.instance.isPractice)
        {
            if (room.gameMode != GameMode.OFFLINE && WebServices.instance.IsInternetAvailable() == false)
            {
                Debug.LogError("Internet connection not available");
                ShowMessage("Internet connection not available, please check your internet connection and try again.", null, "OK");
                return;
            }

            GlobalGameManager.instance.SetRoomData(room);
            // This flag makes the next successful login reply call ProcedToJoinRoom, which loads
            // the scene again.
            isLoadInGame = true;
            instance.LoadInGameScene();
        }
        else
        {
            ShowMessage("You don't have enough coins to get into the room, so please buy some coins to start. You want to buy some coins?", () =>
            {
                ToggleScreen(ScreenType.PAYMENT, true);
                ToggleScreen(ScreenType.ROOM_SELECTION, false);
            }, () => { }, "Yes", "No");
        }
    }

    /// <summary>
    /// Any pending unlock is cancelled before the new state is set, so repeated locks push the 0.5
    /// s window forward instead of ending it early. Passing false unlocks at once with no timer.
    /// </summary>
    public void ToggleButtonLock(bool isLockButtons)
    {
        if (IsInvoking("UnlockButtonEvents"))
        {
            CancelInvoke("UnlockButtonEvents");
        }

        isButtonLock = isLockButtons;

        if (isLockButtons)
        {
            Invoke("UnlockButtonEvents", 0.5f);
        }
    }

    /// <summary>
    /// Showing falls back to the no-game pop-up when no running game is known. The animation flag
    /// stops overlapping runs of that pop-up.
    /// </summary>
    public void ToggleCurrentGamePopUp(bool isShow)
    {
        if (!isShow)
        {
            runningGameObject.SetActive(false);
            noGameObject.SetActive(false);
        }
        else
        {
            if (isRunningGameAvailable)
            {
                runningGameObject.SetActive(true);
                runningGameObject.transform.Find("Text").GetComponent<Text>().text = runningGameName;
            }
            else
            {
                if (isShowingNoGameScreenAnimation == false)
                StartCoroutine(WaitAndShowNoGameScreen());
            }
        }
    }

    /// <summary>
    /// Retries every 2 s until the internet is back. CheckInternetConnectivity then stops the
    /// retry, fetches the records and checks again for an unfinished match.
    /// </summary>
    void ToggleNetCheckRoutine(bool isShow)
    {

        if (isShow)
        {
            if (!IsInvoking("CheckInternetConnectivity"))
                InvokeRepeating("CheckInternetConnectivity", 2, 2);
        }
        else
        {
            if (IsInvoking("CheckInternetConnectivity"))
            {
                CancelInvoke("CheckInternetConnectivity");
            }
        }
    }

    public void ToggleRuningGame(bool isShow, string tableName = "Game")
    {
        isRunningGameAvailable = isShow;
        runningGameName = tableName;

        if (!isShow)
        {
            runningGameObject.SetActive(false);
            noGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Central entry for showing or hiding any screen. isLockScreen blocks button events for 0.5 s
    /// through ToggleButtonLock, which stops double taps from opening two screens. The message and
    /// callback arguments are used only when a MESSAGE or REGISTRATION screen is spawned.
    /// </summary>
    public void ToggleScreen(ScreenType screenType, bool isShow, bool isLockScreen = true, string messageToShow = "", bool isAvoidDestroy = false, bool isShowSingleButtonPopUp = true, Action onClickOnMessageOkButton = null, Action onClickOnMessageYesButton = null, Action onClickOnMessageNoButton = null, string messagePopUpYesButtonText = "", string messagePopUpNoButtonText = "")
    {
        UIScreenLayers layerToDestroyScreen = GetScreenLayer(screenType);

        if (isLockScreen)
        {
            ToggleButtonLock(true);
        }

        // Closing registration goes through RegistrationManager first. When it reports that it
        // destroyed inner screens, the close is retried after the animation delay instead of
        // sweeping the layer right away.
        if (screenType == ScreenType.REGISTRATION && isShow == false)
        {
            if (RegistrationManager.instance != null)
            {
                if (RegistrationManager.instance.DestroyAllScreen())
                {
                    StartCoroutine(WaitForAnimationToEnd(screenType, isShow, isLockScreen, messageToShow, isAvoidDestroy, isShowSingleButtonPopUp, onClickOnMessageOkButton, onClickOnMessageYesButton, onClickOnMessageNoButton, messagePopUpYesButtonText, messagePopUpNoButtonText));
                    return;
                }
            }
        }

        // Return codes from the layer sweep decide the next step. 0 means the requested screen is
        // already present and was kept, or was hidden when isShow is false, so nothing more
        // happens. 1 means other screens on the layer started hiding, so the call is retried after
        // their animation. 2 means the layer held nothing relevant and the screen can be spawned
        // now.
        int sweepResult = DestroyOldScreens(layerToDestroyScreen, screenType, isShow, messageToShow, isAvoidDestroy);

        if (sweepResult == 0)
        {
            return;
        }
        else if (sweepResult == 1)
        {
            // Retrying after 0.2 s lets the hide animations finish first. The retry sweeps the
            // layer again, and children still animating are skipped by IsHiding, so a new screen
            // is spawned only once the layer no longer reports other visible screens.
            StartCoroutine(WaitForAnimationToEnd(screenType, isShow, isLockScreen, messageToShow, isAvoidDestroy, isShowSingleButtonPopUp, onClickOnMessageOkButton, onClickOnMessageYesButton, onClickOnMessageNoButton, messagePopUpYesButtonText, messagePopUpNoButtonText));
            return;
        }

        // Hiding ends here once the sweep has run. Only LAYER_3 screens are permanent objects
        // toggled in place. Every other layer has its instances destroyed or hidden by the sweep.
        if (!isShow)
        {
            if (layerToDestroyScreen == UIScreenLayers.LAYER_3)
            {
                screens[(int)screenType].GetComponent<ScreenScript>().ToggleScreen(false);
            }

            return;
        }

        // GetScreenLayer never returns LAYER_3, so every screen shown through this path is
        // instantiated from the screens prefab array. Adding a LAYER_3 mapping would switch that
        // type to toggling the object held in screens directly.
        if (layerToDestroyScreen != UIScreenLayers.LAYER_3)
        {
            SpawnScreen(screenType, layerToDestroyScreen, messageToShow, isShowSingleButtonPopUp, onClickOnMessageOkButton, onClickOnMessageYesButton, onClickOnMessageNoButton, messagePopUpYesButtonText, messagePopUpNoButtonText);
        }
        else
        {
            screens[(int)screenType].SetActive(true);
            screens[(int)screenType].GetComponent<ScreenScript>().ToggleScreen(true);
        }
    }

    void UnlockButtonEvents()
    {
        isButtonLock = false;
    }

    // Update is called once per frame
    void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.C))
        {
            PlayerPrefs.DeleteAll();
            Debug.Log(PlayerPrefsData.HasKey(PrefsKey.Settings));
        }
#endif

        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        if (Input.GetKey(KeyCode.Escape))
        {
            GlobalGameManager.instance.GetSceneName();
        }
    }

    public void UpdateAllText()
    {
        PlayerPersonalDetails playerdetails = GlobalGameManager.instance.GetPlayerPersonalDetails();

        // A null real money slot is shown as the result of converting an empty string.
        coinText.text = Utility.ConvertAmountText(playerdetails.gamePoints[(int)GamePoints.Coin] ?? "");
        userName.text = playerdetails.userName;
        ReferralCodeText.text = playerdetails.referralCode;
    }

    /// <summary>
    /// Runs once a minute from Start. It builds zero-padded hour and minute strings, for example
    /// 9:05 gives "09" and "05".
    /// </summary>
    void UpdateCurrentTime()
    {
        string minuteNumber = DateTime.Now.Minute + "";
        string hourNumber = DateTime.Now.Hour + "";

        if (minuteNumber.Length <= 1)
        {
            minuteNumber = "0" + minuteNumber;
        }
        if (hourNumber.Length <= 1)
        {
            hourNumber = "0" + hourNumber;
        }
    }

    /// <summary>
    /// Asks before taking over an account active on another device. Yes sends the device details
    /// and waits behind the loading screen. No logs out locally. The login type field is always
    /// sent as "phone", while the password falls back to the socialId for non-mobile logins.
    /// </summary>
    public void UpdateDeviceID(string mobile, string password)
    {
        instance.ShowMessage("This account is already used on a different device. Do you want to close another session of your device and start with this app?", () =>
        {
            UpdateDeviceIdData deviceIdData = new UpdateDeviceIdData();
            LoginType loginType = GlobalGameManager.instance.GetLoginType();

            deviceIdData.email = mobile;
            deviceIdData.password = (loginType == LoginType.Normal) ? password : GlobalGameManager.instance.GetPlayerPersonalDetails().socialId;
            deviceIdData.LoginType = "phone";
            deviceIdData.deviceId = GlobalGameManager.instance.GetDeviceId();
            deviceIdData.playerId = "playerID";

            if (SystemInfo.deviceName != "")
            {
                deviceIdData.deviceName = SystemInfo.deviceName;
            }
            else
            {
                deviceIdData.deviceName = "Undefined";
            }

            deviceIdData.deviceOs = SystemInfo.operatingSystem;
            deviceIdData.deviceRam = SystemInfo.systemMemorySize + "";
            deviceIdData.deviceModel = SystemInfo.deviceModel;
            deviceIdData.deviceProcessor = SystemInfo.processorType;

            instance.ToggleScreen(ScreenType.LOADING, true);

            WebServices.instance.SendRequest(RequestType.UpdateDeviceId, LitJson.JsonMapper.ToJson(deviceIdData), true, true, OnServerResponseFound, null);
        }, () =>
        {
            GlobalGameManager.instance.LogOut();
            UpdateAllText();
            ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.LOGIN).ToString());
        }, "Yes", "No");
    }

    public void UpdateLevel()
    {
        if (levelBar == null)
        {
            Debug.LogError("Null Reference Exception found Level bar is null");
            return;
        }

        int[] data = Utility.GetUserLevel(GlobalGameManager.instance.GetPlayerPrgressData());
        levelBar.transform.Find("Text").GetComponent<Text>().text = "Level : " + data[0];
        // data holds level, current progress and the target. The fill is progress divided by
        // target, for example 30 / 120 gives 0.25.
        levelBar.transform.Find("Bar").GetComponent<Image>().fillAmount = (float)data[1] / data[2];
    }

    public void UpdateUserProfile()
    {
        userProfileImage.transform.Find("Loading").gameObject.SetActive(false);
        userProfileImage.transform.Find("Mask/Photo").GetComponent<RawImage>().texture = GlobalGameManager.playerProfileImage;
    }

    void UpdateUserReferrAmount()
    {
        Debug.LogError("Updating Referal Amount");
        // The body is built by hand as {"userId":"<id>"} with the id quoted as a string.
        string jsonStr = "{\"userId\":\"" + GlobalGameManager.USER_ID + "\"}";
        instance.ToggleScreen(ScreenType.LOADING, true);
        WebServices.instance.SendRequest(RequestType.UpdateReferredAmount, jsonStr, true, true, OnServerResponseFound, null);
    }

    /// <summary>
    /// It will delay 1 second to open store then quit the application
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitAndCloseApplication()
    {
        // Opens the portal URL, waits 1 s so the browser can take over, then quits.
        Application.OpenURL(GlobalGameManager.instance.GetPortalURL());

        yield return new WaitForSeconds(1);

        Application.Quit();
    }

    /// <summary>
    /// It will wait 2 second then hides the splash screen after that reopens the main menu and fetch the user records.
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitAndHideSplashScreen()
    {
        yield return new WaitForSeconds(2);

        DestroyOldScreens(ScreenType.SPLASH);
        yield return new WaitForSeconds(0.5f);

        if (GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified == false)
        {
            Screen.orientation = ScreenOrientation.Portrait;
            GlobalGameManager.instance.LogOut();
            UpdateAllText();
            ToggleScreen(ScreenType.REGISTRATION, true, false, ((int)RegistrationScreens.LOGIN).ToString());
        }
        else
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            ToggleScreen(ScreenType.MAIN_MENU, true);

            if (WebServices.instance.IsInternetAvailable() == false)
            {
                ToggleNetCheckRoutine(true);
            }
            else
            {
                FetchUserRecords();
            }
        }
    }

    /// <summary>
    /// Each step waits for the previous screen animation. The loading screen is hidden without
    /// being destroyed, so it can stay visible during the scene switch.
    /// </summary>
    IEnumerator WaitAndLoadScene()
    {
        DestroyOldScreens(UIScreenLayers.LAYER_1);
        yield return new WaitForSeconds(0.5f);
        ToggleScreen(ScreenType.LOADING, true);
        yield return new WaitForSeconds(0.5f);
        DestroyOldScreens(ScreenType.LOADING, false, true);
        yield return new WaitForSeconds(0.4f);
        GlobalGameManager.instance.LoadScene(GameScenes.GamePlay);
    }

    /// <summary>
    /// The pop-up scales in over 0.3 s and stays for 2 s. The 0.5 s wait before the reset covers
    /// the 0.3 s scale-out, and then the original scale is restored for the next use.
    /// </summary>
    IEnumerator WaitAndShowNoGameScreen()
    {
        isShowingNoGameScreenAnimation = true;
        Vector3 originalSize = noGameObject.transform.localScale;
        noGameObject.transform.localScale = Vector3.zero;

        noGameObject.SetActive(true);

        noGameObject.transform.DOScale(originalSize, 0.3f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(2f);
        noGameObject.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
        yield return new WaitForSeconds(0.5f);
        noGameObject.transform.localScale = originalSize;
        noGameObject.SetActive(false);
        isShowingNoGameScreenAnimation = false;
    }

    IEnumerator WaitForAnimationToEnd(ScreenType screenType, bool isShow, bool isLockScreen = true, string messageToShow = "", bool isAvoidDestroy = false, bool isShowSingleButtonPopUp = true, Action onClickOnMessageOkButton = null, Action onClickOnMessageYesButton = null, Action onClickOnMessageNoButton = null, string messagePopUpYesButtonText = "", string messagePopUpNoButtonText = "")
    {
        yield return new WaitForSeconds(0.2f);
        ToggleScreen(screenType, isShow, isLockScreen, messageToShow, isAvoidDestroy, isShowSingleButtonPopUp, onClickOnMessageOkButton, onClickOnMessageYesButton, onClickOnMessageNoButton, messagePopUpYesButtonText, messagePopUpNoButtonText);
    }

    #endregion
}
