// Boots a fresh game through the play host in its own data folder, as a player's start would.
using System;
using System.IO;
using System.Linq;
using Play;

namespace Game.Tests
{
    public sealed class Game
    {
        /// <summary>
        /// The server is started once by the static initialiser from onlineconfig.json in the test
        /// output folder, and every Game shares it.
        /// </summary>
        public static System.Net.HttpListener Server = StartServer();

        /// <summary>
        /// The explicit static constructor makes the server field start on the first use of Game,
        /// not earlier.
        /// </summary>
        static Game()
        {
        }

        public static System.Net.HttpListener StartServer()
        {
            return global::Server.StandInServer.Start(Path.Combine(AppContext.BaseDirectory, "onlineconfig.json"));
        }

        public readonly string Dir;
        public readonly Host Host = new Host(null);

        public Game(string dir = null, string scene = "Boot", Action before = null)
        {
            // Each game gets a new temp folder unless one is passed in; the folder reaches the
            // game through GAME_DATA_DIR.
            Dir = dir ?? Directory.CreateTempSubdirectory("game-").FullName;
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Dir);
            // The engine is reset before before runs, so the PlayerPrefs it writes survive into
            // Host.Start.
            UnityEngine.Engine.Reset();
            before?.Invoke();
            Host.Start(scene);
        }

        public Game Restart(Action before = null)
        {
            // Reusing Dir keeps the saved data, so the new game starts like a later launch of the
            // same player.
            return new Game(Dir, "Boot", before);
        }

        public Game RestartHome()
        {
            return Restart(() => UnityEngine.PlayerPrefs.SetInt(ZendaRa.KeyCenter.FIRST_ENTER_GAME, 1));
        }

        public void Run(params string[] commands)
        {
            foreach (var c in commands) Host.Run(c);
        }

        // A later start of the same player, after the tutorial.
        public static Game Home()
        {
            return new Game(before: () => UnityEngine.PlayerPrefs.SetInt(ZendaRa.KeyCenter.FIRST_ENTER_GAME, 1));
        }

        public string Screen
        {
            get { return Host.Show(); }
        }

        // The text an object shows, as the screen prints it.
        public string Text(string path)
        {
            return Host.Find(path).GetComponent<UnityEngine.UI.Text>().text;
        }

        public bool Logged(string text)
        {
            return Host.Log.Any(l => l.Contains(text));
        }

        public string Errors
        {
            // Only log lines that start with Exception or Error count, so an empty string means
            // none were logged.
            get { return string.Join("\n", Host.Log.Where(l => l.StartsWith("Exception") || l.StartsWith("Error"))); }
        }
    }
}
