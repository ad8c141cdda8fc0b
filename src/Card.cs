/*
 * Drives one card's look and place: face or back sprite, a joker badge child drawn at the same
 * sorting order, a DOTween move or an instant jump, and a raised offset while selected. Awake
 * caches both renderers, so it has to run before any other call. Init stores the CardData that
 * ShowCardPicture(bool) later reads to show the face, so Init must come before that call.
 */
using DG.Tweening;
using UnityEngine;

public class Card : MonoBehaviour
{
    private CardData cardData;
    private SpriteRenderer spriteRenderer;
    private SpriteRenderer jokerIcon;
    private bool isSelected;
    private bool isSubmited;
    private bool isMakeSpaceForDummyCard;
    private int groupId;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Needs a child named JokerIcon with a SpriteRenderer; without it Find returns null and
        // this line throws.
        jokerIcon = transform.Find("JokerIcon").GetComponent<SpriteRenderer>();
    }

    //shows the back side when given, else the face
    public void Init(CardData cardData, Sprite backSideSprite = null, bool isHideJokerIcon = false)
    {
        this.cardData = cardData;
        spriteRenderer.sprite = backSideSprite != null ? backSideSprite : cardData.cardsSprite;
        // The badge follows isHideJokerIcon only, so a joker given a back-side sprite still shows
        // it unless it is hidden here.
        ToggleJokerIcon(!isHideJokerIcon && CardsManager.IsJokerCard(cardData));
    }

    public CardData GetCardData()
    {
        return cardData;
    }

    public void ShowCardPicture(Sprite sprite)
    {
        spriteRenderer.sprite = sprite;
    }

    public void ShowCardPicture(bool isShowBackSide)
    {
        spriteRenderer.sprite = isShowBackSide ? CardsManager.GetCardBackSideSprite() : cardData.cardsSprite;
        // Showing the back always hides the badge; showing the face shows it for jokers.
        ToggleJokerIcon(!isShowBackSide && CardsManager.IsJokerCard(cardData));
    }

    public void ToggleJokerIcon(bool isShow)
    {
        jokerIcon.gameObject.SetActive(isShow);
    }

    public void SetLayer(int orderInLayer)
    {
        spriteRenderer.sortingOrder = orderInLayer;
        // The badge takes the card's order so it stays level with its own card among overlapping
        // cards.
        jokerIcon.sortingOrder = orderInLayer;
    }

    public int GetSortingOrder()
    {
        return spriteRenderer.sortingOrder;
    }

    public void Move(Vector3 targetPos, float duration, bool isAnimate = true)
    {
        if (isAnimate)
        {
            transform.DOMove(targetPos, duration);
        }
        else
        {
            transform.position = targetPos;
        }
    }

    public void SelectCard()
    {
        isSelected = true;
        // Each call adds the offset again, so SelectCard and UnSelectCard must alternate; two
        // selects leave the card raised twice.
        transform.position += new Vector3(0, GameConstants.SELECTED_CARD_UPWARD_POS, 0);
    }

    public void UnSelectCard()
    {
        isSelected = false;
        transform.position -= new Vector3(0, GameConstants.SELECTED_CARD_UPWARD_POS, 0);
    }

    public bool IsSelected()
    {
        return isSelected;
    }

    public void SetGroupId(int groupId)
    {
        this.groupId = groupId;
    }

    public void SetSubmited(bool isSubmited)
    {
        this.isSubmited = isSubmited;
    }

    public bool ISSubmited()
    {
        return isSubmited;
    }

    public bool IsMakeForSpaceForDummyCard()
    {
        return isMakeSpaceForDummyCard;
    }

    public void ResetScale()
    {
        transform.localScale = Vector3.one;
    }
}
