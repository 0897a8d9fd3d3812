/// <summary>
/// Room type, numbered as the server numbers it (game_room_create sends (int)type).
/// </summary>
public enum eRoomType
{
    One = 1,
    Friend = 2,
    Lux = 3,
    Vip = 4
}
