/*
 * Holds the generation themes and a per-weekday stage count, and picks seeded random themes for a
 * given day. InitDayLists must run after the themes are set or deserialized, because the per-day
 * lookup is built from _themes and is not serialized; until then every pick falls back to the
 * whole list. InitLocalThemes fills a built-in default list, and the Unity_ methods write and read
 * the version, themes and day counts in a fixed order.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ThemeList : IUnitySerializable{

	public int _theme_list_version = 1;
	public GenTheme[] _themes;
	/// <summary>
	/// Stage count per day, indexed by the Monday-based day ID.
	/// </summary>
	public int[] _week_day_num_sets;

	/// <summary>
	/// Themes grouped by spawn_day under keys -1 through 6; rebuilt by InitDayLists.
	/// </summary>
	private Dictionary<int, List<GenTheme>> _day_themes;

	public ThemeList(){
		_theme_list_version = 1;
		_themes = null;
	}

	/// <summary>
	/// Falls back to 2 and logs when the array is missing or too short for the day.
	/// </summary>
	public int GetNumSetsForDay(int day){
		day = day % 7;
		if (_week_day_num_sets == null || day >= _week_day_num_sets.Length) {
			Debug.Log("Num sets week day array error.");
			return 2;
		}
		return _week_day_num_sets [day];
	}

	public GenTheme GetRndThemeForDay(int day, int seed){
		// Seeding Random here makes the pick repeatable: the same day and seed always return the
		// same theme from the same list.
		Random.seed = seed;
		
		// Falls back to a pick from all themes when no grouping exists, the day has no group, or
		// its group is empty.
		if (_day_themes == null || _day_themes.ContainsKey (day) == false) {
			if(_day_themes == null){
				Debug.LogWarning("Theme day dictionary is null.");
			}
			return GetRndTheme (seed);
		}
		
		if (_day_themes.ContainsKey (day) && _day_themes [day].Count <= 0) {
			return GetRndTheme (seed);
		}
		
		if (day < 0) {
			return GetRndTheme (seed);
		}
		
		return _day_themes [day] [Random.Range (0, _day_themes [day].Count)];
	}
	
	public GenTheme GetRndTheme(int seed){
		Random.seed = seed;
		if (_themes != null  && _themes.Length > 0){
			return _themes [Random.Range (0, _themes.Length)];
		}
		return null;
	}

	/// <summary>
	/// With no themes the dictionary stays empty, so every day falls back to GetRndTheme. Each
	/// theme's spawn_day must be one of the keys -1 to 6, otherwise the lookup in the second loop
	/// throws.
	/// </summary>
	public void InitDayLists(){
		_day_themes = new Dictionary<int, List<GenTheme>> ();

		if(_themes == null){
			return;
		}

		for (int i = -1; i < 7; i++) {
			_day_themes.Add(i, new List<GenTheme> ());
		}

		for (int i = 0; i < _themes.Length; i++) {
			_day_themes[_themes[i].spawn_day].Add(_themes[i]);
		}
	}
	
	public void InitLocalThemes(){
		// Spawn Week Day nums
		_week_day_num_sets = new int[7];
		_week_day_num_sets [0] = 2;
		_week_day_num_sets [1] = 2;
		_week_day_num_sets [2] = 2;
		_week_day_num_sets [3] = 1;
		_week_day_num_sets [4] = 1;
		_week_day_num_sets [5] = 3;
		_week_day_num_sets [6] = 3;

		_theme_list_version = 1;
		// One theme for each weekday from Monday to Friday; Saturday and Sunday have empty groups,
		// so their themes are drawn from all five.
		_themes = new GenTheme[5];

		GenTheme theme = null;

		// simple
		theme = new GenTheme();
		theme.size_min = new IntVector2(3,4);
		theme.size_max = new IntVector2(3,5);
		theme.lyne_type_num = 2;
		theme.lyne_length_min = 12;
		theme.lyne_length_max = 16;
		theme.lyne_length_variance = 3;
		theme.lyne_size_multi = 1;
		theme.lyne_size_increase = 1; 
		theme.multi_crossing_max = 4;
		theme.multi_max = 6;
		theme.reward_count = 2;
		theme.spawn_day = 1; // tue
		_themes [0] = theme;	

		// simple
		theme = new GenTheme();
		theme.size_min = new IntVector2(3,3);
		theme.size_max = new IntVector2(3,3);
		theme.lyne_type_num = 2;
		theme.lyne_length_min = 8;
		theme.lyne_length_max = 10;
		theme.lyne_length_variance = 4;
		theme.lyne_size_multi = 1;
		theme.lyne_size_increase = 0; 
		theme.multi_crossing_max = 2;
		theme.multi_max = -1;
		theme.reward_count = 1;
		theme.spawn_day = 0; // mon
		_themes [1] = theme;	

		// norm
		theme = new GenTheme();
		theme.size_min = new IntVector2(3,4);
		theme.size_max = new IntVector2(3,4);
		theme.lyne_type_num = 3;
		theme.lyne_length_min = 10;
		theme.lyne_length_max = 15;
		theme.lyne_length_variance = 1;
		theme.lyne_size_multi = 1;
		theme.lyne_size_increase = 0;
		theme.multi_crossing_max = 2;
		theme.multi_max = 5;
		theme.reward_count = 3;
		theme.spawn_day = 2; // wed
		_themes [2] = theme;	

		// norm
		theme = new GenTheme();
		theme.size_min = new IntVector2(3,4);
		theme.size_max = new IntVector2(3,8);
		theme.lyne_type_num = 3;
		theme.lyne_length_min = 10;
		theme.lyne_length_max = 15;
		theme.lyne_length_variance = 1;
		theme.lyne_size_multi = 1;
		theme.lyne_size_increase = 1;
		theme.multi_crossing_max = 2;
		theme.multi_max = 5;
		theme.reward_count = 4;
		theme.spawn_day = 3; // thu
		_themes [3] = theme;	

		// Complex
		theme = new GenTheme();
		theme.size_min = new IntVector2(4,5);
		theme.size_max = new IntVector2(4,8);
		theme.lyne_type_num = 3;
		theme.lyne_length_min = 24;
		theme.lyne_length_max = 28;
		theme.lyne_length_variance = 3;
		theme.lyne_size_multi = 1;
		theme.lyne_size_increase = 1;
		theme.multi_crossing_max = 4;
		theme.multi_max = 7; // max multi count allowed
		theme.reward_count = 5;
		theme.spawn_day = 4; // fri
		_themes [4] = theme;	
	}

	// IUnitySerializable Implementation
	public ThemeList(System.UIntPtr dummy){
	}

	public virtual void Unity_Serialize(){
		// Layout is version, theme count, each theme, day-count length and each day count;
		// Unity_Deserialize reads in exactly this order.
		UnityEngine.Serialization.SerializedStateWriter.Instance.WriteInt32 (_theme_list_version);

		if (_themes == null) {
			UnityEngine.Serialization.SerializedStateWriter.Instance.WriteInt32 (0);
		} else {
			UnityEngine.Serialization.SerializedStateWriter.Instance.WriteInt32 (_themes.Length);

			for (int i = 0; i < _themes.Length; i++) {
				// A null slot is written as a default theme so the count written above still
				// matches the entries that follow.
				if(_themes[i] == null){
					(new GenTheme()).Unity_Serialize();
				}
				else{
					_themes[i].Unity_Serialize();
				}
			}
		}

		if (_week_day_num_sets == null) {
			UnityEngine.Serialization.SerializedStateWriter.Instance.WriteInt32 (0);
		} else {
			UnityEngine.Serialization.SerializedStateWriter.Instance.WriteInt32 (_week_day_num_sets.Length);
			for (int i = 0; i < _week_day_num_sets.Length; i++) {
				UnityEngine.Serialization.SerializedStateWriter.Instance.WriteInt32 (_week_day_num_sets [i]);
			}
		}
	}
	
	public virtual void Unity_Deserialize(){
		_theme_list_version = UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32 ();
		// Arrays are always recreated, so a list written with null arrays comes back with empty
		// ones.
		_themes = new GenTheme[UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32()];

		for (int i = 0; i < _themes.Length; i++) {
			_themes[i] = new GenTheme();
			_themes[i].Unity_Deserialize();

		}

		_week_day_num_sets = new int[UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32()];
		for (int i = 0; i < _week_day_num_sets.Length; i++) {
			_week_day_num_sets [i] = UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32 ();
		}

	}

	public virtual void Unity_RemapPPtrs(){
		if (_themes != null) {
			for (int i = 0; i < _themes.Length; i++) {
				if(_themes[i] != null){
					_themes[i].Unity_RemapPPtrs();
				}
			}
		}
	}
}
