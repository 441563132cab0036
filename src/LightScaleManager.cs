/*
 * Randomly varies a Light, picking its behaviour by the GameObject's exact name: a point light's
 * range drifts, and a directional light's intensity drifts, both held between minRange and
 * maxRange.
 */
using UnityEngine;

public class LightScaleManager : MonoBehaviour
{
	public float rangeNum;
	
	private float timer;
	private float timerLimit = 0.1f;
	
	public float timerLimitDirectional = 0.1f;
	
	public float minRange;
	public float maxRange;
	
	void Update()
	{
		if(name == "Point light")
		{
			ScaleLight();
			
		}
		if(name == "Directional light")
		{
			DirectionalLight();
		}
	}
	
	void DirectionalLight()
	{
		timer += Time.deltaTime;
		// Each cycle lasts 2 × timerLimitDirectional: the first half forces intensity to 0.0001,
		// and the second half adds a random step of up to ±rangeNum every frame.
		if(timer < timerLimitDirectional)
		{
			GetComponent<Light>().intensity =  0.0001f;
		}
		if(timer >= timerLimitDirectional)
		{
			if(GetComponent<Light>().intensity > minRange  && GetComponent<Light>().intensity < maxRange)
			{
			
				float randomRange = Random.Range(-rangeNum, rangeNum);
				GetComponent<Light>().intensity += randomRange;
			
			}
		
		
			if(timer >= (timerLimitDirectional * 2))
			{
				timer = 0;
			}
		}
		
		
		// Out-of-range values are pushed 1 inside the bound; with minRange 0 and maxRange 8, an
		// intensity of 9 becomes 7.
		if(GetComponent<Light>().intensity < minRange)
		{
			GetComponent<Light>().intensity = minRange + 1;
		}
		
		if(GetComponent<Light>().intensity > maxRange)
		{
			GetComponent<Light>().intensity = maxRange - 1;
		}
	}
	void ScaleLight()
	{
		timer += Time.deltaTime;
		if(timer >= timerLimit)
		{
			if(GetComponent<Light>().range > minRange  && GetComponent<Light>().range < maxRange)
			{
			
				float randomRange = Random.Range(-rangeNum, rangeNum);
				GetComponent<Light>().range += randomRange;
			
				timer = 0;
			}
		}
		
		
		if(GetComponent<Light>().range < minRange)
		{
			GetComponent<Light>().range = minRange + 1;
		}
		
		if(GetComponent<Light>().range > maxRange)
		{
			GetComponent<Light>().range = maxRange - 1;
		}
	}
}
