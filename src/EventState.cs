//------------------------------------------------------------------------------
//	EventState
//		An FSMState that raises an event for each thing the machine does to it,
//		so any object can attach its own handlers (GSM's states, StateGame's
//		inner stages).
//------------------------------------------------------------------------------
public
class EventState : FSMState
{
#region MEMBERS

	string _Name;

#endregion

	public event Delegates.VoidDelegate EventEnter;
	public event Delegates.VoidDelegate EventExit;
	public event Delegates.VoidDelegate EventUpdate;
	public event Delegates.VoidDelegate EventGainedFocus;
	public event Delegates.VoidDelegate EventLostFocus;
	public event Delegates.VoidDelegate EventUnfocusedUpdate;

	public EventState(string a_Name)
	{
		_Name = a_Name;
	}

	public override void Enter(object[] a_Args)	{ if(EventEnter != null) EventEnter(); }
	public override void Exit()					{ if(EventExit != null) EventExit(); }
	public override void Update()				{ if(EventUpdate != null) EventUpdate(); }
	public override void UnfocusedUpdate()		{ if(EventUnfocusedUpdate != null) EventUnfocusedUpdate(); }
	public override void GainedFocus()			{ if(EventGainedFocus != null) EventGainedFocus(); }
	public override void LostFocus()			{ if(EventLostFocus != null) EventLostFocus(); }

	/// <summary>
	/// Drops every handler of all six events.
	/// </summary>
	public void CleanUpEvents()
	{
		EventEnter = null;
		EventExit = null;
		EventUpdate = null;
		EventGainedFocus = null;
		EventLostFocus = null;
		EventUnfocusedUpdate = null;
	}

	public override string ToString()
	{
		return _Name;
	}
}
