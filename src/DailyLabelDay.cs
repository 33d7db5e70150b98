/*
 * Sets the UILabel on this object to today's day name, read from the online manager, each time the
 * DailySelect game state fires its enter event.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Xml.Schema;


public class DailyLabelDay : MonoBehaviour
{
    private UILabel _label;

    public DailyLabelDay()
    {
    }

    private void Awake()
    {
        // The label is cached once here; OnDailyEnter uses it without a null check.
        this._label = base.GetComponent<UILabel>();
        MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventEnter += new Delegates.VoidDelegate(this.OnDailyEnter);
    }

    private void OnDailyEnter()
    {
        this._label.text = MonoSingleton<OnlineManager>.Instance.GetTodaysDayName();
    }
	

	public DailyLabelDay(System.UIntPtr dummy) : base(dummy)
	{
	}
	
	public override void UnityFastInvoke_Awake()
	{
		try
		{
			this.Awake();
		}
		catch (System.Exception e)
		{
			UnityEngine.MonoBehaviour.HandleFastCallException(e);
		}
	}
	
	public override void Unity_Serialize()
	{
	}
	
	public override void Unity_Deserialize()
	{
	}
	
	public override void Unity_RemapPPtrs()
	{
	}
}
