using System;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class FortuneWheelScript : MonoBehaviour
{
    private int columnIndex;
    private const float duration = 5f;
    private const int numberOfRounds = 5;
    private bool isSpinning;
    private const string PREFS_KEY = "spinRemainingTime";
    private bool isSpinAvailable;
    public List<int> prizes;
    public Transform wheel;
    public Text remainingTimeText;
    private const int TOTAL_COLUMNS_IN_WHEEL = 15;
    private Quaternion inititalWheelRotation;
    private int prizeCoins;
    private TimeSpan oneSecond = new TimeSpan(0, 0, 1);
    private TimeSpan remainigTime = new TimeSpan(0, 0, 20);

    private void AddRewardCoins(string coins)
    {
        Debug.Log("Adding Reward of " + coins);
        this.prizeCoins = int.Parse(coins);
        AddRewardData addRewardData = new AddRewardData();
        addRewardData.userId = string.Concat(GlobalGameManager.USER_ID);
        addRewardData.coins = coins;
        string requestData = JsonMapper.ToJson(addRewardData);
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "", false, true, null, null, null, "", "");
        WebServices.instance.SendRequest(RequestType.AddRewardCoins, requestData, true, true, this.OnServerResponseFound, null);
    }

    private int GetElderSiblingIndex(int difference, int fromSilblingIndex, Transform originalSibling)
    {
        int index = fromSilblingIndex;
        index -= 3;
        if (index < 0)
        {
            index = (originalSibling.parent.childCount + index);
        }
        return index;
    }

    private void GetServerTime()
    {
        PlayerPersonalDetails playerPersonalDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
        LoginData loginData = new LoginData();
        LoginType loginType = GlobalGameManager.instance.GetLoginType();
        loginData.email = ((loginType != LoginType.Normal) ? playerPersonalDetails.socialId : playerPersonalDetails.mobileNo);
        loginData.password = ((loginType != LoginType.Normal) ? playerPersonalDetails.socialId : playerPersonalDetails.password);
        loginData.LoginType = ((loginType != LoginType.Normal) ? "Facebook" : "phone");
        loginData.deviceId = GlobalGameManager.instance.GetDeviceId();
        string requestData = JsonMapper.ToJson(loginData);
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "", false, true, null, null, null, "", "");
        WebServices.instance.SendRequest(RequestType.Login, requestData, true, true, this.OnServerResponseFound, null);
    }

    private void GetSpinPrizes()
    {
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "", false, true, null, null, null, "", "");
        WebServices.instance.SendRequest(RequestType.GetSpinWheelPrizes, "{}", true, true, this.OnServerResponseFound, null);
    }

    public void OnClickOnButton(string eventName)
    {
        if (eventName == "spin")
        {
            Spin();
        }
        else if (eventName == "close")
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.FORTUNE_WHEEL, true, false);
        }
        else
        {
            Debug.LogError("Unhandled event found " + eventName);
        }
    }

    private void OnDestroy()
    {
        PlayerPrefs.SetString(PREFS_KEY, this.remainigTime.ToString());
    }

    public void OnServerResponseFound(RequestType requestCode, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        Debug.Log(string.Concat(new object[]
        {
            "Enter in method OnServerResponseFound serverResponse = ", 
            serverResponse, 
            " requestCode = ", 
            requestCode
        }));
        if (!string.IsNullOrEmpty(errorMessage))
        {
            if (isShowErrorMessage)
            {
                if (string.IsNullOrEmpty(errorMessage))
                {
                    errorMessage = "Server response not found.";
                }
                MainMenuController.instance.ShowMessage(errorMessage, null, "OK");
            }
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);
        }
        else if (string.IsNullOrEmpty(serverResponse))
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);
            MainMenuController.instance.ShowMessage("Server response not found.", null, "OK");
        }
        else if (requestCode == RequestType.Login)
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);
            Debug.Log(serverResponse);
            JsonData jsonData = JsonMapper.ToObject(serverResponse);
            if (jsonData["status"].Equals(true))
            {
                this.SetTimer(jsonData["result"]["lastSpinDate"].ToString());
            }
            else
            {
                string message = "";
                if (!serverResponse.Contains("response"))
                {
                    message = jsonData["message"].ToString();
                }
                else
                {
                    message = jsonData["response"].ToString();
                }
                if (!message.Contains("User Not Verified"))
                {
                    if (message.Contains("User is blocked by admin"))
                    {
                        MainMenuController.instance.ShowMessage(message + " get in touch with us to unblock your record", delegate {
                            Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
                        }, delegate {
                        }, "Contact Us", "Cancel");
                    }
                    else if (!message.Contains("Device Id not matched") & isShowErrorMessage)
                    {
                        if (message.Length > 0)
                        {
                            MainMenuController.instance.ShowMessage(message, null, "OK");
                        }
                    }
                }
            }
        }
        else if (requestCode == RequestType.AddRewardCoins)
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);
            JsonData jsonData = JsonMapper.ToObject(serverResponse);
            if (!serverResponse.Contains("message"))
            {
                MainMenuController.instance.ShowMessage("Something went wrong.", delegate {
                    this.OnClickOnButton("close");
                    MainMenuController.instance.FetchUserRecords(false, false);
                }, "OK");
            }
            else
            {
                string text = "";
                if (this.prizeCoins == 0)
                {
                    text = "Better luck next time!";
                }
                else
                {
                    text = jsonData["message"].ToString();
                }
                MainMenuController.instance.ShowMessage(text, delegate {
                    this.OnClickOnButton("close");
                    MainMenuController.instance.FetchUserRecords(false, false);
                }, "OK");
            }
        }
        else if (requestCode == RequestType.GetSpinWheelPrizes)
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);
            Debug.Log(serverResponse);
            JsonData jsonData = JsonMapper.ToObject(serverResponse);
            if (!jsonData["status"].Equals(true))
            {
                MainMenuController.instance.ShowMessage(jsonData["message"].ToString(), delegate {
                    MainMenuController.instance.ToggleScreen(ScreenType.FORTUNE_WHEEL, false, true, "", false, true, null, null, null, "", "");
                }, "OK");
            }
            else
            {
                this.prizes = new List<int>();
                int prizeCount = jsonData["result"].Count;
                for (int i = 0; i < ((prizeCount < TOTAL_COLUMNS_IN_WHEEL) ? prizeCount : TOTAL_COLUMNS_IN_WHEEL); i++)
                {
                    this.prizes.Add(int.Parse(jsonData["result"][i]["value"].ToString()));
                }
                this.UpdatePrizes();
            }
        }
        else
        {
            Debug.LogError("Unhandled Server response " + requestCode);
        }
    }

    private void SetTimer(string serverTimer)
    {
        if (serverTimer != "" && serverTimer != "0000-00-00 00:00:00")
        {
            this.remainigTime = new TimeSpan(24, 0, 0) - (DateTime.Now - DateTime.Parse(serverTimer));
        }
        else
        {
            this.remainigTime = new TimeSpan(0, 0, 0);
        }
        if (this.remainigTime.TotalSeconds <= 1.0)
        {
            this.ToggleSpinAvailable(true);
        }
        else
        {
            this.ToggleSpinAvailable(false);
            this.ToggleCountDown(true);
        }
    }

    private void Spin()
    {
        if (this.isSpinning || !this.isSpinAvailable)
        {
            return;
        }
        this.isSpinning = true;
        this.isSpinAvailable = false;
        this.columnIndex = UnityEngine.Random.Range(0, TOTAL_COLUMNS_IN_WHEEL);
        string prizeText = this.wheel.GetChild(this.columnIndex).Find("Text").GetComponent<Text>().text;
        this.wheel.rotation = this.inititalWheelRotation;
        float z = 24f * this.columnIndex + 1800f;
        this.wheel.DORotate(Vector3.forward * z, duration, RotateMode.LocalAxisAdd).OnComplete(delegate {
            this.isSpinning = false;
            this.remainigTime = new TimeSpan(0, 30, 0);
            this.ToggleCountDown(true);
            this.AddRewardCoins(prizeText);
        });
    }

    private void Start()
    {
        this.remainingTimeText.text = "";
        this.inititalWheelRotation = this.wheel.transform.rotation;
        this.GetSpinPrizes();
    }

    private void ToggleCountDown(bool isStart)
    {
        if (isStart)
        {
            if (!base.IsInvoking("UpdateTime"))
            {
                base.InvokeRepeating("UpdateTime", 1f, 1f);
            }
        }
        else if (base.IsInvoking("UpdateTime"))
        {
            base.CancelInvoke("UpdateTime");
        }
    }

    private void ToggleSpinAvailable(bool isShow)
    {
        this.isSpinAvailable = isShow;
        if (isShow)
        {
            this.remainingTimeText.text = "Spin is Available";
        }
    }

    private void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.A))
        {
            Debug.LogError(this.remainigTime);
            this.remainigTime = new TimeSpan(0, 0, 2);
            this.isSpinning = false;
            this.ToggleCountDown(true);
            PlayerPrefs.SetString(PREFS_KEY, this.remainigTime.ToString());
        }
#endif
    }

    private void UpdatePrizes()
    {
        if (this.prizes.Count == 0)
        {
            return;
        }
        for (int i = 0; i < this.wheel.childCount; i++)
        {
            string prizeText = "";
            if (i <= this.prizes.Count - 1)
            {
                prizeText = string.Concat(this.prizes[i]);
            }
            else
            {
                prizeText = string.Concat(this.prizes[UnityEngine.Random.Range(0, this.prizes.Count)]);
            }
            this.wheel.GetChild(i).Find("Text").GetComponent<Text>().text = prizeText;
        }
        this.GetServerTime();
    }

    private void UpdateTime()
    {
        this.remainigTime = this.remainigTime.Subtract(this.oneSecond);
        this.remainingTimeText.text = string.Concat(new object[]
        {
            "Please come back after ", 
            this.remainigTime.Hours, 
            ":", 
            this.remainigTime.Minutes, 
            ":", 
            this.remainigTime.Seconds
        });
        if (this.remainigTime.TotalSeconds <= 1.0)
        {
            this.ToggleCountDown(false);
            this.ToggleSpinAvailable(true);
        }
    }
}
