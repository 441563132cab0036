/*
 * Connection type for encounter tree nodes, adding nothing to the base Connection.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

public class ETConnection : Connection
{
}
