/*
 * Downloads the complete game room list by requesting pages one after another. ReadRooms resets
 * the buffer and asks for page 1. Each successful reply is appended and triggers the request for
 * the next page, until the page counter passes totalPages. Only then does the caller's success
 * handler run. IsIO marks a read in progress, and GetRooms hands out the gathered rooms only while
 * no I/O is running. The other types are the JSON shapes of a page and of each room, its type
 * settings and its seated players.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using RequestHandler = NORROREL.BaseNORROREL<NORROREL.JsonRpcResponseGameRoomList>.RequestHandler;

namespace NORROREL {
    public class ReadRoomListRequest : BaseNORROREL<JsonRpcResponseGameRoomList> {

        /// <summary>
        /// Pages are numbered from 1 here, because ReadRooms always starts at page 1.
        /// </summary>
        public ReadRoomListRequest(int page, RequestHandler success, RequestHandler error) : base(success, error) {

            Method = "game_room_list";
            this.Parameters = new Hashtable() {
                {"page", page }
            };
        }
    }
    public class RoomTypeInfo {
        public eRoomType type { get; set; }     //Тип комнаты. Идентификатор
        public string name_ru { get; set; }     //Название
        public uint min_bid { get; set; }       //Минимальная ставка
        public uint bid_threshold { get; set; } //Односторонний порог ставок
        public uint bank_min { get; set; }      //Банк. Минимальное значение
        public uint bank_rec { get; set; }      //Банк. Рекомендуемое значение
    }
    public class RoomUserPlayer {
        /// <summary>
        /// Maps the JSON key "id" onto userId.
        /// </summary>
        [JsonProperty(PropertyName = "id")]     //Уникальный сетевой идентфикатор 
        public ulong userId { get; set; }       
        public string avatarURI { get; set; }   //Адрес аватара (http/https/data:image/jpeg;base64 (в случае аватара от ФБ))
        public string phone { get; set; }       //Номер телефона
        public string nickname { get; set; }    //Ник
    }
    public class GameRoomInfo {
        public ulong    id { get; set; }            //Идентификатор комнаты
        public string   name { get; set; }          //Наименование комнаты
        public ulong    created { get; set; }
        public bool     privacy { get; set; }
        public eRoomType   type { get; set; }
        public byte unusedСardSuit { get; set; }
        public byte     capacity { get; set; }      //Кол-во мест
        public System.Object playersCount { get; set; } //Кол-во игроков за столом без учета владельца стола
        public ulong userOwnerId { get; set; }      //Идентификатор пользователя - владельца комнаты

        /// <summary>
        /// Maps the JSON key "type_info" onto roomTypeInfo.
        /// </summary>
        [JsonProperty(PropertyName = "type_info")]
        public RoomTypeInfo roomTypeInfo { get; set; }  //Информация о типе комнаты map: <RoomTypeInfo>

        //Информация о пользователях, сидящих за столом:
        public RoomUserPlayer userPlayer1 { get; set; }
        public RoomUserPlayer userPlayer2 { get; set; }
        public RoomUserPlayer userPlayer3 { get; set; }
        public RoomUserPlayer userPlayer4 { get; set; }
        public RoomUserPlayer userPlayer5 { get; set; }
        public RoomUserPlayer userPlayer6 { get; set; }
        public RoomUserPlayer userPlayer7 { get; set; }
        public RoomUserPlayer userPlayer8 { get; set; }
        public RoomUserPlayer userPlayer9 { get; set; }
    }

    /// <summary>
    /// Paging data for one reply; only totalPages and Content are read in this file.
    /// </summary>
    public class ResultResponseGameRoomInfo {
        public int page { get; set; }
        public int totalPages { get; set; }
        public int totalElements { get; set; }
        public int size { get; set; }
        [JsonProperty(PropertyName = "content")]
        public List<GameRoomInfo> Content { get; set; }

    }

    public class JsonRpcResponseGameRoomList : BaseJsonRpcResponse {
        [JsonProperty(PropertyName = "result")]
        new public ResultResponseGameRoomInfo Result { get; set; }
    }

    /// <summary>
    /// Groups one page number with its rooms; IsView always starts out false.
    /// </summary>
    public class CPageRooms {
        public uint Page;
        public List<GameRoomInfo> gameRoomsData;
        public bool IsView;

        public CPageRooms(uint page, List<GameRoomInfo> rooms) {
            Page = page;
            gameRoomsData = rooms;
            IsView = false;
        }
    }
    public class CGameRoomList : BaseRequestNORROREL<JsonRpcResponseGameRoomList> {
        /// <summary>
        /// The next page to request; it is 1-based and is advanced after each successful page.
        /// </summary>
        private int currenReadPage;
        /// <summary>
        /// Collects rooms across all pages of a single read; ReadRooms replaces it with a new list
        /// each time.
        /// </summary>
        private List<GameRoomInfo> gameRoomsData;
        private ReadRoomListRequest recuest;

        public delegate void ViewRooms(List<CPageRooms> rooms);

        /// <summary>
        /// The caller's handlers, kept so they can be called once the last page arrives or on the
        /// first failure.
        /// </summary>
        private RequestHandler ReadRoomsListSuccess;
        private RequestHandler ReadRoomsListError;

        /// <summary>
        /// This method sets IsIO itself instead of calling BaseRecuestInit, and a call made while a
        /// read is running is ignored without any callback.
        /// </summary>
        public void ReadRooms(RequestHandler success, RequestHandler error) {
            if (IsIO == true) {
                return;
            }
            currenReadPage = 1;
            ReadRoomsListSuccess = success;
            ReadRoomsListError = error;

            IsIO = true;
            recuest = new ReadRoomListRequest(currenReadPage, ReadRoomListSuccess, ReadRoomListError);
            gameRoomsData = new List<GameRoomInfo>();
            currentRequest = recuest.Send();
            StartCoroutine(currentRequest);
        }

        /// <summary>
        /// Called once per page reply, so rooms accumulate in page order.
        /// </summary>
        protected override void SaveData(BaseJsonRpcResponse response) {
            gameRoomsData.AddRange((response as JsonRpcResponseGameRoomList).Result.Content);
        }

        /// <summary>
        /// Example: with totalPages of 3, pages 1, 2 and 3 are requested; after page 3 the counter
        /// becomes 4, which is greater than 3, so the caller is notified. A totalPages of 0 ends
        /// the read after the first reply.
        /// </summary>
        private void ReadRoomListSuccess(BaseJsonRpcResponse response) {
           
            var info = response as JsonRpcResponseGameRoomList;
            // IsIO is false while the page is stored and while the caller's success handler runs,
            // and it is set back to true before the next page is sent.
            IsIO = false;
            SaveData(response);
            currenReadPage++;
            if (currenReadPage > info.Result.totalPages) {
                // The caller receives only the last page's response; the full list is in
                // gameRoomsData and is read through GetRooms.
                ReadRoomsListSuccess(response);
                return;
            }
            IsIO = true;
            recuest = new ReadRoomListRequest(currenReadPage, ReadRoomListSuccess, ReadRoomListError);
            currentRequest = recuest.Send();
            StartCoroutine(currentRequest);
        }

        /// <summary>
        /// Pages stored before the failure stay in gameRoomsData until the next ReadRooms call.
        /// </summary>
        private void ReadRoomListError(BaseJsonRpcResponse response) {
            IsIO = false;
            ReadRoomsListError(response);
        }

        public List<GameRoomInfo> GetRooms() {
            // Returns null rather than a partial list while IsIOProcess() reports true.
            if (IsIOProcess()) {
                return null;
            }

            return gameRoomsData;
        }
    }
}
