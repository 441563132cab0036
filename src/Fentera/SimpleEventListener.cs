namespace Fentera
{
	/// <summary>
	/// We require an exact type not a subtype event so EventNode works as expected.
	/// </summary>
	public class SimpleEventListener : EventListener<SimpleEvent>
	{
	}
}
