/*
 * Empty SimpleEvent subclass that also implements the IMinigameEvent interface.
 */
namespace Fentera
{
	public class SimpleEventPostDiceComplete : SimpleEvent, IMinigameEvent {}
}
