// dotnet run --project host [-- [FRAMES] [STATE] [BUTTON...]]: boots the game on the stand-ins from GameState_Init,
// printing the game's log, the states entered and at the end the menu and logo shown and the music's volume; the
// buttons named are pressed in order, standing in for the player's pad. It stops at the state named (once the last
// press is made) or after FRAMES frames (default 3000), then quits; with no argument at all, at the start screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            bool framesGiven = args.Length > 0 && int.TryParse(args[0], out _);
            int frames = framesGiven ? int.Parse(args[0]) : 3000;
            List<string> rest = args.Skip(framesGiven ? 1 : 0).ToList();
            string stop = rest.FirstOrDefault(a => a.StartsWith("GameState_"));
            List<string> presses = rest.Where(a => a != stop).ToList();
            if (stop == null && presses.Count == 0 && !framesGiven) stop = "GameState_StartScreen";
            List<string> entered = Boot.Run(frames, stop, presses);
            Console.WriteLine("States entered: " + string.Join(" -> ", entered));
            // What the screen shows at the end: the menu on top and, on the start screen, the logo (its language's); and
            // the music's volume setting with the level it gives the mixer.
            Menu shown = MenuManager.Instance == null ? null : ((MenuManager.StackPriority[])Enum.GetValues(typeof(MenuManager.StackPriority)))
                .Reverse().Select(MenuManager.Instance.CurrentMenu).FirstOrDefault(m => m != null);
            if (shown != null) Console.WriteLine("Menu shown: " + shown.name);
            if (StartScreenController.Instance != null)
                foreach (UnityEngine.Transform logo in StartScreenController.Instance.transform)
                    if (logo.name.EndsWith("Logo") && logo.gameObject.activeSelf) Console.WriteLine("Logo shown: " + logo.name);
            if (Fentera.Settings.SettingsManager.Instance != null && SoundManager.Instance.Mixer.GetFloat("MusicVolume", out float level))
                Console.WriteLine("Music volume: " + Fentera.Settings.SettingsManager.Instance.AudioSettings.MusicVolume + " (mixer: " + level.ToString("0.00") + " dB)");
            // The game quits.
            Boot.Stop();
            return stop == null || entered.Contains(stop) ? 0 : 1;
        }
    }
}
