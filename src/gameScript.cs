/*
 * Runs one round of a typing game. It spawns words from a level's word list at timed intervals,
 * matches the player's typing against the words on screen, removes matched words with an
 * explosion, and stores time, letter count and typing speed in PlayerPrefs. Start loads the list
 * through getWords, whose level loader also sets SPEED, the spawn interval and the random spawn
 * odds. Update then runs the spawn timer, the keyboard polling and the end-of-round countdowns
 * every frame. The PAUSE, GAMEOVER and FINISHED flags decide whether OnGUI draws the status bar or
 * one of three windows.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Timers;

public class gameScript : MonoBehaviour 
{
	/// <summary>
	/// Static, so it outlives scene reloads; the level loaders reset it. Zero stops the clock and
	/// word spawning, and checkInput sets it to zero when a stage is cleared.
	/// </summary>
	public static float SPEED = 1;
	public GUISkin gameSkin;
	public PrefabText prefabText;
	public Explosion01b explosion01b;
	/// <summary>
	/// Words spawned and not yet typed; checkInput scans and removes from this list.
	/// </summary>
	private List<PrefabText> words = new List<PrefabText>();
	
	private Texture2D letterIcon;
	private Texture2D timeIcon;
	private Texture2D whiteBox;
	private Texture2D redBox;
	private Texture2D areaForText;
	private string[] allWords;
	/// <summary>
	/// Index in allWords of the next word to spawn; once it equals allWords.Length, wordsTimer
	/// stops spawning.
	/// </summary>
	private int step = 0;
	private bool GAMEOVER = false;
	private bool PAUSE = false;
	private bool FINISHED = false;
	/// <summary>
	/// Taken from the first spawned word's bounds while it is still 0. initStatics does not reset
	/// it, so it keeps its value across restarts.
	/// </summary>
	public static float textHeight;
	private TouchScreenKeyboard keyboard;
	private string inputText = string.Empty;
	private int letters = 0;
	private float time = 0f;
	/// <summary>
	/// Count of spawn ticks in a row that produced no word.
	/// </summary>
	private int skipWord = 0;
	private float height = 0; 
	/// <summary>
	/// On each tick a word spawns with chance 1/randomEnd. After more than randomCount misses in a
	/// row, one spawns anyway.
	/// </summary>
	private int randomEnd = 2;
	private int randomCount = 1;
	/// <summary>
	/// 0 shows words in black. 1 uses random dark colours and turns a word black while the typed
	/// prefix matches it.
	/// </summary>
	private int textColor = 1;
	/// <summary>
	/// Seconds between spawn ticks; each loader sets it to 3/SPEED.
	/// </summary>
	private float timerValue = 1.7f;
	private float timer = 0; 
	/// <summary>
	/// Cooldown that must pass before the keyboard may be reopened after the player presses done.
	/// </summary>
	private float keyboardTimer = 1.0f;
	/// <summary>
	/// Nonzero while the one-second countdown to the win screen runs.
	/// </summary>
	private float finishedTimer = 0;
	/// <summary>
	/// Public static and counted down here. initStatics zeroes it because a static keeps its value
	/// when the scene reloads.
	/// </summary>
	public static float gameOverTimer = 0;
	private bool isPC = false;
	private Sounds SOUND;
	/// <summary>
	/// False during the cooldown after a reopen; resetKeyboardTimer sets it true again.
	/// </summary>
	private bool resetKeyboard = true;
	private bool finishesSound = false;
	/// <summary>
	/// Set when clearing this stage unlocks the next level, so the win window shows the notice.
	/// </summary>
	private bool newLevel = false;
	private AdmobVNTIS admob;
	private string nameGS = "Jane"; 
	private string nameText;
	private GUIText guiText;
	private static Rect windowRect;
	private static GUILayoutOption[] buttonOption;
	private static GUILayoutOption[] areaOption;
	private static GUILayoutOption[] newLevelAreaOption;
	private static GUILayoutOption[] labelOption;
	private static Rect statusRect;
	private Plane[] planes;
	
	void Start () 
	{
		// Find returns null when no object has that name, and then the GetComponent call throws.
		admob = 
			(AdmobVNTIS)GameObject.Find("AdmobVNTISObject").GetComponent("AdmobVNTIS");
		admob.hideBanner();
		// Time.timeScale persists across scene loads, and pause, win and lose set it to 0, so a
		// restarted round must set it back.
		Time.timeScale = 1;
		SOUND = GetComponent<Sounds> ();
		// initStatics must run first, before gameOverTimer is checked in Update.
		initStatics();
		setTextColor();
		isPC = SystemInfo.deviceType == DeviceType.Desktop;
		openKeyboard();
		// getWords must run before addWord, because addWord reads allWords[step].
		getWords();
		timer = timerValue;
		addWord();
		setImages();
		ObjectPool.CreatePool<PrefabText> (prefabText);
		ObjectPool.CreatePool<Explosion01b> (explosion01b);
	}
	
	void setTextColor()
	{
		// Falls back to 1 (random colours) when no preference is saved.
		if (PlayerPrefs.HasKey ("textColor"))
			textColor = PlayerPrefs.GetInt ("textColor");
		else
			textColor = 1;
	}
	
	void setImages()
	{
		letterIcon = 
			(Texture2D)Resources.Load ("image/letter", typeof(Texture2D));
		timeIcon = 
			(Texture2D)Resources.Load ("image/time", typeof(Texture2D));
		whiteBox = 
			(Texture2D)Resources.Load ("image/button_on", typeof(Texture2D));
		redBox = 
			(Texture2D)Resources.Load ("image/red", typeof(Texture2D));
		areaForText = 
			(Texture2D)Resources.Load ("image/button_hover", typeof(Texture2D));
	}

	void openKeyboard() 
	{
		// Opens a new keyboard only if none exists or the current one is inactive, so repeated
		// calls leave a live keyboard in place.
		if (keyboard == null || !keyboard.active)
			keyboard = TouchScreenKeyboard.Open (string.Empty, 
			                                     TouchScreenKeyboardType.Default, 
			                                     false, false, false, false, 
			                                     string.Empty);
	} 
	
	void Update () 
	{
		// deltaTime is scaled, so the clock also freezes while timeScale is 0.
		if (SPEED != 0)
			time += Time.deltaTime;
		wordsTimer();
		resetKeyboardTimer();
		start_finishedTimer();
		start_gameOverTimer();
		
		// On desktop, fakeInput turns key presses into inputText and the match is checked
		// directly, without the touch keyboard.
		if (isPC && Input.anyKeyDown && !GAMEOVER && !PAUSE) { 
			fakeInput();
			checkInput(); 
		}
		
		// The keyboard is hidden in every non-playing state. Escape leaves the scene only from the
		// win or lose screens; while paused it does nothing.
		if (GAMEOVER || PAUSE || FINISHED) { 
			if (keyboard != null && keyboard.active)
				keyboard.active = false;

			if (Input.GetKeyDown (KeyCode.Escape)) {
				if (GAMEOVER || FINISHED) { exit (); }
				else if (PAUSE) { } 
			}
		}
		else if (!PAUSE && SPEED != 0) {
			// On touch devices a match is checked only when the keyboard text has changed since
			// the last frame.
			if (keyboard != null && keyboard.active &&
			    !inputText.Equals (keyboard.text)) {
				inputText = keyboard.text;
				checkInput(); 
			}
			else if (keyboard != null && keyboard.wasCanceled) {
				pause_resume();
			}
			else if (keyboard != null && keyboard.done && 
			         resetKeyboard) {
				resetKeyboard = false;
				openKeyboard();
			}
		}
	}
	
	/// <summary>
	/// With randomEnd 2 and randomCount 1, each tick has a 50% chance to spawn. A first miss makes
	/// skipWord 1, which is not above 1. A second miss makes it 2, so a word spawns, and there is
	/// never more than one empty tick in a row.
	/// </summary>
	void wordsTimer() {
		if (step < allWords.Length && SPEED != 0) {
			timer -= Time.deltaTime;
			if (timer <= 0f) {
				timer = timerValue;
				if (UnityEngine.Random.Range (0, randomEnd) == 0) {
					// The endless speed rises by 0.005 only on random spawns, not forced ones.
					// timerValue is not recomputed here, so the tick interval stays fixed.
					if (levelsScript.levels[levelsScript.LEVEL].name == "Endless")
						SPEED += 0.005f;
					addWord ();
					skipWord = 0;
				} else {
					skipWord++;
					if (skipWord > randomCount) {
						addWord ();
						skipWord = 0;
					}
				}
			}
		}
	}
	
	void resetKeyboardTimer () {
		if (!resetKeyboard) {
			keyboardTimer -= Time.deltaTime;
			if (keyboardTimer <= 0f) {
				keyboardTimer = 1f;
				resetKeyboard = true;
			}
		}
	}
	
	/// <summary>
	/// Runs only while finishedTimer is nonzero. When it reaches zero it freezes the game and
	/// switches on the win screen.
	/// </summary>
	void start_finishedTimer () {
		if (finishedTimer != 0) {
			finishedTimer -= Time.deltaTime;
			if (finishedTimer <= 0) {
				Time.timeScale = 0;
				FINISHED = true;
				finishedTimer = 0;
			}
		}
	}
	
	/// <summary>
	/// Same countdown pattern as start_finishedTimer. It ends in the lose screen and shows the
	/// banner.
	/// </summary>
	void start_gameOverTimer () {
		if (gameOverTimer != 0) {
			gameOverTimer -= Time.deltaTime;
			if (gameOverTimer <= 0) {
				admob.showBanner();
				Time.timeScale = 0;
				GAMEOVER = true;
				gameOverTimer = 0;
			}
		}
	}
	
	void initStatics () {
		gameOverTimer = 0;
		// Centres the window with a one-sixth margin on each side. For example, if WIDTH were
		// 1200, x would be 200 and the width 800.
		windowRect = new Rect (GUISizer.WIDTH/6, GUISizer.HEIGHT/6, 
		                       GUISizer.WIDTH-(2*GUISizer.WIDTH/6), 
		                       GUISizer.HEIGHT - (2*GUISizer.HEIGHT/6));
		buttonOption = new GUILayoutOption[] { GUILayout.Width (500), 
			 												 GUILayout.Height (200) };
		areaOption = new GUILayoutOption[] { GUILayout.Width (500), 
															  GUILayout.Height (200) };
		newLevelAreaOption = new GUILayoutOption[] { GUILayout.Width (500), 
															  GUILayout.Height (150) };
		labelOption = new GUILayoutOption[] { GUILayout.Height (60), 
															 GUILayout.ExpandWidth (true),
															 GUILayout.MinWidth (250) };
		// The status bar reaches SPACE_GUI past both the left and right edges.
		statusRect = new Rect (0-mainScript.SPACE_GUI, 2,
		                       GUISizer.WIDTH+mainScript.SPACE_GUI*2, 80);
	}

	void OnGUI () 
	{
		GUISizer.BeginGUI ();
		GUI.skin = gameSkin;
		// Reset on every pass because guiTextArea and guiNewLevel replace the box background with
		// areaForText.
		GUI.skin.box.normal.background = whiteBox;

		if (!PAUSE && !GAMEOVER && !FINISHED) {
			GUI.Box ( statusRect, string.Empty);
			GUILayout.BeginArea(statusRect);
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			GUILayout.Space(50+mainScript.SPACE_GUI/5);
			GUI.skin.label.alignment = TextAnchor.MiddleLeft;
			GUILayout.Label( timeIcon, 
			                 GUILayout.Height (70),
			                 GUILayout.Width (80) );
			GUILayout.Label( stagesScript.formatTime( (int) time ),
			                 GUILayout.Height (70), 
			                 GUILayout.Width (150) );
			GUILayout.FlexibleSpace();

			GUI.skin.label.alignment = TextAnchor.MiddleCenter;  
			string str;
			if (levelsScript.LEVEL == 0)
				str = "Endless Game";
			else 
				str = levelsScript.levels[levelsScript.LEVEL].name +": "+
				      "Stage "+ stagesScript.STAGE.ToString();
			GUILayout.Label( str, 
			                 GUILayout.Height (70), 
			                 GUILayout.Width (450) );
			GUILayout.FlexibleSpace();
			
			GUI.skin.label.alignment = TextAnchor.MiddleRight;
			GUILayout.Label( letters.ToString(), 
			                 GUILayout.Height (70), 
			                 GUILayout.Width (150) );
			GUILayout.Label( letterIcon, 
			                 GUILayout.Height (70), 
			                 GUILayout.Width (80) );
			GUILayout.Space(50+mainScript.SPACE_GUI/5);
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.EndArea();
		} 
		
		else if (PAUSE) 
			windowRect = GUILayout.Window (0, windowRect, pauseWindow, "PAUSE");
		else if (GAMEOVER) 
			windowRect = GUILayout.Window (0, windowRect, gameOverWindow, "YOU LOSE");
		else if (FINISHED) { 
			// OnGUI can run several times per frame, so this flag makes the banner and win sound
			// happen only once.
			if (!finishesSound) {
				admob.showBanner();
				SOUND.onWin();
				finishesSound = true;
			}
			// The returned rect is stored so the window keeps its position on later passes.
			windowRect = GUILayout.Window(0, windowRect, finishedWindow, "YOU WIN");
		}
		
		// On desktop this button is drawn in every state and toggles pause.
		if (isPC && GUI.Button ( new Rect (GUISizer.WIDTH/2-200, 
		                                   GUISizer.HEIGHT-200, 400, 200), 
		                         "TAP"))
			pause_resume ();
		
		GUISizer.EndGUI ();
	} 

	void pauseWindow(int windowID) {
		GUILayout.BeginVertical ();
		GUILayout.Space(50);
		GUILayout.FlexibleSpace();
		guiTextArea();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button ("Resume", buttonOption))
			pause_resume();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button ("Restart", buttonOption))
			restart();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button ("Back", buttonOption))
			exit();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
	}
	
	void gameOverWindow(int windowID) {
		GUILayout.BeginVertical ();
		GUILayout.Space(50);
		GUILayout.FlexibleSpace();
		guiTextArea();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button ("Restart", buttonOption))
			restart();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button ("Back", buttonOption))
			exit();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
	}
	
	void finishedWindow(int windowID) {
		GUILayout.BeginVertical ();
		GUILayout.Space(50);
		// The new-level notice appears above the stats only when checkInput has set newLevel.
		if (newLevel) {
			GUILayout.FlexibleSpace();
			guiNewLevel();
		}
		GUILayout.FlexibleSpace();
		guiTextArea();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button ("Restart", buttonOption))
			restart();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button ("Back", buttonOption))
			exit();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
	}
	
	/// <summary>
	/// Reads levels[LEVEL+1]. newLevel is set only when LEVEL+1 &lt; levels.Length, so this index
	/// exists.
	/// </summary>
	void guiNewLevel() { 
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUI.skin.box.normal.background = areaForText;
		string str = "<color=lime><size=37>You have opened new level</size>\n";
		str += "<size=45>"+levelsScript.levels[levelsScript.LEVEL+1].name+"</size></color>";
		GUILayout.Box( str, newLevelAreaOption);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
	
	void guiTextArea() { 
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUI.skin.box.normal.background = areaForText;
		string str;
		if (levelsScript.LEVEL == 0) 
			str = "<size=55>Endless Game</size>";
		else
			str = "<size=45>"+levelsScript.levels[levelsScript.LEVEL].name +": "+
				    "Stage "+ stagesScript.STAGE.ToString()+"</size>";
		// Adds the elapsed time and letter count, then the typing speed that stagesScript.getSpeed
		// derives from them.
		str += '\n'+"<size=40>Time: "+stagesScript.formatTime( (int)time )+
			   "   Letters: "+letters.ToString()+"</size>";
		str += '\n'+"<size=40>Typing Speed: "+stagesScript.getSpeed((int)time,letters)+"</size>";
		GUILayout.Box( str, areaOption);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
	
	/// <summary>
	/// Toggles pause and plays the button sound. Resuming reopens the keyboard, because Update
	/// deactivates it while paused.
	/// </summary>
	void pause_resume () 
	{
		SOUND.onButton();
		if (PAUSE) {
			admob.hideBanner();
			Time.timeScale = 1;
			openKeyboard();
			PAUSE = false;
		}
		else 
		{
			admob.showBanner();
			Time.timeScale = 0;
			PAUSE = true;
		}
	}
	
	void exit () 
	{
		SOUND.onButton();
		// Level 0 (endless) goes back to the level list; every other level goes back to the stage
		// list.
		if (levelsScript.LEVEL == 0)
			Application.LoadLevel ("levels");
		else 
			Application.LoadLevel ("stages");
	}
	
	void restart () 
	{
		SOUND.onButton();
		// Reloading the scene calls Start again, which resets the statics and reloads the words.
		Application.LoadLevel ("game");
	}
	
	void getWords () 
	{
		// Any level name not listed here falls back to the alphabet list.
		switch (levelsScript.levels[levelsScript.LEVEL].name)
		{
			case "Endless": getEndless (); 
			break;
			case "Alphabet": getAlphabet ();
			break;
			case "Names": getNames ();
			break;
			case "Animals": getAnimals ();
			break;
			case "Countries": getCountries ();
			break;
			case "Cities": getCities ();
		    break;
			case "Movies": getMovies ();
			break;
			default: getAlphabet();
			break;
		}
	}
	
	void getEndless () 
	{
		// The endless speed is fixed at 1.7, so ticks come every 3/1.7 ≈ 1.76 s. The whole file is
		// used and not split into stages.
		SPEED = 1.7f;
		timerValue = 3/SPEED;
		randomEnd = 2;
		randomCount = 1;
		TextAsset txt = 
			(TextAsset)Resources.Load("text/words", typeof(TextAsset));
		allWords = txt.text.Split( '\n' );
		randomSort( allWords );
	}
	
	void getAlphabet ()
	{
		setSpeed(2.4f, 4f);
		timerValue = 3/SPEED;
		// Random.Range(0,1) always returns 0, so in this level every tick spawns a word.
		randomEnd = 1;
		randomCount = 1;
		TextAsset txt = 
			(TextAsset)Resources.Load("text/alphabet", typeof(TextAsset));
		allWords = txt.text.Split( '\n' );
		randomSort( allWords );
	}
	
	void getNames ()
	{
		setSpeed( 1.3f, 1.5f );
		timerValue = 3/SPEED;
		randomEnd = 2;
		randomCount = 1;
		TextAsset txt1 = 
			(TextAsset)Resources.Load("text/boy_name", typeof(TextAsset));
		TextAsset txt2 = 
			(TextAsset)Resources.Load("text/girl_name", typeof(TextAsset));
		// Each list is cut to this stage's slice, then the boy names come first and the girl names
		// after.
		string[] boyNames = getWords( txt1 );
		string[] girlNames = getWords( txt2 );
		allWords = new string[ boyNames.Length + girlNames.Length ];
		for (int i = 0; i < allWords.Length; i++) { 
			if (i < boyNames.Length) 
				allWords[i] = boyNames[i];
			else 
				allWords[i] = girlNames[i-boyNames.Length];
		}
		randomSort( allWords );
	}
	
	void getAnimals ()
	{
		setSpeed( 1.3f, 1.5f );
		timerValue = 3/SPEED;
		randomEnd = 2;
		// With randomCount 2, up to two ticks in a row can be empty; the third one spawns for
		// sure.
		randomCount = 2;
		TextAsset txt = 
			(TextAsset)Resources.Load("text/animal", typeof(TextAsset));
		allWords = getWords( txt );
		randomSort( allWords );
	}
	
	void getCountries () 
	{
		setSpeed( 1.3f, 1.5f );
		timerValue = 3/SPEED;
		randomEnd = 2;
		randomCount = 2;
		TextAsset txt = 
			(TextAsset)Resources.Load("text/country", typeof(TextAsset));
		allWords = getWords (txt);
		randomSort (allWords);
	}
	
	void getCities () 
	{
		setSpeed( 1.3f, 1.5f );
		timerValue = 3/SPEED;
		randomEnd = 2;
		randomCount = 2;
		TextAsset txt = 
			(TextAsset)Resources.Load("text/city", typeof(TextAsset));
		allWords = getWords( txt );
		randomSort( allWords );
	}
	
	void getMovies () 
	{
		setSpeed( 0.7f, 1.3f );
		timerValue = 3/SPEED;
		// Spawn chance is 1/3 per tick, with up to three empty ticks in a row.
		randomEnd = 3;
		randomCount = 3;
		TextAsset txt = 
			(TextAsset)Resources.Load("text/movie", typeof(TextAsset));
		allWords = getWords( txt );
		randomSort( allWords );
	}
	
	void setSpeed ( float min, float end ) {
		// "end" is the extra speed added at the last stage. For example, min 1.3 and end 1.5 at
		// stage 2 of 10 give 1.3 + 0.3 = 1.6, and the tick becomes 3/1.6 = 1.875 s.
		SPEED = min + stagesScript.STAGE * end / levelsScript.levels[levelsScript.LEVEL].stageCount;
	}
	
	/// <summary>
	/// Splits the file into stageCount equal slices and takes the one for STAGE. Then 20% more
	/// entries are added, each a random repeat from that slice.
	/// </summary>
	string[] getWords ( TextAsset textAsset ) {
		string[] lines = textAsset.text.Split( '\n' );
		int percent = 20;
		int length = lines.Length / levelsScript.levels[levelsScript.LEVEL].stageCount;
		int percentLength = (length * percent) / 100;
		string[] stageWords = new string[length+percentLength];
		int offset = (stagesScript.STAGE-1)*length;
		for (int i=0; i<length+percentLength; i++) { 
			if (i<length) 
				stageWords[i] = lines[i+offset]; 
			else 
				stageWords[i] = stageWords[UnityEngine.Random.Range(0, length)];
		}
		return stageWords;
	}
	
	/// <summary>
	/// Shuffles the array in place. The int Random.Range excludes its upper bound, so j lies in [i,
	/// Length) and every order is possible.
	/// </summary>
	void randomSort( string[] array ) { 
		for (int i=0; i<array.Length; i++) { 
			int j = UnityEngine.Random.Range(i,array.Length);
			if (i != j) {
				string str = array[i];
				array[i] = array[j];
				array[j] = str;
			}
		}
	}
	
	/// <summary>
	/// The caller must keep step below allWords.Length; wordsTimer and checkInput do this.
	/// </summary>
	void addWord () 
	{
		PrefabText t = 
			ObjectPool.Spawn<PrefabText> (prefabText, new Vector3 (0, 0, 0));
		t.GetComponent<TextMesh>().text = allWords [step];
		Color col;
		if (textColor == 0)
			col = Color.black;
		else 
			col = new Color(UnityEngine.Random.Range(0.1f,0.7f), UnityEngine.Random.Range(0.1f,0.7f), UnityEngine.Random.Range(0.1f,0.7f), 1);
		t.GetComponent<TextMesh>().color = col;
		Bounds bounds = t.GetComponent<TextMesh>().renderer.bounds;
		// The x range is shortened by the word's width, so its right edge stays within 19.5 +
		// SPACE_REAL. The word starts at y = -36.
		t.transform.localPosition = new Vector3 (UnityEngine.Random.Range (-19.5f - mainScript.SPACE_REAL, 
		                                                     19.5f + mainScript.SPACE_REAL - bounds.size.x), -36, 0);
		// Only the first word measured sets this value.
		if (textHeight == 0)
			textHeight = bounds.size.y;
		words.Add (t);
		step++;
	}
	
	void checkInput () 
	{
		// A word removed during the foreach would break the enumeration. So the loop breaks after
		// a match and the do-while scans again, until a pass finds no match.
		bool check;
		string text = inputText.ToLower().Trim();
		do {
			check = false;
			foreach (PrefabText t in words) {
				string str2 = t.GetComponent<TextMesh>().text.Trim();
				// Strips the highlight tags that earlier passes wrote into the word text, so the
				// comparison uses the plain word.
				str2 = str2.Replace("<color=red>", string.Empty);
				str2 = str2.Replace("</color>", string.Empty);
				
				if (text.Equals (str2.ToLower ())) {
					keyboard.text = string.Empty;
					if (SystemInfo.deviceType == DeviceType.Desktop)
						inputText = string.Empty;
					// The score counts the letters of each word typed, including spaces.
					letters += str2.Length;
					words.Remove (t);
					t.remove (explosion01b);
					check = true;
					SOUND.onBoom();
					break;
				} 
				else if ( inputText != string.Empty && 
				         text.Length > 0 &&
				         str2.ToLower().IndexOf(text) == 0) { 
					if (textColor == 1) t.GetComponent<TextMesh>().color = Color.black;
					str2 = str2.Insert (text.Length, "</color>");
					str2 = str2.Insert( 0, "<color=red>");
				}
				else 
				{
					// A word that no longer matches gets a new random colour if it had been turned
					// black.
					if (textColor == 1 && t.GetComponent<TextMesh>().color == Color.black)
						t.GetComponent<TextMesh>().color = new Color(UnityEngine.Random.Range(0.1f,0.7f), UnityEngine.Random.Range(0.1f,0.7f), UnityEngine.Random.Range(0.1f,0.7f), 1);
				}
				// The text is written back on every pass, so old highlights are replaced.
				t.GetComponent<TextMesh>().text = str2;
			}
		} while ( check );

		//FINISH
		if (words.Count == 0 && step == allWords.Length &&
		    levelsScript.LEVEL > 0 && SPEED != 0) {
			// A stage is over when every word has been spawned and cleared. This starts the
			// one-second countdown, and SPEED 0 keeps it from running twice.
			finishedTimer = 1.0f;
			SPEED = 0;
			string str = "level"+ levelsScript.LEVEL.ToString() +"_stage"+ 
				          stagesScript.STAGE.ToString();
			// A stage best is replaced only by a faster time, and its letter count is saved with
			// it.
			if (!PlayerPrefs.HasKey(str +"_time") || 
			    time < PlayerPrefs.GetInt(str+"_time"))
			{
				PlayerPrefs.SetInt(str +"_time", (int)time);
				PlayerPrefs.SetInt(str +"_letters", letters);
			}
			// Unlocks the next stage of this level if there is one.
			if (stagesScript.STAGE+1 <= levelsScript.levels[levelsScript.LEVEL].stageCount)
				PlayerPrefs.SetInt("level"+levelsScript.LEVEL.ToString()+"_stage"+(stagesScript.STAGE+1).ToString(), 1);
			// Clearing at least half the stages unlocks the next level, for example from stage 5
			// of 10. A missing key reads as 0, so the notice appears only the first time.
			if (stagesScript.STAGE >= levelsScript.levels[levelsScript.LEVEL].stageCount/2) {
				string str2 = "level"+(levelsScript.LEVEL+1).ToString()+"_stage1";
				if (PlayerPrefs.GetInt( str2 ) == 0 &&
				    levelsScript.LEVEL+1 < levelsScript.levels.Length) {
					newLevel = true;
					PlayerPrefs.SetInt( str2, 1);
				}
			}
			highestSpeed( (int)time, letters );
		}
		else if (levelsScript.LEVEL == 0) {
			// In endless mode the longest survival is kept. The && binds before the ||, and a
			// missing key reads as 0.
			if (!PlayerPrefs.HasKey("level0_time") && letters > 0 || 
			    time > PlayerPrefs.GetInt("level0_time")) {
				PlayerPrefs.SetInt("level0_time", (int)time);
				PlayerPrefs.SetInt("level0_letters", letters);
				highestSpeed( (int)time, letters );
			}
			// Once the endless list has run out, it is loaded and shuffled again. SPEED is
			// restored afterwards because getEndless resets it to 1.7.
			if (step == allWords.Length) {
				System.Array.Clear (allWords, 0, allWords.Length);
				step = 0; 
				float speed = SPEED;
				getWords();
				SPEED = speed;
			}
		}
	}
	
	void highestSpeed( int t, int l ){
		int speed = stagesScript.getSpeed( t, l );
		// Saves the speed when there is no record yet or when it beats the stored one.
		if (PlayerPrefs.HasKey("highestSpeed") && 
		    speed > PlayerPrefs.GetInt("highestSpeed") ||
		    !PlayerPrefs.HasKey("highestSpeed"))
			PlayerPrefs.SetInt("highestSpeed", speed);
	}
	
	/// <summary>
	/// Adds lowercase a–z and space to inputText. LeftAlt clears it, and any other key adds
	/// nothing.
	/// </summary>
	void fakeInput () {
		if (UnityEngine.Input.GetKeyDown(KeyCode.A))
			inputText+="a";
		if (UnityEngine.Input.GetKeyDown(KeyCode.B))
			inputText+="b";
		if (UnityEngine.Input.GetKeyDown(KeyCode.C))
			inputText+="c";
		if (UnityEngine.Input.GetKeyDown(KeyCode.D))
			inputText+="d";
		if (UnityEngine.Input.GetKeyDown(KeyCode.E))
			inputText+="e";
		if (UnityEngine.Input.GetKeyDown(KeyCode.F))
			inputText+="f";
		if (UnityEngine.Input.GetKeyDown(KeyCode.G))
			inputText+="g";
		if (UnityEngine.Input.GetKeyDown(KeyCode.H))
			inputText+="h";
		if (UnityEngine.Input.GetKeyDown(KeyCode.I))
			inputText+="i";
		if (UnityEngine.Input.GetKeyDown(KeyCode.J))
			inputText+="j";
		if (UnityEngine.Input.GetKeyDown(KeyCode.K))
			inputText+="k";
		if (UnityEngine.Input.GetKeyDown(KeyCode.L))
			inputText+="l";
		if (UnityEngine.Input.GetKeyDown(KeyCode.M))
			inputText+="m";
		if (UnityEngine.Input.GetKeyDown(KeyCode.N))
			inputText+="n";
		if (UnityEngine.Input.GetKeyDown(KeyCode.O))
			inputText+="o";
		if (UnityEngine.Input.GetKeyDown(KeyCode.P))
			inputText+="p";
		if (UnityEngine.Input.GetKeyDown(KeyCode.Q))
			inputText+="q";
		if (UnityEngine.Input.GetKeyDown(KeyCode.R))
			inputText+="r";
		if (UnityEngine.Input.GetKeyDown(KeyCode.S))
			inputText+="s";
		if (UnityEngine.Input.GetKeyDown(KeyCode.T))
			inputText+="t";
		if (UnityEngine.Input.GetKeyDown(KeyCode.U))
			inputText+="u";
		if (UnityEngine.Input.GetKeyDown(KeyCode.V))
			inputText+="v";
		if (UnityEngine.Input.GetKeyDown(KeyCode.W))
			inputText+="w";
		if (UnityEngine.Input.GetKeyDown(KeyCode.X))
			inputText+="x";
		if (UnityEngine.Input.GetKeyDown(KeyCode.Y))
			inputText+="y";
		if (UnityEngine.Input.GetKeyDown(KeyCode.Z))
			inputText+="z";
		if (UnityEngine.Input.GetKeyDown(KeyCode.Space))
			inputText+=" ";
		if (UnityEngine.Input.GetKeyDown(KeyCode.LeftAlt))
			inputText = string.Empty;
	}
}
