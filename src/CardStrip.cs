/*
 * Shows one group's strip under a run of cards, stretched on X, and labels it by group type while
 * counting pure and impure sequences in counters shared by every strip. SetStrip has to come
 * first, since SetGroupMessage picks the label from the type SetStrip stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardStrip : MonoBehaviour
{
    public static int totalPureSequenceCount;
    public static int totalImpureSequenceCount;
    public int cardGroupOrder;
    public Text groupMessageText;
    private CardsGroupType groupType;

    //places the strip under the group, its order is the group's left edge
    public void SetStrip(Vector3 midPos, float scaleX, float minX, float maxX, CardsGroupType groupType)
    {
        this.groupType = groupType;
        // The order is the left edge times 100, cut toward zero: a minX of 1.25 gives 125.
        cardGroupOrder = (int)(minX * 100);
        transform.position = midPos;
        transform.localScale = new Vector3(scaleX, 1f, 1f);
    }

    public void SetGroupMessage(int[] points, int index)
    {
        switch (groupType)
        {
            case CardsGroupType.PURE_SEQUENCE:
                totalPureSequenceCount++;
                groupMessageText.text = "Pure Sequence";
                break;
            case CardsGroupType.IMPURE_SEQUENCE:
                totalImpureSequenceCount++;
                groupMessageText.text = "Impure Sequence";
                break;
            case CardsGroupType.SET:
                groupMessageText.text = "Set";
                break;
            default:
                groupMessageText.text = "Invalid";
                break;
        }
    }
}
