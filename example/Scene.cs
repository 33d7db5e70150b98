using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's scene, built in code: what Unity would load before running it. Every object sits
/// under one root (holding UIUtil, the UI root the views look up with transform.root), built
/// inactive and activated once, so every Awake finds the whole scene. Placeholders stand for the
/// art (fonts, materials). Also the host's helpers to click, drag and read the screen.
/// </summary>
public static class Scene
{
	#region Build

	/// <summary>
	/// Rebuilds the whole scene from dataDir. The game data is read from the build folder and the
	/// saves go to dataDir.
	/// </summary>
	public static void Build(string dataDir)
	{
		Host.Reset();
		// This is set before the scene is activated, so every Awake that reads or writes saved
		// data sees dataDir.
		Application.persistentDataPath = dataDir;
		Screen.SetResolution(480, 800, false);

		// The data files sit next to the running assembly, not under dataDir. A missing file
		// throws here, before any object is built.
		string data = Path.Combine(AppContext.BaseDirectory, "Data");
		GameProgression progression = Load<GameProgression>(data, "MainProgression.xml");
		LynePalette[] palettes = Load<LynePalette[]>(data, "Palettes.xml");
		TryteCode code = Load<TryteCode>(data, "TryteCode.xml");

		GameObject root = new GameObject("Scene");
		// The root is inactive before any component is added, so no Awake runs until the end of
		// Build activates it. Every reference set below is in place by then.
		root.SetActive(false);
		UIUtil uiUtil = root.AddComponent<UIUtil>();
		GameObject prefabs = Go("Prefabs", root);

		// Camera and managers
		GameObject camera = Go("Main Camera", root);
		camera.tag = "MainCamera";
		// The camera is 10 units in front of the board plane. An orthographic size of 5 on the
		// 480x800 screen shows 10 units high and 6 wide.
		camera.transform.position = new Vector3(0f, 0f, -10f);
		Camera cam = camera.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 5f;

		Go("GSM", root).AddComponent<GSM>().progression = progression;
		Go("PlayerPrefsManager", root).AddComponent<PlayerPrefsManager>();
		Go("TryteManager", root).AddComponent<TryteManager>().code = code;
		Go("InputTouch", root).AddComponent<InputTouch>();
		Go("InputOrientation", root).AddComponent<InputOrientation>();
		Go("Generation", root).AddComponent<Generation>();
		Go("GameBoard", root).AddComponent<GameBoard>();
		Go("MusicController", root).AddComponent<MusicController>();
		Go("OnlineManager", root).AddComponent<OnlineManager>().useLocalHost = true;
		Go("ThemeManager", root).AddComponent<ThemeManager>();
		Go("StageCreator", root).AddComponent<StageCreator>();
		Go("Grid", root).AddComponent<Grid>().gameCamera = cam;
		Go("StateGame", root).AddComponent<StateGame>();

		GameObject targets = Go("TargetManager", root, typeof(SpawnPool));
		targets.AddComponent<TargetManager>().touchColliderPrefab = Prefab("TouchCollider", prefabs, typeof(TouchCollider)).transform;

		// Board view: the cell views, path meshes and background tiles move with it
		GameObject board = Go("GameView", root, typeof(SpawnPool));
		GameView view = board.AddComponent<GameView>();
		Material vertMat = new Material("vertex colour");
		Material alphaMat = new Material("vertex colour alpha");
		view.UIUtilForFont = uiUtil;
		view.cellViewPrefab = CellPrefab("CellView", prefabs, 0, vertMat, alphaMat).transform;
		view.cellViewMultiPrefab = CellPrefab("MultiCellView", prefabs, 4, vertMat, alphaMat).transform;
		view.avaliablePalettes = palettes;
		view.currentPalette = palettes[0];
		view.avaliable_fonts = new Font[] { new Font("Tiny"), new Font("Small"), new Font("Medium"), new Font("Large") };
		view.vertMaterial = vertMat;
		view.uiMaterial = new Material("ui colour");
		view._input_camera = Go("UICamera", root).AddComponent<UICamera>();
		BackgroundView background = Go("BackgroundView", board).AddComponent<BackgroundView>();
		background.backgroundCellPrefab = Prefab("BackgroundCell", prefabs, typeof(MeshFilter), typeof(MeshRenderer), typeof(BackgroundCellView)).transform;
		background.backgroundConnectionPrefab = Prefab("BackgroundConnection", prefabs, typeof(MeshFilter), typeof(MeshRenderer), typeof(BackgroundConnectionView)).transform;
		Go("TargetView", board, typeof(MeshFilter), typeof(MeshRenderer), typeof(TargetView));
		Go("LastTargetView", board, typeof(MeshFilter), typeof(MeshRenderer), typeof(LastTargetView));
		Go("GridLinesView", board, typeof(MeshFilter), typeof(MeshRenderer), typeof(GridLinesView));
		// TYPE1 + i gives three consecutive cell types, so TYPE1..TYPE3 must stay adjacent in the
		// enum. These items go under root, not the board, so they do not move with the board view.
		for (int i = 0; i < 3; i++)
			Go("ActiveTargetItem" + (i + 1), root, typeof(MeshFilter), typeof(MeshRenderer)).AddComponent<ActiveTargetItem>().type = BoardCell.CellType.TYPE1 + i;

		// Menu
		GameObject menu = Panel("Menu", root, GSM.GameState.Menu);
		StateMenu stateMenu = menu.AddComponent<StateMenu>();
		stateMenu._title_L = Letter(menu, "L");
		stateMenu._title_Y = Letter(menu, "Y");
		stateMenu._title_N = Letter(menu, "N");
		stateMenu._title_E = Letter(menu, "E");
		stateMenu._label_tryte = Label(menu, "Trytes", "");
		stateMenu._label_tryte.gameObject.AddComponent<TryteLabel>();
		stateMenu._btn_begin = Button(menu, "Begin", menu, "OnBeginPressed");
		stateMenu._btn_daily = stateMenu._button_daily = Button(menu, "Daily", menu, "OnDailyPressed");
		stateMenu._btn_palette = stateMenu._button_palette = Button(menu, "Palette", menu, "OnPalettePressed");
		stateMenu._btn_about = stateMenu._button_about = Button(menu, "About", menu, "OnAboutPressed");
		stateMenu._btn_tryte = stateMenu._button_tryte = Button(menu, "Tryte", menu, "OnTrytePressed");
		stateMenu._btn_mute = stateMenu._button_mute = Button(menu, "Mute", menu, "OnMutePressed");
		stateMenu._mute_mesh = Go("MuteIcon", stateMenu._btn_mute).AddComponent<UIMeshMute>();
		foreach (GameObject b in new[] { stateMenu._btn_begin, stateMenu._btn_daily, stateMenu._btn_palette, stateMenu._btn_about, stateMenu._btn_tryte, stateMenu._btn_mute })
			b.GetComponent<BoxCollider>().enabled = false;	// the menu turns them on once it is ready

		// Play: level name and generation labels; pause over it
		GameObject pause = Panel("Pause", root, GSM.GameState.Pause);
		PanelSlide pauseSlide = pause.AddComponent<PanelSlide>();
		pauseSlide._ActiveState = GSM.GameState.Pause;
		pauseSlide._SlideDir = PanelSlide.SlideDirection.Up;
		StatePause statePause = pause.AddComponent<StatePause>();
		// Both handlers are sent to the pause panel's components, where StatePause sits.
		Button(pause, "Resume", pause, "Resume");
		Button(pause, "ReturnToMenu", pause, "ReturnToMenu");
		statePause._button_mute = Button(pause, "Mute", pause, "OnMutePressed");
		statePause._mute_mesh = Go("MuteIcon", statePause._button_mute).AddComponent<UIMeshMute>();

		// Unlike the Panel screens, this one has no StateActivator.
		GameObject game = Go("Game", root, typeof(UIPanel));
		game.AddComponent<UIGamePanel>().pauseSlide = pauseSlide;
		Label(game, "LevelName", "").gameObject.AddComponent<LevelNumLabel>();
		Label(game, "Generation", "").gameObject.AddComponent<LableGeneration>();

		// Stage list
		GameObject stages = Panel("StageSelect", root, GSM.GameState.StageSelect);
		StateStageSelect stateStages = stages.AddComponent<StateStageSelect>();
		GameObject list = Go("Stages", stages, typeof(UIPanel), typeof(UIScrollView), typeof(SpawnPool), typeof(BoxCollider));
		StageScoll scroll = list.AddComponent<StageScoll>();
		scroll._BtnStagePrefab = StageButtonObject("StageButton", prefabs, true).transform;
		scroll._Grid = Go("Grid", list).AddComponent<UIGrid>();
		// This gives one stage entry per row.
		scroll._Grid.maxPerLine = 1;
		scroll._ScrollBar = Go("ScrollBar", list).AddComponent<UIScrollBar>();
		scroll._ScrollBarBG = Go("ScrollBarBG", scroll._ScrollBar.gameObject).AddComponent<UISprite>();
		scroll._ScrollBarFG = Go("ScrollBarFG", scroll._ScrollBar.gameObject).AddComponent<UISprite>();
		scroll._scrollCollider = list.GetComponent<BoxCollider>();
		Button(stages, "Stage00", stages, "OnStage00ButtonPressed");
		Button(stages, "Stage01", stages, "OnStage01ButtonPressed");
		Button(stages, "Random0", stages, "OnRandom0Pressed");
		Button(stages, "Random1", stages, "OnRandom1Pressed");
		Button(stages, "Random2", stages, "OnRandom2Pressed");
		GameObject generate = StageButtonObject("Generate", stages, false);
		generate.GetComponent<StageButton>().gameType = StateGame.GameType.Generate;
		generate.GetComponent<StageButton>().label.text = "generate";
		stateStages._btn_back = Button(stages, "Back", stages, "BackPressed");

		// Level list
		GameObject levels = Panel("LevelSelect", root, GSM.GameState.LevelSelect);
		StateLevelSelect stateLevels = levels.AddComponent<StateLevelSelect>();
		stateLevels._LevelButtons = Go("Levels", levels, typeof(SpawnPool)).AddComponent<LevelButtons>();
		stateLevels._LevelButtons.levelButtonPrefab = LevelButtonPrefab(prefabs).transform;
		StageTitle title = Go("StageTitle", levels).AddComponent<StageTitle>();
		title.background = title.gameObject.AddComponent<UISprite>();
		title.label = Label(title.gameObject, "StageName", "");
		stateLevels._btn_back = Button(levels, "Back", levels, "BackPressed");

		// Palettes
		GameObject paletteScreen = Panel("PaletteSelect", root, GSM.GameState.PaletteSelect);
		StatePaletteSelect statePalette = paletteScreen.AddComponent<StatePaletteSelect>();
		// The button index matches the order of palettes, which is also view.avaliablePalettes.
		for (int i = 0; i < palettes.Length; i++)
		{
			GameObject b = Go(palettes[i].name, paletteScreen, typeof(BoxCollider));
			b.AddComponent<PaletteButton>().paletteIndex = i;
			Label(b, "Label", palettes[i].name);
		}
		statePalette._btn_back = Button(paletteScreen, "Back", paletteScreen, "BackPressed");

		// About
		GameObject about = Panel("About", root, GSM.GameState.About);
		StateAbout stateAbout = about.AddComponent<StateAbout>();
		stateAbout._btn_back = Button(about, "Back", about, "BackPressed");

		// Daily
		GameObject daily = Panel("DailySelect", root, GSM.GameState.DailySelect);
		StateDailySelect stateDaily = daily.AddComponent<StateDailySelect>();
		Label(daily, "Day", "").gameObject.AddComponent<DailyLabelDay>();
		Label(daily, "Date", "").gameObject.AddComponent<DailyTitle>();
		// The stage list goes first: it must hear the state events before the loading view reports
		GameObject dailyStages = Go("DailyStages", daily, typeof(UIPanel));
		DailyStageScroll dailyScroll = dailyStages.AddComponent<DailyStageScroll>();
		// One live button is made for every daily stage the online manager allows, even if fewer
		// are served.
		dailyScroll.stage_buttons = new GameObject[OnlineManager.MAX_DAILY_STAGES];
		for (int i = 0; i < dailyScroll.stage_buttons.Length; i++)
			dailyScroll.stage_buttons[i] = StageButtonObject("DailyStage" + i, dailyStages, false);
		GameObject loading = Go("Loading", daily, typeof(UIPanel));
		DailyLoadingView loadView = loading.AddComponent<DailyLoadingView>();
		loadView.loading_panel = loading.GetComponent<UIPanel>();
		loadView.loading_spinner = Go("Spinner", loading, typeof(DailyLoadSpin)).AddComponent<UISprite>();
		loadView.loading_prep = Label(loading, "Preparing", "");
		loadView.loading_done = Label(loading, "Done", "");
		GameObject progress = Label(loading, "Progress", "000").gameObject;
		progress.AddComponent<DailyProgressLabel>();
		// Only the progress label is hidden once loading completes.
		loadView.disable_on_loading_complete = new GameObject[] { progress };
		GameObject bar = Go("Bar", loading, typeof(UIPanel));
		loadView.loading_bar_panel = bar.GetComponent<UIPanel>();
		loadView.loading_bar = Go("BarCell", bar).AddComponent<UIMeshCell>();
		dailyScroll.load_view = loadView;
		DailyUpcomingView upcoming = Go("Upcoming", daily).AddComponent<DailyUpcomingView>();
		upcoming.loading_view = loadView;
		upcoming.label_today = Label(upcoming.gameObject, "Today", "");
		upcoming.label_tomorrow = Label(upcoming.gameObject, "Tomorrow", "");
		stateDaily._btn_back = Button(daily, "Back", daily, "BackPressed");
		stateDaily._btn_question = Button(daily, "Question", daily, "QuestionPressed");

		GameObject question = Panel("DailyQuestion", root, GSM.GameState.DailyQuestion);
		StateDailyQuestion stateQuestion = question.AddComponent<StateDailyQuestion>();
		stateQuestion._btn_back = Button(question, "Back", question, "BackPressed");

		BuildTryteView(root, prefabs);

		// Only now do the components wake, with the whole hierarchy and all fields above already
		// set.
		root.SetActive(true);
	}

