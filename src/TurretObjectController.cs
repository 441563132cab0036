/*
 * Each frame, while the turret is alive and the game is in level play, turns its yaw and pitch
 * nodes toward the player's aim point. Each node turns by at most m_rotateSpeed degrees per
 * second.
 */
using System;
using UnityEngine;

public class TurretObjectController : ObjectController
{
	[SerializeField]
	private string m_yawAttachNode;
	[SerializeField]
	private string m_pitchAttachNode;
	[SerializeField]
	private float m_rotateSpeed = 90.0f;

	protected Destroyable Destroyable
	{
		get { return GetComponent<Destroyable>(); }
	}

	protected override void Update()
	{
		base.Update();

		if (Destroyable.IsDead == true)
		{
			return;
		}

		if (Game.Instance.ActiveGameState as GameState_Level_Play == null)
		{
			return;
		}

		if (PlayerController.Instance != null)
		{
			Transform playerTransform = PlayerController.Instance.GetComponent<Targetable>().AimTransform;
			Transform attachTransform = Model.FindAttachNode("ranged_proxy");

			Vector3 toPlayer = playerTransform.position - attachTransform.position;
			Vector3 toPlayerDir = toPlayer.normalized;

			Vector3 toPlayerYaw = toPlayerDir;
			toPlayerYaw.y = 0.0f;
			toPlayerYaw.Normalize();

			// QuickAngle gives an unsigned angle from the turret's forward direction. A target on
			// the turret's left side (negative dot product with its right) flips the angle
			// negative, so the yaw node turns the right way.
			float yawAngle = MathUtils.QuickAngle(transform.forward, toPlayerYaw);
			if (Vector3.Dot(transform.right, toPlayerYaw) < 0.0f)
			{
				yawAngle = -yawAngle;
			}

			// Pitch is derived from the vertical part of the unit direction, and a target above
			// the node gives a negative angle.
			float pitchAngle = -Mathf.Asin(toPlayerDir.y) * 57.295780181884766f;

			// Rotate.
			if (string.IsNullOrEmpty(m_yawAttachNode) == false)
			{
				Transform yawTransform = Model.FindAttachNode(m_yawAttachNode);

				Vector3 localEulers = yawTransform.localEulerAngles;
				// Yaw is written to the node's local z axis, and MoveTowardsAngle takes the
				// shortest way around the circle. For example, a speed of 90 at 0.02 s per frame
				// turns the node at most 1.8 degrees in that frame.
				localEulers.z = Mathf.MoveTowardsAngle(localEulers.z, yawAngle, m_rotateSpeed * Time.deltaTime);
				yawTransform.localEulerAngles = localEulers;
			}

			if (string.IsNullOrEmpty(m_pitchAttachNode) == false)
			{
				Transform pitchTransform = Model.FindAttachNode(m_pitchAttachNode);
				Vector3 localEulers = pitchTransform.localEulerAngles;
				localEulers.x = Mathf.MoveTowardsAngle(localEulers.x, pitchAngle, m_rotateSpeed * Time.deltaTime);
				pitchTransform.localEulerAngles = localEulers;
			}
		}
	}
}
