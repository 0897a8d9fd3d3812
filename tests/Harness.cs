/*
 * Starts one game server on a free loopback port for the whole test collection, and gives test
 * classes helpers that drive the game through its console and frame loop. ServerFixture is created
 * once. It sets GAME_SERVER to the server's address and stops the server after the last test.
 * Parallelization is off, so tests run one at a time against this shared server state and
 * environment. GameTest builds on Runtime.Frame: Frames passes game time, Until steps frames
 * against a real-time limit, and Do runs console commands one per frame. The scene helpers chain
 * in order (OpenAuthorization, SignIn, EnterRoom, SitDown), each starting from the one before.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The server stand-in on a free loopback port, with GAME_SERVER pointing at it.</summary>
    public sealed class ServerFixture : IDisposable
    {
        public readonly GameServerHost Server;

        /// <summary>
        /// Blocks until the server has started, so the address is written to GAME_SERVER only once
        /// it answers, before any test runs.
        /// </summary>
        public ServerFixture()
        {
            string url = FreeUrl();
            Server = GameServerHost.Create(new[] { "--urls", url });
            Server.App.StartAsync().GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("GAME_SERVER", url);
            // ECHO=1 in the environment turns Runtime.Echo on; any other value, or none, leaves it
            // off.
            Runtime.Echo = Environment.GetEnvironmentVariable("ECHO") == "1";
            Player.Scenes.Register();
        }

        /// <summary>A loopback address that nothing listens on.</summary>
        public static string FreeUrl()
        {
            // Binding port 0 makes the OS pick an unused port; the listener is stopped right away,
            // freeing the port for whatever binds it next, such as the game server or a Serve
            // listener.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return "http://127.0.0.1:" + port;
        }

        /// <summary>A server that answers every call with a proxy's HTML error page.</summary>
        public static readonly Lazy<string> JunkServer = new Lazy<string>(() => Serve(502, "text/html", "<html><body>502 Bad Gateway</body></html>"));

        /// <summary>A server that answers every call with the same status and body.</summary>
        public static string Serve(int status, string type, string body)
        {
            // Each call gets its own port and listener, so several fixed-answer servers can exist
            // side by side.
            string url = FreeUrl();
            var listener = new HttpListener();
            listener.Prefixes.Add(url + "/");
            listener.Start();
            // The body is encoded once, and the same bytes are written to every response.
            byte[] page = Encoding.UTF8.GetBytes(body);
            Task.Run(async () =>
            {
                // The loop never ends and the task is not awaited, so the listener answers every
                // request with the same status, type and body for the rest of the run.
                while (true)
                {
                    HttpListenerContext c = await listener.GetContextAsync();
                    c.Response.StatusCode = status;
                    c.Response.ContentType = type;
                    c.Response.OutputStream.Write(page);
                    c.Response.Close();
                }
            });
            return url;
        }

        public void Dispose()
        {
            // Starts the Preloader scene before the server stops, so the game leaves whatever
            // scene the last test ended in.
            Runtime.Start("Preloader");
            Server.App.StopAsync().Wait();
        }
    }

    /// <summary>
    /// Every class marked with Collection("game") shares this one ServerFixture: xUnit creates it
    /// before the first such test and disposes it after the last.
    /// </summary>
    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<ServerFixture> { }

    /// <summary>Drives the start program's scenes frame by frame, with its console's commands.</summary>
    [Collection("game")]
    public abstract class GameTest
    {
        protected readonly ServerFixture fixture;
        /// <summary>
        /// The server's live state; tests read and change it through State.Locked.
        /// </summary>
        protected State State { get { return fixture.Server.State; } }

        protected GameTest(ServerFixture fixture)
        {
            this.fixture = fixture;
            // xUnit builds a new test object per test, so each test gets its own prefs file under
            // a fresh GUID. It also starts with SYSTEM_LANGUAGE and GALLERY_IMAGE cleared, even
            // when an earlier test set them.
            Environment.SetEnvironmentVariable("PLAYER_PREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json"));
            Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", null);
            Environment.SetEnvironmentVariable("GALLERY_IMAGE", null);
        }

        protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

        /// <summary>
        /// Returns the first match, or null when there is none, which tests use to check that a
        /// window has closed.
        /// </summary>
        protected static T Find<T>() { return Runtime.FindAll<T>().FirstOrDefault(); }

        /// <summary>Whether the last user report holds the text.</summary>
        protected static bool Reported(string text) { return UserReportingScript.Reports.LastOrDefault()?.Contains(text) == true; }

        /// <summary>Lets seconds of game time pass.</summary>
        protected static void Frames(float seconds)
        {
            // Steps fixed 0.05-second frames until the sum reaches seconds, so Frames(1) runs
            // about 20 frames and Frames(0) runs none.
            for (float t = 0; t < seconds; t += 0.05f) Runtime.Frame(0.05f);
        }

        /// <summary>Steps frames until the condition holds, for at most some seconds of real time.</summary>
        protected static void Until(Func<bool> condition, double seconds = 10)
        {
            // The limit is wall-clock time, not game time, since each step passes only 0.05
            // seconds of game time however long the wait lasts.
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                // On timeout, the last eight log lines go into the exception message.
                if (clock.Elapsed.TotalSeconds > seconds) throw new TimeoutException("condition not reached; last log: " + string.Join("\n", Runtime.Log.TakeLast(8)));
                Runtime.Frame(0.05f);
                // Sleeping a millisecond between frames gives background work, such as server
                // replies, a chance to finish before the next check.
                Thread.Sleep(1);
            }
        }

        /// <summary>Console commands, as typed at the start program: one a frame.</summary>
        protected static void Do(params string[] commands)
        {
            foreach (string c in commands)
            {
                // A fresh writer per command, so one command's error output never fails a later
                // command.
                var output = new StringWriter();
                PlayerConsole.Execute(c, output, out float wait);
                // Any output containing "error:" fails the test at once, before further commands
                // run.
                if (output.ToString().Contains("error:")) throw new InvalidOperationException(output.ToString());
                Runtime.Frame(0.05f);
                // After its one frame, a command can ask for more game time through wait, as the
                // "wait 1" command does.
                Frames(wait);
            }
        }

        /// <summary>Runs the action with GAME_SERVER pointing elsewhere, by default where nothing answers, then brings the server back.</summary>
        protected static void Offline(Action action, string server = null)
        {
            string live = Environment.GetEnvironmentVariable("GAME_SERVER");
            // With no server given, a fresh free port is used, so every request fails to connect.
            Environment.SetEnvironmentVariable("GAME_SERVER", server ?? ServerFixture.FreeUrl());
            // The finally restores the live address even when the action throws, so a failing test
            // never leaves later tests offline.
            try { action(); }
            finally { Environment.SetEnvironmentVariable("GAME_SERVER", live); }
        }

        protected UserRecord NewUser(uint balance = 100000)
        {
            return State.Locked(() =>
            {
                // Ids come from the server's counter inside Locked, so phone and nickname stay
                // unique across tests sharing the state; for id 5 the phone is "+77000000005" and
                // the nickname "user5".
                ulong id = State.NextId();
                var u = new UserRecord
                {
                    Id = id, Phone = "+7" + (7000000000 + id), Password = "secret1", Nickname = "user" + id, CountryId = 1,
                    Balance = balance, Created = State.Now(),
                };
                State.Users.Add(u);
                return u;
            });
        }

        protected void OpenAuthorization()
        {
            // Always restarts from the Preloader scene, so sign-in takes the same path whatever
            // scene the previous test left.
            Runtime.Start("Preloader");
            Frames(0.1f);
            Do("call PreloaderManager.OnPressSkipBTN");
            // Waiting for the country code text keeps later commands from running before the
            // authorization window has filled it in.
            Until(() => Scene == "Authorization" && Find<WindowAuthorization>().textCountryCode.text != "");
        }

        protected void SignIn(UserRecord u)
        {
            OpenAuthorization();
            // The phone field takes the number without its first two characters: "+77000000005" is
            // typed as "7000000005".
            Do("set WindowAuthorization.inputNumberPhone " + u.Phone.Substring(2), "set WindowAuthorization.inputPasswordHide " + u.Password,
                "call WindowAuthorization.OnClickLoginIn");
            Until(() => Scene == "MainMenu");
            Frames(0.1f);
        }

        protected RoomRecord NewRoom(int capacity = 3, string password = null)
        {
            // A room is private exactly when a password is given; capacity is cast to byte.
            return State.Locked(() => State.AddRoom("room" + State.NextId(), password != null, 1, 4, (byte)capacity, password, 0));
        }

        /// <summary>Signs in, opens the lobby and taps the room's row.</summary>
        protected void EnterRoom(UserRecord u, RoomRecord room)
        {
            SignIn(u);
            Do("call WindowMainMenu.OnClickWindowRooms");
            Until(() => Runtime.FindAll<CRoomItem>().Any(r => r.textNameRoom.text == room.Name));
            // The row is tapped by calling its handler directly, not through a console command.
            Runtime.FindAll<CRoomItem>().First(r => r.textNameRoom.text == room.Name).OnRoomClick();
        }

        /// <summary>Enters the room, brings 1000 chips to the table and waits for the confirm request.</summary>
        protected GameRoomManager SitDown(UserRecord u, RoomRecord room)
        {
            EnterRoom(u, room);
            // Private rooms first ask for the password, which is answered from the room record.
            if (room.Privacy) Do("set WindowEnterPasswordToPrivateGameRoom.inputPassword " + room.Password, "call WindowEnterPasswordToPrivateGameRoom.OnClickOk");
            // The Game scene alone is not enough; the wait also needs gameConfirm set on
            // socketCannel before the chips are confirmed.
            Until(() => Scene == "Game" && Find<GameRoomManager>().socketCannel?.gameConfirm != null);
            Do("call WindowHowMuchMoneyYouCanUseInThisGame.OnClickExportPlay");
            Until(() => Find<WindowHowMuchMoneyYouCanUseInThisGame>() == null);
            return Find<GameRoomManager>();
        }
    }
}
