/// <summary>
/// Names three screens: RoomCode at zero, JoinRoom at one, RoomDetails at two.
/// </summary>
public enum PlayWithFriendsScreen
{
    RoomCode,
    JoinRoom,
    RoomDetails
}
