/// <summary>
/// A card as sent to the table server: id, index, title, type and value.
/// </summary>
[System.Serializable]
public class ServerCardObject
{
    public int cardId;
    public int cardIndex;
    public string cardTitle;
    public string cardType;
    public int cardValue;
}
