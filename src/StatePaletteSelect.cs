/*
 * Runs the palette-select screen as a state of the GSM machine. Init hooks handlers to the
 * PaletteSelect state's events, and entering sets a 4x8 grid and places background cells around
 * the ignored ones. Going back clears _InState, animates the view left, then in the callback moves
 * the view and pops the state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Holoville.HOTween;
using Holoville.HOTween.Core;

//------------------------------------------------------------------------------
//	StatePaletteSelect
//
//------------------------------------------------------------------------------
public
class StatePaletteSelect : MonoSingleton<StatePaletteSelect>
{
#region SERIALIZED MEMBERS

	// REFERENCES
	public GameObject _btn_back;				// a reference to the back button

#endregion

#region MEMBERS
		
	bool _InState;			// i.e. are we in the palette select menu
	IntVector2 _GridSize = new IntVector2(4,8);
	HashSet<IntVector2> _IgnoreList;
	
#endregion

	// must be called manually by GSM
	public
	override void Init()
	{
		// register event handlers
			MonoSingleton<GSM>.Instance[GSM.GameState.PaletteSelect].EventEnter		+= OnPaletteEnter;
			// Focus changes reuse the enter and exit handlers, so _InState is false while another
			// state sits on top.
			MonoSingleton<GSM>.Instance[GSM.GameState.PaletteSelect].EventGainedFocus	+= OnPaletteEnter;
			MonoSingleton<GSM>.Instance[GSM.GameState.PaletteSelect].EventUpdate		+= OnPaletteUpdate;
			MonoSingleton<GSM>.Instance[GSM.GameState.PaletteSelect].EventExit		+= OnPaletteExit;
			MonoSingleton<GSM>.Instance[GSM.GameState.PaletteSelect].EventLostFocus	+= OnPaletteExit;

		_IgnoreList = new HashSet<IntVector2>();
		// Rows 0 to 6 across all 4 columns plus (0,7) give 29 of the 32 cells.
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

	void OnPaletteEnter( )
	{
		_InState = true;

		MonoSingleton<StateGame>.Instance.SetGridSize(_GridSize);
		MonoSingleton<BackgroundView>.Instance.PlaceCells(_IgnoreList, BackgroundView.CellPadding.Both);

		MonoSingleton<GameView>.Instance.Animate(GameView.AnimateDir.None, false, null);

	}

	void OnPaletteUpdate()
	{
		// are we in the palette select?
			if(!_InState)
				return;
	
		// BACK
		if(Input.GetKeyDown(KeyCode.Escape) ||
		   Input.GetKeyDown(KeyCode.RightArrow)	)
		{
			// Sends OnClick to the back button, so the key acts like a click on it.
			_btn_back.SendMessage("OnClick");
		}		   		
	}

	void OnPaletteExit( ) 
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
		
		// Clearing this first makes a second press during the animation return early.
		_InState = false;
		MonoSingleton<GameView>.Instance.Animate(GameView.AnimateDir.Left, true, EnterMain);
	}
	
	void EnterMain()
	{
		
		// Uses the mirror of the (-2,0,0) offset the menu applies when it enters this screen.
		Vector3 nextPos = MonoSingleton<Grid>.Instance.ScreenToWorld(new Vector3(2,0,0));
		MonoSingleton<GameView>.Instance.SetPosition(nextPos);
		
		MonoSingleton<GSM>.Instance.PopState();
	}

}
