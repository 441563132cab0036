// dotnet run --project host [-- FRAMES [STATE]]: boots the game on the stand-ins, from GameState_Init to the
// start screen (or the state named), printing the game's log and the states entered; stops there or after
// FRAMES frames (default 3000).
using System;
using System.Collections.Generic;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frames = args.Length > 0 ? int.Parse(args[0]) : 3000;
            string stop = args.Length > 1 ? args[1] : "GameState_StartScreen";
            List<string> entered = Boot.Run(frames, stop);
            Console.WriteLine("States entered: " + string.Join(" -> ", entered));
            return entered.Contains(stop) ? 0 : 1;
        }
    }
}
