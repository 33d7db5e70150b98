using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// @class FontLyne
/// @brief Script to help set the correct size for fonts
public class FontLyne : MonoBehaviour 
{
	public enum FontSize
	{
		Tiny,
		Small,
		Medium,
		Large
	}
	
	public FontLyne.FontSize fontSize = FontSize.Medium;
	public bool do_windows_offset = true;
	
	private UIUtil     _UIutil;
	private UILabel    _Label;
	private bool	   _correct_font_set = false;
	
	/// <summary>
	/// Font sizes are taken from the pixel size of this 4 by 8 grid.
	/// </summary>
	private IntVector2 customGrid = new IntVector2(4, 8);
	
	private HashSet<int> _requested_size = new HashSet<int>();
	
	private void Awake()
	{
		_Label		= GetComponent<UILabel>();
		
		// If UIUtil is already sized, apply the font now. Otherwise wait for its event. Start and
		// UpdateFont retry this lookup if the root has no UIUtil yet.
		_UIutil = transform.root.GetComponent<UIUtil>();
		if(_UIutil != null)
		{
			if(_UIutil.IsCustomGridSetUp)
			{
				OnSizesSetup();
			}
			else
			{
				_UIutil.EventSizesSetUp += OnSizesSetup;
			}
		}
		
		_Label.enabled = true;
		_Label.alpha = 1.0f;
		
		_Label.overflowMethod = UILabel.Overflow.ResizeFreely;
		_Label.keepCrispWhenShrunk = UILabel.Crispness.Always;
		
		if(!_correct_font_set)
		{
			// Indexed by the enum, so avaliable_fonts must be ordered Tiny, Small, Medium, Large.
			_Label.trueTypeFont = MonoSingleton<GameView>.Instance.avaliable_fonts[(int) fontSize];
			_correct_font_set = true;
		}
		
		// Snaps to whole units and then adds half a unit. For example, (10.3, -4.7) becomes (10.5,
		// -4.5).
		if(MonoSingleton<GameView>.Instance.offsetForWindows && do_windows_offset)
		{
			Vector3 offset = transform.localPosition;
			
			offset.x = Mathf.RoundToInt(offset.x);
			offset.y = Mathf.RoundToInt(offset.y);
			
			offset += new Vector3(0.5f,0.5f,0);
		
			transform.localPosition = offset;
		}
	}
	
	private void OnEnable()
	{
		if(MonoSingleton<Grid>.Exists)
		{
			MonoSingleton<Grid>.Instance.EventOnCameraOrthAnimStart += OnOrthStart;
			MonoSingleton<Grid>.Instance.EventOnCameraOrthAnimComplete += OnOrthComplete;
		}
	}
	
	private void OnDisable()
	{
		if(MonoSingleton<Grid>.Exists)
		{
			MonoSingleton<Grid>.Instance.EventOnCameraOrthAnimStart -= OnOrthStart;
			MonoSingleton<Grid>.Instance.EventOnCameraOrthAnimComplete -= OnOrthComplete;
		}
	}
	
	void Start()
	{
		if(_UIutil == null)
		{
			_UIutil = transform.root.GetComponent<UIUtil>();
			if(_UIutil != null)
			{
				if(_UIutil.IsCustomGridSetUp)
				{
					OnSizesSetup();
				}
				else
				{
					_UIutil.EventSizesSetUp += OnSizesSetup;
				}
			}
		}
	}

	private void OnSizesSetup()
	{
		UpdateFont();
	}
	
	private void OnOrthStart()
	{
		// Hidden while the camera animates. StaggerUpdate re-enables the label after resizing.
		_Label.enabled = false;
	}

    /// <summary>
    /// Indexed by FontSize. A 40-unit pixel size at Medium gives 20.
    /// </summary>
    public static readonly float[] fontSizeScales = { 0.2f, 0.4f, 0.5f, 1.0f };
	
	/// @fn 	public static int GetFontSize(FontLyne.FontSize a_fontSize, float pixel_world_unit_size)
	/// @brief 	get the expected font size for regular sized font lyne
	/// @param a_fontSize font enum
	/// @param pixel_world_unit_size pixel size in world
	/// @return font size int
	public static int GetFontSize(FontLyne.FontSize a_fontSize, float pixel_world_unit_size)
	{
		return Mathf.RoundToInt(pixel_world_unit_size * fontSizeScales[(int) a_fontSize]);
	}
	
	
	/// @fn 	public void UpdateFont()
	/// @brief	update the font and its size
	public void UpdateFont()
	{
		if(_UIutil == null)
		{
			_UIutil = transform.root.GetComponent<UIUtil>();
			if(_UIutil != null)
			{
				if(_UIutil.IsCustomGridSetUp)
				{
					OnSizesSetup();
				}
				else
				{
					_UIutil.EventSizesSetUp += OnSizesSetup;
				}
			}
		}
		
		if(!_correct_font_set)
		{
			_Label.trueTypeFont = MonoSingleton<GameView>.Instance.avaliable_fonts[(int) fontSize];
			_correct_font_set = true;
		}
	
		float pixel_world_unit_size = _UIutil.PixelWorldUnitLen;

		if(_UIutil.IsCustomGridSetUp)
		{
			pixel_world_unit_size = _UIutil.GetPixelWorldUnitSize(customGrid);
		}
		else
		{
			// Until the custom grid exists, the label size is left unchanged.
			return;	
		}

		_Label.fontSize = GetFontSize(fontSize, pixel_world_unit_size);
		_Label.AssumeNaturalSize();

		// if we have a collider (to make label buttons) we need to resize it after the font size has been updated
		if(_Label.hasBoxCollider)
		{
			_Label.ResizeCollider();
		}
		
		// Glyphs are requested once per font size for each instance, so the set records sizes
		// already requested.
		if(!_requested_size.Contains(_Label.fontSize))
		{
			_Label.trueTypeFont.RequestCharactersInTexture("ABCDEFGHIJKLMNOPQRSTUV abcdefghijklmnopqrstuv 0123456789");
			_requested_size.Add(_Label.fontSize);
		}
	}
	
	
	/// @fn		private IEnumerator StaggerUpdate()
	/// @brief	make sure the font does not update until at least the next frame!
	private IEnumerator StaggerUpdate()
	{
		int iRnd = UnityEngine.Random.Range(0,1);
		
		for(int i = 0; i < iRnd; ++i)
		{
			yield return new WaitForEndOfFrame();
		}
	
		_Label.enabled = true;
		
		UpdateFont();
	}
	
	
	private void OnOrthComplete()
	{
		// Hosted on StaticGameObject so the coroutine is not stopped when this label's object is
		// deactivated.
		MonoSingleton<StaticGameObject>.Instance.StartCoroutine( StaggerUpdate() );
	}
}
