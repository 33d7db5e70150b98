using UnityEngine;

//------------------------------------------------------------------------------
//	Delegates
//		The game's event signatures.
//------------------------------------------------------------------------------
namespace Delegates
{
	public delegate void VoidDelegate();
	public delegate void BoolDelegate(bool a_Value);
	public delegate void IntDelegate(int a_Value);
	public delegate void IntVec2Delegate(IntVector2 a_Value);

	// touch input: a screen position in pixels, or the collider that was touched
	public delegate void TouchDelegate(Vector2 a_ScreenPos);
	public delegate void TouchColliderDelegate(TouchCollider a_Collider);
}
