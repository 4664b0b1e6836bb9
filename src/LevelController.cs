/*
 * Wires a level at Start so that the door trigger opens the door, the finished door animation
 * shows the exit, and the exit trigger goes to the next level. In edit-level mode the exit is
 * neither shown nor wired, and the level reports itself shown at once. Inspector UnityEvents let
 * the scene hook into the awake, start, shown, solved and door-open stages.
 */
using Managers;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(LevelEvents))]
public class LevelController : MonoBehaviour
{
	public int levelId;

	[SerializeField]
	public DoorController doorController;

	[HideInInspector]
	public ExitController exitController;

	// UnityEvents
	[SerializeField]
	[Space(5)]
	UnityEvent onAwake = new UnityEvent();
	[SerializeField]
	UnityEvent onStart = new UnityEvent();
	[SerializeField]
	UnityEvent onLevelShow = new UnityEvent();
	[SerializeField]
	UnityEvent onPuzzleSolved = new UnityEvent();
	[SerializeField]
	UnityEvent onDoorOpen = new UnityEvent();

	public void Awake()
	{
		onAwake.Invoke();
	}

	public void Start()
	{
		// Assignment replaces any callback set on the trigger before, rather than adding to it.
		doorController.doorTrigger.onAction = () => { DoorOpen(); };
		doorController.onDoorOpened = () => 
		{
			if(!Config.EditLevelMode) {
				exitController.Show();
			}
		};
		
		// Only outside edit mode does the exit trigger lead to the next level.
		if(!Config.EditLevelMode) {
			exitController.exitTrigger.onAction = () => {
			    NextLevelAction();
			};	
		}
        onStart.Invoke();

		if (Config.EditLevelMode) {
			OnLevelShowed();
		}
	}

    private void NextLevelAction()
    {
        Singleton<LevelManager>.Inst.CheckAndGoToNextLevel();
        SFXManager.Inst.PlayLevelChange1 ();
    }
	
	public void DoorSetKeyAndEnableTrigger(Entity key)
	{
		DoorSetKey(key);
		DoorEnableTrigger();
	}

	public void DoorSetKey(Entity key)
	{
		doorController.SetKey(key);
	}
	
	public void DoorEnableTrigger()
	{
		doorController.EnableTrigger();
	}

	/// <summary>
	/// CancelInvoke first means only the latest request fires, so repeated calls open the door
	/// once.
	/// </summary>
	public void DoorOpenDelayed (float delay)
	{
		CancelInvoke ("DoorOpen");
		Invoke ("DoorOpen", delay);
	}

    public void DoorOpen()
	{
		// Edit mode only logs; outside it, LevelManager records completion. In both cases
		// onDoorOpen listeners run before the open animation starts.
		if (Config.EditLevelMode) {
			print (string.Format ("__________________________________\n[EditMode] *** LEVEL {0} OPENED ****\n", levelId));
		} else {
            Singleton<LevelManager>.Inst.OnLevelCompleted();
		}

		OnDoorOpen();
		doorController.Open();
	}
		
	public void OnLevelShowed()
	{
		onLevelShow.Invoke ();
	}

    public void OnPuzzleSolved()
	{
		onPuzzleSolved.Invoke ();
	}

	public void OnDoorOpen() {
		onDoorOpen.Invoke ();
	}
}
