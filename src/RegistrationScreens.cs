/// <summary>
/// Names seven registration screens, REGISTER at zero through ENTER_MOBILE at six.
/// </summary>
public enum RegistrationScreens
{
    REGISTER,
    LOGIN,
    CHANGE_PASSWORD,
    FORGOT_PASSWORD,
    ENTER_OTP,
    CHANGE_EMAIL,
    ENTER_MOBILE
}
