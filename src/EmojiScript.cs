/*
 * Builds the in-game emoji picker. Start fills one list with a button for every sprite in
 * InGameManager.emojiSprites and a second list with buttons for the first six. Pressing any button
 * closes the picker and sends the sprite's name as a chat message to
 * InGameManager.emojiRecieverID, through the socket when online and through InGameManager when
 * offline. The for-all toggle only flips isForAll and its check mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmojiScript : MonoBehaviour {

    [SerializeField]
    private Sprite normalBg;

    [SerializeField]
    private Sprite popularBg;

    [SerializeField]
    private Transform normalContainer;

    [SerializeField]
    private Transform popularContainer;

    [SerializeField]
    private GameObject emojiObj;

    [SerializeField]
    private GameObject checkMark;

    [SerializeField]
    private Text coinsText;

    /// <summary>
    /// Reset to false on every InitScreen and shown by checkMark through SetIsForAll.
    /// </summary>
    private bool isForAll;
    
    private void InitScreen()
    {
        SetIsForAll(false);

        Sprite[] emojiSpritesList = InGameManager.instance.emojiSprites;
        // Shows the coin entry of the player's game points as the balance.
        coinsText.text = GlobalGameManager.instance.GetPlayerPersonalDetails().gamePoints[(int)GamePoints.Coin];

        for (int i = 0; i < emojiSpritesList.Length; i++)
        {
            // Copied into a loop-local so that each listener keeps its own sprite name; a lambda
            // reading i would see the loop's final value.
            string spriteName = emojiSpritesList[i].name;
            GameObject normalEmojiObj = Instantiate(emojiObj, normalContainer);
            normalEmojiObj.transform.Find("Emoji").GetComponent<Image>().sprite = emojiSpritesList[i];
            normalEmojiObj.GetComponent<Image>().sprite = normalBg;
            normalEmojiObj.GetComponent<Button>().onClick.AddListener(() => 
            {
                OnSelectEmoji(spriteName);

                if (GlobalGameManager.instance.GetGameMode() != GameMode.OFFLINE)
                {
                    SocketController.instance.SendChatMessage(InGameManager.instance.emojiRecieverID, "", "", spriteName);
                }
                else
                {
                    InGameManager.instance.SendOfflineChat(InGameManager.instance.emojiRecieverID, "", "", spriteName);
                }
            });
         }

        // The popular list reuses the first six sprites, so emojiSprites must hold at least six
        // entries or indexing throws.
        for (int i = 0; i < 6; i++)
        {
            string spriteName = emojiSpritesList[i].name;
            GameObject popularEmojiObj = Instantiate(emojiObj, popularContainer);
            popularEmojiObj.transform.Find("Emoji").GetComponent<Image>().sprite = emojiSpritesList[i];
            popularEmojiObj.GetComponent<Image>().sprite = popularBg;
            popularEmojiObj.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnSelectEmoji(spriteName);

                if (GlobalGameManager.instance.GetGameMode() != GameMode.OFFLINE)
                {
                    SocketController.instance.SendChatMessage(InGameManager.instance.emojiRecieverID, "", "", spriteName);
                }
                else
                {
                    InGameManager.instance.SendOfflineChat(InGameManager.instance.emojiRecieverID, "", "", spriteName);
                }
            });
        }
    }

    /// <summary>
    /// Accepts "close" and "forAll" from the UI; any other name is logged as an error.
    /// </summary>
    public void OnClickOnButton(string eventName)
    {
        if(eventName == "close")
        {
            InGameUiManager.instance.ToggleScreen(InGameScreens.Emoji, false);
        }
        else if (eventName == "forAll")
        {
            SetIsForAll(!isForAll);
        }
        else
        {     
            Debug.LogError("Unhandled event : " + eventName);
        }
    }

    void OnSelectEmoji(string emojiName)
    {
        Debug.Log("Emoji Selected :::  " + emojiName);
        InGameUiManager.instance.ToggleScreen(InGameScreens.Emoji, false);
    }

    void SetIsForAll(bool value)
    {
        isForAll = value;
        checkMark.SetActive(isForAll);
    }

	// Use this for initialization
	void Start () {
        InitScreen();
    }  
}
