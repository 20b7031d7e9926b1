// The start: starts the stand-in server, boots the game in a scene (default Boot) and runs the typed commands of standard input.
using System;
using System.IO;

namespace Play
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server.StandInServer.Start(Path.Combine(AppContext.BaseDirectory, "onlineconfig.json"));
            var host = new Host(Console.WriteLine);
            host.Start(args.Length > 0 ? args[0] : "Boot");
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                host.Run(line);
            }
        }
    }
}
