using UnityEngine;

/// <summary>
/// One button of the palette screen, one per entry of GameView.avaliablePalettes. A click makes
/// that palette current; GameView saves the choice and recolours.
/// </summary>
public class PaletteButton : MonoBehaviour
{
	public int paletteIndex;				// index in GameView.avaliablePalettes

	/// <summary>
	/// NGUI click message. Only while the palette screen is the current state.
	/// </summary>
	void OnClick()
	{
		if(MonoSingleton<GSM>.Instance.CurrentState() != MonoSingleton<GSM>.Instance[GSM.GameState.PaletteSelect])
			return;

		MonoSingleton<GameView>.Instance.SetColourPalette(paletteIndex);
	}
}
