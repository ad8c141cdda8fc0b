/*
 * Holds one seat's state at the table: player, held cards, their animation target, status flags,
 * points and display images.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AllPlayersCard {
	public PlayerData playerData;
    public List<Card> cardData;
    public Vector3 cardTargetPos;
    public bool isLost;
	public bool isBlock;
	public bool isDealer;
	public bool isLeft;
	public bool isOut;
	public bool isMiddleDrop;
	public bool isFirstDrop;
	public int points;
	public Sprite cardSpriteForTossAnimation;
	public string profileUrl;
}
