/*
 * Shows a UIPanel only while its GSM state is active. Entering or regaining focus enables it at
 * full alpha at its start position; exiting disables it, zeroes alpha and moves it to
 * (-5000,-5000,-5000). Losing focus does the same unless disableOnLostFocus is false.
 */
using UnityEngine;

public class StateActivator : MonoBehaviour {
	
	public GSM.GameState _ActiveState;
	
	public bool disableOnLostFocus = true;
	
	private UIPanel _panel;
	
	private Vector3 _start_pos = Vector3.zero;
	private Vector3 _offscreen_pos = new Vector3(-5000f,-5000f,-5000f);
	
	// Use this for initialization
	void Awake () {
		_panel = GetComponent<UIPanel>();
		MonoSingleton<GSM>.Instance[_ActiveState].EventEnter += OnEnter;
		MonoSingleton<GSM>.Instance[_ActiveState].EventGainedFocus += OnEnter;
		MonoSingleton<GSM>.Instance[_ActiveState].EventExit += OnExit;
		MonoSingleton<GSM>.Instance[_ActiveState].EventLostFocus += OnLostFocus;
	}
	
	void Start()
	{
		// Captured before any move offscreen, so OnEnter can restore it.
		_start_pos = transform.localPosition;
		_panel.enabled = MonoSingleton<GSM>.Instance.CurrentState() == MonoSingleton<GSM>.Instance[_ActiveState];
		if( !_panel.enabled ){
			transform.localPosition = _offscreen_pos;
		}
	}
	
	void OnEnter()
	{
		_panel.enabled = true;
		_panel.alpha = 1f;
		transform.localPosition = _start_pos;
	}
	
	void OnExit()
	{
		_panel.enabled = false;
		_panel.alpha = 0f;
		transform.localPosition = _offscreen_pos;
	}
	
	void OnLostFocus()
	{
		if( disableOnLostFocus )
		{
			OnExit();
		}
	}
}
