using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The FORTUNE_WHEEL screen prefab: the wheel with its 15 prize columns and the remaining time text.
/// </summary>
public static class FortuneWheelView
{
    public static GameObject Build()
    {
        GameObject root = MainMenuView.NewScreen("FortuneWheelScreen", AnimationDirection.SCALE);

        FortuneWheelScript fortuneWheel = root.AddComponent<FortuneWheelScript>();
        fortuneWheel.prizes = new List<int>();
        fortuneWheel.wheel = ViewBuilder.Make(root.transform, "Wheel").transform;
        for (int i = 0; i < 15; i++)
        {
            ViewBuilder.Make(fortuneWheel.wheel, "Column" + i + "/Text", typeof(Text));
        }
        fortuneWheel.remainingTimeText = ViewBuilder.Make<Text>(root.transform, "RemainingTimeText");
        return root;
    }
}
