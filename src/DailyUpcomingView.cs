/*
 * When daily loading finishes, labels today's and tomorrow's level sets by their count and theme.
 */
using UnityEngine;

///@class DailyUpcomingView
///@brief Displays what's coming after the current day in dailies
public class DailyUpcomingView : MonoBehaviour  
{
    public DailyLoadingView loading_view = null;
	
	public UILabel label_tomorrow = null;
	public UILabel label_today 	= null;
	
	private string[] _day_theme = new string[]{"simple", "mild", "regular", "complex", "demanding", "random", "random"};

	void Awake()
	{
		loading_view.EventLoadingComplete += OnLoadingComplete;
	}
	
	private void OnLoadingComplete()
	{
		int day = MonoSingleton<OnlineManager>.Instance.GetTodaysDayID();
		
		label_today.text = GetDayLable(day);
		label_tomorrow.text = "Tomorrow:\n" + GetDayLable(day + 1);
	}
	
	private string GetDayLable(int day)
	{
		// Wraps the day into the seven-entry theme table, so the day after day 6 (7) becomes day
		// 0, simple.
		day %= 7;
		
		int numLevelSets = MonoSingleton<ThemeManager>.Instance.GetNumStagesForDay(day);
		
		string finalString = NumString(numLevelSets) + " " + _day_theme[day];
		
		if(numLevelSets == 1)
		{
			finalString += "\nlevel set";	
		}
		else
		{
			finalString += "\nlevel sets";
		}
		
		return finalString;
	}
	
	private string NumString(int num)
	{
		// Counts other than 2 to 4, including 0, fall through to One.
		switch(num)
		{
		default:
		case 1:
			return "One";
		case 2:
			return "Two";
		case 3:
			return "Three";
		case 4:
			return "Four";
		}
	}
}
