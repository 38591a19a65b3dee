/*
 * Reads the flags, builds one host, then echoes and runs each line from standard input until quit
 * or end of input. Any exception thrown by a command is printed as its message and the loop goes
 * on. An unknown flag prints usage and returns 2; otherwise it returns 0.
 */
using System;
using System.IO;
using UnityEngine;

namespace Runner.Host
{
    /// <summary>
    /// The start: dotnet run --project example -- [--scene NAME] [--online] [--data DIR], then one
    /// command a line on standard input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Without --data, the data folder is runner-data under the current directory.
            string scene = "Start", data = Path.Combine(Environment.CurrentDirectory, "runner-data");
            bool online = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--scene": scene = args[++i]; break;
                    case "--data": data = Path.GetFullPath(args[++i]); break;
                    case "--online": online = true; break;
                    default:
                        Console.Error.WriteLine("usage: [--scene NAME] [--online] [--data DIR]");
                        return 2;
                }
            }
            // Engine output is hooked before the host exists, so messages from loading the first
            // scene are printed too.
            Engine.Output += Console.WriteLine;
            var host = new GameHost(data, scene, online);
            if (online) Console.WriteLine("promo settings served through " + GameHost.PromoAddress);
            Console.WriteLine(host.Status());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // The echo puts each command in the transcript just above its results.
                Console.WriteLine("> " + line);
                try
                {
                    if (!host.Run(line, Console.WriteLine)) break;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            return 0;
        }
    }
}
