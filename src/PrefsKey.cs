/// <summary>
/// Names twelve preference keys plus NULL at value twelve; reordering members changes their numeric
/// values.
/// </summary>
public enum PrefsKey
{
    Settings                ,
    UserId                  ,
    PersonalDetails         ,
    SelectedTableIndex      ,
    TableId                 ,
    PreviousMatchDetails    ,
    Token                   ,
    PlayerProgressData		,
    BackSideCardIndex       ,
    SelectedAmbienceIndex   ,
    FrontSideCardIndex      ,
    LoginType               ,
    NULL                    ,
}
