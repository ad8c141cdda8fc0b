/*
 * A MonoBehaviour that holds only fixed values: timings, card layout measures, limits, labels and
 * server request addresses. Other classes read them by class name, so no instance is needed.
 * GlobalGameManager.Start reads COMMON_API_URL and slices characters from its end to fill its port
 * field. GAME_URLS is the only member that is not const.
 */
using UnityEngine;

public class GameConstants : MonoBehaviour
{
    /// <summary>
    /// Every const here is copied into the calling code at compile time, so changing a value means
    /// rebuilding every script that uses it.
    /// </summary>
    public const float SPLASH_SCREEN_DURATION = 2f;
    public const float OUT_ANIMATION_TIME = 0.5f;

    public const float IN_ANIMATION_TIME = 0.4f;

    public const float NEXT_SCREEN_COME_DELAY = 0.2f;
    public const int TURN_TIMER = 45;
    public const int MAX_CARDS_POINT = 80;
    public const int CARD_SBMIT_TIMER_LIMIT = 30;
    public const int RESULT_SCREEN_TIMER_LIMIT = 20;
    public const int PLAYER_TURN_BUFFER_TIME = 3;
    public const int CARD_SUBMIT_BUFFER_TIME = 5;
    public const int CARDS_COUNT_FOR_PLAYERS = 13;
    public const int TOP_CARD_LAYER = 30;
    public const float CARD_GROUP_PADDING = 0.053f;
    public const float CARD_GROUP_SCALE_FACTOR = 0.2885f;

    public const float DISTANCE_BETWEEN_CARDS = 1.3f;

    public const float DISTANCE_BETWEEN_CARDS_GROUP = 2.2f;
    public const float MAX_MOVEMENT_FOR_DRAG = 20f;
    public const float SELECTED_CARD_UPWARD_POS = 0.5f;
    public const float CARD_MOVE_ANIMATION_DURATION = 0.3f;
    public const float TABLE_NOTIFICATION_DELAY = 4f;
    public const int MINIMUM_AMOUNT_TO_WITHDRAW = 5;
    public const string DROP_CONSTANT = "drop";
    public const string GAME_PLATFORM = "custom";
    public const string FACEBOOK_LOGIN_TYPE = "Facebook";
    public const float API_TIME_OUT_LIMIT = 15f;
    public const int API_RETRY_LIMIT = 1;
    public const int INTERNET_CHECK_INTERVAL = 3;
    public const float PROGRESS_BAR_UPDATE_DELAY = 0.1f;
    public const float MAX_WAITING_TIME_TO_START_RECONNECT_PROTOCOl = 4f;

    /// <summary>
    /// Fixed at compile time, independent of the serialized gamePackage field that
    /// GlobalGameManager exposes in the Inspector.
    /// </summary>
    public const GamePackage GAME_PACKAGE = GamePackage.PriveRex;

    public const string GAME_PORTAL_URL = "";
    /// <summary>
    /// GlobalGameManager.Start takes four characters starting five from the end of this string, so
    /// a new value must keep the same ending layout or the derived port text will shift.
    /// </summary>
    public const string COMMON_API_URL = "https://203.0.113.10:3005";
    public const string How_To_play_URL = "https://games-portal.example/how-to-play-rummy.php";
    public const string Support_url = "https://games-portal.example/help-support.php";
    public const string COMMON_API_URL_ = "https://203.0.113.10:3001";
    /// <summary>
    /// A static array, not const or readonly: both the array and its entries can be replaced at
    /// runtime, and any code that looks entries up by position depends on this order staying fixed.
    /// </summary>
    public static string[] GAME_URLS = new string[]
    {
        "https://203.0.113.10:3001/getApiToken",
        "https://203.0.113.10:3001/signUp",
        "https://203.0.113.10:3001/login",
        "https://203.0.113.10:3001/OtpVerify",
        "https://203.0.113.10:3001/resendOtp",
        "https://203.0.113.10:3001/getSettings",
        "https://203.0.113.10:3001/forgotPassword",
        "https://203.0.113.10:3001/changePassword",
        "https://203.0.113.10:3001/GetUserDataByEmail",
        "https://203.0.113.10:3001/updateProfile",
        "https://203.0.113.10:3001/getrummyrooms",
        "https://203.0.113.10:3001/updateplayerProgress",
        "https://203.0.113.10:3001/getplayerProgress",
        "https://203.0.113.10:3001/getWithdrawAmountLimit",
        "https://203.0.113.10:3001/sendRedeemRequest",
        "https://203.0.113.10:3001/getTournaments",
        "https://203.0.113.10:3001/updateGameTable",
        "https://203.0.113.10:3001/getSupport",
        "https://203.0.113.10:3001/addSupport",
        "https://203.0.113.10/PhpApis/index.php/Kyc/addKyc",
        "https://203.0.113.10/PhpApis/index.php/Kyc/getKyc",
        "https://203.0.113.10:3001/myReferrRecord",
        "https://203.0.113.10:3001/getGameHistory",
        "https://203.0.113.10:3001/updateDevice",
        "https://203.0.113.10:3001/addSpinWheel",
        "https://203.0.113.30/PhpApis/index.php/Withdraw/addWithdrawAmount",
        "https://203.0.113.10:3001/getCoupons",
        "https://203.0.113.10:3001/leaderBoard",
        "https://203.0.113.10:3001/transition",
        "https://203.0.113.10:3001/updateReferToBalance",
        "https://203.0.113.10:3001/getTournaments",
        "https://203.0.113.20:3032/getTournamentListByUserId",
        "https://203.0.113.20:3032/tournamentRegistration",
        "https://203.0.113.20:3032/tournamentUnRegistration",
        "https://203.0.113.20:3032/getTournamentUsers",
        "https://203.0.113.20:3032/getCurrentTime",
        "https://203.0.113.20:3032/winnerList",
        "https://203.0.113.10:3001/getSpinPrices",
        "https://203.0.113.10:3001/bonusAdd"
    };
    /// <summary>
    /// These base strings repeat prefixes that also appear inside GAME_URLS, so changing a host
    /// here does not change the full addresses in the array.
    /// </summary>
    public const string NORMAL_GAMES_URL = "https://203.0.113.10:3001/";
    public const string TOURNAMAMENT_URL = "https://203.0.113.20:3032/";
    public const string PAYMENT_BASE_URL = "https://203.0.113.20/PhpApis/index.php";
    public const string PAYTM_PAYMENT_URL = "https://203.0.113.20/PhpApis/index.php/Paytm/pay_by_paytm/";
}
