/*
 * Scales an AudioSource's volume and pitch each frame by how fast its transform moves or turns,
 * relative to the volume and pitch the source had at Awake.
 */
using UnityEngine;
using NodeCanvas.Tasks.Actions;

[RequireComponent(typeof(AudioSource))]
public class MovementControlledAudioSource : MonoBehaviour {

	public enum Mode
	{
		Position,
		Rotation
	}

	[SerializeField] Mode m_mode = Mode.Position;
	[SerializeField] float m_minVolumeScalar = 1f;
	[SerializeField] float m_maxVolumeScalar = 1f;
	[SerializeField] float m_minPitchScalar = 1f;
	[SerializeField] float m_maxPitchScalar = 1f;
	[SerializeField] float m_minSpeed;
	[SerializeField] float m_maxSpeed = 1f;
	[SerializeField, Range(0f, 10f)] float m_blendRate = 10f;

	float m_deltaPosition;
	float m_deltaRotation;
	Vector3 m_previousPosition;
	Vector3 m_previousEulerRotation;
	AudioSource m_source;
	float m_initialVolume;
	float m_initialPitch;
	
	void Awake () {
		m_previousPosition = transform.position;
		m_previousEulerRotation = transform.eulerAngles;
		m_source = GetComponent<AudioSource>();
		m_initialVolume = m_source.volume;
		m_initialPitch = m_source.pitch;
	}
	
	void Update () {

		float t = 0, volumeScalar = 0, pitchScalar = 0;

		if (m_mode == Mode.Position)
		{
			m_deltaPosition = ((transform.position - m_previousPosition).magnitude / Time.deltaTime);
			// Maps speed onto 0..1 between the min and max speeds. Mathf.Lerp clamps t, so
			// anything slower than min uses the min scalars and anything faster than max uses the
			// max ones. For example, min 0, max 4 and speed 2 give t 0.5.
			t = (m_deltaPosition - m_minSpeed) / (m_maxSpeed - m_minSpeed);
			volumeScalar = Mathf.Lerp(m_minVolumeScalar, m_maxVolumeScalar, t);
			pitchScalar = Mathf.Lerp(m_minPitchScalar, m_maxPitchScalar, t);
		}
		else
		{
			// Measures the change in Euler angles in degrees per second.
			m_deltaRotation = ((transform.eulerAngles - m_previousEulerRotation).magnitude / Time.deltaTime);
			t = (m_deltaRotation - m_minSpeed) / (m_maxSpeed - m_minSpeed);
			volumeScalar = Mathf.Lerp(m_minVolumeScalar, m_maxVolumeScalar, t);
			pitchScalar = Mathf.Lerp(m_minPitchScalar, m_maxPitchScalar, t);
		}
		
		// Moves volume and pitch toward their targets by at most blendRate per second, so changes
		// ease in rather than jump.
		m_source.volume = Mathf.MoveTowards(m_source.volume, m_initialVolume * volumeScalar, m_blendRate * Time.deltaTime);
		m_source.pitch = Mathf.MoveTowards(m_source.pitch, m_initialPitch * pitchScalar, m_blendRate * Time.deltaTime);

		// Stored after use so the next frame measures only the distance covered in that frame.
		m_previousPosition = transform.position;
		m_previousEulerRotation = transform.eulerAngles;
	}
}
