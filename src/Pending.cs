// Bare declarations of the game's own component classes that later issues fill; each issue
// that fills a class removes it from here.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Card : MonoBehaviour
{
    public CardData GetCardData() => default;
    public int GetSortingOrder() => default;
    public void SetLayer(int orderInLayer) { }
    public void ResetScale() { }
    public bool ISSubmited() => default;
    public bool IsSelected() => default;
    public void UnSelectCard() { }
    public bool IsMakeForSpaceForDummyCard() => default;
    public void SetGroupId(int groupId) { }
    public void Move(Vector3 targetPos, float duration, bool isAnimate = true) { }
    public void Init(CardData cardData, Sprite backSideSprite = null, bool isHideJokerIcon = false) { }
    public void ShowCardPicture(Sprite sprite) { }
    public void ShowCardPicture(bool isShowBackSide) { }
    public void ToggleJokerIcon(bool isShow) { }
}

public class CardStrip : MonoBehaviour
{
    public static int totalPureSequenceCount;
    public static int totalImpureSequenceCount;
    public int cardGroupOrder;
    public void SetStrip(Vector3 midPos, float scaleX, float minX, float maxX, CardsGroupType groupType) { }
    public void SetGroupMessage(int[] points, int index) { }
}

public class InGameManager : MonoBehaviour
{
    public static InGameManager instance;
    public Sprite[] emojiSprites;
    public string emojiRecieverID;
    public GameObject[] tableCards;
    public GameObject cardsPrefab;
    public Transform cardsAnimationStartPos;
    public Transform allCardsParent;
    public void SendOfflineChat(string receiverId, string s1, string s2, string emojiName) { }
    public bool IsUserBlock() => default;
    public Player GetMyPlayerObject() => default;
    public void ToggleCardHighLight(bool isShow, CardType cardType, bool flag = false) { }
    public void OnSelectCard(Card card, PlayerAction playerAction) { }
    public void OnPlayerActionCompleted(PlayerAction playerAction, CardType cardType, Card card) { }
    public void OnCardDragComplete(Card card, Vector3 cardPos, int cardInitialLayer) { }
    public int GetCurrentTurn() => default;
    public void FlushGameData(bool flag) { }
    public string[] GetBotsName(int playerCount) => default;
    public void HideCardActionPopUps() { }
}

public class InGameUiManager : MonoBehaviour
{
    public static InGameUiManager instance;
    public void ToggleScreen(InGameScreens screen, bool isShow) { }
    public void UpdatePointsText(string text) { }
    public void ShowSocketMessage(string message) { }
    public void DestroyOldScreen(InGameScreens screen) { }
}

public class SocketController : MonoBehaviour
{
    public static SocketController instance;
    public void SendChatMessage(string receiverId, string s1, string s2, string emojiName) { }
}

public class Timer : MonoBehaviour
{
    public static Timer instance;
    public void PauseTimer() { }
    public void ResumeTimer() { }
}

public class Player
{
    public int totalCardGroups;
    public List<Card> availableCards;
    public void ToggleFoldCard(bool isFold) { }
}
