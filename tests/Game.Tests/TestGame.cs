/*
 * Builds one isolated game per test and supplies polling helpers for the UI. The constructor must
 * run before Boot, which loads the first scene against the server and prefs file chosen there.
 * Static helpers read screens, popups and menu text while pumping the clock through
 * StandIn.Player. Dispose undoes the console redirection and stops whichever server is current,
 * including one restarted by StopServer.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One game from the start: the server stand-in in-process on a free port, fresh PlayerPrefs, the
/// console captured (the server prints its OTPs and requests there).
/// </summary>
public sealed class TestGame : IDisposable
{
    IDisposable server;
    readonly int port;
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    public TestGame(string seedFile = null)
    {
        // Binding port 0 lets the OS choose a free port, and the listener is stopped so the server
        // can bind that port itself.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        server = GameServer.Server.Start(port, seedFile);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
        Environment.SetEnvironmentVariable("PLAYER_PREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
        Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", null);
        // The synchronized wrapper lets several threads write into the buffer, one call at a time.
        Console.SetOut(TextWriter.Synchronized(output));
        StandIn.Player.Reset();
        GlobalGameManager.playerProfileImage = null;
    }

    /// <summary>
    /// Starts the game; with a mobile number, as the player who signed in with it before.
    /// </summary>
    public TestGame Boot(string mobile = null, string password = null)
    {
        if (mobile != null)
        {
            // The prefs are saved and flushed before LoadFirstScene, so the first scene already
            // finds an OTP-verified profile with this mobile and password.
            PlayerPrefsData.SaveData(PrefsKey.Settings, JsonUtility.ToJson(new SettingsData { settings = new[] { true, true, true } }));
            PlayerPrefsData.SaveData(PrefsKey.PersonalDetails, JsonUtility.ToJson(new PlayerPersonalDetails { userName = "Guest", mobileNo = mobile, password = password, IsOtpVerified = true, gamePoints = new string[6] }));
            PlayerPrefsData.SaveAll();
        }
        GameStart.LoadFirstScene();
        return this;
    }

    public string Output => output.ToString();

    public string Otp(string mobile)
    {
        // Takes the latest six-digit code printed for that number; Last throws if none has been
        // printed yet.
        return Regex.Matches(Output, "OTP for " + mobile + ": (\\d{6})").Last().Groups[1].Value;
    }

    public static bool Until(Func<bool> condition, float timeout = 10)
    {
        return StandIn.Player.RunUntil(condition, timeout);
    }

    public static MainMenuController Menu => MainMenuController.instance;

    public static bool Showing(ScreenType screenType)
    {
        return UnityEngine.Object.FindObjectsOfType<ScreenScript>().Any(s => s.screenType == screenType && !s.IsHiding());
    }

    public static bool Showing(RegistrationScreens screen)
    {
        return Showing(ScreenType.REGISTRATION) && RegistrationManager.instance.screens[(int)screen].activeSelf;
    }

    /// <summary>
    /// The topmost popup is the last MessageScript whose screen is not hiding, and Message is null
    /// when there is none.
    /// </summary>
    static MessageScript Popup => UnityEngine.Object.FindObjectsOfType<MessageScript>().LastOrDefault(m => !m.GetComponent<ScreenScript>().IsHiding());

    public static string Message => Popup == null ? null : Popup.messageText.text;

    public static bool Says(string text)
    {
        return Until(() => Message != null && Message.Contains(text));
    }

    public static void Answer(string button)
    {
        // A popup must be showing, or Popup is null here.
        Popup.OnClickOnButton(button);
    }

    public static void Type(RegistrationScreens screen, string field, string text)
    {
        RegistrationManager.instance.screens[(int)screen].transform.Find(field).GetComponent<InputField>().text = text;
    }

    public static bool SignedInAs(string userName)
    {
        return Until(() => Menu != null && Menu.userName.text == userName && Showing(ScreenType.MAIN_MENU) && !Showing(ScreenType.REGISTRATION));
    }

    // the server stand-in stops (or a fresh one starts on the same port)
    public void StopServer(bool restart = false)
    {
        server?.Dispose();
        // A restart binds the same port without a seed file, so the game's server URL stays valid.
        server = restart ? GameServer.Server.Start(port) : null;
    }

    public void Dispose()
    {
        // Resets the player clock before stopping the server and restoring the original console.
        StandIn.Player.Reset();
        server?.Dispose();
        Console.SetOut(console);
    }
}
