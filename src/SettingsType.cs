/// <summary>
/// Names three settings: Music at zero, Vibrations at one, SFX at two.
/// </summary>
public enum SettingsType
{
    Music,
    Vibrations,
    SFX
}
