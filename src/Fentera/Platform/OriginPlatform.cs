/*
 * Adds nothing to DefaultPlatform and inherits its behaviour unchanged.
 */
namespace Fentera.Platform
{
    public class OriginPlatform : DefaultPlatform
    {
    }
}
