/*
 * Gives a group of NGUI widgets button behaviour. A click plays a note, can lock the button in its
 * pressed look and raises EventClicked. Press and release swap the colours between the palette's
 * background and positive colours. The locked look lasts until the object is re-enabled or
 * GameView reports that a UI animation finished; both clear the click flag and restore the normal
 * look. Subclasses override the click and down-state methods to change what a press shows.
 */
using UnityEngine;

public class LyneButton : MonoBehaviour 
{
    public UIWidget bg;
    public UIWidget bg_down;
    public UIWidget label;
    public UIWidget[] button_wigets;

    public bool sticky_down_state = true;
    public bool splash_button = false;

    protected bool _clicked = false;

    public event Delegates.VoidDelegate EventClicked;

    protected virtual void Awake()
    {
        MonoSingleton<GameView>.Instance.EventUIAnimationComplete += OnUIAnimComplete;
        
        UIEventListener _eventListener = bg.GetComponent<UIEventListener>();
        if (_eventListener == null)
        {
            _eventListener = bg.gameObject.AddComponent<UIEventListener>();
        }
        _eventListener.onClick += OnLyneClick;
        _eventListener.onPress += OnLynePress;
        // The depths stack bg at 0, bg_down at 10 and label at 20, so the label draws above both
        // backgrounds.
        bg.depth = 0;
        if (bg_down != null)
            bg_down.depth = 10;
        label.depth = 20;
        bg.enabled = true;
        label.enabled = true;
        if (button_wigets != null)
        {
            for (int i = 0; i < button_wigets.Length; i++)
            {
                button_wigets[i].enabled = true;
            }
        }
    }

    void OnEnable()
    {
        _clicked = false;
        ExitDownState();
    }

    void OnUIAnimComplete()
    {
        _clicked = false;
        ExitDownState();
    }

    protected virtual void OnLyneClick(GameObject go)
    {
        MonoSingleton<MusicController>.Instance.PlayNote(true);
        _clicked = true;
        // With sticky_down_state false the button still counts as clicked, so presses are ignored
        // until _clicked is cleared, but the look is not locked.
        if (sticky_down_state)
            EnterDownState();

        SendClickedEvent();
    }

    protected void SendClickedEvent()
    {
        if (EventClicked != null)
            EventClicked();
    }

    void OnLynePress(GameObject go, bool val)
    {
        // The else pairs with the inner if. While not clicked, a press enters the down state and a
        // release leaves it; once clicked, both are ignored.
        if(!_clicked)
            if(val)
                EnterDownState();
            else
                ExitDownState();
    }

    protected virtual void EnterDownState()
    {
        if(bg_down != null)
            bg_down.enabled = false;

        label.color = MonoSingleton<GameView>.Instance.currentPalette.GetBackgroundColour();
        if (button_wigets != null)
        {
            for (int i = 0; i < button_wigets.Length; i++)
            {
                // Splash buttons take fixed splash colours from GameView instead of colours from
                // the current palette.
                if (splash_button)
                    button_wigets[i].color = MonoSingleton<GameView>.Instance.splash_bg;
                else
                    button_wigets[i].color = MonoSingleton<GameView>.Instance.currentPalette.GetBackgroundColour();
            }
        }
    }

    protected virtual void ExitDownState()
    {
        if (bg_down != null)
            bg_down.enabled = true;

        label.color = MonoSingleton<GameView>.Instance.currentPalette.GetPositiveColour();
        if (button_wigets != null)
        {
            for (int i = 0; i < button_wigets.Length; i++)
            {
                if (splash_button)
                    button_wigets[i].color = MonoSingleton<GameView>.Instance.splash_pos;
                else
                    button_wigets[i].color = MonoSingleton<GameView>.Instance.currentPalette.GetPositiveColour();
            }
        }
    }
}
