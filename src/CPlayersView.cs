using System;
using NORROREL;
using UnityEngine;

/// <summary>
/// One seating of the table (3, 5 or 9 seats): the seats of the other players.
/// </summary>
public class CPlayersView : MonoBehaviour
{
    public GameObject[] playersIco;

    /// <summary>
    /// Seats the room's players other than this user, in their order, and empties the rest.
    /// </summary>
    public void ReFillPlayerIco()
    {
        GameRoomInfo room = FindObjectOfType<GameRoomManager>().CurrentRoomInfo;
        ulong myId = Convert.ToUInt64(PlayerPrefs.GetString("userId"));

        RoomUserPlayer[] players = {
            room.userPlayer1, room.userPlayer2, room.userPlayer3,
            room.userPlayer4, room.userPlayer5, room.userPlayer6,
            room.userPlayer7, room.userPlayer8, room.userPlayer9 };

        int seat = 0;
        foreach (RoomUserPlayer player in players)
        {
            if (player != null && player.userId != myId && seat < playersIco.Length)
            {
                playersIco[seat++].GetComponent<CPlayerIco>().SetPlayer(player);
            }
        }
        for (; seat < playersIco.Length; seat++)
        {
            playersIco[seat].GetComponent<CPlayerIco>().ClearSeat();
        }
    }
}
