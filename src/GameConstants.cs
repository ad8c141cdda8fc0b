using UnityEngine;

public class GameConstants : MonoBehaviour
{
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

    public const GamePackage GAME_PACKAGE = GamePackage.PriveRex;

    public const string GAME_PORTAL_URL = "";
    public const string COMMON_API_URL = "http://203.0.113.10:3005";
    public const string How_To_play_URL = "https://games-portal.example/how-to-play-rummy.php";
    public const string Support_url = "https://games-portal.example/help-support.php";
    public const string COMMON_API_URL_ = "http://203.0.113.10:3001";
    public static string[] GAME_URLS = new string[]
    {
        "http://203.0.113.10:3001/getApiToken",
        "http://203.0.113.10:3001/signUp",
        "http://203.0.113.10:3001/login",
        "http://203.0.113.10:3001/OtpVerify",
        "http://203.0.113.10:3001/resendOtp",
        "http://203.0.113.10:3001/getSettings",
        "http://203.0.113.10:3001/forgotPassword",
        "http://203.0.113.10:3001/changePassword",
        "http://203.0.113.10:3001/GetUserDataByEmail",
        "http://203.0.113.10:3001/updateProfile",
        "http://203.0.113.10:3001/getrummyrooms",
        "http://203.0.113.10:3001/updateplayerProgress",
        "http://203.0.113.10:3001/getplayerProgress",
        "http://203.0.113.10:3001/getWithdrawAmountLimit",
        "http://203.0.113.10:3001/sendRedeemRequest",
        "http://203.0.113.10:3001/getTournaments",
        "http://203.0.113.10:3001/updateGameTable",
        "http://203.0.113.10:3001/getSupport",
        "http://203.0.113.10:3001/addSupport",
        "http://203.0.113.10/PhpApis/index.php/Kyc/addKyc",
        "http://203.0.113.10/PhpApis/index.php/Kyc/getKyc",
        "http://203.0.113.10:3001/myReferrRecord",
        "http://203.0.113.10:3001/getGameHistory",
        "http://203.0.113.10:3001/updateDevice",
        "http://203.0.113.10:3001/addSpinWheel",
        "http://203.0.113.30/PhpApis/index.php/Withdraw/addWithdrawAmount",
        "http://203.0.113.10:3001/getCoupons",
        "http://203.0.113.10:3001/leaderBoard",
        "http://203.0.113.10:3001/transition",
        "http://203.0.113.10:3001/updateReferToBalance",
        "http://203.0.113.10:3001/getTournaments",
        "http://203.0.113.20:3032/getTournamentListByUserId",
        "http://203.0.113.20:3032/tournamentRegistration",
        "http://203.0.113.20:3032/tournamentUnRegistration",
        "http://203.0.113.20:3032/getTournamentUsers",
        "http://203.0.113.20:3032/getCurrentTime",
        "http://203.0.113.20:3032/winnerList",
        "http://203.0.113.10:3001/getSpinPrices",
        "http://203.0.113.10:3001/bonusAdd"
    };
    public const string NORMAL_GAMES_URL = "http://203.0.113.10:3001/";
    public const string TOURNAMAMENT_URL = "http://203.0.113.20:3032/";
    public const string PAYMENT_BASE_URL = "http://203.0.113.20/PhpApis/index.php";
    public const string PAYTM_PAYMENT_URL = "http://203.0.113.20/PhpApis/index.php/Paytm/pay_by_paytm/";
}
