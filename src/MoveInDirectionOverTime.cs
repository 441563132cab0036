using UnityEngine;

public class MoveInDirectionOverTime : MonoBehaviour {

	[SerializeField]
	private Vector3 m_direction;	// DON'T FORGET TO NORMALIZE BEFOREHAND
	[SerializeField]
	private float m_speed;
	public float delay;	// in seconds
	float timer;	// in seconds
	bool run = false;
	
	// Update is called once per frame
	void Update ()
    {
		if(!run)	// wait until the timer passes the delay, then set 'run' to true
		{
			timer += Time.deltaTime;
			if(timer > delay)
			{
				// run is never cleared, so the delay applies only once.
				run = true;
			}
		}
		
		if(run == true)	// run means that the timer has hit the delay
		{
			// Translate moves in local space by default. Speed scales with the direction's length,
			// hence normalizing it first.
			transform.Translate(m_direction * Time.deltaTime * m_speed);	// if you want a ton of movement/speed, just make the variable m_speed a high/big number
		}
	}
}
