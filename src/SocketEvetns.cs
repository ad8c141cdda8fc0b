/// <summary>
/// Names twenty-four socket event kinds plus NULL at twenty-four, covering connecting,
/// disconnecting and reconnect attempts, game start, turn changes, countdowns, joker, discard and
/// bot data, toss, chat, rejoin, private-room and rematch details, forced leaves and last-round
/// results. CONNECT is zero, so an unset field reads as CONNECT, and inserting a member shifts
/// every later value.
/// </summary>
public enum SocketEvetns
{
    CONNECT                         ,
    DISCONNECT                      ,
    RECONNECT_ATTEMPT               ,
    PLAY_GAME                       ,
    ON_TURN_CHANGE                  ,
    MATCH_MAKING_COUNT_DOWN         ,
    PLAYER_TURN_COUNT_DOWN          ,
    JOKER_CARD_DETAILS              ,
    SHOW_CARD_TIME                  ,
    TABLE_RESULT                    ,
    NEXT_ROUND_COUNT_DOWN           ,
    GAME_OVER_COUNT_DOWN            ,
    DISCARDED_CARD_DATA             ,
    BOTS_DETAILS                    ,
    OnReconnected                   ,
    TOSS_DATA                       ,
    TOSS_TIMER                      ,
    ON_CHAT_RESPONSE_FOUND          ,
    ON_RE_JOIN_SCCESS               ,
    ON_PRIVATE_ROOM_DETAILS_FOUND   ,
    ON_REMATCH_TIMER_FOUND          ,
    ON_REMATCH_DETAILS_FOUND        ,
    ON_FORCE_LEFT_RESPONSE_FOUND    ,
    ON_LAST_ROUND_RESULT_FOUND,
    NULL                            ,
}
