/*
 * Empty SimpleEvent subclass that also implements the IMinigameEvent interface.
 */
namespace Fentera
{
	public class SimpleEventPendulumSetup : SimpleEvent, IMinigameEvent {}
}