	/// <summary>
	/// Part counts come in pairs: 6 cells with 9 lynes for the small grids, and 9 cells with 16
	/// lynes for the large ones. The hint grids repeat these pairs.
	/// </summary>
	static void BuildTryteView(GameObject root, GameObject prefabs)
	{
		GameObject tryte = Go("TryteView", root);
		StateTryteView state = tryte.AddComponent<StateTryteView>();
		GameObject bg = Go("TryteBackground", tryte, typeof(UIPanel));
		state.sprite_bg_half_0 = Go("Half0", bg).AddComponent<UIMeshSplash>();
		state.sprite_bg_half_1 = Go("Half1", bg).AddComponent<UIMeshSplash>();

		GameObject list = Go("TryteList", tryte, typeof(UIPanel), typeof(SpawnPool), typeof(BoxCollider));
		list.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
		state.scroll_view = list.GetComponent<UIScrollView>();
		ScrollGridsView grids = list.AddComponent<ScrollGridsView>();
		grids.m_pItemPrefab = Prefab("TryteItem", prefabs, typeof(UILabel), typeof(BoxCollider), typeof(TryteViewLabel));
		grids.m_pGridPrefab = Prefab("TryteGridPage", prefabs, typeof(UIGrid));
		grids.scroll_collider = list.GetComponent<BoxCollider>();
		// The tryte scroll and the grids share one collider.
		list.AddComponent<ScrollViewTryte>().scroll_collider = grids.scroll_collider;

		GameObject ui = Go("TryteUI", tryte, typeof(UIPanel));
		state.panel_ui = ui.GetComponent<UIPanel>();
		// Only the background and list panels are listed here; the UI panel is kept apart in
		// panel_ui.
		state.panels = new UIPanel[] { bg.GetComponent<UIPanel>(), list.GetComponent<UIPanel>() };
		state.selected_label = Label(ui, "SelectedTryte", "");
		// The button sits in the UI, but its message goes to the TryteView object, where
		// StateTryteView is.
		state._btn_back = Button(ui, "Back", tryte, "OnReturnPressed");

		// The glyph of the selected tryte: plain grids, and the hint grids of the special ones
		TryteGridSmall small = Go("TryteGridSmall", ui).AddComponent<TryteGridSmall>();
		small.cells = Parts(small.gameObject, "Cell", 6, null);
		small.lynes = Parts(small.gameObject, "Lyne", 9, typeof(UISprite));
		TryteGridLarge large = Go("TryteGridLarge", ui).AddComponent<TryteGridLarge>();
		large.cells = Parts(large.gameObject, "Cell", 9, null);
		large.lynes = Parts(large.gameObject, "Lyne", 16, typeof(UISprite));
		TryteGridHintSS ss = Go("TryteGridHintSS", ui).AddComponent<TryteGridHintSS>();
		ss.cells = Parts(ss.gameObject, "Cell", 6, null);
		ss.lynes = Parts(ss.gameObject, "Lyne", 9, typeof(UISprite));
		GameObject cellSmall = Go("TryteGridHintCellSmall", ui);
		cellSmall.AddComponent<TryteGridHintCellSmall>().cells = Parts(cellSmall, "Cell", 6, typeof(UISprite));
		GameObject cellLarge = Go("TryteGridHintCellLarge", ui);
		cellLarge.AddComponent<TryteGridHintCellLarge>().cells = Parts(cellLarge, "Cell", 9, typeof(UISprite));
		GameObject bitSmall = Go("TryteGridHintBitSmall", ui);
		bitSmall.AddComponent<TryteGridHintBitSmall>().lynes = Parts(bitSmall, "Lyne", 9, typeof(UIMeshRect2));
		GameObject bitLarge = Go("TryteGridHintBitLarge", ui);
		bitLarge.AddComponent<TryteGridHintBitLarge>().lynes = Parts(bitLarge, "Lyne", 16, typeof(UIMeshRect2));
	}

