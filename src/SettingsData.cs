public class SettingsData
{
    public bool[] settings;
}
