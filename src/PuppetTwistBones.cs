/*
 * Makes twist bone transforms follow their physics joints under a PuppetMaster. It does this by
 * replaying the rotation offset recorded at start, blended by the puppet's mapping weight.
 */
using RootMotion.Dynamics;

using System;

using UnityEngine;

[Serializable]
public class PuppetTwistBone {
	[SerializeField]
	private ConfigurableJoint m_joint;

	[SerializeField]
	private Transform m_target;

	private Transform m_jointTransform;
	/// <summary>
	/// The target's rotation relative to the joint, recorded in Initiate. Map reapplies this offset
	/// to keep the two aligned.
	/// </summary>
	private Quaternion m_targetRotationRelative;

	public Transform Target { get { return m_target; } set { m_target = value; } }

	public ConfigurableJoint Joint { get { return m_joint; } set { m_joint = value; } }



	public void Initiate() {
		m_jointTransform = m_joint.transform;
		m_targetRotationRelative = Quaternion.Inverse(m_jointTransform.rotation) * m_target.rotation;
	}

	/// <summary>
	/// A weight at or below 0 leaves the target alone. At or above 1 it snaps to joint rotation
	/// times offset. Between those, it lerps from the target's current rotation. For example, 0.5
	/// moves it halfway.
	/// </summary>
	public void Map(float a_weight) {
		float weight = a_weight;

        // If weight is 0, no need to map
        if (weight <= 0f) return;

        // If weight is 1, full mapping without overhead
        if (weight >= 1f) {
            m_target.rotation = m_jointTransform.rotation * m_targetRotationRelative;
            return;
        }

        // Mapping with weighting
        m_target.rotation = Quaternion.Lerp(m_target.rotation, m_jointTransform.rotation * m_targetRotationRelative, weight);
    }
}

public class PuppetTwistBones : MonoBehaviour {
	[SerializeField]
	private PuppetTwistBone[] m_bones;

	private PuppetMaster m_puppetMaster;

    private bool m_initiated;





    public PuppetTwistBone[] Bones { get { return m_bones; } }





	/// <summary>
	/// Bones are initiated in Awake. Start repeats this only if that run did not complete, since
	/// m_initiated becomes true only after every bone has been initiated.
	/// </summary>
	private void Awake() {
		m_puppetMaster = GetComponent<PuppetMaster>();

		Initiate();
	}

	private void Start() {
        if (!m_initiated) {
			Initiate();
		}
    }

	private void LateUpdate() {
		// Get the weight of the puppet master
		float weightMinusExcluded = m_puppetMaster.mappingWeight * m_puppetMaster.mappingBlend;

		// Go through all the twist mappings
		for (int i = 0; i < m_bones.Length; i++) {
			PuppetTwistBone twistBone = m_bones[i];

			// Map the twist
			twistBone.Map(weightMinusExcluded);
		}
	}





	private void Initiate() {
		m_initiated = false;
		
        for (int i = 0; i < m_bones.Length; i++) {
            PuppetTwistBone twistBone = m_bones[i];
            twistBone.Initiate();
        }

        m_initiated = true;
	}
}
