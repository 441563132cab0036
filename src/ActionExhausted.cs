/*
 * Puts the controller into a locked exhausted state with its indicators hidden, keeping the nav
 * mesh active at avoidance priority 10, and on completion shows the indicators again and sets
 * health back to full.
 */
using UnityEngine;
using Fentera;

public class ActionExhausted : ActionDisabled
{
	protected override bool DisableNavMesh
	{
		get { return false; }
	}
	
	protected override int NavAvoidancePriority
	{
		get { return 10; }
	}
	
	public override bool Begin()
	{
		Controller.SetIndicatorsVisible(false);
		
		Controller.Exhaust(null, 0.0f);
		Controller.Exhausted = new Disabled() {
			Duration = 0f,
			Locked = true,
			Time = Time.time
		};
		
		
		return base.Begin();
	}
	
	public override void Complete()
	{
		Controller.SetIndicatorsVisible(true);
		
		Destroyable destroyable = Controller.GetComponent<Destroyable>();
		if(destroyable != null)
		{
			destroyable.HealthRatio = 1.0f;
		}
		
		base.Complete();
	}
}
