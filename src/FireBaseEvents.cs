/// <summary>
/// Names thirty-six event kinds, from registration and login through game modes, wins and losses,
/// splits, cash, profile, drops, messaging and settings to reconnection. Values follow declaration
/// order from zero, so inserting a member shifts every later value.
/// </summary>
public enum FireBaseEvents
{
    Registration,
    Login,
    Game_Launch,
    Game_Close,
    Online_Mode_Joined,
    Private_Table_Joined,
    Fun_Mode_Joined,
    Game_Win,
    Game_Lose,
    Auto_Split,
    Manual_Split,
    Add_Cash,
    Update_Profile,
    Profile,
    Help,
    Scrath_Card_Points,
    Change_Password,
    Logout,
    Tournaments,
    Settings_Main_Menu,
    Change_Table,
    Check_Kyc_Status,
    Share_Referral_Code,
    Share_Room_Code,
    Re_Match,
    Re_Join,
    First_Drop,
    Middle_Drop,
    Message_View,
    Message_Send,
    Settings_Ingame,
    Leave_Table,
    Go_To_Lobby,
    Wrong_Show,
    Open_Deck,
    Reconnecting
}
