using UnityEngine;

/// <summary>
/// The start: builds the bootstrap scene as Unity loads it (the main camera, GlobalGameManager with
/// the MainMenu and GamePlay prefabs, SoundManager and WebServices) and runs the player.
/// </summary>
public static class GameStart
{
    public static void Main(string[] args)
    {
        LoadFirstScene();
        StandIn.Player.Run();
    }

    public static void LoadFirstScene()
    {
        GameObject scene = ViewBuilder.Prefab("Bootstrap");

        GameObject mainCamera = ViewBuilder.Make(scene.transform, "Main Camera", typeof(Camera));
        mainCamera.tag = "MainCamera";
        mainCamera.GetComponent<Camera>().orthographicSize = 5;

        GlobalGameManager globalGameManager = ViewBuilder.Make<GlobalGameManager>(scene.transform, "GlobalGameManager");
        globalGameManager.gamePackage = GameConstants.GAME_PACKAGE;
        globalGameManager.gameScensPrefabs = new GameObject[] { MainMenuView.Build(), GamePlayView.Build() };
        globalGameManager.defaultUserProfileSprite = MainMenuView.Art("DefaultProfile");

        ViewBuilder.Make(scene.transform, "SoundManager", typeof(SoundManager));
        ViewBuilder.Make(scene.transform, "WebServices", typeof(WebServices));

        Object.Instantiate(scene);
    }
}
