/*
 * Abstract base for action tasks that are watched through a camera and an optional menu. OnExecute
 * is sealed and only starts Setup. Setup pushes the menu, adds the subclass's camera and, when
 * YieldOnCamera is true, waits for the blend. Subclasses finish by running TransitionCameraOut
 * before EndAction. It looks ahead in the graph for the next ObservableTask and leaves the camera
 * and menu in place when that task uses the same camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public abstract class ObservableTask : ActionTask
{
	public abstract ICameraProperties Camera { get; }

	protected virtual bool YieldOnCamera
	{
		get { return true; }
	}

	protected virtual Menu Menu
	{
		get { return MenuManager.Instance.MapMenu; }
	}

	// Methods
	protected sealed override void OnExecute()
	{
		base.OnExecute();

		StartCoroutine(Setup());
	}

	protected virtual IEnumerator Setup()
	{
		Menu menu = Menu;
		if (menu != null)
		{
			// Push is retried once per frame until it returns true, so Setup does not go on to the
			// camera until the menu is on the stack.
			while (!MenuManager.Instance.Push(menu))
			{
				yield return null;
			}
		}

		CardCamera cardCamera = CardCamera.Instance;
		cardCamera.Add(Camera);

		if (YieldOnCamera)
		{
			yield return StartCoroutine(cardCamera.WaitForBlend());
		}
	}

	protected IEnumerator TransitionCameraOut()
	{
		//Peek at the next observable task
		ObservableTask nextTask = null;
		ActionNode actionNode = node as ActionNode;
		if (actionNode != null)
		{
			ActionList actionList = actionNode.Action as ActionList;
			if (actionList != null)
			{
				// First look at the action right after the current one in the same ActionList;
				// only if that is not an ObservableTask does the search go through condition
				// nodes.
				int nextIndex = actionList.CurrentActionIndex + 1;
				if (nextIndex < actionList.actions.Count)
				{
					nextTask = actionList.actions[nextIndex] as ObservableTask;
				}
			}
		}

		if (nextTask == null)
		{
			nextTask = GetNextObservableTask(node as ConditionNode);
		}

		//Get the next camera
		ICameraProperties nextCamera = null;
		if (nextTask != null)
		{
			nextCamera = nextTask.Camera;
		}

		//If they are the same, leave the camera where it is and let the actual next observable task transition it later
		CardCamera cardCamera = CardCamera.Instance;
		// When the next task uses this same camera, nothing is removed or added, so the view stays
		// put and the next task takes over the camera without a cut.
		if (nextCamera != Camera)
		{
			cardCamera.Remove(Camera, 0.0f);
			if (nextCamera != null)
			{
				cardCamera.Add(nextCamera);
			}
		}

		yield return StartCoroutine(cardCamera.WaitForBlend());

		//Only pop if we don't have another camera
		if (nextCamera == null && Menu != null)
		{
			//Pop the menu
			MenuManager menuManager = MenuManager.Instance;
			// Pop is retried once per frame until it succeeds, then the loop below waits for the
			// menu's stack to finish transitioning before the task may end.
			while (!menuManager.Pop(MenuManager.StackPriority.Primary))
			{
					yield return null;
			}

			//Wait for the menu to transition out
			MenuStack stack = menuManager.GetStack(Menu.Priority);
			while (stack.IsTransitioning)
			{
					yield return null;
			}
		}
	}

	protected ObservableTask GetNextObservableTask(ConditionNode a_conditionNode)
	{
		ObservableTask nextTask = null;

		// With one out-connection or none there is no branch to choose, so null is returned.
		if (a_conditionNode != null && a_conditionNode.outConnections.Count > 1)
		{
			int index = a_conditionNode.GetOutConnectionIndex(ownerSystem.agent, ownerSystem.blackboard, ownerSystem.nestedBlackboards);
			if (index >= 0)
			{
				NodeCanvas.Framework.Node node = a_conditionNode.outConnections[index].targetNode;

				ActionNode actionNode = node as ActionNode;
				if (actionNode != null)
				{
					ActionTask task = actionNode.Action;
					if (task != null)
					{
						if (task is ActionList)
						{
							ActionList actionList = task as ActionList;
							if(actionList.actions.Count > 0)
							{
								task = actionList.actions[0];
							}
						}

						nextTask = task as ObservableTask;
						if (nextTask != null)
						{
							return nextTask;
						}
					}
				}

				// Recurses through chains of condition nodes; a PageNode ends the search, and any
				// other non-condition node gives null through the null check above.
				if (!(node is PageNode))
				{
					return GetNextObservableTask(node as ConditionNode);
				}
			}
		}

		return null;
	}
}
