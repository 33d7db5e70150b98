/*
 * Builds the daily set of puzzle stages and keeps the server theme list and a per-install token in
 * step with the game. Init hooks the DailySelect state events and the UI animation event, builds
 * every endpoint URL from the chosen domain, starts the token fetch and registers a log hook.
 * Entering DailySelect on a new calendar day resets progress, and the next UI animation that
 * completes after that entry starts GenerateLevels. GenerateLevels refreshes the theme list, asks
 * ThemeManager how many stages and which themes today gets, then drives StageCreator once per
 * stage. Progress is counted through OnLevelCreated and reported by events and the
 * generationProgress and generationComplete properties.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Serialization;

public class OnlineManager : MonoSingleton<OnlineManager>, IUnitySerializable
{
	/// <summary>
	/// Chooses the loopback domain instead of the default one; it is read only in Init, so changing
	/// it after Init has no effect on the URLs.
	/// </summary>
	public bool useLocalHost;
	/// <summary>
	/// Gates the verbose Debug.Log output; a few messages, such as token fetch errors and the
	/// enabled notice, are logged regardless.
	/// </summary>
	public bool debug_log;

	/// Constants
	public const int MAX_DAILY_STAGES = 3;
	public const string _ReviewURLiOS = "http://www.game.example/review-ios/";
	public const string _ReviewURLAndroidGoogle = "http://www.game.example/review-android-google/";
	public const string _ReviewURLAndroidAmazon = "http://www.game.example/review-android-amazon/";

	/// Private Vars
	private const string _DateFormat = "ddMMyyyy";
	private const string _key_date = "lyne_date";

	public const string  _default_domain = "http://levels.game.example/";
	public const string  _local_host  = "http://127.0.0.1:8000/";
	private const string _stageNum_path = "flo/num-stages/";

	private const string _theme_version_path = "flo/themelist-version/";
	private const string _theme_data_path = "flo/themelist-data/";
	private const string _theme_post_path = "flo/themelist-upload/";

	private const string _mixpanel_token_path = "flo/mixpanel-token/";

	/// <summary>
	/// The first field of every server reply must equal this before the remaining fields are
	/// parsed.
	/// </summary>
	private const string _success_code = "lyne_success";
	private const int 	 _default_number_of_stages = 1;

	// Mixpanel
	private const string _mixpanel_token = "YOUR_MIXPANEL_TOKEN";
	/// <summary>
	/// PlayerPrefs key holding the per-install token once the server has issued one.
	/// </summary>
	private const string _key_unique_token = "vecflo_token";

	/// Private Vars
	private string _domain = string.Empty;
	private string _stageNum_URL = string.Empty;
	private string _theme_version_URL = string.Empty;
	private string _theme_data_URL = string.Empty;
	private string _theme_post_URL = string.Empty;
	private string _mixpanel_token_URL = string.Empty;
	
	private int _number_of_stages = _default_number_of_stages;
	private bool _has_generated_levels = false;
	private GameProgression _daily_progression;
	private int  _generation_progress = 0;
	/// <summary>
	/// Starts at one stage's worth of levels and is multiplied by the stage count once
	/// GenerateLevels knows it.
	/// </summary>
	private int  _generation_progress_total = StateGame.MAX_STAGE_LEVEL;
	private bool _in_state_daily = false;
	private int  _server_theme_version = 0;

	private string _unique_token = string.Empty;
	private bool _mixpanel_enabled = false;
	private bool _mixpanel_started = false;
	private bool _is_updating_mixpanel = false;
	
	/// <summary>
	/// Set after the first reported error so LogCallback sends at most one error event per
	/// instance.
	/// </summary>
	private bool has_sent_an_error = false;
	
	/// <summary>
	/// Separator for every server reply; splitting with StringSplitOptions.None keeps empty fields
	/// in their positions.
	/// </summary>
	private string[] _seperator = {"[:]"};
	
	public class MixpanelEvent
	{
		public string name = string.Empty;
		public Dictionary<string, object> properties;

		public MixpanelEvent(){ }

		public MixpanelEvent(System.UIntPtr dummy){ }
	}

	private BetterList<MixpanelEvent> _event_stack = new BetterList<MixpanelEvent>();

	/// <summary>
	/// True only between entering DailySelect and the next focus change or exit, so a UI animation
	/// that ends right after entry can start generation but one after regaining focus cannot.
	/// </summary>
	private bool _just_entered = false;
	/// <summary>
	/// Guards GenerateLevels against running twice at once and keeps generationComplete false until
	/// the last stage is stored.
	/// </summary>
	private bool _is_generating_levels = false;

	/// <summary>
	/// Indexed by the Monday-based day ID from GetTodaysDayID, so index 0 is Monday and 6 is
	/// Sunday.
	/// </summary>
	private static readonly string[] _days = {
		"Monday",
		"Tuesday",
		"Wednesday",
		"Thursday",
		"Friday",
		"Saturday",
		"Sunday"
	};

	private static readonly string[] _days_short = {
		"Mon",
		"Tue",
		"Wed",
		"Thu",
		"Fri",
		"Sat",
		"Sun"
	};

	public OnlineManager(){ }

	/// Public Event Handlers
	public event Delegates.VoidDelegate EventFetchNumStagesStarted;
	public event Delegates.VoidDelegate EventLevelGenerationStarted;
	public event Delegates.VoidDelegate EventGenerationProgressed;

	public float generationProgress{
		get {
			// Fraction of boards built so far; with 2 stages the total is 2 ×
			// StateGame.MAX_STAGE_LEVEL, and building half of them gives 0.5. Only boards reported
			// as non-null advance the count.
			return (float)_generation_progress / (float)_generation_progress_total;
		}
	}

	public bool generationComplete{
		get {
			// Needs both the full count and a finished coroutine, because the count reaches the
			// total a frame before the last stage is stored in the progression.
			return _generation_progress >= _generation_progress_total && !_is_generating_levels;
		}
	}

	/// Public Funtions
	public override void Init(){
		// These three handlers keep the daily flags in step with whether the player is in
		// DailySelect.
		GSM.Instance[GSM.GameState.DailySelect].EventEnter += OnDailyEnter;
		GSM.Instance[GSM.GameState.DailySelect].EventGainedFocus += OnDailyGainedFocus;
		GSM.Instance[GSM.GameState.DailySelect].EventExit += OnDailyExit;

		// Generation is started from this animation-complete event rather than from state entry;
		// see OnUIAnimCompete.
		GameView.Instance.EventUIAnimationComplete += OnUIAnimCompete;

		// Domain
		_domain = useLocalHost ? _local_host : _default_domain;
		
		// Url STages
		_stageNum_URL = _domain + _stageNum_path;
		
		// Urls Theme
		_theme_version_URL = _domain + _theme_version_path;
		_theme_data_URL = _domain + _theme_data_path;
		_theme_post_URL = _domain + _theme_post_path;

		// Mixapnel
		_mixpanel_token_URL = _domain + _mixpanel_token_path;
		// Runs as a coroutine alongside the game, so Init does not wait for the reply.
		StartCoroutine(UpdateMixpanelToken ());

		// Unity Debug Logs
		Application.RegisterLogCallback (LogCallback);
	}
	
	public static string GetDate(){
		// Local date as two-digit day, two-digit month and four-digit year; the same string is
		// stored through PlayerPrefsManager to detect a new day and is parsed as the generation
		// seed.
		return System.DateTime.Now.ToString (_DateFormat);
	}

	/// Retrun the Daily progression object
	public GameProgression progression{
		get{
			return _daily_progression;
		}
	}

	/// Returns true when the daily levels are generated and ready to play
	public bool IsDailyLevelsReady{
		get{
			return _has_generated_levels;
		}
	}

	public int GetTodaysDayID(){
		// DayOfWeek counts from Sunday as 0, so subtracting one gives Monday 0 through Saturday 5
		// and Sunday -1, which is wrapped to 6 to match the order of _days.
		var day_of_week = (int)CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(System.DateTime.Now);
		day_of_week--;
		if(day_of_week < 0) {
			day_of_week = 6;
		}
		return day_of_week;
	}

	public string GetTodaysDayName(){
		return GetDayName (GetTodaysDayID ());
	}

	/// <summary>
	/// Returns an empty string for any ID outside 0 to 6 rather than throwing.
	/// </summary>
	public static string GetDayName(int day_id){
		var s = string.Empty;
		if (day_id >= 0 && day_id < _days.Length) {
			s = _days [day_id];
		}

		return s;
	}

	public static string GetDayNameShort(int day_id){
		var s = string.Empty;
		if (day_id >= 0 && day_id < _days_short.Length) {
			s = _days_short [day_id];
		}
		
		return s;
	}

	/// <summary>
	/// Fetches or confirms the per-install token, skipping the editor. The reply is split into
	/// success code, an integer enabled flag and a token; the token is kept and saved only when
	/// none was stored before, and a nonzero flag calls StartMixpanel. A failed request or
	/// malformed reply leaves the stored token unchanged.
	/// </summary>
	private IEnumerator UpdateMixpanelToken(){
		// do not update if in editor
		if(Application.isEditor){
			yield break;
		}

		// Don't allow multiple update processes going
		if (_is_updating_mixpanel) {
			yield break;
		}

		_is_updating_mixpanel = true;

		yield return new WaitForEndOfFrame();
		
		if (debug_log) {
			Debug.Log ("Starting mixpanel fetch");
		}
		_unique_token = PlayerPrefs.GetString (_key_unique_token, string.Empty);

		if (debug_log) {
			Debug.Log ("token: " + _unique_token);
		}

		bool needs_token = string.IsNullOrEmpty(_unique_token);

		WWWForm form = new WWWForm();
		
		// Tells the server whether to issue a new token; only an empty stored token asks for one.
		if(needs_token){
			form.AddField("req_token", "true");
		}
		else{
			form.AddField("req_token", "false");
		}
		
		WWW post = new WWW(_mixpanel_token_URL, form);
		yield return post;

		if (post.error == null){
			if(post.text != null){
				
				string[] sReturn = post.text.Split(_seperator, System.StringSplitOptions.None);

				
			   	if(debug_log){
			   		Debug.Log ("text: " + post.text);
			   	}

				// Needs at least three fields and the success code; any other reply is ignored
				// without logging.
				if(sReturn.Length >= 3 && sReturn[0] == _success_code){
				   	int enabled = 0;
				   	if(int.TryParse(sReturn[1], out enabled)){
				   		if(needs_token){
				   			_unique_token = sReturn[2];
				   			PlayerPrefs.SetString(_key_unique_token, _unique_token);
				   		}

						if(enabled != 0){
							Debug.Log ("Mixpanel enabled, t: " + _unique_token);
							StartMixpanel ();
						}
						else{
							if(debug_log){
							Debug.Log ("Mixpanel disabled, t: " + _unique_token);
							}

							_mixpanel_enabled = false;
						}
				   	}
				}	
			}
		}else{
			Debug.Log ("Mixpanel token error: " + post.error);
		}

		// Cleared on every path that got past the guard, errors included, so a later call can
		// fetch again.
		_is_updating_mixpanel = false;
	}

	/// <summary>
	/// Static hook for all Unity log output. The first error, exception or assert is packed into an
	/// event with its message and stack trace and passed to SendEvent; has_sent_an_error then
	/// blocks every later report, and warnings and plain logs are never reported.
	/// </summary>
	private static void LogCallback(string a_Message, string a_StackTrace, LogType a_Type){
		if (MonoSingleton<OnlineManager>.Instance.has_sent_an_error) {
			return;
		}

		if (a_Type == LogType.Assert || a_Type == LogType.Exception || a_Type == LogType.Error) {
			MixpanelEvent m = new MixpanelEvent ();
			m.name = "lyne_error";
			m.properties = new Dictionary<string, object> ();
			m.properties.Add ("message", a_Message);
			m.properties.Add ("stack_trace", a_StackTrace);

			MonoSingleton<OnlineManager>.Instance.SendEvent (m);
			MonoSingleton<OnlineManager>.Instance.has_sent_an_error = true;
		}
	}


	private void StartMixpanel(){
	}

	public void SendEvent(MixpanelEvent m_event){
	}

	public void UpdateSuperProperty(string key, string value){
	}

	/// Private Functions
	private void OnDailyEnter(){
		// Every entry marks a fresh entry; when the stored date differs from today, daily progress
		// is reset and levels are marked for regeneration, and today's date is stored in both
		// cases.
		_in_state_daily = true;
		_just_entered = true;
		if (IsNewDay ()) {
			if(debug_log){
				Debug.Log ("New Day");
			}

			PlayerPrefsManager.Instance.SetDate ();
			PlayerPrefsManager.Instance.ResetDailyProgress ();
			_has_generated_levels = false;
			_generation_progress = 0;
			_generation_progress_total = StateGame.MAX_STAGE_LEVEL;
		}
		else{
			PlayerPrefsManager.Instance.SetDate ();
		}
	}

	private void OnDailyGainedFocus(){
		_in_state_daily = true;
		// Returning to DailySelect from another state clears the entry flag, so an animation
		// finishing now does not start generation.
		_just_entered = false;
	}

	private void OnDailyExit(){
		_in_state_daily = false;
		_just_entered = false;
	}

	private void OnUIAnimCompete(){
		// Generation starts only when the animation ends inside DailySelect, right after an entry,
		// and today's levels are not yet marked generated.
		if (!_in_state_daily) {
			return;
		}

		if (_just_entered == false) {
			return;
		}

		if (_has_generated_levels == false) {
			StartCoroutine (GenerateLevels ());
			// Marked at once, before the coroutine's first frame, so further animation completions
			// cannot start another run; IsDailyLevelsReady is therefore true while generation is
			// still running, and generationComplete is what reports completion.
			_has_generated_levels = true;
		}
	}

	/// <summary>
	/// Builds today's stages in frame-sized steps. Nested coroutines are driven by MoveNext with
	/// each yielded value passed on, so their waits still pause this coroutine and the last value
	/// in e.Current can be read afterward.
	/// </summary>
	private IEnumerator GenerateLevels(){

		// Only start one process at a time
		if (_is_generating_levels) {
			yield break;
		}
		_is_generating_levels = true;

		yield return new WaitForEndOfFrame ();

		// Send Start Event
		if (EventFetchNumStagesStarted != null) {
			EventFetchNumStagesStarted();
		}

		yield return new WaitForEndOfFrame ();
		IEnumerator e = UpdateThemeList ();
		// The theme list refresh finishes before themes are chosen, so a newer server list applies
		// to today's stages.
		while (e.MoveNext ()) {
			yield return e.Current;
		}

		// Send Start Event
		if (EventLevelGenerationStarted != null) {
			EventLevelGenerationStarted();
		}

		// Get number of stages
		_number_of_stages = ThemeManager.Instance.GetNumStagesForDay (GetTodaysDayID ());
		// ThemeList returns its per-day count, or 2 on missing data; clamping keeps it within 1 to
		// MAX_DAILY_STAGES, so a stored 0 becomes 1 and 5 becomes 3.
		_number_of_stages = Mathf.Clamp( _number_of_stages, 1, MAX_DAILY_STAGES);

		_generation_progress_total = StateGame.MAX_STAGE_LEVEL * _number_of_stages;
		_generation_progress = 0;

		// Fired with progress 0 so listeners can show the new total before any board exists.
		if (EventGenerationProgressed != null) {
			EventGenerationProgressed();
		}

		// Generate the seed base on date
		int seed = System.Convert.ToInt32(GetDate ());
		// The seed is the date string read as an integer, so a leading zero in the day is dropped
		// and the value stays below int.MaxValue; every player gets the same seed, and so the same
		// themes and boards, on the same date.
		if(seed <= 0){
			seed = Random.Range(0, 10000);
		}

		// Select the themes for today
		GenTheme[] themes = ThemeManager.Instance.GetTodaysThemes (seed, _number_of_stages, GetTodaysDayID());

		if (debug_log){
			Debug.Log ("Generating levels ... ");
		}

		// Create a new Daily Progression
		_daily_progression = ScriptableObject.CreateInstance<GameProgression> ();
		// One slot per stage, each filled with the Stage that StageCreator yields last.
		_daily_progression._Stages = new Stage[_number_of_stages];

		var str_daily = GetDayNameShort (GetTodaysDayID ());
		var stage_char = 'A';

		for (var i = 0; i < _number_of_stages; i++) {
			yield return new WaitForEndOfFrame ();

			if (debug_log){
				Debug.Log ("Generating stage: " + i);
			}

			// Each stage starts from its own seed, 25 above the previous one, while StageCreator
			// steps by SEED_INCREASE between boards inside the stage.
			e = StageCreator.Instance.CreateStage (seed, themes[i], OnLevelCreated);
			while (e.MoveNext ()) {
				yield return e.Current;
			}

			// After the loop e.Current holds the last value CreateStage yielded, which is the
			// finished Stage.
			_daily_progression._Stages[i] = (Stage)e.Current;
			// IDs are the short day name plus one letter per stage, so Monday with three stages
			// gives MonA, MonB and MonC.
			_daily_progression._Stages[i].stage_id = str_daily + stage_char;
			stage_char += (char)1;
			seed += 25;
		}

		if (debug_log) {
			Debug.Log ("Generating levels done ");
		}

		// Cleared only after the last stage is stored, which lets generationComplete become true.
		_is_generating_levels = false;
	}

	/// <summary>
	/// Callback handed to StageCreator; a false result for a null board leaves the count unchanged.
	/// </summary>
	private void OnLevelCreated(bool success){
		if (success) {
			_generation_progress++;
			if (EventGenerationProgressed != null) {
				EventGenerationProgressed();
			}
		}
	}

	private IEnumerator UpdateThemeList(){
		
		yield return new WaitForEndOfFrame ();
		
		IEnumerator e = UpdateServerThemeVersion ();
		while (e.MoveNext ()) {
			yield return e.Current;
		}

		// A failed version fetch leaves -1 here, which never exceeds a local version of 0 or more,
		// so no download is attempted.
		if (_server_theme_version > ThemeManager.Instance.GetThemeListVersion ()) {
			e = UpdateThemeListFromServer ();
			while (e.MoveNext ()) {
				yield return e.Current;
			}
		}
	}
	
	/// <summary>
	/// Downloads the full list; the reply holds success code, version and serialized list data. A
	/// list that deserializes is installed in ThemeManager and saved locally, which also raises the
	/// local version for the next comparison. Any failure sets the server version to -1.
	/// </summary>
	private IEnumerator UpdateThemeListFromServer(){
		
		if (debug_log) {
			Debug.Log ("Updating themes from server ... ");
		}
		
		bool success = false;
		WWW post = new WWW (_theme_data_URL);
		
		yield return post;
		
		if (post.error == null){
			string[] sReturn = post.text.Split(_seperator, System.StringSplitOptions.None);
			
			if(debug_log){
				Debug.Log ("text: " + post.text);
			}
			
			if(sReturn.Length >= 3 && sReturn[0] == _success_code){
				int version = 0;
				if(int.TryParse(sReturn[1], out version)){
					
					_server_theme_version = version;
					var xmlData = sReturn[2];
					
					// Deserialize Data
					ThemeList new_theme_list = SerializeHelper.DeserializeObject<ThemeList>(xmlData);
					if(new_theme_list != null){
						ThemeManager.Instance.SetThemeList(new_theme_list);
						ThemeManager.SaveThemeList(new_theme_list);
						
						success = true;
					}
				}
			}	
		} 
		else if(debug_log) {
			Debug.Log ("www fail: " + post.error);
		}
		
		if (!success) {
			_server_theme_version = -1;
			if(debug_log) {
				Debug.Log ("theme list fail");
			}
		}
		else if(debug_log) {
			Debug.Log ("theme list success: " + _server_theme_version);
		}
	}

	/// <summary>
	/// Reads only the success code and an integer version; any failure leaves -1 in
	/// _server_theme_version.
	/// </summary>
	private IEnumerator UpdateServerThemeVersion(){
		if (debug_log) {
			Debug.Log ("Fetching theme version ... ");
		}

		bool success = false;
		WWW post = new WWW (_theme_version_URL);

		yield return post;
		
		if (post.error == null){
			string[] sReturn = post.text.Split(_seperator, System.StringSplitOptions.None);
			
			if(debug_log){
				Debug.Log ("text: " + post.text);
			}
			
			if(sReturn.Length >= 2 && sReturn[0] == _success_code){
				int version = 0;
				if(int.TryParse(sReturn[1], out version)){
					
					_server_theme_version = version;
					
					success = true;
				}
			}	
		} 
		else if(debug_log) {
			Debug.Log ("www fail: " + post.error);
		}
		
		if (!success) {
			_server_theme_version = -1;
			if(debug_log) {
			Debug.Log ("theme version fail");
			}
		}
		else if(debug_log) {
			Debug.Log ("theme version success: " + _server_theme_version);
		}
	}

	private IEnumerator UpdateNumberOfStages(){
		// bool used for fail
		bool bSuccess = false;

		WWWForm form = new WWWForm();
		form.AddField(_key_date, GetDate());		
	
		WWW post = new WWW (_stageNum_URL, form);
		yield return post;

		if (post.error == null){
			string[] sReturn = post.text.Split(_seperator, System.StringSplitOptions.None);
			
			if(debug_log){
				Debug.Log ("text: " + post.text);
			}
			
			if(sReturn.Length >= 2 && sReturn[0] == _success_code){
				_number_of_stages = (int)(char.GetNumericValue(sReturn[1].ToCharArray()[0]));
				_number_of_stages = Mathf.Clamp( _number_of_stages, 1, MAX_DAILY_STAGES);
				bSuccess = true;
			}
		}
		else if(debug_log) {
				Debug.Log ("post fail: " + post.error);
			}
		
		if (!bSuccess) {
			// Fail: Use default value
			_number_of_stages = _default_number_of_stages;
			if(debug_log) {
				Debug.Log ("using default: " + post.error);
			}
		}
		else{
			// Store in local for next time
			PlayerPrefsManager.Instance.SetDailyNumStages(_number_of_stages);

			if(debug_log) {
				Debug.Log ("Stages success: " + _number_of_stages);
			}
		}
	}
	
	private bool IsNewDay(){
		// Compares the stored date string with today's, so any change of local date, forward or
		// back, counts as a new day.
		return PlayerPrefsManager.Instance.GetDate () != GetDate ();
	}
	
	// IUnitySerializable Implementations
	public OnlineManager(System.UIntPtr dummy) : base (dummy){ }
	
	/// <summary>
	/// Writes the two inspector flags, each followed by Align; Unity_Deserialize must read them in
	/// the same order with the same alignment.
	/// </summary>
	public override void Unity_Serialize(){
		UnityEngine.Serialization.SerializedStateWriter.Instance.WriteBoolean(useLocalHost);
		UnityEngine.Serialization.SerializedStateWriter.Instance.Align();
		UnityEngine.Serialization.SerializedStateWriter.Instance.WriteBoolean(debug_log);
		UnityEngine.Serialization.SerializedStateWriter.Instance.Align();
	}
	
	public override void Unity_Deserialize(){
		useLocalHost = UnityEngine.Serialization.SerializedStateReader.Instance.ReadBoolean();
		UnityEngine.Serialization.SerializedStateReader.Instance.Align();
		debug_log = UnityEngine.Serialization.SerializedStateReader.Instance.ReadBoolean();
		UnityEngine.Serialization.SerializedStateReader.Instance.Align();
	}

	public override void Unity_RemapPPtrs(){}
}
