//------------------------------------------------------------------------------
//	StaticGameObject
//		An object that stays for the whole run: hosts coroutines whose starter
//		may be disabled or despawned before they end (FontLyne).
//------------------------------------------------------------------------------
public
class StaticGameObject : MonoSingleton<StaticGameObject>
{
}
