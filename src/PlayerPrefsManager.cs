using UnityEngine;

//------------------------------------------------------------------------------
//	PlayerPrefsManager
//		The player's saved settings and progress, all kept in PlayerPrefs
//		(bools as 0/1) and saved on every change.
//------------------------------------------------------------------------------
public
class PlayerPrefsManager : MonoSingleton<PlayerPrefsManager>
{
#region CONSTANTS

	const string _key_muted				= "pref_muted";
	const string _key_not_first_boot	= "pref_not_first_boot";
	const string _key_not_first_daily	= "pref_not_first_daily";
	const string _key_palette_id		= "pref_palette_id";
	const string _key_level				= "pref_level_";			// + stage_level
	const string _key_stage				= "pref_stage_";			// + stage
	const string _key_daily_level		= "pref_daily_level_";		// + stage_level
	const string _key_daily_stage		= "pref_daily_stage_";		// + stage
	const string _key_date				= "pref_date";				// last daily visit, "ddMMyyyy"
	const string _key_daily_num_stages	= "pref_daily_num_stages";

#endregion

#region SETTINGS

	public bool IsMuted()
	{
		return GetBool(_key_muted);
	}

	/// <summary>
	/// Saves the flag and applies it to the engine's listener volume.
	/// </summary>
	public void SetMuted(bool a_Muted)
	{
		SetBool(_key_muted, a_Muted);
		AudioListener.volume = a_Muted ? 0f : 1f;
	}

	public bool IsFirstBoot()
	{
		return !GetBool(_key_not_first_boot);
	}

	public void SetNotFirstBoot()
	{
		SetBool(_key_not_first_boot, true);
	}

	public bool IsFirstDaily()
	{
		return !GetBool(_key_not_first_daily);
	}

	public void SetNotFirstDaily()
	{
		SetBool(_key_not_first_daily, true);
	}

	public int GetPaletteID()
	{
		return PlayerPrefs.GetInt(_key_palette_id, 0);
	}

	public void SetPaletteID(int a_ID)
	{
		PlayerPrefs.SetInt(_key_palette_id, a_ID);
		PlayerPrefs.Save();
	}

#endregion

#region MAIN PROGRESS

	public bool IsLevelComplete(int a_Stage, int a_Level)
	{
		return GetBool(_key_level + a_Stage + "_" + a_Level);
	}

	public void SetLevelComplete(int a_Stage, int a_Level)
	{
		SetBool(_key_level + a_Stage + "_" + a_Level, true);
	}

	public int CountLevelsCompleteInStage(int a_Stage)
	{
		return CountLevelsComplete(_key_level, a_Stage);
	}

	public bool IsStageComplete(int a_Stage)
	{
		return GetBool(_key_stage + a_Stage);
	}

	public void SetStageComplete(int a_Stage)
	{
		SetBool(_key_stage + a_Stage, true);
	}

#endregion

#region DAILY PROGRESS

	public bool IsDailyLevelComplete(int a_Stage, int a_Level)
	{
		return GetBool(_key_daily_level + a_Stage + "_" + a_Level);
	}

	public void SetDailyLevelComplete(int a_Stage, int a_Level, bool a_Complete)
	{
		SetBool(_key_daily_level + a_Stage + "_" + a_Level, a_Complete);
	}

	public int CountLevelsCompleteInDailyStage(int a_Stage)
	{
		return CountLevelsComplete(_key_daily_level, a_Stage);
	}

	// levels 0..MAX_STAGE_LEVEL-1 of the stage marked complete under the key prefix
	int CountLevelsComplete(string a_Key, int a_Stage)
	{
		int count = 0;
		for(int i = 0; i < StateGame.MAX_STAGE_LEVEL; ++i)
		{
			if(GetBool(a_Key + a_Stage + "_" + i))
				count++;
		}
		return count;
	}

	public bool IsDailyStageComplete(int a_Stage)
	{
		return GetBool(_key_daily_stage + a_Stage);
	}

	public void SetDailyStageComplete(int a_Stage, bool a_Complete)
	{
		SetBool(_key_daily_stage + a_Stage, a_Complete);
	}

	/// <summary>
	/// A new day: forgets every daily level and stage completed.
	/// </summary>
	public void ResetDailyProgress()
	{
		for(int s = 0; s < OnlineManager.MAX_DAILY_STAGES; ++s)
		{
			for(int l = 0; l < StateGame.MAX_STAGE_LEVEL; ++l)
				PlayerPrefs.DeleteKey(_key_daily_level + s + "_" + l);
			PlayerPrefs.DeleteKey(_key_daily_stage + s);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Stores today's date (OnlineManager.GetDate) as the last daily visit.
	/// </summary>
	public void SetDate()
	{
		PlayerPrefs.SetString(_key_date, OnlineManager.GetDate());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The last daily visit's date, or "" when there was none.
	/// </summary>
	public string GetDate()
	{
		return PlayerPrefs.GetString(_key_date, string.Empty);
	}

	public void SetDailyNumStages(int a_Num)
	{
		PlayerPrefs.SetInt(_key_daily_num_stages, a_Num);
		PlayerPrefs.Save();
	}

#endregion

	bool GetBool(string a_Key)
	{
		return PlayerPrefs.GetInt(a_Key, 0) == 1;
	}

	void SetBool(string a_Key, bool a_Value)
	{
		PlayerPrefs.SetInt(a_Key, a_Value ? 1 : 0);
		PlayerPrefs.Save();
	}
}
