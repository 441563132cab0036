/*
 * Float variant of the stat modification getter, registered under its own editor name.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Get Modifications (Float)")]
[Category("Player Stats")]
public class GetPlayerFloatStatModification : GetPlayerStatModification<float>
{
	public GetPlayerFloatStatModification () {}
}
