using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Holoville.HOTween;
using Holoville.HOTween.Core;

//------------------------------------------------------------------------------
//	StateDailyQuestion
//		Daily question screen: entered from the daily screen by sliding up, left by
//		sliding back down
//------------------------------------------------------------------------------
public
class StateDailyQuestion : MonoSingleton<StateDailyQuestion>
{
#region SERIALIZED MEMBERS

	// REFERENCES
	public GameObject _btn_back;				// a reference to the back button

#endregion

#region MEMBERS
		
	bool _InState;			// i.e. are we in the question screen
	IntVector2 _GridSize = new IntVector2(4,8);
	HashSet<IntVector2> _IgnoreList;
	
#endregion

	// must be called manually by GSM
	public
	override void Init()
	{
		// register event handlers
			MonoSingleton<GSM>.Instance[GSM.GameState.DailyQuestion].EventEnter		+= OnQuestionEnter;
			MonoSingleton<GSM>.Instance[GSM.GameState.DailyQuestion].EventGainedFocus	+= OnQuestionEnter;
			MonoSingleton<GSM>.Instance[GSM.GameState.DailyQuestion].EventUpdate		+= OnQuestionUpdate;
			MonoSingleton<GSM>.Instance[GSM.GameState.DailyQuestion].EventExit		+= OnQuestionExit;
			MonoSingleton<GSM>.Instance[GSM.GameState.DailyQuestion].EventLostFocus	+= OnQuestionExit;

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

	void OnQuestionEnter( )
	{
		_InState = true;

		MonoSingleton<StateGame>.Instance.SetGridSize(_GridSize);
		MonoSingleton<BackgroundView>.Instance.PlaceCells(_IgnoreList, BackgroundView.CellPadding.Both);

		MonoSingleton<GameView>.Instance.Animate(GameView.AnimateDir.None, false, null);

	}

	void OnQuestionUpdate()
	{
		// are we in the question screen?
			if(!_InState)
				return;
	
		// BACK: the daily screen opens this one with Down, so Up leads back
		if(Input.GetKeyDown(KeyCode.Escape) ||
		   Input.GetKeyDown(KeyCode.UpArrow)	)
		{
			_btn_back.SendMessage("OnClick");
		}		   		
	}

	void OnQuestionExit( ) 
	{
		_InState = false;
	}

	void BackPressed()
	{
		if(!_InState)
			return;
			
		AnimateToDaily();
	}

	void AnimateToDaily()
	{
		if(!_InState)
			return;
		
		_InState = false;
		// The daily screen slid up to get here, so the way back slides down.
		MonoSingleton<GameView>.Instance.Animate(GameView.AnimateDir.Down, true, EnterDaily);
	}
	
	void EnterDaily()
	{
		
		Vector3 nextPos = MonoSingleton<Grid>.Instance.ScreenToWorld(new Vector3(0,2,0));
		MonoSingleton<GameView>.Instance.SetPosition(nextPos);
		
		// Pops back to the daily screen, which gains focus and reruns its enter setup.
		MonoSingleton<GSM>.Instance.PopState();
	}

}