	static T Load<T>(string dir, string file)
	{
		return SerializeHelper.DeserializeObject<T>(File.ReadAllText(Path.Combine(dir, file)));
	}

	/// <summary>
	/// With worldPositionStays false, positions set later are local to the parent. Children and
	/// components keep the order they are added in, which is the scene order Buttons and Show walk.
	/// </summary>
	static GameObject Go(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>An inactive hierarchy kept in the scene for SpawnPool/Instantiate to copy.</summary>
	static GameObject Prefab(string name, GameObject parent, params Type[] components)
	{
		GameObject go = Go(name, parent);
		// It is deactivated before its components are added, and it stays inactive when the root
		// is activated. Only its copies ever wake.
		go.SetActive(false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>A state's screen: a panel shown only while that state is current.</summary>
	static GameObject Panel(string name, GameObject parent, GSM.GameState state)
	{
		GameObject go = Go(name, parent, typeof(UIPanel));
		go.AddComponent<StateActivator>()._ActiveState = state;
		return go;
	}

	static UILabel Label(GameObject parent, string name, string text)
	{
		UILabel label = Go(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>A button that calls handler on target's components when clicked (NGUI's UIButtonMessage).</summary>
	static GameObject Button(GameObject parent, string name, GameObject target, string handler)
	{
		GameObject go = Go(name, parent, typeof(BoxCollider));
		UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
		msg.target = target;
		msg.functionName = handler;
		// The caption is the lowercased name: "ReturnToMenu" shows "returntomenu". Caption
		// compares ignoring case, so it does not list that text again.
		Label(go, "Label", name.ToLowerInvariant());
		return go;
	}

	/// <summary>A title letter the menu listens to for its codes.</summary>
	static UIEventListener Letter(GameObject parent, string letter)
	{
		// The letter is both the object name and its text.
		GameObject go = Label(parent, letter, letter).gameObject;
		go.AddComponent<BoxCollider>();
		return go.AddComponent<UIEventListener>();
	}

	static Transform[] Parts(GameObject parent, string name, int count, Type widget)
	{
		Transform[] parts = new Transform[count];
		for (int i = 0; i < count; i++)
			parts[i] = (widget == null ? Go(name + i, parent) : Go(name + i, parent, widget)).transform;
		return parts;
	}

	/// <summary>A cell view: shape, outline, ending and negative-ring meshes, plus pips for MULTI.</summary>
	static GameObject CellPrefab(string name, GameObject parent, int pips, Material norm, Material alpha)
	{
		GameObject go = Prefab(name, parent);
		Type mf = typeof(MeshFilter), mr = typeof(MeshRenderer);
		MeshFilter shape = Go("Shape", go, mf, mr).GetComponent<MeshFilter>();
		MeshFilter outline = Go("Outline", go, mf, mr).GetComponent<MeshFilter>();
		MeshFilter ending = Go("Ending", go, mf, mr).GetComponent<MeshFilter>();
		MeshFilter neg = Go("Negative", go, mf, mr).GetComponent<MeshFilter>();
		CellView cell;
		if (pips > 0)
		{
			MultiCellView multi = go.AddComponent<MultiCellView>();
			multi.pips = new MeshFilter[pips];
			for (int i = 0; i < pips; i++)
			{
				multi.pips[i] = Go("Pip" + i, go, mf, mr).GetComponent<MeshFilter>();
				// Pips 0..3 go clockwise from the top left: (-0.15,0.15), (0.15,0.15),
				// (0.15,-0.15), (-0.15,-0.15). A z of -0.1 puts them nearer the camera than the
				// cell meshes.
				multi.pips[i].transform.localPosition = new Vector3(i % 3 == 0 ? -0.15f : 0.15f, i < 2 ? 0.15f : -0.15f, -0.1f);
			}
			cell = multi;
		}
		else cell = go.AddComponent<CellView>();
		cell.shapeMesh = shape;
		cell.outlineMesh = outline;
		cell.endingMesh = ending;
		cell.negMesh = neg;
		cell.shader_norm = norm;
		cell.shader_alpha = alpha;
		return go;
	}

	/// <summary>Level picker button: the click goes to LevelButton.ButtonPressed (and LyneButton's listener on bg).</summary>
	static GameObject LevelButtonPrefab(GameObject parent)
	{
		GameObject go = Prefab("LevelButton", parent, typeof(UIMeshCell), typeof(BoxCollider), typeof(UIGridPosition), typeof(LevelButton));
		// No target is set, so the message is meant for the button's own LevelButton.
		go.AddComponent<UIButtonMessage>().functionName = "ButtonPressed";
		LyneButtonLevel lyne = go.AddComponent<LyneButtonLevel>();
		lyne.bg = go.GetComponent<UIMeshCell>();
		lyne.bg_down = Go("Down", go).AddComponent<UIMeshCell>();
		lyne.label = Label(go, "Label", "");
		return go;
	}

	/// <summary>A stage entry (stage list prefab, daily sets, the generate button); a click reaches StageButton.OnClick.</summary>
	static GameObject StageButtonObject(string name, GameObject parent, bool prefab)
	{
		// The prefab is false for the Generate and daily buttons, which stay live in the scene.
		GameObject go = prefab ? Prefab(name, parent) : Go(name, parent);
		go.AddComponent<BoxCollider>();
		LyneButton lyne = go.AddComponent<LyneButton>();
		lyne.bg = go.AddComponent<UIMeshCell>();
		lyne.bg_down = Go("Down", go).AddComponent<UIMeshCell>();
		StageButton stage = go.AddComponent<StageButton>();
		stage.label = Label(go, "Name", "");
		stage.label_progress = Label(go, "Progress", "");
		// The LyneButton and the StageButton share one name label.
		lyne.label = stage.label;
		stage.tryte_icons = new UIMeshTri[3];
		stage.tryte_icons_incomplete = new UIMeshTri[3];
		for (int i = 0; i < 3; i++)
		{
			stage.tryte_icons[i] = Go("Icon" + i, go).AddComponent<UIMeshTri>();
			stage.tryte_icons_incomplete[i] = Go("IconOff" + i, go).AddComponent<UIMeshTri>();
		}
		return go;
	}

	#endregion

	#region Host helpers

	/// <summary>
	/// Clicks the shown button of that name (or, failing that, the shown button whose label reads
	/// it, e.g. a level number "05"). False when none is shown or its collider is off.
	/// </summary>
	public static bool Click(string name)
	{
		// A name match wins over a label match. Among several buttons with the same name, such as
		// "Back", only shown ones are candidates, and the first in scene order is clicked.
		GameObject hit = null;
		foreach (GameObject go in Buttons())
			if (go.name == name) { hit = go; break; }
		if (hit == null)
			foreach (GameObject go in Buttons())
				if (Text(go) == name) { hit = go; break; }
		if (hit == null) return false;
		UICamera.Click(hit);
		return true;
	}

	/// <summary>Drags the pointer through the cells (column, row), a few frames on each, then lifts it.</summary>
	public static void Drag(IEnumerable<IntVector2> cells)
	{
		// Each cell is pressed for three steps, then there is one release step at the last cell.
		// An empty sequence does nothing, not even a release.
		Vector3 pos = Vector3.zero;
		bool any = false;
		foreach (IntVector2 c in cells)
		{
			// Camera.main needs the "MainCamera" tag set in Build.
			pos = Camera.main.WorldToScreenPoint(MonoSingleton<Grid>.Instance.GridToWorld(c.x, c.y));
			Host.SetPointer(pos, true);
			for (int i = 0; i < 3; i++) Host.Step();
			any = true;
		}
		if (!any) return;
		Host.SetPointer(pos, false);
		Host.Step();
	}

	/// <summary>What the screen shows: the state stack, labels, buttons and, during play, the board and lines.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		GSM gsm = MonoSingleton<GSM>.Instance;
		// _FSM and _Stack are read by name. Renaming either makes Field throw.
		List<FSMState> stack = (List<FSMState>)Field(Field(gsm, "_FSM"), "_Stack");
		sb.Append("states: ").Append(string.Join(" > ", stack)).Append('\n');
		sb.Append("palette: ").Append(MonoSingleton<GameView>.Instance.currentPalette.name).Append('\n');

		sb.Append("labels:");
		foreach (GameObject go in Host.Objects)
		{
			UILabel label = go.GetComponent<UILabel>();
			// Labels on a button, or directly under one, are listed with the buttons instead.
			// Every object with a label has a parent, since all are made under root.
			if (label != null && label.text != "" && Shown(label) && !IsButton(go) && !IsButton(go.transform.parent.gameObject))
				sb.Append(' ').Append(go.name).Append("=\"").Append(label.text.Replace("\n", "\\n")).Append('"');
		}
		sb.Append("\nbuttons:");
		foreach (GameObject go in Buttons())
			sb.Append(' ').Append(go.name).Append(Caption(go));
		sb.Append('\n');

		// The board is read only while Game is on the stack and StateGame's own machine exists.
		if (stack.Contains(gsm[GSM.GameState.Game]) && Field(MonoSingleton<StateGame>.Instance, "_FSM") != null)
			ShowBoard(sb);
		return sb.ToString();
	}

	static void ShowBoard(StringBuilder sb)
	{
		StateGame game = MonoSingleton<StateGame>.Instance;
		GameBoard board = MonoSingleton<GameBoard>.Instance;
		if (game.InReward())
		{
			sb.Append("board: stage reward (").Append(game.CurrentState()).Append(")\n");
			return;
		}
		sb.Append("board ").Append(game.SizeX).Append('x').Append(game.SizeY)
			.Append(" (").Append(game.CurrentState()).Append(", level ").Append(game.GetLevelName()).Append(")\n");
		for (int y = 0; y < game.SizeY; y++)
		{
			sb.Append(' ');
			for (int x = 0; x < game.SizeX; x++)
			{
				IntVector2 p = new IntVector2(x, y);
				BoardCell cell = board.GetCell(p);
				string token = ".";
				if (cell != null && cell.type == BoardCell.CellType.MULTI)
					token = "M" + (cell.maxNumCrossing - board.GetNumCrossing(p));
				else if (cell != null && cell.type != BoardCell.CellType.NULL)
					token = ((int)cell.type - 1) + (cell.isEnding ? "E" : "");
				sb.Append(' ').Append(token.PadRight(3));
			}
			sb.Append('\n');
		}
		for (int i = 0; i < 3; i++)
		{
			BetterList<IntVector2> path = MonoSingleton<TargetManager>.Instance.GetPath(i);
			// Lines with no cells are left out.
			if (path == null || path.size == 0) continue;
			sb.Append("line ").Append(i + 1).Append(':');
			for (int k = 0; k < path.size; k++) sb.Append(' ').Append(path[k].x).Append(',').Append(path[k].y);
			sb.Append('\n');
		}
	}

	/// <summary>Active, shown, clickable objects, in scene order.</summary>
	static List<GameObject> Buttons()
	{
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject go in Host.Objects)
		{
			if (!go.activeInHierarchy || !IsButton(go)) continue;
			// An object with no collider still counts; only a disabled one excludes it.
			Collider col = go.GetComponent<Collider>();
			if (col != null && !col.enabled) continue;
			// At least one shown widget on the object or its children is needed.
			foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
				if (Shown(w)) { found.Add(go); break; }
		}
		return found;
	}

	static bool Shown(UIWidget w)
	{
		// Nearly transparent widgets, such as ones still fading in, count as hidden.
		return UIWidget.IsVisible(w) && w.alpha > 0.01f;
	}

	static bool IsButton(GameObject go)
	{
		return go.GetComponent<UIButtonMessage>() != null || go.GetComponent<UIEventListener>() != null
			|| go.GetComponent<StageButton>() != null || go.GetComponent<PaletteButton>() != null
			|| go.GetComponent<TryteViewLabel>() != null;
	}

	static string Text(GameObject go)
	{
		UILabel label = go.GetComponentInChildren<UILabel>();
		return label != null ? label.text : "";
	}

	/// <summary>The button's shown texts (when they differ from its name), "done" on a finished level.</summary>
	static string Caption(GameObject go)
	{
		List<string> texts = new List<string>();
		foreach (UILabel label in go.GetComponentsInChildren<UILabel>())
			if (label.text != "" && Shown(label) && !string.Equals(label.text, go.name, StringComparison.OrdinalIgnoreCase))
				texts.Add(label.text.Replace("\n", " "));
		LyneButtonLevel level = go.GetComponent<LyneButtonLevel>();
		// A disabled pressed-state mesh marks the level as finished.
		if (level != null && !level.bg_down.enabled) texts.Add("done");
		return texts.Count == 0 ? "" : "[" + string.Join(" ", texts) + "]";
	}

	static object Field(object target, string name)
	{
		// Only fields declared on the runtime type, or public ones inherited, are found; a private
		// field of a base class is not. A missing field throws NullReferenceException.
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	#endregion
}
