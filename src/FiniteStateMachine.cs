using System.Collections.Generic;

//------------------------------------------------------------------------------
//	FiniteStateMachine
//		A stack of FSMStates; the top one is the current state.
//------------------------------------------------------------------------------
public
class FiniteStateMachine
{
#region MEMBERS

	List<FSMState> _Stack = new List<FSMState>();		// bottom first, top last

#endregion

	/// <summary>
	/// Exits every state on the stack (top first), then pushes a_State alone.
	/// </summary>
	public void NewState(FSMState a_State)
	{
		while(_Stack.Count > 0)
		{
			FSMState top = _Stack[_Stack.Count - 1];
			_Stack.RemoveAt(_Stack.Count - 1);
			top.Exit();
		}
		PushState(a_State, new object[0]);
	}

	/// <summary>
	/// The old top loses focus, then a_State goes on top and is entered.
	/// </summary>
	public void PushState(FSMState a_State, object[] a_Args)
	{
		FSMState oldTop = Peek();
		_Stack.Add(a_State);

		if(oldTop != null)
			oldTop.LostFocus();
		a_State.Enter(a_Args);
	}

	/// <summary>
	/// The top is removed and exited, then the one beneath (if any) gains focus.
	/// </summary>
	public void PopState()
	{
		if(_Stack.Count == 0)
			return;

		FSMState top = _Stack[_Stack.Count - 1];
		_Stack.RemoveAt(_Stack.Count - 1);
		top.Exit();

		FSMState newTop = Peek();
		if(newTop != null)
			newTop.GainedFocus();
	}

	/// <summary>
	/// The current state, or null when the stack is empty.
	/// </summary>
	public FSMState Peek()
	{
		if(_Stack.Count == 0)
			return null;
		return _Stack[_Stack.Count - 1];
	}

	public bool Contains(FSMState a_State)
	{
		return _Stack.Contains(a_State);
	}

	/// <summary>
	/// Updates the current state.
	/// </summary>
	public void FSMUpdate()
	{
		FSMState top = Peek();
		if(top != null)
			top.Update();
	}

	/// <summary>
	/// UnfocusedUpdate to every state beneath the top. Handlers may push or pop, so a copy is
	/// walked and a state is skipped once it is no longer beneath the top.
	/// </summary>
	public void FSMUnfocusedUpdate()
	{
		FSMState[] states = _Stack.ToArray();
		for(int i = states.Length - 2; i >= 0; --i)
		{
			if(_Stack.Contains(states[i]) && Peek() != states[i])
				states[i].UnfocusedUpdate();
		}
	}
}
