/*
 * Lets the player move their own cards with the pointer. Each frame Update either tracks a drag
 * or, while dragging is turned off, handles only a card tap. A press on a card saves its position,
 * pointer offset and sorting order. While the button is held the card follows the pointer and the
 * nearer of the discard and finish table cards is highlighted. On release a short movement counts
 * as a tap and goes to OnClick, and a longer one goes to OnDragComplete. Results go to
 * InGameManager, and playerAction, set through SetPlayerAction, decides which taps and drops
 * count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragHandller : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the most recently woken handler is the one reached through this field.
    /// </summary>
    public static DragHandller instance;

    /// <summary>
    /// True from a press on a card until the next release; Update moves the card only while it is
    /// set.
    /// </summary>
    bool isDrag;

    Card draggingObject;
    /// <summary>
    /// Card position minus pointer world position at press time. It is added back each frame so the
    /// card keeps its grab point instead of snapping its centre to the pointer.
    /// </summary>
    Vector3 distanceBetweenTouchAndDrag;
    Camera cam;
    /// <summary>
    /// Where the card sat at press time; a tap, or a drop away from both targets, puts it back
    /// here.
    /// </summary>
    Vector3 cardInitialPos;

    Vector3 touchStartPos;      // Whenever a player will click then this variable will store position of mouse  
    public PlayerAction playerAction;

    /// <summary>
    /// Compared against the pointer in world units during a drag and when it ends.
    /// </summary>
    Transform discardedCard;
    Transform finishCard;

    float distanceBetweenInitialCardPosAndDiscardedCard;

    /// <summary>
    /// Sorting order saved before the card is raised to DRAG_CARD_LAYER, so an abandoned drag can
    /// restore it.
    /// </summary>
    int cardInitialOrderInLayer;

    /// <summary>
    /// When set, Update skips all dragging and runs only CheckDropClick; ToggleDragging writes the
    /// inverse of its argument here.
    /// </summary>
    [SerializeField]
    private bool isAvoidDragging;

    /// <summary>
    /// World-unit radius around a target within which the pointer counts as over it.
    /// </summary>
    private const float MINIMUM_DISTANCE_FOR_DROP = 2.0f;

    private const string CARD_TAG = "Card";
    private const string STACK_CARD_TAG = "CardsCat";
    private const string DISCARD_CARD_TAG = "DiscardCard";
    private const int DRAG_CARD_LAYER = 30;

    void Awake () {
        instance = this;        
	}

    /// <summary>
    /// Used while dragging is off. A press on an unsubmitted card, while
    /// InGameManager.IsUserBlock() holds, calls ToggleFoldCard(false) on the local player if one
    /// exists.
    /// </summary>
    private void CheckDropClick()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GameObject touchedObject = PickObject();
            if (touchedObject != null && touchedObject.tag == CARD_TAG && InGameManager.instance.IsUserBlock())
            {
                Player player = InGameManager.instance.GetMyPlayerObject();
                if(player != null)
                    player.ToggleFoldCard(false);
            }
        }
    }

    void CheckInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Cleared on every press so that a press on empty space leaves no card from an earlier
            // drag to move.
            draggingObject = null;
            touchStartPos = Input.mousePosition;
            GameObject touchedObject = PickObject();
            if (touchedObject != null && touchedObject.tag == CARD_TAG)
            {
                draggingObject = touchedObject.GetComponent<Card>(); 
                Vector3 worldPos = GetWorldPos(Input.mousePosition);
                // For example, a card at (1, 0) and a pointer at (0.5, 0.2) give an offset of
                // (0.5, -0.2).
                distanceBetweenTouchAndDrag = draggingObject.gameObject.transform.position - worldPos;
                cardInitialPos = draggingObject.gameObject.transform.position;

                distanceBetweenInitialCardPosAndDiscardedCard = Vector3.Distance(draggingObject.gameObject.transform.position, discardedCard.position);
                cardInitialOrderInLayer = draggingObject.GetSortingOrder();
                // Raises the card above the others while it moves; the saved order lets a tap put
                // it back.
                draggingObject.SetLayer(DRAG_CARD_LAYER);
                isDrag = true;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Measured in screen pixels between press and release. Anything under
            // MAX_MOVEMENT_FOR_DRAG is a tap, even when a card was pressed.
            if (Vector3.Distance(Input.mousePosition, touchStartPos) < GameConstants.MAX_MOVEMENT_FOR_DRAG)
            {
                if (draggingObject != null)
                {
                    // Undoes the drag state so a tap leaves the card where it was; the release is
                    // then handled as a click on whatever lies under the pointer.
                    draggingObject.SetLayer(cardInitialOrderInLayer);
                    draggingObject.gameObject.transform.position = cardInitialPos;
                    draggingObject.ResetScale();
                    draggingObject = null;

                    // Clears any target highlight set by CheckNearestCardDestination during the
                    // short movement.
                    InGameManager.instance.ToggleCardHighLight(false, CardType.DiscardedCard);
                }
                OnClick(); 
            }
            else
            {

                if (draggingObject != null)
                {
                    OnDragComplete();
                    InGameManager.instance.ToggleCardHighLight(false, CardType.DiscardedCard);
                }
            }
            // Cleared on every release, tap or drop, so UpdateObjectPos stops moving the card.
            isDrag = false;
        }
    }

    /// <summary>
    /// Will be called while dragging to switch card on the basis of distance 
    /// </summary>
    void CheckNearestCardDestination()
    {
        // Targets are highlighted only while the player is putting a card down.
        if(playerAction == PlayerAction.PutCard)
        { 
            float distanceFromDiscardPile = (Vector3.Distance(GetWorldPos(Input.mousePosition), discardedCard.position));
            float distanceFromFinishCard = (Vector3.Distance(GetWorldPos(Input.mousePosition), finishCard.position));

            // The discard pile is tested first. When both targets are in range the nearer one
            // wins: a discard pile 1.5 units away and a finish card 1.0 away highlights the finish
            // card.
            if (distanceFromDiscardPile <= MINIMUM_DISTANCE_FOR_DROP)
            {
                if(distanceFromFinishCard < distanceFromDiscardPile)
                    InGameManager.instance.ToggleCardHighLight(true, CardType.FinishCard);
                else
                    InGameManager.instance.ToggleCardHighLight(true, CardType.DiscardedCard);

                return;
            }

            if(distanceFromFinishCard <= MINIMUM_DISTANCE_FOR_DROP)
            {
                if (distanceFromDiscardPile < distanceFromFinishCard)
                    InGameManager.instance.ToggleCardHighLight(true, CardType.DiscardedCard);
                else
                    InGameManager.instance.ToggleCardHighLight(true, CardType.FinishCard);

                return;
            }

            // Reached only when neither target is within range.
            InGameManager.instance.ToggleCardHighLight(true, CardType.DiscardedCard, true);
        }
    }
    
    /// <summary>
    /// Converts a screen point to the z = 0 plane. The depth given to ScreenToWorldPoint is the
    /// camera's distance from that plane when the camera sits at negative z; a camera at z = -10
    /// gets depth 10.
    /// </summary>
    Vector3 GetWorldPos(Vector3 pos)
    {
        pos.z = cam.transform.position.z * -1;
        pos = cam.ScreenToWorldPoint(pos);
        pos.z = 0;
        return pos;
    }

    /// <summary>
    /// With TakeCard, tapping the stack or the discard pile completes the action. A tap on a card
    /// goes to OnSelectCard whatever the action is.
    /// </summary>
    public void OnClick()
    {
        GameObject touchedObject = PickObject();
        if (touchedObject != null )
        {
            if (playerAction == PlayerAction.TakeCard)
            {
                if (touchedObject.tag == STACK_CARD_TAG)
                {
                    OnClickOnCard(CardType.Stack);
                }
                else if (touchedObject.tag == DISCARD_CARD_TAG)
                {
                    OnClickOnCard(CardType.DiscardedCard);
                }
            }

            if (touchedObject.tag == CARD_TAG && InGameManager.instance != null)
                InGameManager.instance.OnSelectCard(touchedObject.GetComponent<Card>(), playerAction);  
        }
    }
      
    public void OnClickOnCard(CardType cardType, Card card = null)
    { 
        // Both values must be set; otherwise only an error is logged and InGameManager is not
        // told.
        if (playerAction != PlayerAction.NULL && cardType != CardType.NULL)
        {
            InGameManager.instance.OnPlayerActionCompleted(playerAction, cardType, card);
        }
        else
            Debug.LogError("Player Action or cardTypr not valid = " + playerAction + " cardType = " + cardType);
    }

    /// <summary>
    /// Picks the drop target from the pointer's final world position, with a range of 2. Discard
    /// 1.5 and finish 1.0 gives FinishCard. Discard 3.0 and finish 1.8 gives FinishCard through the
    /// last branch. Discard 3.0 and finish 2.5 sends the card back to its start. A tie inside range
    /// goes to the discard pile.
    /// </summary>
    public void OnDragComplete()
    {
        if (playerAction == PlayerAction.PutCard )
        {
            if (draggingObject != null)
            {
                float distanceFromDiscardPile = (Vector3.Distance(GetWorldPos(Input.mousePosition), discardedCard.position));
                float distanceFromFinishCard = (Vector3.Distance(GetWorldPos(Input.mousePosition), finishCard.position));

                if (distanceFromDiscardPile <= MINIMUM_DISTANCE_FOR_DROP)
                {
                    if(distanceFromFinishCard >= distanceFromDiscardPile)
                        OnClickOnCard(CardType.DiscardedCard, draggingObject);
                    else
                        OnClickOnCard(CardType.FinishCard, draggingObject);
                }
                else if (distanceFromFinishCard > MINIMUM_DISTANCE_FOR_DROP)
                {
                    PlaceCard(draggingObject, cardInitialPos, cardInitialOrderInLayer);
                }
                else
                {
                    if (distanceFromDiscardPile >= distanceFromFinishCard)
                        OnClickOnCard(CardType.FinishCard, draggingObject);
                    else
                        OnClickOnCard(CardType.DiscardedCard, draggingObject);
                } 
            }
        }
        else if (draggingObject != null)
        {
            PlaceCard(draggingObject, cardInitialPos, cardInitialOrderInLayer);
        }
        // Cleared whatever the outcome, so nothing moves until another press picks a card.
        draggingObject = null;
    }
     
    /// <summary>
    /// Casts a zero-length 2D ray at the pointer, which returns the collider under it. A card
    /// reporting ISSubmited() is treated as nothing, so it can be neither tapped nor dragged.
    /// </summary>
    GameObject PickObject()
    {
        RaycastHit2D hit = Physics2D.Raycast(GetWorldPos(Input.mousePosition), Vector2.zero);
        
        if (hit.collider == null)
        {
            return null;
        }

        if (hit.collider.gameObject.tag == CARD_TAG)
        {
            if (hit.collider.gameObject.GetComponent<Card>().ISSubmited())
                return null;
        }

        return hit.collider.gameObject;
    }

    /// <summary>
    /// Passes the card, its start position and its saved order to InGameManager.OnCardDragComplete;
    /// does nothing when no manager exists.
    /// </summary>
    void PlaceCard(Card card, Vector3 cardPos, int cardInitialLayer)
    {
        if(InGameManager.instance != null)
            InGameManager.instance.OnCardDragComplete(card, cardPos, cardInitialLayer);
    }

    public void SetPlayerAction(PlayerAction currentPlayerAction)
    {
        playerAction = currentPlayerAction;
    }

	void Start () {         
        cam = Camera.main;
        // The discard and finish table cards are used as the drop targets. The list
        // must hold at least three entries before Start.
        discardedCard = InGameManager.instance.tableCards[(int)CardType.DiscardedCard].transform;
        finishCard = InGameManager.instance.tableCards[(int)CardType.FinishCard].transform;          
	}

    public void ToggleDragging(bool isShow)
    {
        // ToggleDragging(false) turns dragging off and leaves only CheckDropClick active.
        isAvoidDragging = !isShow;
    }

    // Update is called once per frame
    void Update () {
        if (isAvoidDragging)
        {
            CheckDropClick();
        }
        else
        {
            if (isDrag)
            {
                // Runs before CheckInput, so the card is moved to the pointer before a release in
                // the same frame is handled.
                UpdateObjectPos();
            }

            CheckInput();
        }
	}

    void UpdateObjectPos()
    {
        if (draggingObject != null)
        {
            Vector3 worldPos = GetWorldPos(Input.mousePosition);
            draggingObject.gameObject.transform.position = worldPos + distanceBetweenTouchAndDrag;
            CheckNearestCardDestination();
        }
    }
}
