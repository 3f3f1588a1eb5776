using UnityEngine;
using StateMachineCore;

/// <summary>
/// Runs the game's states: ChangeState exits the current state and enters the new one, and every
/// frame executes the current state.
/// </summary>
public class StateManager : MonoBehaviour {
	public const int GAME = 0;
	public const int PAUSE = 1;
	public const int GAMEOVER = 2;
	public const int TUTORIAL = 3;

	private static StateManager instance;

	private FSMState<StateManager> current;

	public static FSMState<StateManager> CurrentState {
		get { return instance.current; }
	}

	void Awake() {
		instance = this;
	}

	void Update() {
		if (current != null) {
			current.Execute(this);
		}
	}

	public static void ChangeState(FSMState<StateManager> state) {
		if (instance.current != null) {
			instance.current.Exit(instance);
		}
		instance.current = state;
		state.Enter(instance);
	}

	protected internal StateManager(System.UIntPtr dummy) : base(dummy) {}
}
