/*
 * Owns the current theme list, loading it from a local file at start and replacing it when a newer
 * one arrives, and picks the themes for a day's stages. Every replacement rebuilds the day lookup
 * and raises EventThemeListUpdated. When the file cannot be loaded, the built-in defaults are
 * created and saved to the same file.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Serialization;

public class ThemeManager : MonoSingleton<ThemeManager>, IUnitySerializable
{
	public const string _filename = "vecflo_theme_list";
	public const string _default_save_path = "Scenes/GameData/ThemeList/";

	private ThemeList _theme_list;

	public ThemeManager(){ }

	public event Delegates.VoidDelegate EventThemeListUpdated;

	/// Public Functions
	public override void Init(){
		LoadFromLocal ();
	}

	public int GetThemeListVersion(){
		if (_theme_list == null) {
			// Loads on demand; 0 is returned only if the list is still null afterward.
			LoadFromLocal();
		}

		if (_theme_list == null) {
			return 0;
		}

		return _theme_list._theme_list_version;
	}

	public int GetNumStagesForDay(int day){
		// Unlike the other getters this does not load on demand; with no list it reports 2 stages.
		if (_theme_list == null) {
			Debug.Log("Theme list null.");
			return 2;
		}
		return _theme_list.GetNumSetsForDay (day);
	}

	/// Returns a random theme
	public GenTheme GetTheme(){
		Debug.LogError ("Not implemented");
		return null;
	}

	public void TestTheme(GenTheme theme, int num_levels, int seed = -1){
	}

	public void SetThemeList(ThemeList list){
		_theme_list = list;
		_theme_list.InitDayLists ();
		if (EventThemeListUpdated != null) {
			EventThemeListUpdated();
		}
	}
	
	public static void SaveThemeList(ThemeList theme_list){
		// Same file name that LoadFromLocal reads, so a downloaded list is used on the next start.
		string savePath = "vecflo_theme_list.xml";
		
		Debug.Log ("SaveData themelist ...");
		
		SerializeHelper.SaveData<ThemeList>(theme_list, savePath);
	}

	public string GetThemeListAsString(){
		string s = string.Empty;
		if (_theme_list != null) {
			s = SerializeHelper.SerializeObject<ThemeList>(_theme_list);
		}
		return s;
	}

	/// Gets the generation themes for the day
	public GenTheme[] GetTodaysThemes(int seed, int num_themes, int day_id){
		if (_theme_list == null) {
			LoadFromLocal();
		}
		
		GenTheme[] themes = new GenTheme[num_themes];
		
		// Get the signed list
		UnityEngine.Random.seed = seed;		
		// Each theme uses the next seed, so a seed s gives picks from s, s+1, s+2; the same theme
		// can be picked more than once.
		for (int i = 0; i < num_themes; i++) {
			themes [i] = _theme_list.GetRndThemeForDay (day_id, seed);
			seed ++;
		}
		
		// sort by reward
		List<GenTheme> list_theme = new List<GenTheme> (themes);
		// Ascending reward, so rewards 4, 1, 3 become 1, 3, 4 and stage A gets the lowest.
		list_theme.Sort (CompareThemeByReward);
		themes = list_theme.ToArray ();

		return themes;
	}
	
	private static int CompareThemeByReward(GenTheme a, GenTheme b) {
		// handle null objects
		if (a == null || b == null) {
			return 0;
		}
		
		if (a.reward_count > b.reward_count) {
			return 1;
		} else if (a.reward_count < b.reward_count) {
			return -1;
		} else if (a.reward_count == b.reward_count) {
			return 0;
		}
		
		return 0;
	}

	private void LoadFromLocal(){
		string savePath = "vecflo_theme_list.xml";
		bool loadSuccess = false;

		loadSuccess = SerializeHelper.LoadData<ThemeList>(savePath, ref _theme_list);
		
		if(!loadSuccess){
			Debug.Log("ThemeList unable to load, creating new...");
			_theme_list = new ThemeList();
			_theme_list.InitLocalThemes();
			SaveThemeList(_theme_list);
		}

		// Runs for loaded and default lists alike, since the day lookup is never part of the saved
		// data.
		_theme_list.InitDayLists ();
		if (EventThemeListUpdated != null) {
			EventThemeListUpdated();
		}
	}

	// IUnitySerializable Implementation
	public ThemeManager(System.UIntPtr dummy) : base (dummy){ }
	
	public override void Unity_Serialize(){}
	public override void Unity_Deserialize(){}
	public override void Unity_RemapPPtrs(){}
}
