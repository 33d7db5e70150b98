/*
 * Sets the label to today's date in the current culture's short date format whenever DailySelect
 * is entered.
 */
using UnityEngine;
using System;

public class DailyTitle : MonoBehaviour 
{  
	private UILabel _label;
	
	void Awake()
	{
		_label = GetComponent<UILabel>();

		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventEnter += OnDailyEnter;
	}
	
	private void OnDailyEnter()
	{
		_label.text = DateTime.Now.ToString("d");
	}
}
