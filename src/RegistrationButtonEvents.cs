/// <summary>
/// Names ten registration button events plus NULL at value ten.
/// </summary>
public enum RegistrationButtonEvents
{
    ClOSE_POPUP,
    LOGIN_WITH_FACEBOOK,
    REGISTER,
    LOGIN,
    RE_SEND_OTP,
    CHANGE_EMAIL,
    SUBMIT,
    VERIFY_OTP,
    FORGOT_PASSWORD,
    SUBMIT_MOBILE,
    NULL,
}
