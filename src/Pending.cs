// Bare declarations of the game's own component classes that later issues fill; each issue
// that fills a class removes it from here.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScreenScript : MonoBehaviour
{
    public int GetScreenType() => default;
    public void ToggleScreen(bool isShow, bool isAvoidDestroy = false) { }
    public bool IsHiding() => default;
}

public class MessageScript : MonoBehaviour
{
    public void ShowSingleButtonPopUp(string message, Action onClickOnOk, string okButtonText) { }
    public void ShowDualButtonPopUp(string message, Action onClickOnYes, Action onClickOnNo, string yesButtonText, string noButtonText) { }
}

public class RegistrationManager : MonoBehaviour
{
    public static RegistrationManager instance;
    public bool DestroyAllScreen() => default;
    public void ShowScreen(string screenToShow) { }
}

public class WebServices : MonoBehaviour
{
    public static WebServices instance;
    public static string URL;
    public void SendRequest(RequestType requestType, string data, bool isShowErrorMessage, bool isShowLoading,
        Action<RequestType, string, bool, string> callbackMethod, Action<float, RequestType> progressCallBackMethod = null) { }
    public void DownloadImage(string url, string imageName, Action<Texture2D> callbackMethod) { }
    public bool IsInternetAvailable() => default;
    public void ClosePreviousTableSessions(string[] tableRefIds, string url) { }
}

public class SocketController : MonoBehaviour
{
    public static SocketController instance;
    public void SendChatMessage(string receiverId, string s1, string s2, string emojiName) { }
}

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public void PlayClickSound() { }
    public void PlayCardMoveSound() { }
}

public class MainMenuRoomHandller : MonoBehaviour
{
    public static MainMenuRoomHandller instance;
    public void OnChangeMode(int mode) { }
}

public class NativeFunctionalityIntegration
{
    public static NativeFunctionalityIntegration SharedInstance;
    public void CloseWebView() { }
}

