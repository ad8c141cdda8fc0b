/*
 * Clears the listed rooms, requests the rooms of the chosen mode, and on a successful reply builds
 * one button row per room showing its title, entry amount and player count. The mode is kept in
 * gameMode between the request and the reply, so the rows are stamped with whichever mode is
 * current when the reply arrives.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rooms list of the main menu: OnChangeMode asks the server for the rooms of a GameMode and
/// lists one row per room; a row starts that room in that mode.
/// </summary>
public class MainMenuRoomHandller : MonoBehaviour
{
    public static MainMenuRoomHandller instance;
    public Transform roomsContainer;
    public GameObject roomPrefab;
    public Text modeText;

    private GameMode gameMode;

    private void Awake()
    {
        instance = this;
    }

    public void OnChangeMode(int mode)
    {
        gameMode = (GameMode)mode;
        modeText.text = gameMode.ToString();

        for (int i = 0; i < roomsContainer.childCount; i++)
        {
            Destroy(roomsContainer.GetChild(i).gameObject);
        }

        // The body uses the enum name; for example, GameMode.ONLINE sends {"gameMode":"ONLINE"}.
        WebServices.instance.SendRequest(RequestType.GetRoomDetails, "{\"gameMode\":\"" + gameMode + "\"}", true, true, OnServerResponseFound);
    }

    public void OnServerResponseFound(RequestType requestType, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        // An error message takes priority; an empty reply without one gets the generic message.
        if (errorMessage.Length > 0 || serverResponse.Length <= 0)
        {
            MainMenuController.instance.ShowMessage(errorMessage.Length > 0 ? errorMessage : "Server is not responding please try again later.");
            return;
        }

        JsonData result = JsonMapper.ToObject(serverResponse);
        if (!result["status"].Equals(true))
        {
            MainMenuController.instance.ShowMessage(result["message"].ToString());
            return;
        }

        JsonData rooms = result["result"];
        for (int i = 0; i < rooms.Count; i++)
        {
            // Each entry is re-serialized and read into RoomData, and gameMode is then set from
            // the request because it does not come from the reply.
            RoomData room = JsonUtility.FromJson<RoomData>(rooms[i].ToJson());
            room.gameMode = gameMode;

            GameObject row = Instantiate(roomPrefab, roomsContainer);
            row.name = "Room" + i;
            row.transform.Find("Title").GetComponent<Text>().text = room.title;
            row.transform.Find("Entry").GetComponent<Text>().text = "Entry : " + room.requireAmountForEntry;
            row.transform.Find("Players").GetComponent<Text>().text = "Players : " + room.playersCount;
            // room is declared inside the loop, so each listener captures its own room.
            row.GetComponent<Button>().onClick.AddListener(() => MainMenuController.instance.StartGame(room));
        }
    }
}
