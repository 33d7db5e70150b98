/*
 * After each level load, shows the generator's seed and size on this label in Generate mode, and
 * hides and blanks it in every other mode.
 */
using UnityEngine;

public class LableGeneration : MonoBehaviour 
{
    UILabel _Label;

	void Awake () 
	{
        _Label = GetComponent<UILabel>();
	}
	
    void Start()
    {
        MonoSingleton<StateGame>.Instance.EventLevelLoaded += OnLevelLoaded;
    }

	void OnLevelLoaded () 
	{
        if(MonoSingleton<StateGame>.Instance.gameType == StateGame.GameType.Generate)
        {
            _Label.alpha = 1;
            // For seed 42 and size 10 by 6 this reads "Seed: 42" with "10:6" on a second line.
            _Label.text = "Seed: " + MonoSingleton<Generation>.Instance._Seed + "\n" + MonoSingleton<Generation>.Instance.sizex + ":" + MonoSingleton<Generation>.Instance.sizey;  
        }
        else
        {
            _Label.alpha = 0;
            _Label.text = string.Empty;
        }
	}
}
