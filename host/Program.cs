// dotnet run --project host [-- [FRAMES] [STATE] [BUTTON...]]: boots the game on the stand-ins, from GameState_Init
// to the start screen (or the state named), printing the game's log and the states entered; the buttons named are
// pressed in order, standing in for the player's pad. It stops at the state (after the last press) or after FRAMES
// frames (default 3000); without a state named it stops at the start screen, or with presses runs every frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frames = args.Length > 0 && int.TryParse(args[0], out int n) ? n : 3000;
            List<string> rest = args.SkipWhile(a => int.TryParse(a, out _)).ToList();
            string stop = rest.FirstOrDefault(a => a.StartsWith("GameState_"));
            List<string> presses = rest.Where(a => a != stop).ToList();
            if (stop == null && presses.Count == 0) stop = "GameState_StartScreen";
            List<string> entered = Boot.Run(frames, stop, presses);
            Console.WriteLine("States entered: " + string.Join(" -> ", entered));
            return stop == null || entered.Contains(stop) ? 0 : 1;
        }
    }
}
