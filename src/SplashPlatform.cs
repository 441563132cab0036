using System;

// The platforms a splash screen is shown on
[Flags]
public enum SplashPlatform
{
    /// <summary>
    /// Each platform is a single bit so values can be combined.
    /// </summary>
    PC = 1 << 0
}
