/*
 * Periodically plays one randomly chosen spider animation. After a random 20–40 second wait it
 * activates and plays one of five objects, hides and stops all of them ten seconds later, then
 * rolls a new wait.
 */
using UnityEngine;

public class SpiderBehaviour : MonoBehaviour
{
	public GameObject Spider_Book;
	public GameObject Spider_Peak;
	public GameObject Spider_Run;
	
	public GameObject Spider_Book_Right;
	public GameObject Spider_Peak_Right;
	
	private float timer;
	public float randomDelay;
	
	private int randomEvent;
	
	private bool allowGetRandom = true;
	// Use this for initialization
	void Start()
	{
		randomDelay = Random.Range(20f, 40f);
	}
	
	// Update is called once per frame
	void Update()
	{
		timer += Time.deltaTime;
		if(timer >= randomDelay && timer <= randomDelay+1 && allowGetRandom == true)
		{
			// The integer Random.Range excludes 9, giving 0–8: the four book and peak objects each
			// get 2 of the 9 outcomes, and Spider_Run gets 1.
			randomEvent = Random.Range(0,9);
			if(randomEvent == 0||randomEvent == 1)
			{
				Spider_Book.SetActive(true);
				Spider_Book.transform.GetComponent<Animation>().Play();
			}
			if(randomEvent == 2||randomEvent == 3)
			{
				Spider_Peak.SetActive(true);
				Spider_Peak.transform.GetComponent<Animation>().Play();
			}
			if(randomEvent == 4||randomEvent == 5)
			{
				Spider_Book_Right.SetActive(true);
				Spider_Book_Right.transform.GetComponent<Animation>().Play();
			}
			if(randomEvent == 6||randomEvent == 7)
			{
				Spider_Peak_Right.SetActive(true);
				Spider_Peak_Right.transform.GetComponent<Animation>().Play();
			}
			if(randomEvent == 8)
			{
				Spider_Run.SetActive(true);
				Spider_Run.transform.GetComponent<Animation>().Play();
			}
			// Clearing the flag stops the one-second window from picking again on later frames.
			allowGetRandom = false;
			
		}
		
		// It runs once per cycle because timer and the flag are reset inside, which starts the
		// next wait.
		if(timer >= randomDelay+10 && timer <= randomDelay + 11)
		{
			Spider_Book.SetActive(false);
			Spider_Peak.SetActive(false);
			Spider_Book_Right.SetActive(false);
			Spider_Peak_Right.SetActive(false);
			Spider_Run.SetActive(false);
			
			Spider_Book.transform.GetComponent<Animation>().Stop();
			Spider_Peak.transform.GetComponent<Animation>().Stop();
			Spider_Run.transform.GetComponent<Animation>().Stop();
			Spider_Book_Right.transform.GetComponent<Animation>().Stop();
			Spider_Peak_Right.transform.GetComponent<Animation>().Stop();
			
			randomDelay = Random.Range(20f, 40f);
			timer = 0;
			allowGetRandom = true;
		}
	}
}
