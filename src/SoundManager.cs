using UnityEngine;

/// <summary>
/// Plays the game's sound effects; there is no audio device here, so a played clip is printed. It
/// stays silent while the SFX setting is off.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public string clickSound = "click";
    public string cardMoveSound = "card move";

    private void Awake()
    {
        instance = this;
    }

    public void PlayClickSound()
    {
        PlaySound(clickSound);
    }

    public void PlayCardMoveSound()
    {
        PlaySound(cardMoveSound);
    }

    void PlaySound(string clip)
    {
        if (GlobalGameManager.instance.GetSettingsData().settings[(int)SettingsType.SFX])
        {
            Debug.Log("Sound: " + clip);
        }
    }
}
