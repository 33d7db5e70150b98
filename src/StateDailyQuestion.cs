using UnityEngine;

//------------------------------------------------------------------------------
//	StateDailyQuestion
//		Daily question screen: the daily screen opens it with Down and slides up to it;
//		Up or Escape slides back down to the daily screen
//------------------------------------------------------------------------------
public
class StateDailyQuestion : StateBackScreen<StateDailyQuestion>
{
	public StateDailyQuestion()
	{
		_State = GSM.GameState.DailyQuestion;
		_BackKey = KeyCode.UpArrow;
		_BackDir = GameView.AnimateDir.Down;
		_ReturnPos = new Vector3(0,2,0);
	}
}
