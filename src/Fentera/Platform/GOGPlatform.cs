/*
 * Reuses all default platform behaviour unchanged, adding no members.
 */
namespace Fentera.Platform
{
	public class GOGPlatform : DefaultPlatform
	{

	}
}
