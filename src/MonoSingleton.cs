using UnityEngine;

//------------------------------------------------------------------------------
//	MonoSingleton
//		One component of type T per scene, reached through Instance. Subclasses
//		declare their own Awake, so nothing here relies on a base Awake: Init is
//		run on the first Instance access (GSM touches the ones nothing else
//		reaches at start), once per instance.
//------------------------------------------------------------------------------
public
class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
#region MEMBERS

	static T _Instance;				// cached scene instance (Unity-null once destroyed)

	bool _IsInitialised;			// Init has run on this instance

#endregion

#region PROPERTIES

	/// <summary>
	/// The scene's T: the cached one, else the one found in the scene, else a new GameObject
	/// named after T carrying a new T. Init runs the first time an instance is handed out.
	/// </summary>
	public
	static T Instance
	{
		get
		{
			if(_Instance == null)
			{
				_Instance = (T)Object.FindObjectOfType(typeof(T));
				if(_Instance == null)
					_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}

			MonoSingleton<T> single = _Instance as MonoSingleton<T>;
			if(single != null && !single._IsInitialised)
			{
				// set first, so an Init that reaches Instance again does not rerun it
				single._IsInitialised = true;
				single.Init();
			}
			return _Instance;
		}
	}

	/// <summary>
	/// True when a T is in the scene. Never makes one and never runs Init.
	/// </summary>
	public
	static bool Exists
	{
		get
		{
			if(_Instance == null)
				_Instance = (T)Object.FindObjectOfType(typeof(T));
			return _Instance != null;
		}
	}

#endregion

	public MonoSingleton() { }

	/// <summary>
	/// Set-up of the singleton; runs once per instance, on its first Instance access.
	/// </summary>
	public
	virtual void Init() { }

#region IUnitySerializable

	public MonoSingleton(System.UIntPtr dummy) : base(dummy) { }

	public override void Unity_Serialize() { }
	public override void Unity_Deserialize() { }
	public override void Unity_RemapPPtrs() { }

#endregion
}
