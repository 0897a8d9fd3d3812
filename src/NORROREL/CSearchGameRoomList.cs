/*
 * Runs "game_room_search" for a query and fetches every result page in turn, one request at a
 * time. Search resets to page 1 and starts an empty page list. Each successful page is appended by
 * SaveData and pushed to the view callback, and the next page is requested until the counter
 * passes countPages. At that point the caller's success handler runs once. This class bypasses
 * BaseRecuestInit and the base wrappers and manages IsIO itself.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

namespace NORROREL
{

    public class SearchRoomListRequest : BaseNORROREL<JsonRpcResponseSearchGameRoomList>
    {
        public SearchRoomListRequest(int page, string query, RequestHandler success, RequestHandler error) : base(success, error)
        {

            Method = "game_room_search";
            Parameters = new System.Collections.Hashtable()
            {
                { "page", page },
                { "query", query },
            };

        }
    }

    public class ResultResponseSearchGameRoomInfo
    {
        public string query { get; set; }
        public uint page { get; set; }
        public uint countPages { get; set; }
        public uint perPage { get; set; }
        public uint count { get; set; }
        [JsonProperty(PropertyName = "list")]
        public List<GameRoomInfo> list { get; set; }
    }

    public class JsonRpcResponseSearchGameRoomList : BaseJsonRpcResponse
    {
        [JsonProperty(PropertyName = "result")]
        public ResultResponseSearchGameRoomInfo Result { get; set; }

    }

    public class CSearchGameRoomList : BaseRequestNORROREL<JsonRpcResponseSearchGameRoomList>
    {

        /// <summary>
        /// Holds the 1-based page of the request in flight; it is incremented after each page
        /// arrives.
        /// </summary>
        private int currenReadPage = 0;
        private List<CPageRooms> gameRoomsData;
        private SearchRoomListRequest recuest;

        private BaseNORROREL<JsonRpcResponseSearchGameRoomList>.RequestHandler SearchRoomsListSuccess;
        private BaseNORROREL<JsonRpcResponseSearchGameRoomList>.RequestHandler SearchRoomsListError;

        private CGameRoomList.ViewRooms callBackViewRooms;

        private string Query;

        public void Search(string query, CGameRoomList.ViewRooms cbvr, BaseNORROREL<JsonRpcResponseSearchGameRoomList>.RequestHandler success, BaseNORROREL<JsonRpcResponseSearchGameRoomList>.RequestHandler error)
        {

            // A search that is still paging is not interrupted; a new call is ignored.
            if (IsIO) return;

            currenReadPage = 1;
            SearchRoomsListSuccess = success;
            SearchRoomsListError = error;
            Query = query;
            callBackViewRooms = cbvr;

            IsIO = true;

            recuest = new SearchRoomListRequest(currenReadPage, query, SearchRoomListSuccess, SearchRoomListError);

            gameRoomsData = new List<CPageRooms>();

            currentRequest = recuest.Send();
            StartCoroutine(currentRequest);

            return;


        }

        /// <summary>
        /// The view callback receives the whole accumulated page list each time, not only the
        /// newest page.
        /// </summary>
        protected override void SaveData(BaseJsonRpcResponse response)
        {
            JsonRpcResponseSearchGameRoomList res = (JsonRpcResponseSearchGameRoomList)response;

            CPageRooms currentPageRooms = new CPageRooms(res.Result.page, res.Result.list);

            gameRoomsData.Add(currentPageRooms);

            callBackViewRooms(gameRoomsData);
        }

        private void SearchRoomListSuccess(BaseJsonRpcResponse response)
        {
            JsonRpcResponseSearchGameRoomList res = (JsonRpcResponseSearchGameRoomList)response;

            IsIO = false;

            SaveData(response);

            // Example: with countPages 3, the counter becomes 4 after page 3, and 3 < 4 ends the
            // loop; with countPages 0, the first page is still saved before finishing.
            currenReadPage++;

            if(res.Result.countPages < currenReadPage)
            {
                SearchRoomsListSuccess(response);
                return;
            }

            // The busy flag is raised again because the next page's request starts immediately.
            IsIO = true;

            recuest = new SearchRoomListRequest(currenReadPage, Query, SearchRoomListSuccess, SearchRoomListError);
            currentRequest = recuest.Send();
            StartCoroutine(currentRequest);

        }

        /// <summary>
        /// An error on any page stops paging; pages already received remain in gameRoomsData and
        /// have already been shown.
        /// </summary>
        private void SearchRoomListError(BaseJsonRpcResponse response)
        {
            IsIO = false;
            SearchRoomsListError(response);
        }
    }


}
