/*
 * Builds the main menu object graph in code and fills the references of MainMenuController: the
 * canvas, the top and bottom bar widgets, one layer Transform per UIScreenLayers name, and one
 * screen per ScreenType below NULL. Screen builders go through NewScreen, so each screen root
 * carries an Image and a ScreenScript, and BuildScreen hands most types to the other view classes.
 * Label, MakeButton and NewScreen are public and are reused by those classes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The MainMenu prefab: MainMenuController with its canvas, its eight screen layers, the top bar
/// texts and images, and the screen prefabs indexed by ScreenType.
/// </summary>
public static class MainMenuView
{
    public static GameObject Build()
    {
        GameObject root = ViewBuilder.Prefab("MainMenu");
        MainMenuController controller = root.AddComponent<MainMenuController>();
        // The canvas and its scaler share one object, and the widgets built below are parented
        // under it.
        Transform canvas = ViewBuilder.Make(root.transform, "Canvas", typeof(Canvas), typeof(CanvasScaler)).transform;
        controller.canvas = canvas.GetComponent<Canvas>();
        controller.backgroundImage = ViewBuilder.Make<Image>(canvas, "Background");
        controller.backgroundImage.sprite = Art("MenuBackground");

        controller.userProfileImage = ViewBuilder.Make(canvas, "TopBar/Profile");
        ViewBuilder.Make(controller.userProfileImage.transform, "Mask/Photo", typeof(RawImage));
        ViewBuilder.Make<Image>(controller.userProfileImage.transform, "Loading").sprite = Art("Loading");
        controller.userName = Label(canvas, "TopBar/UserName", "Guest");
        controller.coinText = Label(canvas, "TopBar/Coins", "000");
        controller.ReferralCodeText = Label(canvas, "TopBar/ReferralCode", "------");
        // The time and online-player labels start empty.
        controller.currentTimeText = Label(canvas, "TopBar/Time", "");
        controller.onlinePlayersText = Label(canvas, "TopBar/OnlinePlayers", "");
        controller.levelBar = ViewBuilder.Make(canvas, "TopBar/LevelBar");
        Label(controller.levelBar.transform, "Text", "Level : 1");
        // A fillAmount of 0 starts the level bar empty.
        ViewBuilder.Make<Image>(controller.levelBar.transform, "Bar").fillAmount = 0;

        controller.TableSelected = ViewBuilder.Make<Image>(canvas, "BottomBar/Table");
        controller.AmbienceSelected = ViewBuilder.Make<Image>(canvas, "BottomBar/Ambience");
        controller.tableSprites = new Sprite[] { Art("Table0"), Art("Table1"), Art("Table2") };
        controller.ambienceSprites = new Sprite[] { Art("Ambience0"), Art("Ambience1"), Art("Ambience2") };

        // Creates one layer per name in UIScreenLayers, numbered from 1; for example, three names
        // give Layer1, Layer2 and Layer3.
        controller.screenLayer = new Transform[Enum.GetNames(typeof(UIScreenLayers)).Length];
        for (int i = 0; i < controller.screenLayer.Length; i++)
        {
            controller.screenLayer[i] = ViewBuilder.Make(canvas, "Layer" + (i + 1)).transform;
        }

        controller.runningGameObject = ViewBuilder.Make(canvas, "RunningGame", typeof(Image));
        Label(controller.runningGameObject.transform, "Text", "");
        controller.noGameObject = ViewBuilder.Make(canvas, "NoGame", typeof(Image));
        Label(controller.noGameObject.transform, "Text", "No running game");
        controller.gamehide = ViewBuilder.Make(canvas, "GameHide", typeof(Image));
        // The hide overlay starts inactive.
        controller.gamehide.SetActive(false);
        // Dummy is parented to the root, not the canvas, unlike the widgets above.
        controller.dummyObject = ViewBuilder.Make(root.transform, "Dummy");
        // PreviousGameStatus is a separate prefab that carries its own PreviousGameStatus
        // component and is not placed under the canvas.
        controller.previousGameStatus = ViewBuilder.Prefab("PreviousGameStatus");
        controller.previousGameStatus.AddComponent<PreviousGameStatus>();

        controller.thunderLogo = Art("SelnoVanLogo");
        controller.fairLogo = Art("GalteTecLogo");
        controller.rockLogo = Art("PriveRexLogo");

        // ScreenType.NULL serves as the count: every value below it gets a screen at the index
        // equal to its value, so the enum values must run from 0 without gaps.
        controller.screens = new GameObject[(int)ScreenType.NULL];
        for (int i = 0; i < controller.screens.Length; i++)
        {
            controller.screens[i] = BuildScreen((ScreenType)i);
            // Every builder's root must carry a ScreenScript, which NewScreen adds; otherwise
            // GetComponent returns null and this assignment throws.
            controller.screens[i].GetComponent<ScreenScript>().screenType = (ScreenType)i;
        }

        return root;
    }

    static GameObject BuildScreen(ScreenType screenType)
    {
        // Types with no case here are built by MenuScreensView from the type alone.
        switch (screenType)
        {
            case ScreenType.MAIN_MENU: return MainMenuScreen();
            case ScreenType.PRIVATE_ROOM: return PrivateRoomScreen();
            case ScreenType.MESSAGE: return MessageScreen();
            case ScreenType.LOADING: return LoadingScreen();
            case ScreenType.REGISTRATION: return RegistrationScreen();
            case ScreenType.SPLASH: return SplashScreen();
            case ScreenType.FETCHING_DATA: return FetchingDataScreen();
            case ScreenType.ROOM_SELECTION: return RoomSelectionScreen();
            case ScreenType.TOURNAMENT: return TournamentView.Build();
            case ScreenType.PLAYER_PROFILE: return ProfileView.Build();
            case ScreenType.TUTORIAL: return TutorialView.Build();
            case ScreenType.HOW_TO_PLAY: return GuideView.Build();
            case ScreenType.PAYMENT: return PaymentView.Build();
            case ScreenType.FORTUNE_WHEEL: return FortuneWheelView.Build();
            case ScreenType.IDENTITY_SCREEN: return IdentityView.Build();
            case ScreenType.LEADERBOARD: return LeaderboardView.Build();
            default: return MenuScreensView.Build(screenType);
        }
    }

    /// <summary>
    /// The main menu: the rooms of the chosen mode (MainMenuRoomHandller) and their row prefab.
    /// </summary>
    static GameObject MainMenuScreen()
    {
        GameObject screen = NewScreen("MainMenuScreen", AnimationDirection.LEFT);
        MainMenuRoomHandller roomHandller = screen.AddComponent<MainMenuRoomHandller>();
        roomHandller.modeText = Label(screen.transform, "Rooms/Mode", "");
        roomHandller.roomsContainer = ViewBuilder.Make(screen.transform, "Rooms/Container").transform;

        // The row prefab's child names Title, Entry and Players must match the paths
        // MainMenuRoomHandller looks up. Its Button is the one the handler wires to StartGame.
        GameObject room = ViewBuilder.Prefab("Room");
        room.AddComponent<Image>();
        room.AddComponent<Button>();
        Label(room.transform, "Title", "");
        Label(room.transform, "Entry", "");
        Label(room.transform, "Players", "");
        roomHandller.roomPrefab = room;
        return screen;
    }

    static GameObject PrivateRoomScreen()
    {
        GameObject screen = NewScreen("PrivateRoom", AnimationDirection.SCALE);
        Label(screen.transform, "Title", "Play With Friends");
        MakeButton(screen.transform, "CreateRoom", "Create Room");
        MakeButton(screen.transform, "JoinRoom", "Join Room");
        return screen;
    }

    static GameObject RoomSelectionScreen()
    {
        GameObject screen = NewScreen("RoomSelection", AnimationDirection.RIGHT);
        Label(screen.transform, "Title", "Select Game Mode");
        // Creates four mode buttons, each object named and labelled with the mode's enum name.
        foreach (GameMode mode in new GameMode[] { GameMode.ONLINE, GameMode.PLAY_WITH_FRIENDS, GameMode.FUN_MODE, GameMode.OFFLINE })
        {
            MakeButton(screen.transform, mode.ToString(), mode.ToString());
        }
        return screen;
    }

    static GameObject MessageScreen()
    {
        GameObject screen = NewScreen("Message", AnimationDirection.SCALE);
        MessageScript message = screen.AddComponent<MessageScript>();
        message.messageText = Label(screen.transform, "Text", "");
        message.okButton = MakeButton(screen.transform, "OkButton", "OK");
        message.yesButton = MakeButton(screen.transform, "YesButton", "Yes");
        message.noButton = MakeButton(screen.transform, "NoButton", "No");
        return screen;
    }

    static GameObject LoadingScreen()
    {
        GameObject screen = NewScreen("Loading", AnimationDirection.FADE);
        Label(screen.transform, "Text", "Loading...");
        return screen;
    }

    static GameObject FetchingDataScreen()
    {
        GameObject screen = NewScreen("FetchingData", AnimationDirection.FADE);
        Label(screen.transform, "Text", "Fetching Data...");
        ViewBuilder.Make<Image>(screen.transform, "BarBg").sprite = Art("BarBg");
        // The bar is a child of BarBg and starts with a fillAmount of 0, which is an empty bar.
        Image bar = ViewBuilder.Make<Image>(screen.transform, "BarBg/Bar");
        bar.sprite = Art("Bar");
        bar.fillAmount = 0;
        return screen;
    }

    static GameObject SplashScreen()
    {
        GameObject screen = NewScreen("Splash", AnimationDirection.FADE);
        // The splash icon gets no sprite here.
        ViewBuilder.Make<Image>(screen.transform, "Icon");
        return screen;
    }

    /// <summary>
    /// One child per RegistrationScreens value, each with the input fields its button reads.
    /// </summary>
    static GameObject RegistrationScreen()
    {
        GameObject screen = NewScreen("Registration", AnimationDirection.BOTTOM);
        RegistrationManager registration = screen.AddComponent<RegistrationManager>();
        // Row i lists the InputField children for RegistrationScreens value i, so the rows must
        // follow the enum order. Seven rows need seven defined values, or a child's name becomes a
        // bare number.
        string[][] inputFields =
        {
            new string[] { "UserName", "Mobile", "Email", "Password", "ReferralCode" },
            new string[] { "Mobile", "Password" },
            new string[] { "OldPassword", "Otp", "NewPassword" },
            new string[] { "Mobile" },
            new string[] { "Otp" },
            new string[] { "Email" },
            new string[] { "Mobile" },
        };

        registration.screens = new GameObject[inputFields.Length];
        for (int i = 0; i < inputFields.Length; i++)
        {
            registration.screens[i] = ViewBuilder.Make(screen.transform, ((RegistrationScreens)i).ToString());
            foreach (string inputField in inputFields[i])
            {
                ViewBuilder.Make(registration.screens[i].transform, inputField, typeof(InputField));
            }
            // Every sub-screen starts inactive, so none of them shows until it is activated.
            registration.screens[i].SetActive(false);
        }
        return screen;
    }

    public static GameObject NewScreen(string name, AnimationDirection animationDirection)
    {
        // The root gets an Image and a ScreenScript carrying the given animation direction. Build
        // relies on that ScreenScript through GetComponent.
        GameObject screen = ViewBuilder.Prefab(name);
        screen.AddComponent<Image>();
        screen.AddComponent<ScreenScript>().animationDirection = animationDirection;
        return screen;
    }

    /// <summary>
    /// Returns the Text so callers can keep it in a controller field, as the top bar does.
    /// </summary>
    public static Text Label(Transform parent, string path, string text)
    {
        Text label = ViewBuilder.Make<Text>(parent, path);
        label.text = text;
        return label;
    }

    public static GameObject MakeButton(Transform parent, string path, string text)
    {
        // The Image and Button sit on one object with a child Text label, the same layout the room
        // row prefab uses.
        GameObject button = ViewBuilder.Make(parent, path, typeof(Image), typeof(Button));
        Label(button.transform, "Text", text);
        return button;
    }

    /// <summary>
    /// A blank placeholder sprite for an art field.
    /// </summary>
    public static Sprite Art(string name)
    {
        // Creates a new 4x4 texture with a rect covering all of it and a centred pivot. The name
        // is set to the key so each sprite can be told apart.
        Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(.5f, .5f));
        sprite.name = name;
        return sprite;
    }
}
