using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Holoville.HOTween;
using Holoville.HOTween.Core;

//------------------------------------------------------------------------------
//	StateBackScreen
//		A screen that only leads back: the About screen and the daily question screen.
//		It slides back the way opposite to the one it was entered by, then pops.
//------------------------------------------------------------------------------
public
class StateBackScreen<T> : MonoSingleton<T> where T : MonoBehaviour
{
#region SERIALIZED MEMBERS

	// REFERENCES
	public GameObject _btn_back;				// a reference to the back button

#endregion

#region MEMBERS
		
	bool _InState;			// i.e. are we in this screen
	protected GSM.GameState _State;			// the state this screen handles
	protected KeyCode _BackKey;				// the arrow that leads back, besides Escape
	protected GameView.AnimateDir _BackDir;	// the slide back
	protected Vector3 _ReturnPos;			// where the screen beneath waits, in screen space
	IntVector2 _GridSize = new IntVector2(4,8);
	HashSet<IntVector2> _IgnoreList;
	
#endregion

	// must be called manually by GSM
	public
	override void Init()
	{
		// register event handlers
			MonoSingleton<GSM>.Instance[_State].EventEnter		+= OnScreenEnter;
			MonoSingleton<GSM>.Instance[_State].EventGainedFocus	+= OnScreenEnter;
			MonoSingleton<GSM>.Instance[_State].EventUpdate		+= OnScreenUpdate;
			MonoSingleton<GSM>.Instance[_State].EventExit		+= OnScreenExit;
			MonoSingleton<GSM>.Instance[_State].EventLostFocus	+= OnScreenExit;

		_IgnoreList = new HashSet<IntVector2>();
		IgnoreRow(0);
		IgnoreRow(1);
		IgnoreRow(2);
		IgnoreRow(3);
		IgnoreRow(4);
		IgnoreRow(5);
		IgnoreRow(6);
		
		_IgnoreList.Add(new IntVector2(0,7));		// bottom: back button
	}
	
	
	void IgnoreRow(int row)
	{
		for(int i= 0; i < _GridSize.x; ++i)
		{
			_IgnoreList.Add(new IntVector2(i,row));
		}
	}

	void OnScreenEnter( )
	{
		_InState = true;

		MonoSingleton<StateGame>.Instance.SetGridSize(_GridSize);
		MonoSingleton<BackgroundView>.Instance.PlaceCells(_IgnoreList, BackgroundView.CellPadding.Both);

		MonoSingleton<GameView>.Instance.Animate(GameView.AnimateDir.None, false, null);

	}

	void OnScreenUpdate()
	{
		// are we in this screen?
			if(!_InState)
				return;
	
		// BACK
		if(Input.GetKeyDown(KeyCode.Escape) ||
		   Input.GetKeyDown(_BackKey)	)
		{
			_btn_back.SendMessage("OnClick");
		}		   		
	}

	void OnScreenExit( ) 
	{
		_InState = false;
	}

	void BackPressed()
	{
		if(!_InState)
			return;
			
		AnimateBack();
	}

	void AnimateBack()
	{
		if(!_InState)
			return;
		
		_InState = false;
		MonoSingleton<GameView>.Instance.Animate(_BackDir, true, EnterBack);
	}
	
	void EnterBack()
	{
		
		Vector3 nextPos = MonoSingleton<Grid>.Instance.ScreenToWorld(_ReturnPos);
		MonoSingleton<GameView>.Instance.SetPosition(nextPos);
		
		// Pops back to the screen beneath, which gains focus and reruns its enter setup.
		MonoSingleton<GSM>.Instance.PopState();
	}

}
