/*
 * Generates one stage of boards from a theme and seed, one board per frame, and hands it back
 * sorted from easiest to hardest as the last value its coroutine yields.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections;
using System.Collections.Generic;

public class StageCreator : MonoSingleton<StageCreator>, IUnitySerializable {

	/// <summary>
	/// Gap between the seeds of successive boards in a stage: a start seed s gives boards from s,
	/// s+333, s+666 and so on.
	/// </summary>
	public const int SEED_INCREASE = 333;

	private int _active_seed;

	public StageCreator(){ }

	public override void Init(){
	}

	//return the object so that async can do stuff before calling it.
	public IEnumerator CreateStage(int a_Seed, GenTheme a_theme, Delegates.BoolDelegate levelCreatedCallback) {
		
		_active_seed = a_Seed;

		Stage stage = ScriptableObject.CreateInstance<Stage> ();
		stage.stage_id = string.Empty;
		List<BoardLayout> level_list = new List<BoardLayout>(StateGame.MAX_STAGE_LEVEL);
		stage._Levels = new BoardLayout[StateGame.MAX_STAGE_LEVEL];

		// The callback runs once per board, with false when GenerateBoard returned null, so
		// callers can count progress.
		for (int i = 0; i < StateGame.MAX_STAGE_LEVEL; i++) {
			BoardLayout level = a_theme.GenerateBoard (_active_seed);
			level_list.Add (level);
			_active_seed = _active_seed + SEED_INCREASE;

			if(levelCreatedCallback != null){
				levelCreatedCallback(level != null);
			}

			yield return new WaitForEndOfFrame ();
		}

		// Sort by Difficulty
		level_list.Sort (CompareLevelByDifficulty);

		// Copy to array
		stage._Levels = level_list.ToArray ();
		stage.reward_count = a_theme.reward_count;

		// Return
		yield return stage;
	}

	/// <summary>
	/// Orders by ascending difficulty; a null on either side compares equal, so nulls get no
	/// defined place in the sort.
	/// </summary>
	private static int CompareLevelByDifficulty(BoardLayout a, BoardLayout b) {
		// handle null objects
		if (a == null || b == null) {
			return 0;
		}
		
		if (a.difficulty > b.difficulty) {
			return 1;
		} else if (a.difficulty < b.difficulty) {
			return -1;
		} else if (a.difficulty == b.difficulty) {
			return 0;
		}
		
		return 0;
	}

	// IUnitySerializable Implementation
	public StageCreator(System.UIntPtr dummy) : base (dummy){ }

	public override void Unity_Serialize(){}
	public override void Unity_Deserialize(){}
	public override void Unity_RemapPPtrs(){}
}
