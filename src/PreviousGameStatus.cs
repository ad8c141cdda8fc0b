using UnityEngine;

//the main menu's previousGameStatus: tells MainMenuController whether a table left with Leave_Room can be resumed, then goes;
//online the table server holds it, offline the table is the one kept while the game runs (InGameManager.LeaveTable)
public class PreviousGameStatus : MonoBehaviour
{
    void Start()
    {
        string data = PlayerPrefsData.GetString(PrefsKey.PreviousMatchDetails, "");
        RoomData room = data.Length > 0 ? JsonUtility.FromJson<RoomData>(data) : null;
        bool isRunningGame = room != null && (room.gameMode != GameMode.OFFLINE || InGameManager.instance != null);
        Debug.Log("Previous game available = " + isRunningGame);
        MainMenuController.instance.ToggleRuningGame(isRunningGame, isRunningGame ? room.title : "Game");
        Destroy(gameObject);
    }
}
