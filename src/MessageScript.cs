using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The MESSAGE pop-up: one OK button, or Yes and No. A button closes the pop-up first and then runs
/// its callback, so that the callback may show the next message.
/// </summary>
public class MessageScript : MonoBehaviour
{
    public Text messageText;
    public GameObject okButton, yesButton, noButton;

    private Action onClickOnOk, onClickOnYes, onClickOnNo;

    public void ShowSingleButtonPopUp(string message, Action onClickOnOk, string okButtonText)
    {
        messageText.text = message;
        this.onClickOnOk = onClickOnOk;
        SetButton(okButton, okButtonText);
        yesButton.SetActive(false);
        noButton.SetActive(false);
    }

    public void ShowDualButtonPopUp(string message, Action onClickOnYes, Action onClickOnNo, string yesButtonText, string noButtonText)
    {
        messageText.text = message;
        this.onClickOnYes = onClickOnYes;
        this.onClickOnNo = onClickOnNo;
        okButton.SetActive(false);
        SetButton(yesButton, yesButtonText);
        SetButton(noButton, noButtonText);
    }

    /// <summary>
    /// eventName is "ok", "yes" or "no".
    /// </summary>
    public void OnClickOnButton(string eventName)
    {
        SoundManager.instance.PlayClickSound();
        GetComponent<ScreenScript>().ToggleScreen(false);

        Action callBack = eventName == "ok" ? onClickOnOk : eventName == "yes" ? onClickOnYes : onClickOnNo;
        if (callBack != null)
        {
            callBack();
        }
    }

    void SetButton(GameObject button, string buttonText)
    {
        button.SetActive(true);
        button.transform.Find("Text").GetComponent<Text>().text = buttonText;
    }
}
