/*
 * Empty SimpleEvent subclass that also implements the IMinigameEvent interface.
 */
namespace Fentera
{
	public class SimpleEventPendulumComplete : SimpleEvent, IMinigameEvent {}
}
