/// <summary>
/// Holds login credentials, login type and device identifier as plain fields.
/// </summary>
public class LoginData
{
    public string password;
    public string email;
    public string LoginType;
    public string deviceId;
}
