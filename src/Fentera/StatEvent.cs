using NodeCanvas.Framework;
using UnityEngine;

namespace Fentera
{
	/// <summary>
	/// Stat events trigger when a character encounters either stat changes.
	/// </summary>
	public class StatEvent : CardEvent
	{
	}
}
