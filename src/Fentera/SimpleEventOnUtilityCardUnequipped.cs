/*
 * Empty SimpleEvent subclass; its distinct type is its only difference.
 */
namespace Fentera
{
	public class SimpleEventOnUtilityCardUnequipped : SimpleEvent {}
}
