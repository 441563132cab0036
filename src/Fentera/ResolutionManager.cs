using System.Collections.Generic;
using System.Linq;

namespace Fentera
{
    using UnityEngine;
    
    /// <summary>
    /// Both lists are built on first read and never rebuilt by this class, so display changes after
    /// that are not picked up.
    /// </summary>
    public static class ResolutionManager
    {
        /// <summary>
        /// Window is 1.6 (16:10) to about 2.44 (22:9). So 16:9 (1.78) and 21:9 (2.33) pass, but 4:3
        /// (1.33) and 5:4 (1.25) are dropped.
        /// </summary>
        static readonly AspectRatio s_minimumAllowedAspectRatio = new AspectRatio(16, 10);
        static readonly AspectRatio s_maximumAllowedAspectRatio = new AspectRatio(22,9);
        static Resolution[] s_resolutions;
        static int[] s_supportedRefreshRates;

        /// <summary>
        /// The available resolutions of the screen. All supported resolutions that are within an aspect ratio that could fit the game are inlcuded
        /// </summary>
        public static Resolution[] Resolutions
        {
            get
            {
                if (s_resolutions == null)
                {
                    UpdateAvailableResolutions();
                }
                return s_resolutions;
            }
        }

        /// <summary>
        /// The supported refresh rates of the current display
        /// </summary>
        public static int[] SupportedRerfeshRates
        {
            get
            {
                if (s_supportedRefreshRates == null)
                {
                    UpdateAvailableRefreshRates();
                }
                return s_supportedRefreshRates;
            }
        }

        /// <summary>
        /// The width of the screen (in pixels)
        /// </summary>
        public static int Width { get { return Screen.width; } }

        /// <summary>
        /// The height of the screen (in pixels)
        /// </summary>
        public static int Height { get { return Screen.height; } }

        /// <summary>
        /// Is the game playing in fullscreen
        /// </summary>
        public static bool Fullscreen { get { return Screen.fullScreen; } }

        /// <summary>
        /// The refresh rate of the current display
        /// </summary>
        public static int RefreshRate { get { return Screen.currentResolution.refreshRate; } }

        /// <summary>
        /// The currently set resolution
        /// </summary>
        public static Resolution CurrentResolution
        {
            get
            {
                var resolution = Screen.currentResolution;
                return new Resolution(resolution.width, Screen.currentResolution.height);
            }
        }

        public static void SetResolution(int a_width, int a_height, bool a_fullscreen, int a_preferredRefreshRate = 0)
        {
           Screen.SetResolution(a_width, a_height, a_fullscreen, a_preferredRefreshRate);
        }

        static void UpdateAvailableResolutions()
        {
            var resolutions = new List<Resolution>(Screen.resolutions.Length);
            for (int i = 0; i < Screen.resolutions.Length; i++)
            {
                // Refresh rate is discarded, so modes that differ only in refresh rate collapse
                // into one entry through the value-equality Contains below.
                var resolution = new Resolution(Screen.resolutions[i].width, Screen.resolutions[i].height);
                if (IsResolutionAspectAcceptable(resolution) && !resolutions.Contains(resolution))
                {
                    resolutions.Add(resolution);
                }
            }

            // Largest first: widest, then tallest. Index 0 is the biggest acceptable mode, and
            // every index returned by this class refers to this order.
            resolutions = resolutions.OrderByDescending(o => o.Width).ThenByDescending(o => o.Height).ToList();
            s_resolutions = resolutions.ToArray();
        }

        static void UpdateAvailableRefreshRates()
        {
            var rates = new List<int>();
            
            for (int i = 0; i < Screen.resolutions.Length; i++)
            {
                // Rates come from every mode, not only those that pass the aspect filter. They are
                // deduplicated and sorted ascending.
                if (!rates.Contains(Screen.resolutions[i].refreshRate))
                {
                    rates.Add(Screen.resolutions[i].refreshRate);
                }
            }

            rates.Sort();

            s_supportedRefreshRates = rates.ToArray();
        }

