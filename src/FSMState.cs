//------------------------------------------------------------------------------
//	FSMState
//		A state of a FiniteStateMachine. The machine calls Enter when the state
//		is pushed, Update each tick while it is on top, UnfocusedUpdate each
//		tick while it lies beneath the top, LostFocus when another is pushed
//		over it, GainedFocus when it is on top again, and Exit when it is popped.
//------------------------------------------------------------------------------
public
class FSMState
{
	public virtual void Enter(object[] a_Args) { }
	public virtual void Exit() { }
	public virtual void Update() { }
	public virtual void UnfocusedUpdate() { }
	public virtual void GainedFocus() { }
	public virtual void LostFocus() { }
}
