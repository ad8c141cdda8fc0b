/*
 * Shows and submits identity documents for the current user. On Start it requests the stored KYC
 * details, fills the Aadhaar and PAN name, number and status fields, and downloads any stored
 * images. Every image, whether downloaded or picked from the gallery, arrives as a texture whose
 * name selects its slot in OnImageDownloaded, which also keeps the texture for upload. OnSubmitID
 * checks one document's fields and images and sends them as base64 PNG in a SetKycDetails request.
 * The reply's message is shown, and the details are then fetched again through a callback.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class DummyIDVerification : MonoBehaviour {

    [Header("Aadhaar Verification...")]
    public Text adharStatus;
    public RawImage adharFront;
    public RawImage adharBack;
    public InputField adharName;
    public InputField adharNumber;

    [Header("PAN Verification...")]
    public Text panStatus;
    public RawImage panFront;
    public InputField panName;
    public InputField panNumber;

    /// <summary>
    /// Slot name for the next gallery image. OnClickOnUploadImage sets it, and
    /// OnImageLoadedFromGallary gives it to the new texture.
    /// </summary>
    private string imageName;

    /// <summary>
    /// Current texture for each slot. Submitting a document requires its slot textures to be
    /// non-null, and each texture is destroyed when its slot gets a new one.
    /// </summary>
    private Texture2D adharFrontTex;
    private Texture2D adharBackTex;
    private Texture2D panFrontTex;

    private const string ADHAR_FRONT = "aadhaar_front";
    private const string ADHAR_BACK = "aadhaar_back";
    private const string PAN_FRONT = "pan_front";
     
    void GetKYCStatus()
    {
        // Built by concatenation; user 42 gives {"userId":"42"}.
        string data = "{\"userId\":\"" + GlobalGameManager.USER_ID + "\"}";

        // The loading screen is removed when OnServerResponseFound handles the reply.
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true); 

        WebServices.instance.SendRequest(RequestType.GetKycDetails, data, true, true, OnServerResponseFound);
    }

    void LoadImageFromGallery(string name)
    {
        imageName = name;
    }

    public void OnClickOnUploadImage(int index)
    {
        // Indexes 0, 1 and 2 pick the Aadhaar front, Aadhaar back and PAN front slots; any other
        // index changes nothing.
        switch (index)
        {
            case 0:
                LoadImageFromGallery(ADHAR_FRONT);
                break;
            case 1:
                LoadImageFromGallery(ADHAR_BACK);
                break;
            case 2:
                LoadImageFromGallery(PAN_FRONT);
                break;
        }
    }

    public void OnImageDownloaded(Texture2D outputTex)
    {
        // Routes by texture name, so each texture must carry one of the three slot constants. An
        // unknown name is only logged, and that texture is neither shown nor kept.
        string textureName = outputTex.name;

        if (textureName == ADHAR_FRONT)
        {
            // The old texture is destroyed before it is replaced, so each slot holds one texture
            // object at a time.
            Destroy(adharFrontTex);
            adharFront.texture = outputTex;
            adharFrontTex = outputTex;
        }
        else if (textureName == ADHAR_BACK)
        {
            Destroy(adharBackTex);
            adharBack.texture = outputTex;
            adharBackTex = outputTex;
        }
        else if (textureName == PAN_FRONT)
        {
            Destroy(panFrontTex);
            panFront.texture = outputTex;
            panFrontTex = outputTex;
        }
        else
        {
            Debug.LogError("Un hnadled image name   --->  " + textureName);
        }
    }

    public void OnImageLoadedFromGallary(string imagePath)
    {
        // LoadImage resizes the texture to the decoded image, so the starting 2x2 size does not
        // carry through.
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(System.IO.File.ReadAllBytes(imagePath));
        // Named with the slot last chosen by OnClickOnUploadImage, so OnImageDownloaded puts it in
        // that slot.
        tex.name = imageName;
        OnImageDownloaded(tex);
    }

    public void OnServerResponseFound(RequestType requestCode, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        Debug.Log("Enter in method OnServerResponseFound serverResponse = " + serverResponse + " requestCode = " + requestCode);
        // A non-empty error message ends handling here. It is shown only when isShowErrorMessage
        // is true, and the loading screen is removed either way.
        if (!string.IsNullOrEmpty(errorMessage))
        {
            if (isShowErrorMessage)
            {
                if(string.IsNullOrEmpty(errorMessage))
                    errorMessage = "Server response not found.";
                MainMenuController.instance.ShowMessage(errorMessage, null);
            }
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
            return;
        }

        if (string.IsNullOrEmpty(serverResponse))
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING); 
            MainMenuController.instance.ShowMessage("Server response not found.", null);
            return;
        }

        if (requestCode == RequestType.GetKycDetails)
        { 
            JsonData jsonParseResponse = JsonMapper.ToObject(serverResponse);

            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false);

            // Accepts any success value whose text contains 1; a value of 1 passes, and 0 shows
            // the server's message instead.
            if (!jsonParseResponse["success"].ToString().Contains("1"))
            {
                MainMenuController.instance.ShowMessage("" + jsonParseResponse["message"].ToString(), null);
                return;
            }

            adharName.text = jsonParseResponse["data"]["adharUserName"].ToString();
            adharNumber.text = jsonParseResponse["data"]["adharCard_no"].ToString();
            adharStatus.text = jsonParseResponse["data"]["is_aadharVerified"].ToString();

            panName.text = jsonParseResponse["data"]["panUserName"].ToString();
            panNumber.text = jsonParseResponse["data"]["panCard_no"].ToString();
            panStatus.text = jsonParseResponse["data"]["is_panVerified"].ToString();

            // An empty URL leaves that slot unchanged. Each download is named with its slot
            // constant, so the texture lands in the matching slot.
            if(jsonParseResponse["data"]["adharFron_img"].ToString() != "")
                WebServices.instance.DownloadImage(jsonParseResponse["data"]["adharFron_img"].ToString(), ADHAR_FRONT, OnImageDownloaded);

            if (jsonParseResponse["data"]["adharBack_img"].ToString() != "")
                WebServices.instance.DownloadImage(jsonParseResponse["data"]["adharBack_img"].ToString(), ADHAR_BACK, OnImageDownloaded);
            
            if (jsonParseResponse["data"]["pan_img"].ToString() != "")
                WebServices.instance.DownloadImage(jsonParseResponse["data"]["pan_img"].ToString(), PAN_FRONT, OnImageDownloaded);
        }
        else if(requestCode == RequestType.SetKycDetails)
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING); 
            JsonData jsonParseResponse = JsonMapper.ToObject(serverResponse);
            // The callback given to ShowMessage requests the details again, so the fields refresh
            // from the server.
            MainMenuController.instance.ShowMessage(jsonParseResponse["message"].ToString(), delegate
            {
                GetKYCStatus();
            });
        }
        else
        {
            Debug.LogError("Unhandled Server response " + requestCode);
        }
    }

    /// <summary>
    /// Index 0 submits Aadhaar and 1 submits PAN; other values do nothing. Checks run in order and
    /// stop at the first failure with its own message. Nothing is sent and no loading screen
    /// appears until every check passes.
    /// </summary>
    public void OnSubmitID(int index)
    {
        if (index == 0)
        {
            UpdateKYCData aadharData = new UpdateKYCData
            {
                userId = GlobalGameManager.USER_ID + "",
                mobile = GlobalGameManager.instance.GetPlayerPersonalDetails().mobileNo,
                aadharUserName = adharName.text,
                aadharNo = adharNumber.text
            };

            if (aadharData.aadharUserName.Length <= 0)
            {
                MainMenuController.instance.ShowMessage("Please enter valid name", null);
                return;
            }

            if (!Utility.IsValidAdharNo(aadharData.aadharNo))
            {
                MainMenuController.instance.ShowMessage("Please enter valid Aadhaar number", null);
                return;
            }

            if (adharFrontTex == null)
            {
                MainMenuController.instance.ShowMessage("Please upload all Aadhaar images", null);
                return;
            }
            else
            {
                // Images travel in the JSON body as base64 text of PNG-encoded pixels.
                aadharData.aadharFrontImg = System.Convert.ToBase64String(adharFrontTex.EncodeToPNG());
            }

            if (adharBackTex == null)
            {
                MainMenuController.instance.ShowMessage("Please upload all Aadhaar images", null);
                return;
            }
            else
            {
                aadharData.aadharBackImg = System.Convert.ToBase64String(adharBackTex.EncodeToPNG());
            }

            string data = JsonMapper.ToJson(aadharData);

            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);

            // Logs the endpoint for SetKycDetails, found by the request type's index.
            Debug.Log(GameConstants.GAME_URLS[(int)RequestType.SetKycDetails]);

            WebServices.instance.SendRequest(RequestType.SetKycDetails, data, true, true, OnServerResponseFound);
        }
        else if (index == 1)
        {
            UpdateKYCData panData = new UpdateKYCData
            {
                userId = GlobalGameManager.USER_ID + "",
                mobile = GlobalGameManager.instance.GetPlayerPersonalDetails().mobileNo,
                panUserName = panName.text,
                panNo = panNumber.text,
            };

            if (panData.panUserName.Length <= 0)
            {
                MainMenuController.instance.ShowMessage("Please enter valid name", null);
                return;
            }

            if (!Utility.IsValidPanNo(panData.panNo))
            {
                MainMenuController.instance.ShowMessage("Please enter valid PAN number", null);
                return;
            }

            if (panFrontTex == null)
            {
                MainMenuController.instance.ShowMessage("Please upload a PAN image", null);
                return;
            }
            else
            {
                panData.panImg = System.Convert.ToBase64String(panFrontTex.EncodeToPNG());
            }

            string data = JsonMapper.ToJson(panData);
            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
            Debug.Log(GameConstants.GAME_URLS[(int)RequestType.SetKycDetails]);
            WebServices.instance.SendRequest(RequestType.SetKycDetails, data, true, true, OnServerResponseFound);
        }
    }

	void Start () {
        GetKYCStatus();
    }
}
