/*
 * Int variant of the stat modification getter, registered under its own editor name.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Get Modifications (Int)")]
[Category("Player Stats")]
public class GetPlayerIntStatModification : GetPlayerStatModification<int>
{
	public GetPlayerIntStatModification () {}
}
