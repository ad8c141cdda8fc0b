/*
 * Requests the leaderboard from the server when the screen starts, showing a loading screen until
 * the response arrives, then fills the container with one row per player whose coin total is above
 * zero. The callback removes the loading screen on errors, on empty responses and on leaderboard
 * replies. Rows get consecutive ranks, and the current user's row is outlined.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardScreen : MonoBehaviour
{
    public GameObject leaderboardObj;
    public Transform container;


    void GetLeaderboard()
    {
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "", false, true);
        WebServices.instance.SendRequest(RequestType.Leaderboard, "{}", true, true, OnServerResponseFound);
    }

    public void OnServerResponseFound(RequestType requestCode, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        Debug.Log("Enter in method OnServerResponseFound serverResponse = " + serverResponse + " requestCode = " + requestCode);

        // A non-empty error message takes priority over any response body, and the loading screen
        // is removed whether or not the error is shown.
        if (!string.IsNullOrEmpty(errorMessage))
        {
            if (isShowErrorMessage)
            {
                if (string.IsNullOrEmpty(errorMessage))
                {
                    errorMessage = "Server response not found.";
                }

                MainMenuController.instance.ShowMessage(errorMessage, null);
            }

            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false);

            return;
        }

        if (string.IsNullOrEmpty(serverResponse))
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false);

            MainMenuController.instance.ShowMessage("Server response not found.", null);

            return;
        }
        
        if (requestCode != RequestType.Leaderboard)
        {
            Debug.LogError("Unhandled Server response " + requestCode);
            return;
        }

        MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false);

        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(serverResponse);
        // Only a JSON boolean true in status counts as success; otherwise the server's message is
        // shown.
        if (!jd["status"].Equals(true))
        {
            MainMenuController.instance.ShowMessage(jd["message"].ToString(), null);
        }
        else
        {
            // Rank advances only for rows actually shown, so zero-coin players leave no gaps:
            // totals 50, 0, 20 give ranks 1 and 2.
            int rank = 1;
            for (int i = 0; i < jd["response"].Count; i++)
            {
                if (float.Parse(jd["response"][i]["allTotalPlayCoins"].ToString()) > 0)
                {
                    Transform currentRef = Instantiate(leaderboardObj, container).transform;
                    currentRef.Find("sr").GetComponent<Text>().text = rank + "";
                    currentRef.Find("name").GetComponent<Text>().text = jd["response"][i]["user_name"].ToString();
                    currentRef.Find("winnings").GetComponent<Text>().text = jd["response"][i]["allTotalPlayCoins"].ToString();

                    // The outline marks the row whose user_name matches the current user's ID.
                    currentRef.GetComponent<Outline>().enabled = jd["response"][i]["user_name"].ToString() == GlobalGameManager.USER_ID.ToString();

                    rank++;
                }
            }
        }

    }

    private void Start()
    {
        GetLeaderboard();
    }
}
