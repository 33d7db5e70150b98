using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Holoville.HOTween;
using Holoville.HOTween.Core;

//------------------------------------------------------------------------------
//	StateAbout
//		About screen: entered from the menu by sliding down, left by sliding back up
//------------------------------------------------------------------------------
public
class StateAbout : MonoSingleton<StateAbout>
{
#region SERIALIZED MEMBERS

	// REFERENCES
	public GameObject _btn_back;				// a reference to the back button

#endregion

#region MEMBERS
		
	bool _InState;			// i.e. are we in the about screen
	IntVector2 _GridSize = new IntVector2(4,8);
	HashSet<IntVector2> _IgnoreList;
	
#endregion

	// must be called manually by GSM
	public
	override void Init()
	{
		// register event handlers
			MonoSingleton<GSM>.Instance[GSM.GameState.About].EventEnter		+= OnAboutEnter;
			MonoSingleton<GSM>.Instance[GSM.GameState.About].EventGainedFocus	+= OnAboutEnter;
			MonoSingleton<GSM>.Instance[GSM.GameState.About].EventUpdate		+= OnAboutUpdate;
			MonoSingleton<GSM>.Instance[GSM.GameState.About].EventExit		+= OnAboutExit;
			MonoSingleton<GSM>.Instance[GSM.GameState.About].EventLostFocus	+= OnAboutExit;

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

	void OnAboutEnter( )
	{
		_InState = true;

		MonoSingleton<StateGame>.Instance.SetGridSize(_GridSize);
		MonoSingleton<BackgroundView>.Instance.PlaceCells(_IgnoreList, BackgroundView.CellPadding.Both);

		MonoSingleton<GameView>.Instance.Animate(GameView.AnimateDir.None, false, null);

	}

	void OnAboutUpdate()
	{
		// are we in the about screen?
			if(!_InState)
				return;
	
		// BACK: the menu opens this screen with Up, so Down leads back
		if(Input.GetKeyDown(KeyCode.Escape) ||
		   Input.GetKeyDown(KeyCode.DownArrow)	)
		{
			_btn_back.SendMessage("OnClick");
		}		   		
	}

	void OnAboutExit( ) 
	{
		_InState = false;
	}

	void BackPressed()
	{
		if(!_InState)
			return;
			
		AnimateToMain();
	}

	void AnimateToMain()
	{
		if(!_InState)
			return;
		
		_InState = false;
		// The menu slid down to get here, so the way back slides up.
		MonoSingleton<GameView>.Instance.Animate(GameView.AnimateDir.Up, true, EnterMain);
	}
	
	void EnterMain()
	{
		
		Vector3 nextPos = MonoSingleton<Grid>.Instance.ScreenToWorld(new Vector3(0,-2,0));
		MonoSingleton<GameView>.Instance.SetPosition(nextPos);
		
		// Pops back to the menu, which gains focus and reruns its enter setup.
		MonoSingleton<GSM>.Instance.PopState();
	}

}
