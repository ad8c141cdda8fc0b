/*
 * SendRequest packs the request type's URL, the UTF-8 body, the flags and callbacks into an
 * APIRequests record. It shows the loading screen if asked and runs SendWebRequest as a coroutine.
 * That coroutine polls the post and reports progress; on a timeout it starts a fresh copy of
 * itself on the same record, so retryCount carries across attempts. The last attempt hides the
 * loading screen and calls the callback once. Image downloads and table-session closes use their
 * own coroutines without a timeout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Sends the game's requests (RequestType -> GameConstants.GAME_URLS) as JSON posts. A request that
/// gets no reply within API_TIME_OUT_LIMIT seconds is sent again, up to API_RETRY_LIMIT times.
/// </summary>
public class WebServices : MonoBehaviour
{
    public static WebServices instance;
    public static string URL = GameConstants.COMMON_API_URL + "/";

    private void Awake()
    {
        instance = this;
    }

    public void SendRequest(RequestType requestType, string data, bool isShowErrorMessage, bool isShowLoading, Action<RequestType, string, bool, string> callbackMethod, Action<float, RequestType> progressCallBackMethod = null)
    {
        Debug.Log("Sending request " + requestType + " data = " + data);

        APIRequests request = new APIRequests();
        // The RequestType's int value indexes GAME_URLS, so the enum and the array must keep the
        // same order.
        request.url = GameConstants.GAME_URLS[(int)requestType];
        request.pdata = Encoding.UTF8.GetBytes(data);
        request.isShowErrorMessage = isShowErrorMessage;
        request.requestCode = requestType;
        request.callbackMethod = callbackMethod;
        request.progressCallBackMethod = progressCallBackMethod;
        // Stored on the record; each retry replaces it with a new coroutine.
        request.requestMethod = SendWebRequest(request, isShowLoading);

        // Shown only when a MainMenuController exists; the same check guards hiding it at the end.
        if (isShowLoading && MainMenuController.instance != null)
        {
            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, false);
        }

        StartCoroutine(request.requestMethod);
    }

    IEnumerator SendWebRequest(APIRequests request, bool isShowLoading)
    {
        WWW www = PostJson(request.url, request.pdata);
        // The deadline, like WaitForSeconds below, counts scaled game time.
        float timeOut = Time.time + GameConstants.API_TIME_OUT_LIMIT;

        // Polled every PROGRESS_BAR_UPDATE_DELAY seconds, so completion is noticed up to that long
        // after it happens.
        while (!www.isDone && Time.time < timeOut)
        {
            if (request.progressCallBackMethod != null)
            {
                request.progressCallBackMethod(www.progress, request.requestCode);
            }
            yield return new WaitForSeconds(GameConstants.PROGRESS_BAR_UPDATE_DELAY);
        }

        // With a retry limit of 2, a request is sent up to three times: timeouts raise retryCount
        // from 0 to 1 to 2, and the third timeout goes on to the error path below.
        if (!www.isDone && request.retryCount < GameConstants.API_RETRY_LIMIT)
        {
            request.retryCount++;
            Debug.LogError("Request timed out, sending again " + request.requestCode);
            request.requestMethod = SendWebRequest(request, isShowLoading);
            StartCoroutine(request.requestMethod);
            // Only the new coroutine reports; the loading screen stays up across retries.
            yield break;
        }

        if (isShowLoading && MainMenuController.instance != null)
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false);
        }

        // A timeout gives the fixed message and an empty response. A finished request gives WWW's
        // error, or empty when there is none, along with its text.
        string errorMessage = !www.isDone ? "Server is not responding please try again later." : www.error ?? "";
        string response = www.isDone ? www.text : "";
        Debug.Log("Response of " + request.requestCode + " = " + response + " error = " + errorMessage);

        if (request.progressCallBackMethod != null)
        {
            // Progress ends at 1 whether the request succeeded, failed or timed out.
            request.progressCallBackMethod(1f, request.requestCode);
        }

        if (request.callbackMethod != null)
        {
            // isShowErrorMessage is only passed through; nothing here shows an error.
            request.callbackMethod(request.requestCode, response, request.isShowErrorMessage, errorMessage);
        }
    }

    WWW PostJson(string url, byte[] data)
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        return new WWW(url, data, headers);
    }

    public void DownloadImage(string url, string imageName, Action<Texture2D> callbackMethod)
    {
        StartCoroutine(DownloadImageFromUrl(url, imageName, callbackMethod));
    }

    IEnumerator DownloadImageFromUrl(string url, string imageName, Action<Texture2D> callbackMethod)
    {
        // No timeout here: the coroutine waits as long as WWW takes.
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            yield return null;
        }

        Texture2D texture = null;
        if (string.IsNullOrEmpty(www.error))
        {
            // LoadImage resizes the texture to the downloaded image, so the 2x2 size does not
            // last.
            texture = new Texture2D(2, 2);
            texture.LoadImage(www.bytes);
            texture.name = imageName;
        }
        else
        {
            Debug.LogError("Unable to download image " + url + " error = " + www.error);
        }

        // Called in both cases, with null after a failed download.
        callbackMethod(texture);
    }

    public bool IsInternetAvailable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public void ClosePreviousTableSessions(string[] tableRefIds, string url)
    {
        for (int i = 0; i < tableRefIds.Length; i++)
        {
            // Each table id gets its own post, all running at once; replies are only logged.
            string data = "{\"tableId\":\"" + tableRefIds[i] + "\",\"userId\":\"" + GlobalGameManager.USER_ID + "\"}";
            StartCoroutine(CloseTableSession(url, data));
        }
    }

    IEnumerator CloseTableSession(string url, string data)
    {
        WWW www = PostJson(url, Encoding.UTF8.GetBytes(data));
        while (!www.isDone)
        {
            yield return null;
        }

        Debug.Log("Closed table session " + data + " response = " + www.text + " error = " + www.error);
    }
}
