//------------------------------------------------------------------------------
//	loadScene
//		The loading scene's object. It exists only when the game went through a
//		loading scene; load_complete is set once that load has finished, and the
//		menu waits for it (StateMenu.menu_ready).
//------------------------------------------------------------------------------
public
class loadScene : MonoSingleton<loadScene>
{
	public bool load_complete;
}
