/*
 * Plays whole table scenarios against the test game server: the test seats a new user in a new
 * room, drives GameRoomManager and its windows through Do steps, and checks what the client shows
 * and what the server state holds. Server-side events are injected with Push, which blocks until
 * the server has queued the message on the given channel. Shared server state such as seats and
 * table balances is read and changed only inside State.Locked. Until polls a condition while the
 * client runs, and Frames moves time on by a fixed amount for the timer and auto-close checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TableTests : GameTest
    {
        public TableTests(ServerFixture f) : base(f) { }

        /// <summary>Confirms the game and cuts the deck with a tap.</summary>
        void ConfirmAndCut(GameRoomManager g)
        {
            Do("call GameRoomManager.OnPressConfirm");
            Until(() => g.winSwipeCard.activeSelf);
            Do("call CWinSwipeUp.OnPointerDown", "call CWinSwipeUp.OnPointerUp", "wait 0.8");
        }

        /// <summary>
        /// Returns once the bet buttons are shown, so callers begin at the first betting decision.
        /// </summary>
        GameRoomManager ToBet(UserRecord u, RoomRecord room)
        {
            var g = SitDown(u, room);
            ConfirmAndCut(g);
            Until(() => g.BetBtnGroup.activeSelf);
            return g;
        }

        void Push(RoomRecord room, string method, JsonObject body, string channel = "rpc")
        {
            // Waiting on the task makes each pushed message reach the server before the next step
            // runs.
            fixture.Server.Table.Push(room.Id, method, body, channel).Wait();
        }

        [Fact]
        public void HandIsPlayedFromConfirmToGameOverAndANewGame()
        {
            var u = NewUser();
            var room = NewRoom();
            var g = SitDown(u, room);
            var me = Find<CMainPlayerIco>();
            Assert.Equal("Dealer bot", Find<CPlayerIco>().textNickName.text);
            // The starting table balance of 1000 is shown grouped as "1 000".
            Until(() => me.textPrice.text == "1 000");
            ConfirmAndCut(g);
            Assert.True(g.btnPass.gameObject.activeSelf && !g.btnPlay.interactable);
            Assert.True(g.boardTimer.activeSelf);
            Until(() => g.BetBtnGroup.activeSelf);
            Assert.True(Find<CPlayerIco>().icoDealer.gameObject.activeSelf);
            // A bank of 100 with the dealer bot marked means the opening stake is already in the
            // pot.
            Assert.Equal("100", g.textBank.text);
            Assert.Equal("30", me.childTimeText.text);

            Do("call GameRoomManager.OnPressBetRaise", "set GameRoomManager.sliderBetSwitch 351");
            // The raise slider set to 351 shows 400, so the displayed bet is not the raw slider
            // value; the minimum is 200 and the maximum is the full 1000 on the table.
            Assert.Equal(("200", "1000", "400"), (g.textMinBet.text, g.textMaxBet.text, g.textBetSwitch.text));
            Frames(3);
            Do("call GameRoomManager.OnPressSetBet");
            Until(() => me.textBet.text == "400");
            // The 400 bet moves chips: the bank goes from 100 to 500 and the player's table money
            // from 1000 to 600.
            Until(() => g.textBank.text == "500" && me.textPrice.text == "600");

            var cards = new[] { g.card1, g.card2, g.card3 }.Select(c => c.GetComponent<CCardsObject>()).ToArray();
            Until(() => g.gameState == GameRoomManager.eGameState.eActRequestOff);
            Assert.All(cards, c => Assert.True(c.IsCard()));
            // Choosing card 1 to discard removes it from the hand shown on the table before the
            // game is over.
            Do("call GameRoomManager.OnSwitchCard 1");
            Assert.False(cards[1].IsCard());
            Until(() => g.socketCannel.gameOver != null);
            ulong winner = Convert.ToUInt64(g.socketCannel.gameOver.Params.userWinnerId);
            Assert.Equal(winner == u.Id, g.winIWinner.activeSelf);
            ulong first = g.socketCannel.gameOver.Params.id;
            Frames(5.1f);
            // The next hand is recognised by a confirm whose game id is greater than that of the
            // finished game, together with Play becoming pressable again.
            Until(() => g.socketCannel.gameConfirm.Params.gameId > first && g.btnPlay.interactable);
            Assert.True(g.btnPlay.gameObject.activeSelf);
            // The winner takes the 500 bank on top of 600, giving "1 100"; the loser stays at 600.
            Assert.Equal(winner == u.Id ? "1 100" : "600", me.textPrice.text);
        }

        [Fact]
        public void SpecialWinShowsItsWindowThenANewGame()
        {
            var u = NewUser();
            var room = NewRoom();
            var g = SitDown(u, room);
            // The game_over message lists nine player slots; only the first holds this user. With
            // hasAZI set, the special-win window is shown instead of the usual winner window.
            var over = new JsonObject { ["id"] = 1, ["userWinnerId"] = u.Id, ["restart"] = 0, ["bank"] = 300, ["hasAZI"] = 1 };
            for (int i = 1; i <= 9; i++) over["userPlayer" + i] = new JsonObject { ["id"] = i == 1 ? u.Id : 0 };
            Push(room, "game_over", new JsonObject { ["params"] = over });
            Until(() => g.winAzi.activeSelf);
            // The special-win window closes by itself after about three units of time, and the
            // winner window is not shown afterwards.
            Frames(3.1f);
            Assert.False(g.winAzi.activeSelf);
            Assert.False(g.winIWinner.activeSelf);
            var confirm = new JsonObject { ["gameId"] = 4242, ["minimumStartBet"] = 100, ["autoconfirm"] = 1, ["timestamp"] = 0, ["timeout"] = 30, ["needRecharge"] = 0 };
            Push(room, "game_confirm", new JsonObject { ["params"] = confirm }, "rpc_conf");
            Until(() => g.btnPass.gameObject.activeSelf && !g.btnPlay.gameObject.activeSelf);
            Do("call GameRoomManager.OnPressPass");
            // The fold is sent with the game id of the latest confirm (4242) that came over the
            // rpc_conf channel, not with the id of the game that just ended.
            Assert.Contains(Runtime.Log, l => l.Contains("bet_fold") && l.Contains("\"gameId\":4242"));
        }

        [Fact]
        public void PassAfterPlayOrAtTheBetFoldsAndTheBotWins()
        {
            var u = NewUser();
            var g = SitDown(u, NewRoom());
            Do("call GameRoomManager.OnPressConfirm");
            Until(() => g.btnPass.gameObject.activeSelf);
            // Passing right after confirming, before any bet, ends the game for the bot: no bet
            // request is made, no cut window opens and the balance stays at 1 000.
            Do("call GameRoomManager.OnPressPass");
            Until(() => g.socketCannel.gameOver != null);
            Assert.NotEqual(u.Id, Convert.ToUInt64(g.socketCannel.gameOver.Params.userWinnerId));
            Assert.Null(g.socketCannel.betRequest);
            Assert.False(g.winSwipeCard.activeSelf);
            Assert.Equal("1 000", Find<CMainPlayerIco>().textPrice.text);

            ulong first = g.socketCannel.gameOver.Params.id;
            Frames(5.1f);
            Until(() => g.socketCannel.gameConfirm.Params.gameId > first && g.btnPlay.interactable);
            ConfirmAndCut(g);
            Until(() => g.BetBtnGroup.activeSelf);
            // Passing at the betting stage of the next game also folds, and the hand on the table
            // is cleared.
            Do("call GameRoomManager.OnPressBetPass");
            Until(() => g.socketCannel.gameOver.Params.id > first);
            Assert.NotEqual(u.Id, Convert.ToUInt64(g.socketCannel.gameOver.Params.userWinnerId));
            Assert.False(g.card1.GetComponent<CCardsObject>().IsCard());
        }

        [Fact]
        public void BlindBetAndSkipBlindGoThroughTheServer()
        {
            var g = ToBet(NewUser(), NewRoom());
            // The blind group is turned on by hand so that the skip call has something to hide;
            // the call has to reach the server for the group to close.
            g.btnBlindGroup.SetActive(true);
            Do("call GameRoomManager.OnNotBlindBet");
            Until(() => !g.btnBlindGroup.activeSelf);
            Do("call GameRoomManager.OnPressSetBlindBet", "set GameRoomManager.sliderBlindBetSwitch 250");
            // With a minimum blind of 100, the slider at 250 shows 300, and that is the bet
            // placed.
            Assert.Equal(("100", "300"), (g.textMinBlindBet.text, g.textBlindBetSwitch.text));
            Do("call GameRoomManager.OnPressSendBlindBet");
            Until(() => Find<CMainPlayerIco>().textBet.text == "300");
        }

        [Fact]
        public void RaiseIsCappedByWhatTheTableBalanceAllows()
        {
            var u = NewUser();
            var room = NewRoom();
            var g = SitDown(u, room);
            // The table balance is lowered on the server, and the push carries a timestamp ahead
            // of the server clock so that the client accepts it as the newest balance.
            State.Locked(() => room.TableBalance[u.Id] = 450);
            Push(room, "game_balance", new JsonObject { ["result"] = new JsonObject { ["balance"] = 450, ["timestamp"] = State.Now() + 1000 } });
            ConfirmAndCut(g);
            Until(() => g.BetBtnGroup.activeSelf);
            Do("call GameRoomManager.OnPressBetRaise", "set GameRoomManager.sliderBetSwitch 1000");
            // Asking for 1000 with the slider is clamped: both the maximum and the chosen bet read
            // 500.
            Assert.Equal(("500", "500"), (g.textMaxBet.text, g.textBetSwitch.text));
        }

        [Fact]
        public void TurnTimerRunsOutAndHidesTheBetControls()
        {
            var g = ToBet(NewUser(), NewRoom());
            // The turn clock starts at 30, so after 20 units it shows 10; once it has run out the
            // bet controls are hidden.
            Frames(20);
            Assert.Equal("10", Find<CMainPlayerIco>().childTimeText.text);
            Frames(10.5f);
            Assert.False(g.BetBtnGroup.activeSelf);
        }

        [Fact]
        public void GameLogRestoresTheTable()
        {
            var room = NewRoom();
            var g = SitDown(NewUser(), room);
            ulong bot = State.Locked(() => State.Bot.Id), now = State.Now();
            Push(room, "game_log", new JsonObject
            {
                ["params"] = new JsonObject
                {
                    ["GameRoomId"] = room.Id, ["GameId"] = 1, ["Trump"] = "kh", ["Bank"] = 300, ["timestamp"] = now, ["Deck"] = new JsonArray("6c", "7c"),
                    ["Players"] = new JsonArray(new JsonObject
                    {
                        ["UserId"] = bot, ["Seat"] = 1, ["TotalBet"] = 200, ["WonRoundCount"] = 1, ["Status"] = 1, ["IsActive"] = 1,
                        ["TimerValue"] = 20, ["TimerStartedAt"] = now - 5000, ["betVar"] = 1, ["IsDealer"] = 1,
                    }),
                },
            });
            var seat = Find<CPlayerIco>();
            Until(() => g.textBank.text == "300");
            Assert.Equal("kh", g.cardTrump.GetComponent<CCardsObject>().GetCardType());
            Assert.Equal(2, Find<CPlayBoardManager>().cards.Count(c => c.enabled));
            Assert.Equal(("200", true, true, false), (seat.textBet.text, seat.icoDealer.gameObject.activeSelf, seat.сoupleСards_1.gameObject.activeSelf, seat.сoupleСards_2.gameObject.activeSelf));
            // The timer started 5000 ms ago with a value of 20, so the seat shows the 15 seconds
            // left.
            Assert.Equal("15", seat.childTimeText.text);
        }

        [Fact]
        public void RoomUpdateRefillsTheSeatsAndOlderBalancesAreDropped()
        {
            var room = NewRoom(5);
            var g = SitDown(NewUser(), room);
            var guest = NewUser();
            // The guest is placed in the fifth seat on the server, and the room info built under
            // the same lock is sent as the update, so both agree.
            JsonObject info = State.Locked(() => { room.Seats[4] = guest.Id; return State.RoomInfo(room); });
            Push(room, "game_room_update", new JsonObject { ["params"] = new JsonObject { ["gameRoomId"] = room.Id, ["gameRoom"] = info } });
            Until(() => Runtime.FindAll<CPlayerIco>().Count(s => s.IsInGame()) == 2);
            Assert.Equal(guest.Nickname, Runtime.FindAll<CPlayerIco>()[1].textNickName.text);

            var me = Find<CMainPlayerIco>();
            Push(room, "game_balance", new JsonObject { ["result"] = new JsonObject { ["balance"] = 777, ["timestamp"] = State.Now() + 1000 } });
            Until(() => me.GetBalance() == 777);
            // A balance whose timestamp is older than the last one accepted is dropped: 777 stays
            // and 5 is never shown.
            Push(room, "game_balance", new JsonObject { ["result"] = new JsonObject { ["balance"] = 5, ["timestamp"] = State.Now() } });
            Frames(0.5f);
            Assert.Equal(777u, me.GetBalance());
        }

        [Fact]
        public void ChatLineShowsOnTheSendersSeatForFiveSeconds()
        {
            var room = NewRoom();
            SitDown(NewUser(), room);
            // Text after the method name is passed as the message, so "hello table" goes out as
            // one line.
            Do("call GameRoomManager.SendReplic hello table");
            var me = Find<CMainPlayerIco>();
            Until(() => me.textReplica.text == "hello table");
            Assert.True(me.Replica.activeSelf);
            // An incoming line is placed on the seat whose user id matches the userID field, here
            // the bot's.
            Push(room, "message", new JsonObject { ["params"] = new JsonObject { ["userID"] = State.Locked(() => State.Bot.Id), ["message"] = "hi" } });
            var bot = Find<CPlayerIco>();
            Until(() => bot.Replica.activeSelf);
            // Just past five units, both speech bubbles are hidden again.
            Frames(5.1f);
            Assert.False(me.textReplica.gameObject.activeInHierarchy);
            Assert.False(bot.textReplica.gameObject.activeInHierarchy);
        }

        [Fact]
        public void ServerMessagesGoByTheirMethodAndRepliesByTheirRpcId()
        {
            var room = NewRoom();
            var g = SitDown(NewUser(), room);
            g.btnBlindGroup.SetActive(true);
            Push(room, "blind_bet_timeout", new JsonObject());
            Until(() => !g.btnBlindGroup.activeSelf);
            // A result that is not an object cannot be read as a balance and is reported by the
            // socket's game response handler.
            Push(room, "game_balance", new JsonObject { ["result"] = "unreadable" });
            Until(() => Reported("MySocket::GameResponse"));

            // A reply on rpc_ret that no request waits for must not be delivered to the next
            // caller; the pause lets it arrive before the charge request is sent.
            Push(room, "stray", new JsonObject { ["result"] = new JsonObject { ["statusCode"] = 0 } }, "rpc_ret");
            Thread.Sleep(300);
            var replies = new List<string>();
            g.socketCannel.WSCharge(100, e => replies.Add(e.data.ToString()));
            Until(() => replies.Count > 0);
            Frames(0.5f);
            // The charge callback receives only the reply to its own request.
            Assert.DoesNotContain("stray", replies.Single());
        }

        [Fact]
        public void TableMoneyIsTakenInMinimumBetStepsAndRefusedBeyondTheBalance()
        {
            var room = NewRoom();
            EnterRoom(NewUser(500), room);
            Until(() => Scene == "Game" && Find<GameRoomManager>().socketCannel?.gameConfirm != null);
            var w = Find<WindowHowMuchMoneyYouCanUseInThisGame>();
            Do("set WindowHowMuchMoneyYouCanUseInThisGame.sliderMoneyYouCanUse 1175");
            // Money is taken in steps of the minimum bet: 1175 on the slider is shown as 1100.
            Assert.Equal("1100", w.sliderText.text);
            Do("set WindowHowMuchMoneyYouCanUseInThisGame.sliderMoneyYouCanUse 5000", "call CMainSlider.OnPointerUp");
            Assert.Equal(10000, w.sliderMoneyYouCanUse.maxValue);
            Do("call WindowHowMuchMoneyYouCanUseInThisGame.OnClickExportPlay");
            // For the user created with 500, taking 5000 is refused; the window stays open with
            // its error, and the export button can be pressed again.
            Until(() => w.winErrorAddMoney.activeSelf);
            Assert.NotNull(Find<WindowHowMuchMoneyYouCanUseInThisGame>());
            Assert.True(w.btnExport.interactable);
        }

        [Fact]
        public void MissingChipsAreOfferedAndBrought()
        {
            var u = NewUser();
            var room = NewRoom();
            var g = SitDown(u, room);
            State.Locked(() => room.TableBalance[u.Id] = 50);
            ConfirmAndCut(g);
            // With only 50 on the table before the hand, the not-enough-chips warning appears and
            // names that amount.
            Until(() => g.win_NFS_Warning.activeSelf);
            Assert.Contains("50", g.win_NFS_TextWarning.text);
            Do("call GameRoomManager.On_NFS_PressContinueForPurchase");
            Assert.True(g.win_NFS_Purchase.activeSelf && g.win_NFS_BtnPass.gameObject.activeSelf);
            // Cancelling the purchase and choosing to add money opens the top-up window, offering
            // 100.
            Do("call GameRoomManager.On_NFS_PressCancelPurchase", "call GameRoomManager.OnGoAddMoney");
            var add = Find<CWinAddMoneyForBet>();
            Assert.Equal("100", add.textAmount.text);
            Do("call CWinAddMoneyForBet.OnClickAddMoney");
            Until(() => Find<CWinAddMoneyForBet>() == null);
            // The 100 added on top of 50 leaves 150 on the table on the server.
            Assert.Equal(150u, State.Locked(() => room.TableBalance[u.Id]));
        }

        [Fact]
        public void DeckCutAnswersZeroForATapAndOneForASwipe()
        {
            var g = SitDown(NewUser(), NewRoom());
            Do("call GameRoomManager.OnPressConfirm");
            Until(() => g.winSwipeCard.activeSelf);
            // The pointer moves from y 100 to y 200 while pressed, so the cut counts as a swipe
            // and is sent with confirmation 1; a tap as in ConfirmAndCut sends 0.
            Do("mouse 0 100", "call CWinSwipeUp.OnPointerDown", "mouse 0 200", "wait 0.1", "call CWinSwipeUp.OnPointerUp", "wait 0.8");
            Until(() => !g.winSwipeCard.activeSelf);
            Assert.Contains(Runtime.Log, l => l.Contains("slide_card_deck_request") && l.Contains("\"confirmation\":1"));
        }

        [Fact]
        public void LeavingAnOpenRoomQuitsAndOpensTheLobby()
        {
            var u = NewUser();
            var room = NewRoom();
            SitDown(u, room);
            Do("call GameRoomManager.OnBtnExitRoom");
            Until(() => Scene == "MainMenu" && Find<WindowRooms>() != null);
            // Leaving frees the seat on the server, and the account balance reads 100000
            // afterwards.
            Assert.DoesNotContain(u.Id, room.Seats);
            Assert.Equal(100000u, u.Balance);
        }

        [Fact]
        public void PrivateRoomAsksBeforeLeavingAndAKickLeaves()
        {
            var u = NewUser();
            // A room created with a password counts as private, so exiting first asks for
            // confirmation.
            var room = NewRoom(3, "secret99");
            var g = SitDown(u, room);
            Do("call GameRoomManager.OnBtnExitRoom");
            Assert.True(g.winExitGame.activeSelf);
            Do("call GameRoomManager.OnWinExitRoomNo");
            Assert.False(g.winExitGame.activeSelf);
            // A kick naming another user id is ignored and the scene stays Game; only a kick
            // naming this user leads back to the lobby.
            Push(room, "game_room_kick", new JsonObject { ["params"] = new JsonObject { ["gameRoomId"] = room.Id, ["userID"] = u.Id + 1 } });
            Frames(0.5f);
            Assert.Equal("Game", Scene);
            Push(room, "game_room_kick", new JsonObject { ["params"] = new JsonObject { ["gameRoomId"] = room.Id, ["userID"] = u.Id } });
            Until(() => Scene == "MainMenu" && Find<WindowRooms>() != null);
        }

        [Fact]
        public void ConnectionWindowShowsWhileTheSocketIsDownAndLeadsByScene()
        {
            var room = NewRoom();
            var g = SitDown(NewUser(), room);
            Assert.Null(Find<CWinIO>());
            // Killing the socket brings up the connection window, which was absent while the
            // socket was up.
            g.socketCannel.KillSocket();
            Until(() => Find<CWinIO>() != null);
            Do("call CWinIO.OnClickEndIO", "wait 0.05");
            Assert.Equal("MainMenu", Scene);

            OpenAuthorization();
            // The connection window's target depends on the scene: from Game it goes to MainMenu,
            // while from Authorization it stays there and the authorization window is still shown.
            new GameObject("io").AddComponent<CWinIO>().OnClickEndIO();
            Frames(0.05f);
            Assert.Equal("Authorization", Scene);
            Assert.NotNull(Find<WindowAuthorization>());
        }
    }
}