        static bool IsResolutionAspectAcceptable(Resolution a_resolution)
        {
            float aspect = (float)a_resolution.Width / (float)a_resolution.Height;
            float minAspect = (float)s_minimumAllowedAspectRatio.Width / (float)s_minimumAllowedAspectRatio.Height;
            float maxAspect = (float)s_maximumAllowedAspectRatio.Width / (float)s_maximumAllowedAspectRatio.Height;
            return (aspect >= minAspect && aspect <= maxAspect);
        }

        /// <summary>
        /// A missing width or height key yields a zeroed Resolution, which
        /// GetResolutionIndexFromPlayerPrefs reads as "not stored".
        /// </summary>
        static Resolution GetResolutionFromPlayerPrefs()
        {
            var resolution = new Resolution();
            int width = PlayerPrefs.GetInt("Screenmanager Resolution Width", -1);
            int height = PlayerPrefs.GetInt("Screenmanager Resolution Height", -1);

            Debug.Log("Resolution from player prefs: " + width + "x" + height);
            if (width == -1 || height == -1)
            {
                return resolution;
            }

            resolution.Width = width;
            resolution.Height = height;
            return resolution;
        }

        /// <summary>
        /// Gets the resolution index that was previously chosen by the player (stored in PlayerPrefs). Check if the return value is -1 if the resolution was not stored.
        /// </summary>
        public static int GetResolutionIndexFromPlayerPrefs()
        {
            var resolution = GetResolutionFromPlayerPrefs();
            if (resolution.Width == 0 || resolution.Height == 0)
            {
                return -1;
            }

            // Also returns -1 when the stored size is no longer in the filtered list, for example
            // if its aspect falls outside the window.
            for (int i = 0; i < Resolutions.Length; i++)
            {
                if (Resolutions[i].Width == resolution.Width && Resolutions[i].Height == resolution.Height)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Estimates whether the current display is a retina display or not
        /// </summary>
        public static bool IsCurrentDisplayRetina()
        {
            // Screen.dpi is 0 when Unity cannot determine it, so an unknown display reports false.
            return Screen.dpi >= 100;
        }

        /// <summary>
        /// Gets the index of the resolution that is the same aspect ratio as the current resolution, but is half the size. Returns -1 if one can not be found
        /// </summary>
        public static int GetDownsampledResolutionIndex()
        {
            // Needs at least one acceptable resolution, otherwise indexing 0 throws. Worked
            // example: 2560x1440 halves to 1280x720, with aspect 1.7778. Scanning from largest,
            // the first same-aspect mode no bigger than that is returned. 1366x768 (1.7786) fails
            // Mathf.Approximately and is skipped.
            Resolution currentResolution = Resolutions[0];
            Resolution downsampled = new Resolution((int)(currentResolution.Width/2.0f), (int)(currentResolution.Height/2.0f));
            float downsampleAspect = (float)downsampled.Width / (float)downsampled.Height;
            for (int i = 0; i < Resolutions.Length; i++)
            {
                float aspect = (float)Resolutions[i].Width / (float)Resolutions[i].Height;
                if (Mathf.Approximately(downsampleAspect, aspect) && Resolutions[i].Width <= downsampled.Width && Resolutions[i].Height <= downsampled.Height)
                {
                    return i;
                }
            }
            return -1;         
        }

        /// <summary>
        /// Own type rather than UnityEngine.Resolution. It has no refresh rate and uses default
        /// struct equality, which List.Contains relies on.
        /// </summary>
        public struct Resolution
        {
            public int Width;
            public int Height;

            public Resolution(int a_width, int a_height)
            {
                Width = a_width;
                Height = a_height;
            }
        }

        public struct AspectRatio
        {
            public int Width;
            public int Height;

            public AspectRatio(int a_width, int a_height)
            {
                Width = a_width;
                Height = a_height;
            }
        }
    }
}
