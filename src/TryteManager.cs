using UnityEngine;
using System;
using System.Collections.Generic;

//------------------------------------------------------------------------------
//	TryteManager
//		Keeps the count of collected trytes (in PlayerPrefs), grants a finished
//		stage's reward and queues its reward animations on GameView.
//------------------------------------------------------------------------------
public
class TryteManager : MonoSingleton<TryteManager>
{
#region SERIALIZED MEMBERS

	// CONSTANTS
		public const int MAX_TRYTES = 999;
		const string _pref_key = "tryte_count";
		const float _reward_anim_time = 0.5f;		// one beat of the reward board per tryte

	// REFERENCES
		public TryteCode code;						// the glyph table (scene asset)

#endregion

#region MEMBERS

	int _Count;
	int _PendingAnims;							// reward animations still to queue

#endregion

	public event Delegates.VoidDelegate EventTryteCountUpdated;

	public
	override void Init()
	{
		_Count = Mathf.Clamp(PlayerPrefs.GetInt(_pref_key, 0), 0, MAX_TRYTES);

		// StateGame is reached only once a game is entered, so it already exists then.
			MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventEnter	+= OnGameEnter;
			MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventExit	+= OnGameExit;

		RaiseCountUpdated();
	}

	public int GetTryteCount()
	{
		return _Count;
	}

	/// <summary>
	/// Adds a_Num trytes, capped at MAX_TRYTES, saves the count and tells the listeners.
	/// </summary>
	public void AddTryte(int a_Num)
	{
		_Count = Mathf.Clamp(_Count + a_Num, 0, MAX_TRYTES);
		PlayerPrefs.SetInt(_pref_key, _Count);
		PlayerPrefs.Save();

		RaiseCountUpdated();
	}

	/// <summary>
	/// Index in code._codes of the a_Num-th collected tryte. The table is walked in order and wraps,
	/// so any count up to MAX_TRYTES stays inside it.
	/// </summary>
	public int GetTryteClueID(int a_Num)
	{
		if(code == null || code._codes == null || code._codes.Length <= 0)
			return 0;

		int len = code._codes.Length;
		return ((a_Num % len) + len) % len;
	}

	/// <summary>
	/// Stages the stage list shows: the first one, then each next stage once the trytes collected
	/// reach the reward of all the stages before it (finishing stage n opens stage n+1, and the
	/// menu codes open the whole list), and never fewer than the stages completed in a row plus one.
	/// </summary>
	public int NumStagesUnlocked()
	{
		Stage[] stages = MonoSingleton<GSM>.Instance.progression._Stages;
		int unlocked = 1;
		int needed = 0;
		while(unlocked < stages.Length)
		{
			needed += stages[unlocked - 1].reward_count;
			if(_Count < needed && !MonoSingleton<PlayerPrefsManager>.Instance.IsStageComplete(unlocked - 1))
				break;
			unlocked++;
		}
		return Mathf.Min(unlocked, stages.Length);
	}

	void RaiseCountUpdated()
	{
		if(EventTryteCountUpdated != null)
			EventTryteCountUpdated();
	}

	void OnGameEnter()
	{
		MonoSingleton<StateGame>.Instance.EventLevelLoadedRewardTryte += OnRewardTryte;
	}

	void OnGameExit()
	{
		MonoSingleton<StateGame>.Instance.EventLevelLoadedRewardTryte -= OnRewardTryte;
		_PendingAnims = 0;
	}

	/// <summary>
	/// Raised on InitRewardTryte's enter: the finished stage's reward is granted here. GameView
	/// clears its reward queue on the same enter, so the animations are queued on the first update
	/// of InitRewardTryte instead, before WithinRewardTryte starts playing them.
	/// </summary>
	void OnRewardTryte()
	{
		StateGame game = MonoSingleton<StateGame>.Instance;
		Stage stage = null;
		switch(game.gameType)
		{
		case StateGame.GameType.Stage:
			stage = MonoSingleton<GSM>.Instance.progression[game.GetCurrentStage()];
			break;
		case StateGame.GameType.Daily:
			stage = MonoSingleton<OnlineManager>.Instance.progression[game.GetCurrentStage()];
			break;
		}
		if(stage == null || stage.reward_count <= 0)
			return;

		AddTryte(stage.reward_count);

		_PendingAnims = stage.reward_count;
		game.GetState(StateGame.GameStage.InitRewardTryte).EventUpdate += OnInitRewardUpdate;
	}

	void OnInitRewardUpdate()
	{
		MonoSingleton<StateGame>.Instance.GetState(StateGame.GameStage.InitRewardTryte).EventUpdate -= OnInitRewardUpdate;

		// The reward board comes to rest where every level slides in to.
		Transform target = MonoSingleton<GameView>.Instance.transform;
		Vector3 rest = MonoSingleton<Grid>.Instance.ScreenToWorld(Vector3.zero);
		for(int i = 0; i < _PendingAnims; ++i)
		{
			MonoSingleton<GameView>.Instance.AddToRewardAnimStack(new RewardAnimation(target, rest, _reward_anim_time));
		}
		_PendingAnims = 0;
	}
}
