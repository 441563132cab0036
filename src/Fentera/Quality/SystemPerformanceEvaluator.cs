/*
 * Rates the machine's graphics capability as a SystemPerformance value for quality auto-detection.
 * EvalulateSystemPerformance returns only the GPU rating. That rating comes from the device name
 * and vendor, with a fallback on reported video memory. GPUBenchmark is a separate timing probe
 * using large offscreen textures, and the rating does not call it.
 */
using System.Text.RegularExpressions;
using UnityEngine;

namespace Fentera.Quality
{
    public static class SystemPerformanceEvaluator
    {
        public static SystemPerformance EvalulateSystemPerformance()
        {
            SystemPerformance gpuPerf = EvalulateGPUPerformance();

            return gpuPerf;
        }

        /// <summary>
        /// Blits one 4096 by 4096 texture into another 15 times and returns the fastest run in
        /// Stopwatch ticks, whose length depends on Stopwatch.Frequency. int.MaxValue means the
        /// benchmark shader was not found.
        /// </summary>
        public static int GPUBenchmark()
        {
            System.Diagnostics.Stopwatch benchmarkTime = new System.Diagnostics.Stopwatch();

            Shader benchmarkShader = Shader.Find("Hidden/PerformanceBenchmark");
            Material benchmarkMaterial = null;
            if (benchmarkShader)
            {
                benchmarkMaterial = new Material(benchmarkShader);
            }
            else
            {
                Debug.LogError("Could not find benchmark shader");
                return int.MaxValue;
            }

            RenderTexture target = new RenderTexture(4096, 4096, 0);
            RenderTexture result = new RenderTexture(4096, 4096, 0);
            target.wrapMode = TextureWrapMode.Repeat;
            result.wrapMode = TextureWrapMode.Repeat;
            // The minimum rather than the average is kept, so a single slow run does not raise the
            // result.
            long fastestResult = long.MaxValue;
            for (int index = 0; index < 15; ++index)
            {
                benchmarkTime.Start();
                UnityEngine.Graphics.Blit(target, result, benchmarkMaterial);
                benchmarkTime.Stop();

                if (benchmarkTime.ElapsedTicks < fastestResult)
                {
                    fastestResult = benchmarkTime.ElapsedTicks;
                }
                // Reset clears the elapsed ticks so each run is timed on its own; without it the
                // times would accumulate.
                benchmarkTime.Reset();
            }
            // Unbinds the active render target before the textures are destroyed.
            RenderTexture.active = null;
            Object.Destroy(target);

            Object.Destroy(result);

            return (int)fastestResult;
        }

        /// <summary>
        /// Takes the largest number in the device name and checks it against bands for one vendor;
        /// otherwise it rates by video memory.
        /// </summary>
        static SystemPerformance EvalulateGPUPerformance()
        {
            string gpu = SystemInfo.graphicsDeviceName;
            int numberInName = 0;

            // Scans every run of digits and keeps the largest: a name containing 12 and 530 gives
            // 530. A run too long for int fails TryParse, yields 0 and leaves the maximum
            // unchanged. A name with no digits leaves 0.
            Match match = Regex.Match(gpu, @"\d+");
            for (; match != null && !string.IsNullOrEmpty(match.Value); match = match.NextMatch())
            {
                int i;
                int.TryParse(match.Value, out i);
                numberInName = Mathf.Max(numberInName, i);
            }

            // Exact, case-sensitive match on the vendor string; any other vendor goes straight to
            // the memory bands.
            if (SystemInfo.graphicsDeviceVendor == "Intel")
            {
                //Intel HD 4000 is pretty terrible. It's the first HD graphics that let players use post effects without completely destroying the game.
                //For this reason, we want to encourage players with the HD4000 to download the game/play on PC, if possible.
                //So we set it low with this performance check.
                if (numberInName > 1000)
                {
                    // Above 1000, below 4000 is Low and 4000 to 4999 is Medium; 5000 or more falls
                    // through to the memory check.
                    if (numberInName < 4000)
                    {
                        return SystemPerformance.Low;
                    }
                    else if (numberInName < 4600)
                    {
                        return SystemPerformance.Medium;
                    }
                    else if (numberInName < 5000)
                    {
                        return SystemPerformance.Medium;
                    }
                }
                else//Intel HD
                {
                    //Anything up to and including 510. Treat as low performance
                    //Anything up to and including 530. Treat as low performance.
                    //Anything between 530-600. Treat as medium.
                    //Anything between 610-630. Treat as medium.
                    //Anything between 640-700. Treat as medium.
                    if (numberInName <= 510)
                    {
                        return SystemPerformance.Low;
                    }
                    else if (numberInName > 510 && numberInName <= 530)
                    {
                        return SystemPerformance.Low;
                    }
                    else if (numberInName > 530 && numberInName <= 600)
                    {
                        return SystemPerformance.Medium;
                    }
                    else if (numberInName >= 610 && numberInName <= 630)
                    {
                        return SystemPerformance.Medium;
                    }
                    else if (numberInName >= 640 && numberInName <= 700)
                    {
                        return SystemPerformance.Medium;
                    }
                }
            }

            // Reached by other vendors and by numbers outside the vendor bands, such as 605, 635,
            // 800 or 5000.
            int vramSize = SystemInfo.graphicsMemorySize;
            // Sizes are in megabytes: below 512 is Low, 512 to 2048 Medium, 2049 to 7999 High, and
            // 8000 and up Extreme. For example, 4096 rates High.
            if (vramSize < 512)
            {
                return SystemPerformance.Low;
            }
            else if (vramSize <= 2048)
            {
                return SystemPerformance.Medium;
            }
            else if (vramSize < 8000)
            {
                return SystemPerformance.High;
            }
            return SystemPerformance.Extreme;
        }
    }
}
