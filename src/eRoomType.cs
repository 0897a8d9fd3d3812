/// <summary>
/// Room type, numbered as the server numbers it (game_room_create sends (int)type), in the order of
/// the minimum bet: Friendly 100, First 200, LUX 500, VIP 2 000.
/// </summary>
public enum eRoomType
{
    Friend = 1,
    One = 2,
    Lux = 3,
    Vip = 4
}
