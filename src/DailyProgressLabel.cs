/*
 * Shows OnlineManager's generation progress on the attached label as a three-digit percentage each
 * time progress is reported.
 */
using UnityEngine;

public class DailyProgressLabel : MonoBehaviour 
{  
	private UILabel _label;
	
	private void Awake()
	{
		_label = GetComponent<UILabel>();
		
		MonoSingleton<OnlineManager>.Instance.EventGenerationProgressed += OnProgress;
	}

	private void OnProgress()
	{
		float progress = MonoSingleton<OnlineManager>.Instance.generationProgress;
		
		int progressPercentage = (int) (progress * 100.0f);
		
		progressPercentage = Mathf.Clamp(progressPercentage, 0, 100);
		
		string progressText = progressPercentage.ToString();
		
		// Pads to three digits: 7 becomes 007, 42 becomes 042, and 100 stays 100.
		if(progressPercentage < 100)
		{
			progressText = "0" + progressText;
			
			if(progressPercentage < 10)
			{
				progressText = "0" + progressText;
			}	
		}
		
		_label.text = progressText;
	}
}
