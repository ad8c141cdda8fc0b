/*
 * Checks that GlobalGameManager keeps settings, profile, card styles, login type and user id in
 * the prefs file named by PLAYER_PREFS across restarts, and that LogOut clears them. StartGame
 * builds a camera and the manager prefab, instantiates it and runs one frame, then reads the
 * static instance. Restart quits first, so each start after it can only see what the previous
 * session wrote to the file.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GlobalGameManagerTests
{
    // Starts the first scene's GlobalGameManager as the stand-in would: a main camera, the manager
    // from a prefab with empty scene prefabs, Awake at Instantiate and Start on the next frame.
    static GlobalGameManager StartGame()
    {
        StandIn.Player.Reset();
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        GameObject prefab = StandIn.Prefabs.New("GlobalGameManager");
        GlobalGameManager manager = prefab.AddComponent<GlobalGameManager>();
        // The fields are set on the prefab before Instantiate, so the copy already carries them
        // when its Awake runs.
        manager.gameScensPrefabs = new GameObject[] { StandIn.Prefabs.New("MainMenu"), StandIn.Prefabs.New("GamePlay") };
        manager.defaultUserProfileSprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(.5f, .5f));
        UnityEngine.Object.Instantiate(prefab);
        StandIn.Player.Frame();
        return GlobalGameManager.instance;
    }

    static GlobalGameManager Restart()
    {
        // Quitting ends the live session, so the assertions after the next start check values read
        // back from the prefs file.
        Application.Quit();
        return StartGame();
    }

    [Fact]
    public void SettingsProfileAndStylesPersistAcrossRestartsAndLogOutResets()
    {
        // A fresh temp file per run; pointing PLAYER_PREFS at it means no earlier run's values
        // leak into this test.
        string file = Path.GetTempFileName();
        Environment.SetEnvironmentVariable("PLAYER_PREFS", file);
        GlobalGameManager manager = StartGame();
        // A first start on an empty file yields defaults: every setting on, the Guest name and
        // each point as "000". The file already holds them after the first frame.
        Assert.All(manager.GetSettingsData().settings, Assert.True);
        Assert.Equal("Guest", manager.GetPlayerPersonalDetails().userName);
        Assert.All(manager.GetPlayerPersonalDetails().gamePoints, p => Assert.Equal("000", p));
        Assert.Contains("Guest", File.ReadAllText(file));

        manager = Restart();
        Assert.All(manager.GetSettingsData().settings, Assert.True);
        Assert.Equal("Guest", manager.GetPlayerPersonalDetails().userName);
        Assert.Equal("000", manager.GetPlayerPersonalDetails().gamePoints[(int)GamePoints.Coin]);

        // Every kind of stored value is changed before a single restart, so each assertion after
        // it checks its own round trip.
        manager.SetSettingsData(new SettingsData { settings = new[] { false, true, false } });
        manager.SetPlayerPersonalDetails(new PlayerPersonalDetails { userName = "Asha", mobileNo = "9876543210", gamePoints = new[] { "150", "150", "0", "20", "0", "150" } });
        manager.SetCardBackStyle(2);
        manager.SetCardFrontStyle(1);
        manager.SetLoginType(LoginType.Facebook);
        // The user id is written through PlayerPrefsData directly and read back through the static
        // GlobalGameManager.USER_ID.
        PlayerPrefsData.SaveData(PrefsKey.UserId, 7);
        manager = Restart();
        Assert.Equal(new[] { false, true, false }, manager.GetSettingsData().settings);
        Assert.Equal("Asha", manager.GetPlayerPersonalDetails().userName);
        Assert.Equal("150", manager.GetPlayerPersonalDetails().gamePoints[(int)GamePoints.Coin]);
        Assert.Equal(2, manager.GetCardBackIndex());
        Assert.Equal(1, manager.GetCardFrontIndex());
        Assert.Equal(LoginType.Facebook, manager.GetLoginType());
        Assert.Equal(7, GlobalGameManager.USER_ID);

        // Progress is parsed from JSON with three entries per array. LogOut must zero both arrays
        // and USER_ID right away, and the restart after it must show the guest defaults with an
        // empty mobile number.
        manager.SetPlayerProgressData(PlayerPrefsData.GetPlayerProgressData("{\"totalMatches\":[3,1,0],\"winMatches\":[2,0,0]}"));
        manager.LogOut();
        Assert.Equal(0, GlobalGameManager.USER_ID);
        Assert.Equal(new[] { 0, 0, 0 }, manager.GetPlayerPrgressData().totalMatches);
        Assert.Equal(new[] { 0, 0, 0 }, manager.GetPlayerPrgressData().winMatches);
        manager = Restart();
        Assert.Equal("Guest", manager.GetPlayerPersonalDetails().userName);
        Assert.Equal("", manager.GetPlayerPersonalDetails().mobileNo);
        Assert.All(manager.GetPlayerPersonalDetails().gamePoints, p => Assert.Equal("000", p));
        Assert.Equal(0, GlobalGameManager.USER_ID);
    }
}
