/*
 * Checks the room lobby against the server's room list. It tests that every room gets a row, that
 * new rooms appear without user action, that search narrows the list, and that open and private
 * rooms can be created, validated and joined. Each test signs in a fresh user. Row counts are
 * compared with State.Rooms, which also holds rooms made by earlier tests, never with a fixed
 * number.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LobbyTests : GameTest
    {
        public LobbyTests(ServerFixture f) : base(f) { }

        /// <summary>
        /// Signs in a new user and opens the room list, then waits until there is one row per
        /// server room, so callers see the complete list.
        /// </summary>
        void OpenLobby()
        {
            SignIn(NewUser());
            Do("call WindowMainMenu.OnClickWindowRooms");
            Until(() => Runtime.FindAll<CRoomItem>().Count == State.Locked(() => State.Rooms.Count));
        }

        [Fact]
        public void LobbyReadsEveryPageRefreshesAndSearches()
        {
            while (State.Locked(() => State.Rooms.Count(r => r.Name.StartsWith("room"))) <= 10) NewRoom();
            // With more than ten rooms named room… now on the server, the lobby must show them all
            // before OpenLobby returns.
            OpenLobby();
            var rows = Runtime.FindAll<CRoomItem>();
            // Colors are read as 0–1 floats and rounded to bytes by adding 0.5 and truncating, so
            // 0.9137 becomes 233; the first two rows are expected to differ, 233 and 250.
            Assert.Equal(233, (int)(rows[0].GetComponent<Image>().color.r * 255 + 0.5f));
            Assert.Equal(250, (int)(rows[1].GetComponent<Image>().color.r * 255 + 0.5f));
            // The first row shows localization text 106 followed by " 100", and "1" and "3" in its
            // two player-count fields.
            Assert.Equal((Clocalization.GetLocalizationText(106) + " 100", "1", "3"), (rows[0].textMinBet.text, rows[0].textPlayersCounts_1.text, rows[0].textPlayersCounts_2.text));

            var added = NewRoom();
            // No command is run here, so the new row can only come from the lobby refreshing on
            // its own once 15.1 seconds of game time have passed.
            Frames(15.1f);
            Until(() => Runtime.FindAll<CRoomItem>().Any(r => r.textNameRoom.text == added.Name));

            Do("set WindowRooms.inputSearch room", "call WindowRooms.OnClickStartSearch");
            // The expected count comes from the server with the same case-insensitive match on
            // "room".
            int found = State.Locked(() => State.Rooms.Count(r => r.Name.Contains("room", StringComparison.OrdinalIgnoreCase)));
            Until(() => Runtime.FindAll<CRoomItem>().Count == found);
            // A second later the count must still match, so no rows arrive late.
            Frames(1);
            Assert.Equal(found, Runtime.FindAll<CRoomItem>().Count);
            Do("call WindowRooms.OnClickBackToAll");
            // Going back to all rooms shows a row for every server room again.
            Until(() => Runtime.FindAll<CRoomItem>().Count == State.Locked(() => State.Rooms.Count));
        }

        [Fact]
        public void OpenRoomIsCreatedWithItsSettingsAndJoined()
        {
            OpenLobby();
            string name = "open" + State.NextId();
            // A players input of 1 and the second card-suit button are expected to make a room of
            // capacity 5 with UnusedCardSuit 2, as asserted below.
            Do("call WindowRooms.OnClickCreateRoom", "call WindowCreateRoom.OnClickCreateOpenRoom",
                "set WindowCreateOpenRoom.inputRoomName " + name, "set WindowCreateOpenRoom.minimumBet 200",
                "set WindowCreateOpenRoom.inputPlayers 1", "call WindowCreateOpenRoom.OnSelectPlayers", "call WindowCreateOpenRoom.OnClickBttnMasty 2");
            // The room-type label reads First before the room is created.
            Assert.Equal("First", Find<WindowCreateOpenRoom>().textRoomType.text);
            Do("call WindowCreateOpenRoom.OnClickCreateGame");
            Until(() => Scene == "Game");
            var room = State.Locked(() => State.Rooms.Single(r => r.Name == name));
            // The server record is checked, not the window: type One, min_bid 200, capacity 5,
            // suit 2, not private.
            Assert.Equal((eRoomType.One, 200u, 5, 2, false), ((eRoomType)room.Type, (uint)State.RoomType(room.Type)["min_bid"], (int)room.Capacity, (int)room.UnusedCardSuit, room.Privacy));
            // The game scene then holds the room just created.
            Assert.Equal(name, Find<GameRoomManager>().CurrentRoomInfo.name);
        }

        [Fact]
        public void PrivateRoomNeedsAPasswordAndThenAsksForIt()
        {
            OpenLobby();
            string name = "private" + State.NextId();
            Do("call WindowRooms.OnClickCreateRoom", "call WindowCreateRoom.OnClickCreatePrivateRoom",
                "set WindowCreatePrivateRoom.inputRoomName " + name, "set WindowCreatePrivateRoom.inputPassword abc", "call WindowCreatePrivateRoom.OnClickCreateGame");
            // The three-character password "abc" is refused by the window while the room name
            // passes; "secret12" is then accepted.
            var w = Find<WindowCreatePrivateRoom>();
            Assert.True(w.errorPassword.activeSelf);
            Assert.False(w.errorRoomName.gameObject.activeSelf);
            Do("set WindowCreatePrivateRoom.inputPassword secret12", "call WindowCreatePrivateRoom.OnClickCreateGame");
            // After creating the room, the creator is asked for its password too.
            Until(() => Find<WindowEnterPasswordToPrivateGameRoom>() != null);
            var room = State.Locked(() => State.Rooms.Single(r => r.Name == name));
            // The server stores the room as private, with the password exactly as typed.
            Assert.Equal((true, "secret12"), (room.Privacy, room.Password));
        }

        [Fact]
        public void RoomNameIsCheckedForLengthAndUniqueness()
        {
            var taken = NewRoom();
            OpenLobby();
            // A two-character name is refused by the window with localization text 279, with no
            // wait for a server answer.
            Do("call WindowRooms.OnClickCreateRoom", "call WindowCreateRoom.OnClickCreateOpenRoom", "set WindowCreateOpenRoom.inputRoomName ab",
                "call WindowCreateOpenRoom.OnClickCreateGame");
            var w = Find<WindowCreateOpenRoom>();
            Assert.Equal(Clocalization.GetLocalizationText(279), w.errorRoomName.text);
            Do("set WindowCreateOpenRoom.inputRoomName " + taken.Name, "call WindowCreateOpenRoom.OnClickCreateGame");
            // A name already on the server is refused only after a reply, hence the wait, with
            // text 280; the create button is usable again and the scene stays MainMenu.
            Until(() => w.errorRoomName.text == Clocalization.GetLocalizationText(280));
            Assert.True(w.btnCreateGame.enabled);
            Assert.Equal("MainMenu", Scene);
        }

        [Fact]
        public void OpenRoomRowJoinsAndStoresTheRoom()
        {
            var room = NewRoom();
            OpenLobby();
            // Looks the row up anew on each call, as the list may be rebuilt between uses.
            Func<CRoomItem> row = () => Runtime.FindAll<CRoomItem>().FirstOrDefault(r => r.textNameRoom.text == room.Name);
            // The tap is answered by a server that always returns a JSON-RPC result with
            // statusCode 0; the wait ends once no CWinIO is left.
            Offline(() =>
            {
                row().OnRoomClick();
                Until(() => Find<CWinIO>() == null);
            }, ServerFixture.Serve(200, "application/json", "{\"jsonrpc\":\"2.0\",\"result\":{\"statusCode\":0},\"id\":1}"));
            // That answer does not count as a join.
            Assert.False(Find<MainMenuManager>().IsRoomJoin);
            // Back on the live server, the row has to be present again before the second tap.
            Until(() => row() != null);
            row().OnRoomClick();
            Until(() => Scene == "Game");
            // A successful join stores the room, with its id, in the CurrentRoomData pref.
            Assert.Contains("\"id\":" + room.Id, PlayerPrefs.GetString("CurrentRoomData"));
        }

        [Fact]
        public void PrivateRoomRowAsksThePasswordAndAWrongOnePutsTheLobbyBack()
        {
            // A private room of capacity 5 whose password is letmein1.
            var room = NewRoom(5, "letmein1");
            EnterRoom(NewUser(), room);
            var ask = Find<WindowEnterPasswordToPrivateGameRoom>();
            // "abcd" is refused by the window itself, which shows its error text.
            Do("set WindowEnterPasswordToPrivateGameRoom.inputPassword abcd", "call WindowEnterPasswordToPrivateGameRoom.OnClickOk");
            Assert.True(ask.errorText.gameObject.activeSelf);
            // A well-formed wrong password goes further: the window closes, no CWinIO is left and
            // the user has not joined, so the lobby is usable again.
            Do("set WindowEnterPasswordToPrivateGameRoom.inputPassword wrong12", "call WindowEnterPasswordToPrivateGameRoom.OnClickOk");
            Until(() => Find<WindowEnterPasswordToPrivateGameRoom>() == null);
            Assert.Null(Find<CWinIO>());
            Assert.False(Find<MainMenuManager>().IsRoomJoin);
            // Tapping the row again asks anew, and the right password reaches the Game scene.
            Runtime.FindAll<CRoomItem>().First(r => r.textNameRoom.text == room.Name).OnRoomClick();
            Do("set WindowEnterPasswordToPrivateGameRoom.inputPassword letmein1", "call WindowEnterPasswordToPrivateGameRoom.OnClickOk");
            Until(() => Scene == "Game");
        }
    }
}
