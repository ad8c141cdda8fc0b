/*
 * Runs the tournament screen, from the list of tournaments to one tournament's details and its
 * winners. Start asks for the player's registered tournaments; that reply then asks for the full
 * list, and each list entry is marked registered or not by tournament id. Picking an entry fills
 * the details panel and, unless the tournament has ended, fetches server time. The gap between
 * server time and the start time becomes remainingTime, which a repeating one-second invoke counts
 * down while UpdateTournamentStatus rewrites the status texts and the single action button's
 * label. That label decides what the next click does, and most server replies come back through
 * OnServerResponseFound, which branches on the request type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class TournamentManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to whichever instance woke most recently.
    /// </summary>
    public static TournamentManager instance;
    /// <summary>
    /// Registration cutoff in seconds: 10 * 60 = 600. While more than this remains before the
    /// start, round 1 shows Register or UnRegister. Once less remains, registration shows as
    /// closed.
    /// </summary>
    private const int MAX_TIME_TO_REGISTER_TOURNAMENT = 10 * 60;
    /// <summary>
    /// Length in seconds of the window after the start during which PLAY is offered. It starts at
    /// 1200, but OnClickOnTournament replaces it with roundDuration * 60, so roundDuration 15 gives
    /// 900.
    /// </summary>
    private int MAX_TIME_TO_JOIN_TOURNAMENT = 20 * 60;
    public GameObject tournamentPrefab;
    public GameObject tournamentDetailsPanel;
    public GameObject tournamentButton;
    public GameObject tournamentListPanel;
    public GameObject tournamentWinnerPopUp;
    public GameObject tournamentWinnerPrefab;
    public Transform container;
    public Transform winnersListContainer;
    public Text tournamentStatusText;
    public Text tournamentButtonText;
    public Text tournamentRemainingTimeText;
    public Text tournamentStatusDescText;
    [SerializeField]
    private Tournament currentTournament;
    [SerializeField]
    private TimeSpan remainingTime;
    /// <summary>
    /// Filled from the registered-tournaments reply and searched by tournamentId while the list is
    /// built. Entries are added here and never removed.
    /// </summary>
    List<RegisteredTournamentData> registeredTournamentsId = new List<RegisteredTournamentData>();
    /// <summary>
    /// Amount subtracted from remainingTime on each countdown tick.
    /// </summary>
    private TimeSpan oneSecond = new TimeSpan(0, 0, 1);
    /// <summary>
    /// Winner pages for the open tournament. It is null until a winners reply arrives, and
    /// OnClickOnTournament resets it to null, so each newly opened tournament fetches its own
    /// winners.
    /// </summary>
    TournamentWinners tournamentWinners;
    void Awake()
    {
        // Assigned in Awake, which runs before Start, so the static is already set by the time
        // this screen's first request is sent.
        instance = this;
    }


    /// <summary>
    /// Formats a span as [D:]HH:MM:SS. Days appear only when positive and are not padded; hours,
    /// minutes and seconds are padded to two digits. For example, 1 day 3 h 5 min 9 s gives
    /// "1:03:05:09", and 45 s gives "00:00:45". Negative parts fail the "&gt; 0" tests and print as
    /// "00", so a negative span shows as zeros.
    /// </summary>
    private string GetRemainingTimeToShow(TimeSpan timeToShow)
    {
        string remainingTime = "";
        // Days have no leading zero and are omitted entirely when zero, so the output has three or
        // four parts.
        if (timeToShow.Days > 0)
        {
            remainingTime += timeToShow.Days + ":";
        }
        if (timeToShow.Hours > 0)
        {
            if (timeToShow.Hours >= 10)
            {
                remainingTime += timeToShow.Hours + ":";
            }
            else
            {
                remainingTime += "0" + timeToShow.Hours + ":";
            }
        }
        else
        {
            // A zero hour still prints as "00:" so the minutes and seconds parts stay aligned.
            remainingTime += "00:";
        }

        if (timeToShow.Minutes > 0)
        {
            if (timeToShow.Minutes >= 10)
            {
                remainingTime += timeToShow.Minutes + ":";
            }
            else
            {
                remainingTime += "0" + timeToShow.Minutes + ":";
            }
        }
        else
        {
            remainingTime += "00:";
        }

        if (timeToShow.Seconds > 0)
        {
            if (timeToShow.Seconds >= 10)
            {
                remainingTime += timeToShow.Seconds;
            }
            else
            {
                remainingTime += "0" + timeToShow.Seconds;
            }
        }
        else
        {
            remainingTime += "00";
        }

        return remainingTime;
    }

    /// <summary>
    /// When the app resumes while the details of a running, not-lost, not-ended tournament are
    /// open, the server time is requested again. The reply recomputes remainingTime from the server
    /// instead of relying on the local tick count.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause && tournamentDetailsPanel.activeInHierarchy && currentTournament!=null && !currentTournament.isLost && !currentTournament.isTournamentEnded)
        {
            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true);
            WebServices.instance.SendRequest(RequestType.GetServerTime, "{}", true, true, OnServerResponseFound);
        }

    }

    /// <summary>
    /// Back closes one layer per press. It closes the winners pop-up if open; otherwise it leaves
    /// the details panel for the list and stops the countdown; otherwise it asks MainMenuController
    /// to destroy the tournament screen.
    /// </summary>
    public void OnClickOnBackButton()
    {
        SoundManager.instance.PlayClickSound();
        MainMenuController.instance.ToggleButtonLock(true);
        if (tournamentWinnerPopUp.activeInHierarchy)
        {
            tournamentWinnerPopUp.SetActive(false);
        }
        else
        {
            if (tournamentDetailsPanel.activeInHierarchy)
            {
                // Stopped before the panel hides so the tick no longer rewrites a hidden panel;
                // opening a tournament again restarts it through GetServerTime.
                ToggleTournamentTime(false);
                tournamentDetailsPanel.SetActive(false);
                tournamentListPanel.SetActive(true);
            }
            else
            {
                MainMenuController.instance.DestroyOldScreens(ScreenType.TOURNAMENT, true);
            }
        }
    }
    /// <summary>
    /// Handles winner paging and refresh, and returns immediately while MainMenuController reports
    /// a button lock. "next" and "prev" keep currentIndex between 0 and maxIndex-1; with 65 winners
    /// maxIndex is 3, so pages 0 to 2 are reachable. "refresh" stops the countdown and starts the
    /// coroutine that re-reads and reopens the tournament.
    /// </summary>
    public void OnClickOnButton(string eventName)
    {
        SoundManager.instance.PlayClickSound();
        if (MainMenuController.instance.IsButtonLock())
        {
            return;
        }
        if (eventName == "next")
        {
            // tournamentWinners is dereferenced here, so paging only works after a winners list
            // has been shown for this tournament.
            if (tournamentWinners.currentIndex < tournamentWinners.maxIndex-1)
            {
                tournamentWinners.currentIndex++;

                UpdateWinnersList();
            }
        }
        else if (eventName == "prev")
        {
            if (tournamentWinners.currentIndex > 0)
            {
                tournamentWinners.currentIndex--;
                UpdateWinnersList();
            }
        }
        else if (eventName == "refresh")
        {
            // RefreshTournamentDetails ends by calling OnClickOnTournament, which restarts the
            // countdown through a new server-time request.
            ToggleTournamentTime(false);
            StartCoroutine(RefreshTournamentDetails());
        }
        else
        {
            Debug.LogError("Unhandled eventName found - " + eventName);
        }
        MainMenuController.instance.ToggleButtonLock(true);
    }
    /// <summary>
    /// Fills the details panel for one tournament and makes it current. The join window is
    /// recomputed from that tournament's roundDuration first, because UpdateTournamentStatus and
    /// the PLAY handler read it. An ended tournament goes straight to "See Winners". Any other
    /// tournament shows the loading screen and requests server time; that reply sets remainingTime
    /// and starts the countdown, which then sets the status and the button.
    /// </summary>
    public void OnClickOnTournament(Tournament data)
    {

        #region ADDING_DATA
        // For example, roundDuration 10 gives 600 s of entry time after the start.
        MAX_TIME_TO_JOIN_TOURNAMENT = data.roundDuration * 60;
        currentTournament = data;
        tournamentDetailsPanel.SetActive(true);
        tournamentListPanel.SetActive(false);
        // Cleared so winners cached from a previously opened tournament are not shown for this
        // one.
        tournamentWinners = null;

        tournamentDetailsPanel.transform.Find("Heading/Title").GetComponent<Text>().text = data.title;
        // The fee is formatted with "0.00", so an entry fee of 50 shows as "50.00".
        tournamentDetailsPanel.transform.Find("Other/EntryAmt").GetComponent<Text>().text = "Entry Amount : " + data.entryFee.ToString("0.00");
        tournamentDetailsPanel.transform.Find("Other/WinningAmt").GetComponent<Text>().text = "Winning Amount : " + data.winningPrice.ToString("0.00");
        tournamentDetailsPanel.transform.Find("Other/StartTime").GetComponent<Text>().text = "Start Time : " + data.startTime;
        // Shown as registered/maximum, for example "Registered Users : 12/50".
        tournamentDetailsPanel.transform.Find("Status/RegisteredUsers").GetComponent<Text>().text = "Registered Users : " + data.totalRegisteredUsers + "/" + data.maxRegistrationLimitInTournament;
        tournamentDetailsPanel.transform.Find("Round/MatchTime").GetComponent<Text>().text = "Match Time : " + data.roundDuration;
        tournamentDetailsPanel.transform.Find("Round/TournamentRound").GetComponent<Text>().text = "Tournament Round : " + data.roundNo;
        if (currentTournament.isRegistered==false)
        {
            tournamentDetailsPanel.transform.Find("Round/UserRound").GetComponent<Text>().text = "You Played Upto Round : Not Registered";
        }
        else if(currentTournament.userRoundNo>currentTournament.roundNo)
        {
            // A user round higher than the current round is capped at the current round;
            // userRoundNo 3 with roundNo 2 shows 2.
            tournamentDetailsPanel.transform.Find("Round/UserRound").GetComponent<Text>().text = "You Played Upto Round : " + currentTournament.roundNo;
        }
        else
        {
            tournamentDetailsPanel.transform.Find("Round/UserRound").GetComponent<Text>().text = "You Played Upto Round : " + currentTournament.userRoundNo;
        }
                #endregion
        // An ended tournament needs no server time; the countdown is not started and the texts are
        // set here directly.
        if (currentTournament.isTournamentEnded)
        {
            ToggleTournamentButton(true, "See Winners");
            tournamentStatusText.text = "Status : Ended";
            tournamentRemainingTimeText.text = "Remaining Time : Ended";
            tournamentStatusDescText.text = "This tournament is ended";
        }
        else
        {
            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true,true);
            WebServices.instance.SendRequest(RequestType.GetServerTime, "{}", true, true,OnServerResponseFound);
        }
    }
    /// <summary>
    /// The action is chosen by the button's current text, which ToggleTournamentButton sets from
    /// UpdateTournamentStatus. These strings must match the ones passed there exactly, or the click
    /// falls through to the error log.
    /// </summary>
    public void OnClickOnTournamentButton()
    {
        if (tournamentButtonText.text == "Register")
        {
            // The entry fee is compared with the sum of the main and win wallets, both stored as
            // strings and parsed as floats here.
            if (float.Parse(GlobalGameManager.instance.GetPlayerPersonalDetails().mainWallet) + float.Parse(GlobalGameManager.instance.GetPlayerPersonalDetails().winWallet) < currentTournament.entryFee)
            {
                MainMenuController.instance.ShowMessage("You don't have sufficient balance to Register", null, "OK");
            }
            else
            {
                // The request body is built by string concatenation and carries only userId and
                // tournamentId.
                string data = "{\"userId\":\"" + GlobalGameManager.USER_ID +
               "\", \"tournamentId\":\"" + currentTournament.tournamentId + "\"" +
               "    }";
                MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true);
                WebServices.instance.SendRequest(RequestType.RegistereToTournament, data, true, true, OnServerResponseFound);
            }
        }
        else if (tournamentButtonText.text == "UnRegister")
        {
            // Same body as the registration request, sent to the unregister endpoint.
            string data = "{\"userId\":\"" + GlobalGameManager.USER_ID +
              "\", \"tournamentId\":\"" + currentTournament.tournamentId + "\"" +
              "    }";
            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true);
            WebServices.instance.SendRequest(RequestType.UnregisterTournament, data, true, true, OnServerResponseFound);
        }
        else if (tournamentButtonText.text == "PLAY")
        {
            // Records realtimeSinceStartup on the game manager at the moment PLAY is pressed.
            GlobalGameManager.instance.timeWhenClickOnTournamentPlayButton = Time.realtimeSinceStartup;
            // Copies the tournament's settings into the shared room data before the game scene
            // loads. The tournament id becomes the room id and the game mode is TOURNAMENT.
            RoomData roomDetails = GlobalGameManager.instance.GetRoomDetails();
            roomDetails.requireAmountForEntry = "" + currentTournament.entryFee;
            roomDetails.cardDropPoint = currentTournament.cardDropTime;
            string title = "Tournament";
            roomDetails.subtitle = title;
            roomDetails.title = title;
            roomDetails.roomId = currentTournament.tournamentId;
            roomDetails.playersCount = "" + currentTournament.playerLimitInRoom;
            roomDetails.values = "10";
            roomDetails.valueType = currentTournament.valueType;
            roomDetails.gameOrPoint = currentTournament.gameOrPoint;
            roomDetails.isRoomJoiner = false;
            roomDetails.isDropAvailable = currentTournament.isDropAvailable;
            roomDetails.maxPointLimit = "" + currentTournament.maxPointLimit;
            roomDetails.gameMode = GameMode.TOURNAMENT;
            roomDetails.gameType = currentTournament.gameType;
            roomDetails.firstDrop = "" + currentTournament.firstDropPoint;
            roomDetails.middleDrop = "" + currentTournament.middleDropPoint;
            roomDetails.commission = "" + currentTournament.commission;
            roomDetails.currentRound = currentTournament.roundNo;
            // Seconds left to enter: remainingTime (negative once started) plus the join window.
            // For example, 120 s after the start with a 900 s window gives -120 + 900 = 780.
            roomDetails.tournamentRemainingTime = "" + (remainingTime.TotalSeconds + MAX_TIME_TO_JOIN_TOURNAMENT);
            GlobalGameManager.instance.SetRoomData(roomDetails);
            // The countdown is stopped before the scene change so this screen stops ticking.
            ToggleTournamentTime(false);
            MainMenuController.instance.LoadInGameScene();
            
        }
        else if (tournamentButtonText.text == "See Winners")
        {
            // Cached winners are reused and shown from the first page; otherwise they are fetched
            // from the server.
            if (tournamentWinners!=null)
            {
                tournamentWinners.currentIndex = 0;
                UpdateWinnersList();
            }
            else
            {
                string data = "{\"tournamentId\":\"" + currentTournament.tournamentId +
              "\"}";
                MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true);
                WebServices.instance.SendRequest(RequestType.GetTournamentWinnersList, data, true, true, OnServerResponseFound);
            }
        }
        else
        {
            Debug.LogError("Unhandled tournament button case found = " + tournamentButtonText.text);
        }
    }

    /// <summary>
    /// Shared callback for every request this class sends with it. If the error flag is set and
    /// there is an error message or an empty body, it shows a message, removes the loading screen
    /// and stops. Closing that message returns to the main menu for list failures and hides the
    /// details panel for anything else. Otherwise the reply is handled according to its request
    /// type.
    /// </summary>
    public void OnServerResponseFound(RequestType requestType, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        if (isShowErrorMessage)
        {
            if (errorMessage.Length > 0)
            {
                MainMenuController.instance.ShowMessage(errorMessage, delegate () {
                    if (requestType == RequestType.GetListOfTournaments)
                    {
                        MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true, true);
                    }
                    else
                    {
                        tournamentDetailsPanel.SetActive(false);
                    }
                }, "OK");
                MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, true);
                return;
            }
            // Reached only when the error flag is set but the message is empty; an empty body is
            // then reported as maintenance.
            if (serverResponse.Length <= 0)
            {
                MainMenuController.instance.ShowMessage("Server is under maintenance please try later", delegate () {
                    if (requestType == RequestType.GetListOfTournaments)
                    {
                        MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true, true);
                    }
                    else
                    {
                        tournamentDetailsPanel.SetActive(false);
                    }
                }, "OK");
                MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, true);
                return;
            }
        }
        switch (requestType)
        {
            case RequestType.GetListOfTournaments:
                {
                    // The loading screen removed here is the one Start showed, because the
                    // registered-tournaments case below leaves it up until the list arrives.
                    MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, true);
                    JsonData data = JsonMapper.ToObject(serverResponse);
                    OnTournamentListsFound(data);
                }
                break;
            // Each registered entry stores its round, its round status and whether "isEnter"
            // equals "Yes". This must finish before the list is built, since list building reads
            // registeredTournamentsId.
            case RequestType.GetRegisteredTournamentLists:
                {
                    JsonData data = JsonMapper.ToObject(serverResponse);
                    if (data["success"].ToString() == "1")
                    {
                        for (int i = 0; i < data["result"].Count; i++)
                        {
                            RegisteredTournamentData dataToAdd = new RegisteredTournamentData();
                            dataToAdd.tournamentId = data["result"][i]["tournamentId"].ToString();
                            dataToAdd.roundNo = int.Parse(data["result"][i]["round"].ToString());
                            dataToAdd.roundStatus = data["result"][i]["roundStatus"].ToString();
                            dataToAdd.isEntered = data["result"][i]["isEnter"].ToString() == "Yes";
                            registeredTournamentsId.Add(dataToAdd);
                        }
                    }
                    // The list is requested even when "success" is not "1", so the list still
                    // loads with no registrations marked.
                    WebServices.instance.SendRequest(RequestType.GetListOfTournaments, "{}", true, true, OnServerResponseFound);
                }
                break;
            case RequestType.RegistereToTournament:
                {
                    MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, true);
                    JsonData data = JsonMapper.ToObject(serverResponse);
                    // Success is compared as the text "1", not as a number or boolean.
                    if (data["success"].ToString() == "1")
                    {
                        // The server returns the updated balance in "coins", and it is stored as
                        // the main wallet and the coins that the top bar shows.
                        GlobalGameManager.instance.GetPlayerPersonalDetails().gamePoints[(int)GamePoints.Coin] = GlobalGameManager.instance.GetPlayerPersonalDetails().mainWallet = data["coins"].ToString();
                        MainMenuController.instance.UpdateAllText();
                        MainMenuController.instance.ShowMessage("Registration Success", null, "OK");
                        // The local flag is flipped and the panel redrawn at once instead of
                        // waiting for the next tick.
                        currentTournament.isRegistered = true;
                        UpdateTournamentStatus();
                    }
                    else
                    {
                        MainMenuController.instance.ShowMessage(data["message"].ToString(), null, "OK");
                    }
                }
                break;
            case RequestType.UnregisterTournament:
                {
                    MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, true);
                    JsonData data = JsonMapper.ToObject(serverResponse);
                    if (data["success"].ToString() == "1")
                    {
                        // Stores the balance returned in "coins" the same way the registration
                        // case does.
                        GlobalGameManager.instance.GetPlayerPersonalDetails().gamePoints[(int)GamePoints.Coin] = GlobalGameManager.instance.GetPlayerPersonalDetails().mainWallet = data["coins"].ToString();
                        MainMenuController.instance.UpdateAllText();
                        MainMenuController.instance.ShowMessage("Successfully Unregistered", null, "OK");
                        // After this, the next status redraw offers Register again while more than
                        // 600 s remain.
                        currentTournament.isRegistered = false;
                        UpdateTournamentStatus();
                    }
                    else
                    {
                        MainMenuController.instance.ShowMessage(data["message"].ToString(), null, "OK");
                    }
                }
                break;
            case RequestType.GetServerTime:
                {
                    MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, true);
                    // The whole body is parsed as a date. For example, a start of 18:00 and a
                    // server time of 17:45:30 gives 14:30 remaining, which is above the 600 s
                    // cutoff, so round 1 is still in registration.
                    DateTime serverTime = DateTime.Parse(serverResponse);
                    remainingTime = currentTournament.startTime.Subtract(serverTime);
                    // Starts the one-second tick if it is not already running; the first status
                    // redraw happens 0.1 s later.
                    ToggleTournamentTime(true);
                }
                break;
            case RequestType.GetTournamentWinnersList:
                {
                    MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, true);
                    JsonData data = JsonMapper.ToObject(serverResponse);
                    // This endpoint reports success with a boolean "status" instead of the
                    // "success" text the other endpoints use.
                    if (data["status"].Equals((JsonData)true))
                    {
                        ShowWinnersList(data);
                    }
                    else
                    {
                        MainMenuController.instance.ShowMessage("Winners details are not available, please try later", null, "OK");
                    }
                }
                break;
            default:
                Debug.LogError("UnHandlled server response found in TournamentUiMAnager = " + requestType);
                break;
        }
    }
    /// <summary>
    /// Builds the list from "getData". On failure it shows the server message and returns to the
    /// main menu when the message is closed. On success each tournament is parsed, shown as a
    /// prefab entry, matched against the registrations by id, and wired to open its details when
    /// clicked.
    /// </summary>
    void OnTournamentListsFound(JsonData data)
    {
        if (data["success"].ToString() != "1")
        {
            MainMenuController.instance.ShowMessage(data["message"].ToString(), delegate ()
            {
                MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true, true);
            }, "OK");
        }
        else
        {
            for (int i = 0; i < data["getData"].Count; i++)
            {
                Tournament dataToAdd = new Tournament();

                #region ADDING_DATA
                dataToAdd.tournamentId = data["getData"][i]["tournamentId"].ToString();
                dataToAdd.title = data["getData"][i]["tournamentName"].ToString();
                // desc is filled from the same "tournamentName" field as title.
                dataToAdd.desc = data["getData"][i]["tournamentName"].ToString();
                dataToAdd.entryFee = float.Parse(data["getData"][i]["entryFees"].ToString());
                dataToAdd.winningPrice = float.Parse(data["getData"][i]["winnerPrice"].ToString());
                dataToAdd.playerLimitInRoom = int.Parse(data["getData"][i]["maxPlayerInTable"].ToString());
                dataToAdd.maxRegistrationLimitInTournament = int.Parse(data["getData"][i]["maxPlayerInTournament"].ToString());
                dataToAdd.totalRegisteredUsers = int.Parse(data["getData"][i]["registerPlayerCount"].ToString());
                dataToAdd.commission = float.Parse(data["getData"][i]["adminCommission"].ToString());
                dataToAdd.roundNo = int.Parse(data["getData"][i]["currentRound"].ToString());
                // A tournament counts as ended only when status is exactly "Complete".
                dataToAdd.isTournamentEnded = data["getData"][i]["status"].ToString() == "Complete";
                // The start time is combined from separate date and time fields through
                // Utility.ParseTime.
                dataToAdd.startTime = Utility.ParseTime(data["getData"][i]["tournamentDate"].ToString(), data["getData"][i]["tournamentTime"].ToString());
                dataToAdd.roundDuration = int.Parse(data["getData"][i]["roundDuration"].ToString());
                dataToAdd.cardDropTime = int.Parse(data["getData"][i]["cardDropTimeInSec"].ToString());
                dataToAdd.firstDropPoint = int.Parse(data["getData"][i]["firstDropPoint"].ToString());
                dataToAdd.middleDropPoint = int.Parse(data["getData"][i]["middleDropPoint"].ToString());

                dataToAdd.maxPointLimit = int.Parse(data["getData"][i]["maxPointLimit"].ToString());
                dataToAdd.gameOrPoint = int.Parse(data["getData"][i]["gameOrpoint"].ToString());
                dataToAdd.valueType = data["getData"][i]["valueType"].ToString();
                // An unrecognised gameType string is logged and leaves gameType at its default
                // value.
                if (data["getData"][i]["gameType"]!=null)
                {
                    string gameId = data["getData"][i]["gameType"].ToString();
                    if (gameId == "Bestof")
                    {
                        dataToAdd.gameType = GameType.BEST_OF;
                    }
                    else if (gameId == "Pool")
                    {
                        dataToAdd.gameType = GameType.POOL;
                    }
                    else if (gameId == "Point")
                    {
                        dataToAdd.gameType = GameType.POINT;
                    }
                    else
                    {
                        Debug.LogError("Game type not found = " + gameId);
                    }
                }
               
                #endregion

                GameObject tournament = Instantiate(tournamentPrefab, container);
                tournament.transform.Find("Name").GetComponent<Text>().text = dataToAdd.title;
                tournament.transform.Find("Entry/Text").GetComponent<Text>().text = "" + dataToAdd.entryFee;
                tournament.transform.Find("Players/Text").GetComponent<Text>().text = "" + dataToAdd.playerLimitInRoom;
                tournament.transform.Find("Prize/Text").GetComponent<Text>().text = "" + dataToAdd.winningPrice;
                tournament.transform.Find("StartTime/Text").GetComponent<Text>().text = "" + dataToAdd.startTime;

                // Defaults for a tournament the player has not registered in. userRoundNo 1 keeps
                // the "behind the current round" tests false for round 1.
                dataToAdd.isRegistered = false;
                dataToAdd.userRoundNo = 1;
                for (int j = 0; j < registeredTournamentsId.Count; j++)
                {
                    if (registeredTournamentsId[j].tournamentId == dataToAdd.tournamentId)
                    {
                        dataToAdd.isRegistered = true;
                        dataToAdd.userRoundNo = registeredTournamentsId[j].roundNo;
                        dataToAdd.isEntered = registeredTournamentsId[j].isEntered;
                        // A registered player whose round is behind the current round is marked
                        // lost; userRoundNo 1 with currentRound 2 sets isLost.
                        if (dataToAdd.userRoundNo < dataToAdd.roundNo)
                        {
                            dataToAdd.isLost = true;
                        }
                        else
                        {
                            dataToAdd.isLost = false;
                        }
                        // Only the first registration with a matching id is used.
                        break;
                    }
                }
                // dataToAdd is declared inside the loop, so each listener captures and opens its
                // own Tournament object.
                tournament.GetComponent<Button>().onClick.AddListener(delegate
                {
                    OnClickOnTournament(dataToAdd);
                });
            }
        }
    }

    /// <summary>
    /// Fetches the list again and copies the entry whose id matches currentTournament into that
    /// same object, then reopens it with OnClickOnTournament. The registration fields
    /// (isRegistered, userRoundNo, isLost, isEntered) and gameType are not touched here, so they
    /// keep their earlier values.
    /// </summary>
    IEnumerator RefreshTournamentDetails()
    {
        int responseState = 0;
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true);
        WebServices.instance.SendRequest(RequestType.GetListOfTournaments, "{}", true, true, delegate (RequestType requestType, string serverResponse, bool isShowErrorMessage, string errorMessage)
        {
            // Set at the very start of the callback, so the wait below ends on any reply,
            // including error replies where the callback returns early.
            responseState = 1;
            if (isShowErrorMessage)
            {
                if (errorMessage.Length > 0)
                {
                    MainMenuController.instance.ShowMessage(errorMessage, delegate () {
                        if (requestType == RequestType.GetListOfTournaments)
                        {
                            MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true, true);
                        }
                        else
                        {
                            tournamentDetailsPanel.SetActive(false);
                        }
                    }, "OK");
                    MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, true);
                    return;
                }
                if (serverResponse.Length <= 0)
                {
                    MainMenuController.instance.ShowMessage("Server is under maintenance please try later", delegate () {
                        if (requestType == RequestType.GetListOfTournaments)
                        {
                            MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true, true);
                        }
                        else
                        {
                            tournamentDetailsPanel.SetActive(false);
                        }
                    }, "OK");
                    MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, true);
                    return;
                }
            }
            JsonData data = JsonMapper.ToObject(serverResponse);
            if (data["success"].ToString() == "1")
            {
                for (int i = 0; i < data["getData"].Count; i++)
                {
                    // If no entry matches, currentTournament stays as it was and is still reopened
                    // below.
                    if (data["getData"][i]["tournamentId"].ToString() == currentTournament.tournamentId)
                    {
                        #region ADDING_DATA
                        currentTournament.title = data["getData"][i]["tournamentName"].ToString();
                        currentTournament.desc = data["getData"][i]["tournamentName"].ToString();
                        currentTournament.entryFee = float.Parse(data["getData"][i]["entryFees"].ToString());
                        currentTournament.winningPrice = float.Parse(data["getData"][i]["winnerPrice"].ToString());
                        currentTournament.playerLimitInRoom = int.Parse(data["getData"][i]["maxPlayerInTable"].ToString());
                        currentTournament.maxRegistrationLimitInTournament = int.Parse(data["getData"][i]["maxPlayerInTournament"].ToString());
                        currentTournament.totalRegisteredUsers = int.Parse(data["getData"][i]["registerPlayerCount"].ToString());
                        currentTournament.commission = float.Parse(data["getData"][i]["adminCommission"].ToString());
                        currentTournament.roundNo = int.Parse(data["getData"][i]["currentRound"].ToString());
                        currentTournament.isTournamentEnded = data["getData"][i]["status"].ToString() == "Complete";
                        currentTournament.startTime = Utility.ParseTime(data["getData"][i]["tournamentDate"].ToString(), data["getData"][i]["tournamentTime"].ToString());
                        currentTournament.roundDuration = int.Parse(data["getData"][i]["roundDuration"].ToString());
                        currentTournament.cardDropTime = int.Parse(data["getData"][i]["cardDropTimeInSec"].ToString());
                        currentTournament.firstDropPoint = int.Parse(data["getData"][i]["firstDropPoint"].ToString());
                        currentTournament.middleDropPoint = int.Parse(data["getData"][i]["middleDropPoint"].ToString());

                        currentTournament.maxPointLimit = int.Parse(data["getData"][i]["maxPointLimit"].ToString());
                        currentTournament.gameOrPoint = int.Parse(data["getData"][i]["gameOrpoint"].ToString());
                        currentTournament.valueType = data["getData"][i]["valueType"].ToString();

                        #endregion
                    }
                }
            }
            responseState = 2;
        });


        Debug.Log("waiting started = " + Time.realtimeSinceStartup);
        // Suspends the coroutine until the request's callback has run at least once.
        yield return new WaitUntil(() => responseState > 0);
        Debug.Log("waiting ended = " + Time.realtimeSinceStartup);

   
        // Reopening redraws the panel and, unless the tournament has ended, requests server time
        // again so the countdown restarts from fresh data.
        OnClickOnTournament(currentTournament);
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Sets the winners scroll view to its top; in ScrollRect a verticalNormalizedPosition of 1 is
    /// the top.
    /// </summary>
    void SetScrollPos()
    {
        winnersListContainer.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
    }
    /// <summary>
    /// Reads winners in order until the first one with prize "0", then splits them into pages of
    /// 30. maxIndex is the number of pages, rounded up: 65 winners give 65 / 30 = 2 plus a
    /// remainder of 5, so 3 pages. With no winners maxIndex is 0 and the pop-up opens empty.
    /// </summary>
    void ShowWinnersList(JsonData data)
    {
        int length = data["response"].Count;
        tournamentWinners = new TournamentWinners();
        int validLength = 0;
        for (int i = 0; i < length; i++)
        {
            Winners winner = new Winners();
            winner.name = data["response"][i]["userName"].ToString();
            winner.winningPrize = data["response"][i]["winningPrice"].ToString();
            // The loop stops at the first prize of exactly "0", so later entries are dropped even
            // if their prize is not zero.
            if (winner.winningPrize=="0")
            {
                break;
            }
            tournamentWinners.winners.Add(winner);
            validLength++;
        }
        tournamentWinners.maxIndex = validLength / 30;
        if (validLength%30>0)
        {
            tournamentWinners.maxIndex++;
        }
        tournamentWinners.currentIndex = 0;
        tournamentWinners.maxValueInOnePage = 30;
        UpdateWinnersList();
    }

    /// <summary>
    /// Resets the panels to the list view, shows the loading screen and starts the
    /// registrations-then-list request chain. The existing children of the list container are
    /// destroyed so only entries built from the new reply remain.
    /// </summary>
    void Start()
    {
        tournamentDetailsPanel.SetActive(false);
        tournamentWinnerPopUp.SetActive(false);
        tournamentListPanel.SetActive(true);
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true);
        string dataToSend = "{\"userId\":\"" + GlobalGameManager.USER_ID + "\"}";
        WebServices.instance.SendRequest(RequestType.GetRegisteredTournamentLists, dataToSend, true, true, OnServerResponseFound);
        // Unity's Destroy takes effect at the end of the frame, so childCount does not shrink
        // during this loop and every child is visited.
        for (int i = 0; i < container.childCount; i++)
        {
            Destroy(container.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// The label is changed only when the button is shown, so a hidden button keeps its previous
    /// text.
    /// </summary>
    void ToggleTournamentButton(bool isShow,string textToAssign="")
    {
        tournamentButton.SetActive(isShow);
        if(isShow==true)
        tournamentButtonText.text = textToAssign;
    }

    /// <summary>
    /// Starts or stops the one-second repeating WaitAndUpdateRemainingTime. The IsInvoking checks
    /// stop a second repeating invoke from being added on top of a running one.
    /// </summary>
    void ToggleTournamentTime(bool isStart)
    {
        if (isStart)
        {
            if (!IsInvoking("WaitAndUpdateRemainingTime"))
            {
                InvokeRepeating("WaitAndUpdateRemainingTime", 0.1f, 1f);
            }
        }
        else
        {
            if (IsInvoking("WaitAndUpdateRemainingTime"))
            {
                CancelInvoke("WaitAndUpdateRemainingTime");
            }
        }
    }

    /// <summary>
    /// Rewrites the round line, the status texts and the button from remainingTime and the
    /// tournament flags. The phases are: more than 600 s before the start (registration for round
    /// 1, waiting for later rounds), 1 to 600 s (registration closed), from the start to the end of
    /// the join window (running, with PLAY for registered players who are not behind), and later
    /// (waiting). A final block then overrides these for ended, lost or already-entered
    /// tournaments.
    /// </summary>
    void UpdateTournamentStatus()
    {
        if (currentTournament.isRegistered == false)
        {
            tournamentDetailsPanel.transform.Find("Round/UserRound").GetComponent<Text>().text = "You Played Upto Round : Not Registered";
        }
        else if (currentTournament.userRoundNo > currentTournament.roundNo)
        {
            tournamentDetailsPanel.transform.Find("Round/UserRound").GetComponent<Text>().text = "You Played Upto Round : " + currentTournament.roundNo;
        }
        else
        {
            tournamentDetailsPanel.transform.Find("Round/UserRound").GetComponent<Text>().text = "You Played Upto Round : " + currentTournament.userRoundNo;
        }

        if (currentTournament.isRegistered == true)
        {
            // Both the registered and unregistered branches use the same thresholds and differ
            // mainly in the button label and the texts.
            if (remainingTime.TotalSeconds > MAX_TIME_TO_REGISTER_TOURNAMENT)
            {
                // Registration only exists for round 1; later rounds show Waiting even when more
                // than 600 s remain.
                if (currentTournament.roundNo!=1)
                {
                    tournamentStatusText.text = "Status : Waiting";
                }
                else
                {
                    tournamentStatusText.text = "Status : Registration";
                }
                tournamentRemainingTimeText.text = "Remaining Time : " + GetRemainingTimeToShow(remainingTime);
                if (currentTournament.userRoundNo < currentTournament.roundNo)
                {
                    ToggleTournamentButton(false);
                    tournamentStatusDescText.text = "You lost this tournament, Register in other tournaments to play";
                }
                else if (currentTournament.roundNo != 1)
                {
                    ToggleTournamentButton(false);
                    tournamentStatusDescText.text = "Next round starting in " + GetRemainingTimeToShow(remainingTime);
                }
                else
                {
                    ToggleTournamentButton(true, "UnRegister");
                    // Registration closes 600 s before the start, so with 25:00 remaining the text
                    // shows "00:15:00".
                    tournamentStatusDescText.text = "Registrations will close in  " + GetRemainingTimeToShow(remainingTime.Subtract(new TimeSpan(0, 0, MAX_TIME_TO_REGISTER_TOURNAMENT)));
                }
            }
            else if (remainingTime.TotalSeconds > 0)
            {
                // Inside the last 600 s the button is hidden, so registered players can no longer
                // unregister.
                ToggleTournamentButton(false);
                tournamentStatusText.text = "Status : Waiting to start game";
                tournamentRemainingTimeText.text = "Remaining Time : " + GetRemainingTimeToShow(remainingTime);
                if (currentTournament.userRoundNo < currentTournament.roundNo)
                {
                    tournamentStatusDescText.text = "You lost this tournament, Register in other tournaments to play";
                }
                else
                {
                    tournamentStatusDescText.text = "Registrations are closed now, Tournament is starting in  " + GetRemainingTimeToShow(remainingTime);
                }
            }
            else if (remainingTime.TotalSeconds > -MAX_TIME_TO_JOIN_TOURNAMENT && remainingTime.TotalSeconds <= 0)
            {
                // Running phase: remainingTime is between minus the join window and 0. With a 900
                // s window this covers 0 down to -899 s.
                tournamentStatusText.text = "Status : Running";
                tournamentRemainingTimeText.text = "Remaining Time : Running";
                if (currentTournament.userRoundNo < currentTournament.roundNo)
                {
                    ToggleTournamentButton(false);
                    tournamentStatusDescText.text = "You lost this tournament, Register in other tournaments to play";
                }
                else
                {
                    ToggleTournamentButton(true, "PLAY");
                    // Time until entry closes is remainingTime plus the join window; at -5 min
                    // with a 20 min window it shows "00:15:00".
                    tournamentStatusDescText.text = "Entrty will close in " + GetRemainingTimeToShow(remainingTime.Add(new TimeSpan(0, 0, MAX_TIME_TO_JOIN_TOURNAMENT)));
                }
            }
            else
            {
                // More than the join window has passed since the start, and there is no newer
                // start time until a refresh.
                ToggleTournamentButton(false);
                tournamentStatusText.text = "Status : Waiting";
                tournamentRemainingTimeText.text = "Remaining Time : Waiting";
                tournamentStatusDescText.text = "Waiting";
            }
        }
        else
        {
            if (remainingTime.TotalSeconds > MAX_TIME_TO_REGISTER_TOURNAMENT)
            {
                if (currentTournament.roundNo != 1)
                {
                    tournamentStatusText.text = "Status : Waiting";
                }
                else
                {
                    tournamentStatusText.text = "Status : Registration";
                }
                tournamentRemainingTimeText.text = "Remaining Time : " + GetRemainingTimeToShow(remainingTime);
                if (currentTournament.userRoundNo < currentTournament.roundNo)
                {
                    ToggleTournamentButton(false);
                    tournamentStatusDescText.text = "You lost this tournament, Register in other tournaments to play";
                }
                else if (currentTournament.roundNo != 1)
                {
                    ToggleTournamentButton(false);
                    tournamentStatusDescText.text = "Next round starting in " + GetRemainingTimeToShow(remainingTime);
                }
                else
                {
                    // The Register label only appears here: not registered, round 1, more than 600
                    // s left, and not overridden by the ended check below.
                    ToggleTournamentButton(true, "Register");
                    tournamentStatusDescText.text = "Registrations will close in  " + GetRemainingTimeToShow(remainingTime.Subtract(new TimeSpan(0, 0, MAX_TIME_TO_REGISTER_TOURNAMENT)));
                }
            }
            else if (remainingTime.TotalSeconds > 0)
            {
                ToggleTournamentButton(false);
                tournamentStatusText.text = "Status : Waiting to start game";
                tournamentRemainingTimeText.text = "Remaining Time : " + GetRemainingTimeToShow(remainingTime);
                tournamentStatusDescText.text = "You have not registered to this tournament registration time is ended please join other tournaments";
            }
            else if (remainingTime.TotalSeconds > -MAX_TIME_TO_JOIN_TOURNAMENT && remainingTime.TotalSeconds <= 0)
            {
                ToggleTournamentButton(false);
                tournamentStatusText.text = "Status : Running";
                tournamentRemainingTimeText.text = "Remaining Time : Running";
                tournamentStatusDescText.text = "You have not registered to this tournament registration time is ended please join other tournaments";
            }
            else
            {
                ToggleTournamentButton(false);
                tournamentStatusText.text = "Status : Waiting";
                tournamentRemainingTimeText.text = "Remaining Time : Waiting";
                tournamentStatusDescText.text = "Waiting";
            }
        }
        // Runs after the phase branches so these states always win: an ended tournament shows See
        // Winners, and a lost one hides the button.
        if (currentTournament.isTournamentEnded == true)
        {
            ToggleTournamentButton(true, "See Winners");
            tournamentStatusText.text = "Status : Ended";
            tournamentRemainingTimeText.text = "Remaining Time : Ended";
            tournamentStatusDescText.text = "This tournament is ended";
        }
        else
        {
            if (currentTournament.isLost == true)
            {
                ToggleTournamentButton(false);
                tournamentStatusDescText.text = "You lost this tournament, Register in other tournaments to play";
            }
            else
            {
                // A player who has already entered and is not behind the current round gets the
                // button hidden, which also removes a PLAY set above.
                if (currentTournament.isEntered == true && currentTournament.userRoundNo >= currentTournament.roundNo)
                {
                    ToggleTournamentButton(false);
                    tournamentStatusDescText.text = "You already played this round, wait for next round";
                }
            }
        }
    }

    /// <summary>
    /// Opens the pop-up and rebuilds the current page. Rows run from currentIndex * 30 up to that
    /// plus 30, capped at the number of winners; page 2 with 65 winners shows rows 60 to 64.
    /// </summary>
    void UpdateWinnersList()
    {
        tournamentWinnerPopUp.SetActive(true);
        for (int i = 0; i < winnersListContainer.childCount; i++)
        {
            Destroy(winnersListContainer.GetChild(i).gameObject);
        }
        int startIndex = tournamentWinners.currentIndex * tournamentWinners.maxValueInOnePage;
        int endIndex = startIndex + tournamentWinners.maxValueInOnePage;
        if (endIndex > tournamentWinners.winners.Count)
        {
            endIndex = tournamentWinners.winners.Count;
        }
        for (int i = startIndex; i < endIndex; i++)
        {
            GameObject go = Instantiate(tournamentWinnerPrefab, winnersListContainer);
            // The rank is the 1-based position in the whole list, not within the page, so page 2
            // starts at 61.
            go.transform.Find("Rank").GetComponent<Text>().text = "" + (i + 1);
            go.transform.Find("Name").GetComponent<Text>().text = tournamentWinners.winners[i].name;
            go.transform.Find("Prize").GetComponent<Text>().text = tournamentWinners.winners[i].winningPrize;
        }
        // The scroll reset runs 0.1 s later, after the rows for the new page have been created.
        Invoke("SetScrollPos", .1f);
    }
    /// <summary>
    /// One countdown tick: subtract a second, redraw the status, and stop ticking once the
    /// tournament is an hour or more past its start.
    /// </summary>
    void WaitAndUpdateRemainingTime()
    {
        remainingTime = remainingTime.Subtract(oneSecond);

        UpdateTournamentStatus();
        // TotalHours <= -1 means at least 3600 s after the start time.
        if (remainingTime.TotalHours <= -1)
        {
            ToggleTournamentTime(false);
        }
    }

    /// <summary>
    /// Coroutine that waits until the end of the current frame and then finishes.
    /// </summary>
    IEnumerator WaitForFrameEnd()
    {
        yield return new WaitForEndOfFrame();
    }
}
