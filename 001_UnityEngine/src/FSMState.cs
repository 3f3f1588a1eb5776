namespace StateMachineCore {
	/// <summary>
	/// A state of a finite state machine run by an owner of type T: Enter on becoming current,
	/// Execute once per frame while current, Exit on being replaced.
	/// </summary>
	public interface FSMState<T> {
		int Type();
		void Enter(T owner);
		void Execute(T owner);
		void Exit(T owner);
	}
}
