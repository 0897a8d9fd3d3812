/*
 * Keeps one Socket.IO connection to the game server and turns its traffic into typed messages and
 * static C# events. Server-initiated messages arrive on "rpc", are parsed twice (once for method,
 * once into the concrete type) and dispatched to subscribers; some kinds are acknowledged at once
 * and others are stored in public fields that later outgoing calls read. Outgoing requests go
 * through RequestServer, which can park a callback keyed by rpcId that ResponseServer runs when a
 * matching "rpc_ret" reply arrives. Answers to stored server requests go out on per-request
 * "rpc_<id>" channels, and "rpc_conf" plus "game_log" keep deltaTime, the server-to-local clock
 * offset, current.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using UnityEngine;
using Newtonsoft.Json;
using SocketIO;

namespace NORROREL
{
    public class MySocket
    {
        /// <summary>
        /// The events are static, so every MySocket instance raises the same ones and a subscriber
        /// receives messages from any instance until it unsubscribes.
        /// </summary>
        public delegate void GameConfirmHandler();
        public static event GameConfirmHandler GameConfirm;

        public delegate void GameUpdateHandler(WSRPCUpdateResponse updateData);
        public static event GameUpdateHandler GameUpdate;

        public delegate void GameStartHandler(WSRPCGameStart gs);
        public static event GameStartHandler GameStart;

        public delegate void BetRequestHandler(WSRPCBetRequest betRecquest);
        public static event BetRequestHandler GameBetRequest;

        public delegate void BetHandler(WSRPCAnswerBet bet);
        public static event BetHandler GameBet;

        public delegate void TrumpDeclareHandler(WSRPCTrumpDeclare trump);
        public static event TrumpDeclareHandler GameTrumpDeclare;

        public delegate void CardDistributionHandler(WSRPCardDistribution cards);
        public static event CardDistributionHandler GameCardDistribution;

        public delegate void UserActRequestHandler(WSRPCUserActRequest uarec);
        public static event UserActRequestHandler GameUserActRequest;

        public delegate void UserActHandler(WSRPCUserAct ua);
        public static event UserActHandler GameUserAct;

        public delegate void SlideCardDeckRequestHandler(WSRPCSlideCardDeckRequest scdr);
        public static event SlideCardDeckRequestHandler GameSlideCardDeckRequest;

        public delegate void SlideCardDeckHandler(WSRPCSlideCardDeck scd);
        public static event SlideCardDeckHandler GameSlideCardDeck;
            
        public delegate void GameRoundHandler(WSRPCGameRound gr);
        public static event GameRoundHandler GameRound;

        public delegate void GameOverHandler(WSRPCGameOver go);
        public static event GameOverHandler GameOver;

        public delegate void GameRoomKickHandler(WSRPCGameRoomKick grk);
        public static event GameRoomKickHandler GameRoomKick;

        public delegate void UserTurnHandler(WSRPCUserTurn ut);
        public static event UserTurnHandler GameUserTurn;

        public delegate void SetDealerHandler(WSRPCSetDealer sd);
        public static event SetDealerHandler GameSetDealer;

        /// <summary>
        /// Parameterless because blind_bet_timeout is dispatched without parsing its body.
        /// </summary>
        public delegate void BlindBetTimeOutHandler();
        public static event BlindBetTimeOutHandler BlindBetTimeOut;

        public delegate void GameBalanceHandler(WSRPCDataGameBalance gb);
        public static event GameBalanceHandler GameBalance;

        public delegate void GameMessageHandler(WSRPCDataChatMessage mb);
        public static event GameMessageHandler GameChatMessage;

        public delegate void GameLogHandler(WSRPCDataGameLog gl);
        public static event GameLogHandler GameLog;
            

        /// <summary>
        /// Sent in the client-info request on open and in chat and charge requests.
        /// </summary>
        ulong userId;

        /// <summary>
        /// Sent in the client-info request on open and used as the room in charge requests.
        /// </summary>
        ulong gameRoomId;
        SocketIOComponent socket = null;

        // RPC
        class RPCIdtoDelegat
        {
            /// <summary>
            /// Id that an incoming rpc_ret reply must carry for callBackFunc to run.
            /// </summary>
            public ulong rpcId;
            public RPCEvent callBackFunc;
        }
        /// <summary>
        /// Pending callbacks in registration order; an entry leaves only when a reply with its id
        /// arrives, so replies that never come leave their entries here.
        /// </summary>
        List<RPCIdtoDelegat> RPCMapping = new List<RPCIdtoDelegat>();

        /// <summary>
        /// Latest message of each kind, overwritten on every arrival and null until the first.
        /// WSAnswerGameConfirm, WSSkipBlind, WSSlideCardDeckRequest and WSAnswerUserActRequest read
        /// gameConfirm, betRequest, slideCardDeckRequest and userActRequest, so each of those calls
        /// needs its message to have arrived first.
        /// </summary>
        public WSRPCGameOver gameOver = null;
        public WSRPCGameStart gameStart = null;
        public WSRPCBetRequest betRequest = null;
        public WSRPCUserActRequest userActRequest = null;
        public WSRPCResponseGameConfirm gameConfirm = null;
        public WSRPCSlideCardDeckRequest slideCardDeckRequest = null;

        /// <summary>
        /// Server clock minus local clock, recomputed from each game_log and rpc_conf timestamp;
        /// adding it to DateTime.UtcNow estimates the server's current time.
        /// </summary>
        public TimeSpan deltaTime;
        /**
        * Create connection with wss server
        */
        public MySocket(GameRoomManager gm, ulong usId, ulong gameroomid)
        {
            userId = usId;
            gameRoomId = gameroomid;
            // The SocketIOComponent must sit on the same GameObject as gm; its url is replaced
            // with NORROREL.Url_WSS_Server.
            socket = gm.GetComponent<SocketIOComponent>();
            socket.url = NORROREL.Url_WSS_Server;
            // Handlers are bound by event name: "rpc" carries server requests, "rpc_ret" replies
            // to our requests, "rpc_conf" the game confirmation, and the rest are connection
            // lifecycle events.
            socket.On("hello", HelloSock);
            socket.On("rpc_ret", ResponseServer);
            socket.On("rpc", GameResponse);
            socket.On("rpc_conf", GameRoomConfirm);
            socket.On("open", OpenSocket);
            socket.On("error", ErrorSocket);
            socket.On("close", CloseSocket);
            socket.On("disconnect", Disconnect);
        }

        /***
         * Respons wss server for game requests
         */
        void GameResponse(SocketIOEvent e)
        {
            Debug.Log("In RPC function: " + e.data);
            try {
              // The first parse reads only method; each case below parses the same text again into
              // its concrete type.
              BaseWSRpcRequest brpcr = JsonConvert.DeserializeObject<BaseWSRpcRequest>(e.data.ToString());
              string method = brpcr.method;

              switch (method) {
                  case "game_log":
                    {
                        WSRPCDataGameLog wrgl = JsonConvert.DeserializeObject<WSRPCDataGameLog>(e.data.ToString());
                        // Epoch milliseconds become a UTC DateTime before subtracting now: a
                        // timestamp 1,500 ms ahead of the local clock gives a deltaTime of +1.5 s.
                        deltaTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(wrgl.Params.timestamp) - DateTime.UtcNow;
                        if (GameLog != null) GameLog(wrgl);
                    }
                    break;
                case "message":
                    {
                        WSRPCDataChatMessage wrcm = JsonConvert.DeserializeObject<WSRPCDataChatMessage>(e.data.ToString());
                        if (GameChatMessage != null) GameChatMessage(wrcm);
                    }
                    break;

                case "game_balance":
                    {
                        WSRPCDataGameBalance game_balance = JsonConvert.DeserializeObject<WSRPCDataGameBalance>(e.data.ToString());
                        if (GameBalance != null) GameBalance(game_balance);
                    }
                    break;
                case "blind_bet_timeout":
                     {
                        // No body is parsed for this method; subscribers get only the signal.
                        if (BlindBetTimeOut != null) BlindBetTimeOut();
                    }
                    break;
                case "set_dealer":
                    {
                        WSRPCSetDealer setDeler = JsonConvert.DeserializeObject<WSRPCSetDealer>(e.data.ToString());
                        if (GameSetDealer != null) GameSetDealer(setDeler);
                    }
                    break;
                    
                case "user_turn":
                    {
                        WSRPCUserTurn ut = JsonConvert.DeserializeObject<WSRPCUserTurn>(e.data.ToString());
                        if (GameUserTurn != null) GameUserTurn(ut);
                    }
                    break;

                case "game_room_update":
                    {
                        WSRPCUpdateResponse wsupdateRep = JsonConvert.DeserializeObject<WSRPCUpdateResponse>(e.data.ToString());
                        if (GameUpdate != null) GameUpdate(wsupdateRep);
                        // Subscribers run first, and the acknowledgement is sent only after they
                        // return, reusing this message's id. The same order holds for
                        // card_distribution, trump_declare and bet.
                        WSAnswerGameRoomUpdate(wsupdateRep);
                    }
                    break;

                case "game_start":
                    {
                        // Kept in the public field gameStart besides being passed to subscribers.
                        gameStart = JsonConvert.DeserializeObject<WSRPCGameStart>(e.data.ToString());
                        if (GameStart != null) GameStart(gameStart);
                    }
                    break;

                case "slide_card_deck":
                    {
                        WSRPCSlideCardDeck wSRPCSlideCardDeck = JsonConvert.DeserializeObject<WSRPCSlideCardDeck>(e.data.ToString());
                        if (GameSlideCardDeck != null) GameSlideCardDeck(wSRPCSlideCardDeck);
                    }
                    break;

                case "slide_card_deck_request":
                    {
                        // Stored so WSSlideCardDeckRequest can read its gameId.
                        slideCardDeckRequest = JsonConvert.DeserializeObject<WSRPCSlideCardDeckRequest>(e.data.ToString());
                        if (GameSlideCardDeckRequest != null) GameSlideCardDeckRequest(slideCardDeckRequest);
                    }
                    break;

                case "card_distribution":
                    {
                        WSRPCardDistribution cardDistribution = JsonConvert.DeserializeObject<WSRPCardDistribution>(e.data.ToString());
                        if (GameCardDistribution != null) GameCardDistribution(cardDistribution);
                        WSAnswerCardDistribution(cardDistribution);
                    }
                    break;

                case "trump_declare":
                    {
                        WSRPCTrumpDeclare wrtd = JsonConvert.DeserializeObject<WSRPCTrumpDeclare>(e.data.ToString());
                        if (GameTrumpDeclare != null) GameTrumpDeclare(wrtd);
                        WSAnswerTrumpDeclare(wrtd);
                    }
                    break;

                case "bet":
                    {
                        WSRPCAnswerBet wab = JsonConvert.DeserializeObject<WSRPCAnswerBet>(e.data.ToString());
                        if (GameBet != null) GameBet(wab);
                        WSAnswerBet(wab);
                    }
                    break;

                case "bet_request":
                    {
                        // Stored so WSSkipBlind can take its gameId.
                        betRequest = JsonConvert.DeserializeObject<WSRPCBetRequest>(e.data.ToString());
                        if (GameBetRequest != null) GameBetRequest(betRequest);
                    }
                    break;

                case "user_act_request":
                    {
                        // Stored so WSAnswerUserActRequest can reuse its id, gameId and userId.
                        userActRequest = JsonConvert.DeserializeObject<WSRPCUserActRequest>(e.data.ToString());
                        if (GameUserActRequest != null) GameUserActRequest(userActRequest);
                    }
                    break;

                case "user_act":
                    {
                        WSRPCUserAct wUserAct = JsonConvert.DeserializeObject<WSRPCUserAct>(e.data.ToString());
                        if (GameUserAct != null) GameUserAct(wUserAct);
                    }
                    break;

                case "game_round":
                    {
                            WSRPCGameRound wGr = JsonConvert.DeserializeObject<WSRPCGameRound>(e.data.ToString());
                            if (GameRound != null) GameRound(wGr);
                    }
                    break;

                case "game_over":
                    {
                            gameOver = JsonConvert.DeserializeObject<WSRPCGameOver>(e.data.ToString());
                            if (GameOver != null) GameOver(gameOver);
                    }
                    break;


                case "game_room_kick":
                    {
                        WSRPCGameRoomKick grk = JsonConvert.DeserializeObject<WSRPCGameRoomKick>(e.data.ToString());
                        if (GameRoomKick != null) GameRoomKick(grk);
                    }
                    break;

                // Unknown methods are only logged: no event is raised and nothing is sent back.
                default:
                    Debug.Log("####### Необработанная функция запроса сервера: " + brpcr.method + ". Body:" + e);
                    break;
              }
            }
            catch (Exception ex)
            {
                // Any exception from parsing or from a subscriber stops handling of this message,
                // so an acknowledgement still pending for it is not sent; the exception text goes
                // into a user report.
                UnityEngine.Object.FindObjectOfType<UserReportingScript>().CreateUserReport("Исключение при обработке сообщения сервера по каналу WSS.", "Method: MySocket::GameResponse. Error text: " + ex.Message);
            }
        }

        void GameRoomConfirm(SocketIOEvent e)
        {
            Debug.Log("In GameRoomConfirm: " + e.name + " " + e.data);
            // The confirmation is stored so WSAnswerGameConfirm can answer it later, and its
            // timestamp resets deltaTime the same way game_log does.
            gameConfirm = JsonConvert.DeserializeObject<WSRPCResponseGameConfirm>(e.data.ToString());
            deltaTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(gameConfirm.Params.timestamp) - DateTime.UtcNow;
            if (GameConfirm != null) GameConfirm();
        }

        /// <summary>
        /// When onRequestChannel is true the event name becomes "rpc_&lt;rpcId&gt;", so the reply
        /// goes on a channel tied to that request. A callback, if given, is registered before
        /// emitting so that a fast reply can find it.
        /// </summary>
        void RequestServer(BaseWSRpcRequest data, RPCEvent callBack = null, bool onRequestChannel = false)
        {
            // Requests sent without a callback are not tracked, so ResponseServer logs a reply to
            // them and drops it.
            if (callBack != null)
            {
                RPCIdtoDelegat rd = new RPCIdtoDelegat();
                rd.rpcId = data.rpcId;
                rd.callBackFunc = callBack;
                RPCMapping.Add(rd);
            }
            var wsmessage = JsonConvert.SerializeObject(data);
            string methodName = "rpc";
            // For example, rpcId 42 with onRequestChannel set is emitted on "rpc_42"; otherwise
            // every request goes out on "rpc".
            if (onRequestChannel) methodName += "_" + data.rpcId.ToString();
            Debug.Log("Out >>>>>>> Request wss server: " + methodName + "(rpcId = " + data.rpcId + "): " + wsmessage);
            socket.EmitJSON(methodName, wsmessage);
        }

        void ResponseServer(SocketIOEvent e)
        {
            // Only the id is read here; the callback receives the whole event, not this parsed
            // object.
            BaseWSRPCResponse data = JsonConvert.DeserializeObject<BaseWSRPCResponse>(e.data.ToString());
            Debug.Log("In <<<<<<< Response wss server(id = " + data.rpcId + "): " + e.name + " " + e.data);
            // Linear search; with duplicate ids, only the earliest registered entry is used for
            // each reply.
            for (int i = 0; i < RPCMapping.Count; i++)
            {
                RPCIdtoDelegat rd = RPCMapping[i];
                if (rd.rpcId == data.rpcId)
                {
                    // The entry is removed before the callback runs, so it is gone even if the
                    // callback throws or sends a new request.
                    RPCMapping.RemoveAt(i);
                    rd.callBackFunc(e);
                    return;
                }
            }
        }

        public void TestResponse(string resp)
        {
            // Feeds a JSON string through the same dispatch as a message arriving on "rpc",
            // including any acknowledgements it triggers.
            GameResponse(new SocketIOEvent("Main test call RPC", new JSONObject(resp)));
        }

        /// <summary>
        ///  Клиент может выключить сокет - запрос серверу о закрытии соединения
        /// </summary>
        public void KillSocket()
        {
            socket.Close();
        }

        public void SendReplic(string message)
        {
            // Sent without a callback, so no reply is matched.
            var ChatMessage = new DataChatMessagSend(message, userId);
            RequestServer(ChatMessage);
        }

        public void WSCharge(uint amount, RPCEvent callBack)
        {
            // The callback runs when an rpc_ret reply with this request's random id arrives.
            var charge = new DataCharge(gameRoomId, userId, amount);
            RequestServer(charge, callBack);
        }

        public void WSSkipBlind(RPCEvent callBack)
        {
            // Needs a bet_request to have arrived, since the game id comes from betRequest; the
            // timestamp is the current client time.
            var skipBlind = new DataSkipBlind(betRequest.Params.gameId, TimeStamp());
            RequestServer(skipBlind, callBack);
        }

        public void WSExitRoom(ulong roomId, RPCEvent callBack)
        {
            var exitRoom = new DataExitRoom(roomId);
            RequestServer(exitRoom, callBack);
        }

        public void WSAnswerGameConfirm(RPCEvent callBack)
        {
            // Reuses the rpc_conf message's id instead of a fresh random one, so the callback is
            // keyed to that id; the confirmation is fixed at 1.
            var game_confirm = new WSRPCGameConfirmRequest(gameConfirm.rpcId, gameConfirm.Params.gameId, 1);
            RequestServer(game_confirm, callBack);
        }

        public void WSAnswerCardDistribution(WSRPCardDistribution cd)
        {
            // Acknowledgements copy the incoming rpcId over the random one and always confirm with
            // 1; they go on the plain "rpc" channel with no callback. WSAnswerGameRoomUpdate,
            // WSAnswerTrumpDeclare and WSAnswerBet follow the same steps.
            var gameConfirm = new WSDataCardDistribution();
            gameConfirm.rpcId = cd.rpcId;
            gameConfirm.Result.gameId = cd.Params.gameId;
            gameConfirm.Result.сonfirmation = 1;
            RequestServer(gameConfirm);
        }

        public void WSAnswerGameRoomUpdate(WSRPCUpdateResponse cd)
        {
            var gameUpdateConfirm = new WSDataGameRoomUpdate();
            gameUpdateConfirm.rpcId = cd.rpcId;
            gameUpdateConfirm.Result.gameRoomId = cd.Params.gameRoomId;
            gameUpdateConfirm.Result.сonfirmation = 1;
            RequestServer(gameUpdateConfirm);
        }

        public void WSAnswerTrumpDeclare(WSRPCTrumpDeclare cd)
        {
            var trumpDeclare = new WSDataTrumpDeclare();
            trumpDeclare.rpcId = cd.rpcId;
            trumpDeclare.Result.gameId = cd.Params.gameId;
            trumpDeclare.Result.сonfirmation = 1;
            RequestServer(trumpDeclare);
        }

        public void WSAnswerBet(WSRPCAnswerBet cd)
        {
            var betConfirm = new WSDataBet();
            betConfirm.rpcId = cd.rpcId;
            betConfirm.Result.gameId = cd.Params.gameId;
            betConfirm.Result.сonfirmation = 1;
            RequestServer(betConfirm);
        }

        public void WSAnswerBetRequest(WSRPCAnswerBetRequest data)
        {
            // The caller supplies the id, which also picks the reply channel "rpc_<id>". No
            // callback is registered.
            RequestServer(data, null, true);
        }

        public void WSAnswerBetFold(ulong gameId, byte bf)
        {
            var betFoldRequest = new WSDataBetFold(gameId, bf, TimeStamp());
            RequestServer(betFoldRequest);
        }

        public void WSSlideCardDeckRequest(ulong _rpcId, byte confirm)
        {
            // _rpcId sets both the message id and its "rpc_<id>" channel, while gameId comes from
            // the stored slideCardDeckRequest.
            WSRPCAnswerSlideCardDeckRequest slideCardDeckRequestAnswer = new WSRPCAnswerSlideCardDeckRequest(_rpcId, slideCardDeckRequest.Params.gameId, confirm);

            RequestServer(slideCardDeckRequestAnswer, null, true);


        }

        public void WSAnswerUserActRequest(string card)
        {
            // Everything but the card comes from the stored userActRequest, including the id that
            // names the "rpc_<id>" channel.
            WSRPCAnswerUserActRequest UserActRequestAnswer = new WSRPCAnswerUserActRequest(this.userActRequest.rpcId, this.userActRequest.Params.gameId, this.userActRequest.Params.userId, card);
            RequestServer(UserActRequestAnswer, null, true);
        }

        /**
         * Время начиная с 1 января 1970 г. 00:00 GMT в миллисекундах.
         */
        private ulong TimeStamp()
        {
            // Whole milliseconds since the Unix epoch; the cast drops the fraction, so 1,234.9 ms
            // becomes 1,234.
            TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1);
            return (ulong)t.TotalMilliseconds;
        }
        /// <summary>
        /// Закрытие соединения сервером
        /// </summary>
        public void Disconnect(SocketIOEvent e)
        {
            Debug.Log("*********** - [SocketIO] Disconnect: " + e.name + " " + e.data);
        }
        public void HelloSock(SocketIOEvent e)
        {
            Debug.Log("[SocketIO] Hello received: " + e.name + " " + e.data);
        }

        public void OpenSocket(SocketIOEvent e)
        {
            Debug.Log("[SocketIO] Open received: " + e.name + " " + e.data);
            // Every open event re-sends the user and room ids, with no callback.
            StoreClientInfo();
        }

        private void StoreClientInfo()
        {
            var si = new DataStoreClientInfo(userId, gameRoomId);
            RequestServer(si);
        }

        public void ErrorSocket(SocketIOEvent e)
        {
            Debug.Log("[SocketIO] Error received: " + e.name + " " + e.data);
        }
        public void CloseSocket(SocketIOEvent e)
        {
            Debug.Log("[SocketIO] Close received: " + e.name + " " + e.data);
        }

        /**
         * Подтверждение состояния сокета
         */
        public bool IsConnected()
        {
            // Reports the SocketIOComponent's own IsConnected flag.
            return this.socket.IsConnected;
        }
    }
}
