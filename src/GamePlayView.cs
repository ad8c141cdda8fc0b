using UnityEngine;

/// <summary>
/// The GamePlay prefab: the card table. Its table issue builds its content.
/// </summary>
public static class GamePlayView
{
    public static GameObject Build()
    {
        return ViewBuilder.Prefab("GamePlay");
    }
}
