/*
 * Builds the GamePlay prefab in code: it puts the in-game managers on one root, lays out the
 * stack, discard, finish and wild joker slots, makes the card and strip templates, six seats, the
 * buttons and each in-game screen, and hands the pieces to InGameManager, CardsManager,
 * InGameUiManager and EmojiScript. The child names given here are the paths the managers later
 * pass to Find, so a renamed path breaks those lookups. Blank 4x4 sprites fill every art slot. The
 * private fields of EmojiScript are set by reflection.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

//the GamePlay prefab: table, seats, card and strip prefabs, in-game screens, placeholder sprites
public static class GamePlayView
{
    /// <summary>
    /// Collider size in world units for the card template and for each tagged table slot.
    /// </summary>
    static readonly Vector2 CARD_SIZE = new Vector2(1.4f, 2f);
    /// <summary>
    /// Each name becomes an emoji sprite's name, which SendOfflineChat matches against the received
    /// emoji name.
    /// </summary>
    static readonly string[] EMOJI_NAMES = { "Smile", "Laugh", "Wink", "Love", "Cry", "Angry", "Cool", "ThumbsUp" };

    public static GameObject Build()
    {
        GameObject root = ViewBuilder.Prefab("GamePlay");
        Transform t = root.transform;
        // All managers share this root, so deactivating the InGameManager's object also stops the
        // coroutines of the other managers.
        InGameManager inGameManager = root.AddComponent<InGameManager>();
        InGameUiManager inGameUiManager = root.AddComponent<InGameUiManager>();
        CardsManager cardsManager = root.AddComponent<CardsManager>();
        root.AddComponent<DragHandller>();
        root.AddComponent<AIBrainScript>();
        root.AddComponent<Timer>();
        root.AddComponent<SocketController>();

        // Table adds a collider only when a tag is given: the stack and the discard pile get one,
        // the finish slot and the wild joker slot do not.
        GameObject stack = Table(t, "Table/Stack", new Vector3(-3f, 1.5f, 0f), null, "CardsCat");
        GameObject discard = Table(t, "Table/DiscardPile", new Vector3(0f, 1.5f, 0f), Blank("EmptyCard"), "DiscardCard");
        // Card.Awake looks for a JokerIcon child, so the child is made before the Card component
        // is added.
        ViewBuilder.Make<SpriteRenderer>(discard.transform, "JokerIcon").sprite = Blank("JokerIcon");
        // PlayComputerTurn reads the open card through this Card component.
        discard.AddComponent<Card>();
        GameObject finish = Table(t, "Table/FinishSlot", new Vector3(4f, 1.5f, 0f), Blank("FinishSlot"), null);
        GameObject wildJoker = Table(t, "Table/WildJoker", new Vector3(-5.5f, 1.5f, 0f), null, null);
        // Only these two slots get a HighLight child, the two that ToggleCardHighLight looks up;
        // each starts hidden.
        foreach (GameObject slot in new[] { discard, finish })
        {
            SpriteRenderer highLight = ViewBuilder.Make<SpriteRenderer>(slot.transform, "HighLight");
            highLight.sprite = Blank("HighLight");
            highLight.gameObject.SetActive(false);
        }
        SpriteRenderer deck = ViewBuilder.Make<SpriteRenderer>(t, "Table/Deck");
        // The deck sits on the stack and serves as cardsAnimationStartPos, where computer players'
        // taken cards are spawned.
        deck.transform.position = stack.transform.position;

        // InGameManager indexes this array by CardType, so the order must follow that enum's
        // values.
        inGameManager.tableCards = new[] { stack, discard, finish, wildJoker };
        inGameManager.cardsPrefab = CardPrefab();
        inGameManager.cardsAnimationStartPos = deck.transform;
        inGameManager.allCardsParent = ViewBuilder.Make(t, "AllCards").transform;
        // The local hand is laid out around this point; OnCardDragComplete also accepts only drops
        // within 2 units of its y.
        inGameManager.myCardsMidPos = new Vector3(0f, -4.5f, 0f);
        inGameManager.emojiSprites = new Sprite[EMOJI_NAMES.Length];
        for (int i = 0; i < EMOJI_NAMES.Length; i++)
        {
            inGameManager.emojiSprites[i] = Blank(EMOJI_NAMES[i]);
        }

        cardsManager.colors = new[] { Color.white, Color.yellow, Color.green, Color.red };
        cardsManager.jokerCardColor = Color.yellow;
        cardsManager.normalCardColor = Color.white;
        cardsManager.discardedCardColor = new Color(0.7f, 0.7f, 0.7f);
        cardsManager.secondBoardAnimationColor = Color.green;
        cardsManager.jokerCardSprite = Blank("Joker");
        cardsManager.blackTransperentCard = Blank("EmptyCard");
        cardsManager.cardGroupStripPrefab = StripPrefab();
        cardsManager.allStripsParent = ViewBuilder.Make(t, "AllStrips").transform;
        cardsManager.backSideStackCard = stack.GetComponent<SpriteRenderer>();
        cardsManager.backSideStackCardForAnimation = deck;
        cardsManager.thunderNormal = Sprites("ThunderBack");
        cardsManager.thunderStack = Sprites("ThunderStack");
        cardsManager.fairNormal = Sprites("FairBack");
        cardsManager.fairStack = Sprites("FairStack");
        cardsManager.rockNormal = Sprites("RockBack");
        cardsManager.rockStack = Sprites("RockStack");
        // The rock sets are the starting back and stack art.
        cardsManager.cardBackSideVariations = cardsManager.rockNormal;
        cardsManager.cardStackVariation = cardsManager.rockStack;

        ViewBuilder.Make(t, "Canvas", typeof(Canvas), typeof(CanvasScaler));
        Transform canvas = t.Find("Canvas");
        inGameUiManager.pointsText = ViewBuilder.Make<Text>(canvas, "Points");
        inGameUiManager.screenParent = ViewBuilder.Make(canvas, "Screens").transform;
        // Six seats cap the table: OnCardsDistributed gives seat i to player i.
        inGameManager.seats = new Transform[6];
        for (int i = 0; i < inGameManager.seats.Length; i++)
        {
            // InGameManager finds the Name, Status and Emoji children by these paths; the timer,
            // the emoji and the seat itself start hidden.
            Transform seat = ViewBuilder.Make(canvas, "Seats/Seat" + i).transform;
            ViewBuilder.Make<Text>(seat, "Name");
            ViewBuilder.Make<Text>(seat, "Status");
            ViewBuilder.Make<Image>(seat, "Timer").sprite = Blank("TimerRing");
            ViewBuilder.Make<Text>(seat, "Timer/Text");
            ViewBuilder.Make<Image>(seat, "Emoji");
            seat.Find("Timer").gameObject.SetActive(false);
            seat.Find("Emoji").gameObject.SetActive(false);
            seat.gameObject.SetActive(false);
            inGameManager.seats[i] = seat;
        }
        // These buttons sit under Canvas/Buttons; the canvas object that Buttons returns is not
        // used here.
        Buttons(canvas, "Buttons", InGameUiEvents.Sort, InGameUiEvents.Drop, InGameUiEvents.Chat, InGameUiEvents.Scoreboard, InGameUiEvents.Settings, InGameUiEvents.Leave_Room);

        // Sized by the count of InGameScreens names and filled by each value's index, so each
        // value needs a line below; a value left out stays null.
        inGameUiManager.screens = new GameObject[System.Enum.GetNames(typeof(InGameScreens)).Length];
        inGameUiManager.screens[(int)InGameScreens.Loading] = MessageScreen("Loading", "Loading...");
        // An empty message still makes a Text child for later messages; the pop-ups below pass
        // null and get none.
        inGameUiManager.screens[(int)InGameScreens.SocketMessage] = MessageScreen("SocketMessage", "");
        inGameUiManager.screens[(int)InGameScreens.MessageScreen] = MessageScreen("MessageScreen", "");
        inGameUiManager.screens[(int)InGameScreens.Scoreboard] = MessageScreen("Scoreboard", "");
        inGameUiManager.screens[(int)InGameScreens.Settings] = MessageScreen("Settings", "");
        // Without a path the buttons sit straight under the screen, and Buttons returns that
        // screen.
        inGameUiManager.screens[(int)InGameScreens.DiscardPopUp] = Buttons(MessageScreen("DiscardPopUp", null).transform, null, InGameUiEvents.Discard, InGameUiEvents.Finish);
        inGameUiManager.screens[(int)InGameScreens.GroupPopUp] = Buttons(MessageScreen("GroupPopUp", null).transform, null, InGameUiEvents.Group);
        inGameUiManager.screens[(int)InGameScreens.ResultScreen] = Buttons(MessageScreen("ResultScreen", "").transform, null, InGameUiEvents.Next, InGameUiEvents.GoToLobby);
        inGameUiManager.screens[(int)InGameScreens.LeavePopUp] = Buttons(MessageScreen("LeavePopUp", "Do you want to leave the table?").transform, null, InGameUiEvents.QuitGame, InGameUiEvents.Leave_Room);
        inGameUiManager.screens[(int)InGameScreens.Emoji] = EmojiScreen();
        inGameUiManager.screens[(int)InGameScreens.PLAY_WITH_FRIENDS] = PlayWithFriendsScreen();
        return root;
    }

    /// <summary>
    /// Makes a SpriteRenderer slot at a world position; a non-null tag also sets the tag and adds a
    /// card-sized BoxCollider2D, and untagged slots get no collider.
    /// </summary>
    static GameObject Table(Transform parent, string path, Vector3 pos, Sprite sprite, string tag)
    {
        GameObject go = ViewBuilder.Make(parent, path, typeof(SpriteRenderer));
        go.transform.position = pos;
        go.GetComponent<SpriteRenderer>().sprite = sprite;
        if (tag != null)
        {
            go.tag = tag;
            go.AddComponent<BoxCollider2D>().size = CARD_SIZE;
        }
        return go;
    }

    /// <summary>
    /// Card template: tag Card, a collider, a hidden JokerIcon offset toward the top-left, and the
    /// Card component added last so that Awake finds the icon.
    /// </summary>
    static GameObject CardPrefab()
    {
        GameObject card = ViewBuilder.Prefab("Card");
        card.tag = "Card";
        card.AddComponent<SpriteRenderer>();
        card.AddComponent<BoxCollider2D>().size = CARD_SIZE;
        SpriteRenderer jokerIcon = ViewBuilder.Make<SpriteRenderer>(card.transform, "JokerIcon");
        jokerIcon.sprite = Blank("JokerIcon");
        jokerIcon.transform.localPosition = new Vector3(-0.45f, 0.7f, 0f);
        jokerIcon.gameObject.SetActive(false);
        card.AddComponent<Card>();
        return card;
    }

    /// <summary>
    /// Strip template: a blank sprite and a Label Text wired to CardStrip.groupMessageText.
    /// </summary>
    static GameObject StripPrefab()
    {
        GameObject strip = ViewBuilder.Prefab("CardStrip");
        strip.AddComponent<SpriteRenderer>().sprite = Blank("Strip");
        strip.AddComponent<CardStrip>().groupMessageText = ViewBuilder.Make<Text>(strip.transform, "Label");
        return strip;
    }

    /// <summary>
    /// Emoji screen with its two containers, tick and coin text; the emoji button is a separate
    /// template handed to EmojiScript, not a child of the screen.
    /// </summary>
    static GameObject EmojiScreen()
    {
        GameObject screen = ViewBuilder.Prefab("Emoji");
        EmojiScript emojiScript = screen.AddComponent<EmojiScript>();
        GameObject emojiButton = ViewBuilder.Prefab("EmojiButton");
        emojiButton.AddComponent<Image>();
        emojiButton.AddComponent<Button>();
        ViewBuilder.Make<Image>(emojiButton.transform, "Emoji");
        SetField(emojiScript, "normalBg", Blank("NormalBg"));
        SetField(emojiScript, "popularBg", Blank("PopularBg"));
        SetField(emojiScript, "normalContainer", ViewBuilder.Make(screen.transform, "Normal").transform);
        SetField(emojiScript, "popularContainer", ViewBuilder.Make(screen.transform, "Popular").transform);
        SetField(emojiScript, "emojiObj", emojiButton);
        SetField(emojiScript, "checkMark", ViewBuilder.Make<Image>(screen.transform, "forAll/CheckMark").gameObject);
        SetField(emojiScript, "coinsText", ViewBuilder.Make<Text>(screen.transform, "Coins"));
        ViewBuilder.Make<Text>(screen.transform, "close/Text").text = "Close";
        ViewBuilder.Make<Text>(screen.transform, "forAll/Text").text = "For all";
        return screen;
    }

    // one panel per PlayWithFriendsScreen, in its order; Join is call InGameUiManager OnClickOnJoinRoom
    static GameObject PlayWithFriendsScreen()
    {
        GameObject screen = ViewBuilder.Prefab("PlayWithFriends");
        // Each panel is named after its enum value, so the JoinRoom paths below add to the
        // JoinRoom panel made here.
        foreach (PlayWithFriendsScreen panel in System.Enum.GetValues(typeof(PlayWithFriendsScreen)))
        {
            ViewBuilder.Make<Text>(screen.transform, panel + "/Text");
        }
        ViewBuilder.Make<InputField>(screen.transform, "JoinRoom/Code");
        ViewBuilder.Make<Text>(screen.transform, "JoinRoom/Join/Text").text = "Join";
        return screen;
    }

    /// <summary>
    /// A null message makes no Text child; any other string, even an empty one, makes one that
    /// shows it.
    /// </summary>
    static GameObject MessageScreen(string name, string message)
    {
        GameObject screen = ViewBuilder.Prefab(name);
        if (message != null)
        {
            ViewBuilder.Make<Text>(screen.transform, "Text").text = message;
        }
        return screen;
    }

    // buttons named by the event they send: call InGameUiManager HandleUiEvents <name>
    static GameObject Buttons(Transform parent, string path, params InGameUiEvents[] uiEvents)
    {
        foreach (InGameUiEvents uiEvent in uiEvents)
        {
            // Example: path Buttons and event Sort give Buttons/Sort/Text labelled Sort; a null
            // path gives Sort/Text.
            ViewBuilder.Make<Text>(parent, (path == null ? "" : path + "/") + uiEvent + "/Text").text = uiEvent.ToString();
        }
        return parent.gameObject;
    }

    /// <summary>
    /// Four blank sprites named name0 to name3, such as RockBack0 to RockBack3.
    /// </summary>
    static Sprite[] Sprites(string name)
    {
        Sprite[] sprites = new Sprite[4];
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i] = Blank(name + i);
        }
        return sprites;
    }

    static Sprite Blank(string name)
    {
        // A new 4x4 texture with a centred pivot; at the default 100 pixels per unit it spans 0.04
        // world units.
        Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    static void SetField(object target, string field, object value)
    {
        // Sets a private instance field by name; a public or misspelt name makes GetField return
        // null and SetValue throw.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
