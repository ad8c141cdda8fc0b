/*
 * Keeps at most one live instance per in-game screen, indexed by the integer value of
 * InGameScreens, and routes in-game button events to the game, drag, socket and settings
 * singletons. A screen is instantiated from its prefab the first time it is shown and destroyed
 * when hidden, and openScreens tracks which screens are live. The message helpers open a screen
 * and then write into its child Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameUiManager : MonoBehaviour
{
    public static InGameUiManager instance;
    /// <summary>
    /// One prefab per InGameScreens value, at the index equal to that value; an enum value at or
    /// past Length throws IndexOutOfRangeException.
    /// </summary>
    public GameObject[] screens;
    public Transform screenParent;
    public Text pointsText;
    /// <summary>
    /// Holds the live instance for each screen index, or null when that screen is closed. It has
    /// the same length as screens because Awake sizes it that way.
    /// </summary>
    private GameObject[] openScreens;

    void Awake()
    {
        instance = this;
        openScreens = new GameObject[screens.Length];
    }

    public void ToggleScreen(InGameScreens screen, bool isShow)
    {
        // Showing a screen that is already open does nothing, so no duplicate instance is created.
        if (!isShow)
        {
            DestroyOldScreen(screen);
        }
        else if (openScreens[(int)screen] == null)
        {
            openScreens[(int)screen] = Instantiate(screens[(int)screen], screenParent);
        }
    }

    public void DestroyOldScreen(InGameScreens screen)
    {
        if (openScreens[(int)screen] != null)
        {
            Destroy(openScreens[(int)screen]);
            // Destroy only takes effect at the end of the frame, so the slot is cleared at once to
            // make IsScreenOpen report the screen as closed right away.
            openScreens[(int)screen] = null;
        }
    }

    public bool IsScreenOpen(InGameScreens screen)
    {
        return openScreens[(int)screen] != null;
    }

    //opens the screen and shows the message in its Text
    public void ShowScreenMessage(InGameScreens screen, string message)
    {
        ToggleScreen(screen, true);
        // The screen prefab needs a direct child named Text; otherwise Find returns null and this
        // line throws.
        openScreens[(int)screen].transform.Find("Text").GetComponent<Text>().text = message;
    }

    public void ShowSocketMessage(string message)
    {
        ShowScreenMessage(InGameScreens.SocketMessage, message);
    }

    //a friends table: the code to share, the code to enter, or the room being joined
    public void ShowPlayWithFriendsScreen(PlayWithFriendsScreen friendsScreen, string message)
    {
        ToggleScreen(InGameScreens.PLAY_WITH_FRIENDS, true);
        Transform screen = openScreens[(int)InGameScreens.PLAY_WITH_FRIENDS].transform;
        // Child index i is compared with the PlayWithFriendsScreen value, so the prefab's children
        // must be ordered like the enum. For value 1, child 1 is shown and every other child is
        // hidden.
        for (int i = 0; i < screen.childCount; i++)
        {
            screen.GetChild(i).gameObject.SetActive(i == (int)friendsScreen);
        }
        screen.GetChild((int)friendsScreen).Find("Text").GetComponent<Text>().text = message;
    }

    public void OnClickOnJoinRoom()
    {
        // Reads the code typed into the JoinRoom/Code field, which requires the friends screen to
        // be open already.
        string roomCode = openScreens[(int)InGameScreens.PLAY_WITH_FRIENDS].transform.Find("JoinRoom/Code").GetComponent<InputField>().text;
        Debug.Log("Joining room " + roomCode);
        // The waiting message is shown first, and then the socket is started with the typed code.
        ShowPlayWithFriendsScreen(PlayWithFriendsScreen.RoomDetails, "Room code : " + roomCode + "\nWaiting for the table to fill");
        SocketController.instance.StartSocket(roomCode);
    }

    public void UpdatePointsText(string text)
    {
        pointsText.text = text;
    }

    public void HandleUiEvents(InGameUiEvents eventName)
    {
        Debug.Log("In game ui event = " + eventName);
        switch (eventName)
        {
            case InGameUiEvents.Discard:
            case InGameUiEvents.Finish:
                {
                    Card card = InGameManager.instance.GetSelectedCard();
                    if (card != null)
                    {
                        // Discard and Finish share this path and differ only in the CardType
                        // passed; if no card is selected, nothing happens.
                        DragHandller.instance.OnClickOnCard(eventName == InGameUiEvents.Discard ? CardType.DiscardedCard : CardType.FinishCard, card);
                    }
                }
                break;

            case InGameUiEvents.Group:
                InGameManager.instance.GroupSelectedCards();
                break;

            case InGameUiEvents.Drop:
                InGameManager.instance.DropCards();
                break;

            case InGameUiEvents.Next:
                ToggleScreen(InGameScreens.ResultScreen, false);
                InGameManager.instance.StartNewGame();
                break;

            case InGameUiEvents.Sort:
                InGameManager.instance.SortCards();
                break;

            case InGameUiEvents.GoToLobby:
                InGameManager.instance.FlushGameData(true);
                break;

            case InGameUiEvents.QuitGame:
                InGameManager.instance.LeaveTable();
                break;

            case InGameUiEvents.Settings:
                if (IsScreenOpen(InGameScreens.Settings))
                {
                    ToggleScreen(InGameScreens.Settings, false);
                }
                else
                {
                    bool[] settings = GlobalGameManager.instance.GetSettingsData().settings;
                    string message = "";
                    for (int i = 0; i < settings.Length; i++)
                    {
                        // Adds one line per entry, with its index cast to SettingsType. For
                        // settings {true, false} the message has two lines, the first ending in On
                        // and the second in Off.
                        message += (SettingsType)i + " : " + (settings[i] ? "On" : "Off") + "\n";
                    }
                    ShowScreenMessage(InGameScreens.Settings, message);
                }
                break;

            case InGameUiEvents.Chat:
                InGameManager.instance.emojiRecieverID = InGameManager.instance.GetOpponentId();
                ToggleScreen(InGameScreens.Emoji, true);
                break;

            case InGameUiEvents.Scoreboard:
                if (IsScreenOpen(InGameScreens.Scoreboard))
                {
                    ToggleScreen(InGameScreens.Scoreboard, false);
                }
                else
                {
                    ShowScreenMessage(InGameScreens.Scoreboard, InGameManager.instance.GetScoreboard());
                }
                break;

            case InGameUiEvents.Leave_Room:
                // Passing the negation of the open state makes this event a toggle.
                ToggleScreen(InGameScreens.LeavePopUp, !IsScreenOpen(InGameScreens.LeavePopUp));
                break;

            default:
                Debug.LogError("Unhandled in game ui event = " + eventName);
                break;
        }
    }
}
