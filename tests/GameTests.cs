/*
 * Runs the game scene that Program.Build sets up, with no host loop, and checks its rules. Each
 * test drives the scene with zero-time or timed frames, key presses and button presses. It then
 * reads the results from three places: the GUI's drawn texts, the console log, and the PlayerPrefs
 * file. All of these live in static state shared by the tests, so each test starts by unloading
 * the previous scene and resetting the screen, device and saved settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the game does, each through the game scene as the example builds it, driven by frames, keys and buttons.
public class GameTests {
	/// <summary>
	/// Collects everything the stubs print ("sound boom", "banner shown", music lines), so count
	/// can tally it.
	/// </summary>
	StringWriter log = new StringWriter();

	/// <summary>
	/// Runs before each test, since xUnit makes a new instance per test, so one test's screen,
	/// device or saved settings never reach the next.
	/// </summary>
	public GameTests() {
		Console.SetOut(log);
		File.Delete(PlayerPrefs.file);
		Screen.width = 1080;
		Screen.height = 1920;
		SystemInfo.deviceType = DeviceType.Desktop;
	}

	/// <summary>
	/// The zero-second frame runs Awake, Start, Update, LateUpdate and OnGUI once, so the scene is
	/// set up and drawn without anything having moved.
	/// </summary>
	static void start(int level, int stage) {
		Engine.Unload();
		levelsScript.LEVEL = level;
		stagesScript.STAGE = stage;
		Program.Build();
		Engine.Frame(0);
	}

	/// <summary>
	/// Steps in 0.1-second frames and stops early at the first frame that loads a scene, returning
	/// that scene's name, or null if none loaded.
	/// </summary>
	static string frames(float seconds) {
		string level = null;
		for (float t = 0; t < seconds && level == null; t += 0.1f) level = Engine.Frame(0.1f);
		return level;
	}

	/// <summary>
	/// Only active words count: recycled copies left inactive in the pool are skipped.
	/// </summary>
	static PrefabText[] words() { return UnityEngine.Object.FindObjectsOfType<PrefabText>(); }
	static TextMesh mesh(PrefabText w) { return w.GetComponent<TextMesh>(); }
	static string text(PrefabText w) { return Regex.Replace(mesh(w).text, "<[^>]*>", ""); }
	static bool drawn(string text) { return GUI.drawn.Any(d => d.Contains(text)); }
	/// <summary>
	/// The argument is a regular expression, so a dot in it, as in "0.6", matches any character.
	/// </summary>
	int count(string said) { return Regex.Matches(log.ToString(), said).Count; }
	static string[] list(string name) { return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources/text/" + name + ".txt")); }

	/// <summary>
	/// The key is down for this one frame only, since Engine.Frame clears the pressed keys at its
	/// end.
	/// </summary>
	static void key(KeyCode k) { Input.Press(k); Engine.Frame(0.01f); }

	static void type(string word) {
		// Left Alt first clears any letters already typed, so the word is matched from its start.
		key(KeyCode.LeftAlt);
		foreach (char c in word.ToLower()) key(c == ' ' ? KeyCode.Space : KeyCode.A + (c - 'a'));
	}

	/// <summary>
	/// Uses the buttons of the last frame; a button not drawn gives -1, which matches no button.
	/// The press works only if the button keeps its place in the next frame's order.
	/// </summary>
	static string press(string button) {
		GUI.pressed = GUI.buttons.IndexOf(button);
		return Engine.Frame(0.01f);
	}

	// Types every word on screen each half second until done; returns the words typed.
	static List<string> play(Func<bool> done) {
		List<string> typed = new List<string>();
		// The 5000-round cap ends the loop if done never comes true.
		for (int i = 0; i < 5000 && !done(); i++) {
			foreach (PrefabText w in words().Where(w => w.gameObject.activeSelf)) {
				typed.Add(text(w));
				type(text(w));
			}
			Engine.Frame(0.5f);
		}
		return typed;
	}

	[Fact]
	public void PlayingAStageToTheEndWinsAndSavesProgress() {
		start(3, 1);
		// Level 3, stage 1 gives 1.3 + 1.5 / 5 = 1.6.
		Assert.Equal(1.3f + 1.5f / 5, gameScript.SPEED, 4);
		List<string> typed = play(() => drawn("YOU WIN"));
		// Level 3 is Animals, so the stage's words are the first five of the animal list.
		Assert.Subset(list("animal").Take(5).ToHashSet(), typed.ToHashSet());
		Assert.Equal(6, count("sound boom"));
		Assert.Equal(1, count("sound win"));
		Assert.Equal(1, count("banner shown"));
		Assert.True(drawn("Time: " + stagesScript.formatTime(PlayerPrefs.GetInt("level3_stage1_time")) +
			"   Letters: " + PlayerPrefs.GetInt("level3_stage1_letters")));
		Assert.True(drawn("Typing Speed: " + PlayerPrefs.GetInt("highestSpeed")));
		Assert.Equal(1, PlayerPrefs.GetInt("level3_stage2"));
		Assert.False(PlayerPrefs.HasKey("level4_stage1"));
	}

	[Fact]
	public void PassingHalfTheStagesOpensTheNextLevelOnceAndKeepsABetterTime() {
		// A saved best of 1 second and 99 letters beats any real run, so the asserts below show
		// the saved record is kept.
		PlayerPrefs.SetInt("level3_stage3_time", 1);
		PlayerPrefs.SetInt("level3_stage3_letters", 99);
		start(3, 3);
		play(() => drawn("YOU WIN"));
		// Level 4 is Countries, the next entry after Animals in levelsScript.levels.
		Assert.True(drawn("You have opened new level</size>\n<size=45>Countries"));
		Assert.Equal(1, PlayerPrefs.GetInt("level4_stage1"));
		Assert.Equal(1, PlayerPrefs.GetInt("level3_stage3_time"));
		Assert.Equal(99, PlayerPrefs.GetInt("level3_stage3_letters"));
		// Winning the same stage again must not announce the level a second time.
		start(3, 3);
		play(() => drawn("YOU WIN"));
		Assert.False(drawn("You have opened new level"));
	}

	[Fact]
	public void EndlessPlaysAllWordsFasterAndFasterThenTakesThemAgain() {
		start(0, 1);
		string[] all = list("words");
		float speed = 0;
		List<string> typed = play(() => {
			speed = Math.Max(speed, gameScript.SPEED);
			// Stops once there are more explosions than words in the list, so at least one word
			// has come round again.
			return count("sound boom") > all.Length;
		});
		Assert.Equal(all.ToHashSet(), typed.Take(all.Length).ToHashSet());
		Assert.True(speed > 1.7f);
		Assert.True(PlayerPrefs.GetInt("level0_time") > 0 && PlayerPrefs.GetInt("level0_letters") > 0);
	}

	[Fact]
	public void AWordAtTheTopLosesTheGameOnScreen() {
		// On 1920 by 1080, SPACE_REAL is 42.13, so the right edge is 19.5 + 42.13 = 61.63. The
		// word is moved to 1.5 units inside that edge.
		Screen.width = 1920;
		Screen.height = 1080;
		start(1, 1);
		frames(3);
		PrefabText top = words()[0];
		float right = 19.5f + mainScript.SPACE_REAL;
		top.transform.position = new Vector3(right - 1.5f, top.transform.position.y, 0);
		// gameScript.SPEED dropping to 0 marks the loss.
		for (int i = 0; i < 1000 && gameScript.SPEED != 0; i++) Engine.Frame(0.1f);
		Assert.Equal(1, count("sound lose"));
		Assert.Equal(35, mesh(top).fontSize);
		// After the loss, the enlarged word's right edge sits exactly on the screen's edge.
		Assert.Equal(right, top.transform.position.x + top.renderer.bounds.size.x, 3);
		Engine.Frame(0.1f);
		Assert.Equal(new[] { top }, words());
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<PrefabFlash02>());
		Assert.False(drawn("YOU LOSE"));
		frames(1.1f);
		Assert.False(drawn("YOU LOSE"));
		frames(1.1f);
		Assert.True(drawn("YOU LOSE") && drawn("Typing Speed: "));
		Assert.Equal(1, count("banner shown"));
	}

	[Fact]
	public void PauseResumeRestartAndBack() {
		start(1, 1);
		frames(1);
		// A press runs its frame; the extra zero frame then draws the pause window, so its buttons
		// are there for the next press.
		press("TAP");
		Engine.Frame(0);
		float y = words()[0].transform.position.y;
		frames(1);
		Assert.True(drawn("PAUSE"));
		Assert.Equal(y, words()[0].transform.position.y);
		press("Resume");
		frames(1);
		Assert.False(drawn("PAUSE"));
		Assert.NotEqual(y, words()[0].transform.position.y);
		press("TAP");
		Engine.Frame(0);
		Assert.Equal("game", press("Restart"));
		start(1, 1);
		press("TAP");
		Engine.Frame(0);
		// Back leads to the stage menu from a level, but to the level menu from Endless, as the
		// next press shows.
		Assert.Equal("stages", press("Back"));
		start(0, 1);
		press("TAP");
		Engine.Frame(0);
		Assert.Equal("levels", press("Back"));
		start(1, 1);
		// Thirty seconds untyped is enough for a word to reach the top and lose.
		frames(30);
		Assert.True(drawn("YOU LOSE"));
		Input.Press(KeyCode.Escape);
		Assert.Equal("stages", Engine.Frame(0.1f));
	}

	[Fact]
	public void PcKeysTypeSpacesAndLeftAltClears() {
		// Level 6 is Movies, whose titles have spaces, so Space has to type.
		start(6, 5);
		PrefabText w = words()[0];
		type(text(w).Substring(0, 1));
		Assert.StartsWith("<color=red>", mesh(w).text);
		key(KeyCode.LeftAlt);
		Assert.DoesNotContain("<color=red>", mesh(w).text);
		string title = text(w);
		Assert.Contains(" ", title);
		type(title);
		Assert.DoesNotContain(w, words());
		Engine.Frame(0);
		// The frame after the word goes draws the letter count, which has risen by the title's
		// length.
		Assert.Contains(title.Length.ToString(), GUI.drawn);
	}

	[Fact]
	public void ThePhoneKeyboardTypesReopensOnDoneAndPausesOnCancel() {
		SystemInfo.deviceType = DeviceType.Handheld;
		// On a handheld device the keyboard opens at the start and no TAP button is drawn.
		start(3, 1);
		TouchScreenKeyboard board = TouchScreenKeyboard.opened;
		Assert.True(board.active);
		Assert.DoesNotContain("TAP", GUI.buttons);
		PrefabText w = words()[0];
		board.text = text(w);
		Engine.Frame(0.01f);
		Assert.DoesNotContain(w, words());
		Assert.Equal("", board.text);
		// Done reopens a new keyboard at once. A second Done leaves it closed until more than a
		// second has passed.
		board.Close(false);
		Engine.Frame(0.01f);
		Assert.NotSame(board, TouchScreenKeyboard.opened);
		Assert.True(TouchScreenKeyboard.opened.active);
		TouchScreenKeyboard.opened.Close(false);
		Engine.Frame(0.01f);
		Assert.False(TouchScreenKeyboard.opened.active);
		frames(1.1f);
		Assert.True(TouchScreenKeyboard.opened.active);
		TouchScreenKeyboard.opened.Close(true);
		Engine.Frame(0.01f);
		// A cancel takes a frame to pause and another to draw the pause window.
		Engine.Frame(0);
		Assert.True(drawn("PAUSE"));
		press("Resume");
		Assert.True(TouchScreenKeyboard.opened.active);
	}

	[Fact]
	public void APartialMatchShowsRedAndAWordThatStopsMatchingGetsANewColour() {
		start(3, 1);
		PrefabText w = words()[0];
		string word = text(w);
		type(word.Substring(0, 1));
		Assert.Equal("<color=red>" + word[0] + "</color>" + word.Substring(1), mesh(w).text);
		Assert.Equal(Color.black, mesh(w).color);
		key(KeyCode.Q);
		Assert.Equal(word, mesh(w).text);
		Assert.NotEqual(Color.black, mesh(w).color);
	}

	[Fact]
	public void TheColourSettingGivesBlackOrRandomWords() {
		PlayerPrefs.SetInt("textColor", 0);
		start(1, 1);
		frames(3);
		Assert.All(words(), w => Assert.Equal(Color.black, mesh(w).color));
		File.Delete(PlayerPrefs.file);
		start(1, 1);
		Assert.NotEqual(Color.black, mesh(words()[0]).color);
	}

	[Fact]
	public void SoundAndMusicAreOnUntilSwitchedOffAndSaved() {
		start(3, 1);
		Assert.Equal(1, count("music plays at volume 0.6"));
		Sounds sounds = GameObject.Find("Main Camera").GetComponent<Sounds>();
		sounds.onBoom();
		sounds.enableSound(false);
		sounds.enableMusic(false);
		sounds.onBoom();
		Assert.Equal(1, count("sound boom"));
		Assert.Equal(1, count("music paused"));
		start(3, 1);
		Assert.Equal(2, count("music paused"));
		type(text(words()[0]));
		Assert.Equal(1, count("sound boom"));
		sounds = GameObject.Find("Main Camera").GetComponent<Sounds>();
		sounds.enableSound(true);
		sounds.enableMusic(true);
		// With values of 0 or 1, the bitwise AND is 1 only when both sound and music are saved as
		// on.
		Assert.Equal(1, PlayerPrefs.GetInt("sound") & PlayerPrefs.GetInt("music"));
	}

	[Fact]
	public void TheStatusBarShowsTimeLevelAndLetters() {
		start(3, 2);
		frames(5.5f);
		// After 5.5 seconds the bar shows exactly these, in order: the time, the level name and
		// stage, the letters typed, and the TAP button.
		Assert.Equal(new[] { "0:05", "Animals: Stage 2", "0", "TAP" }, GUI.drawn);
		start(0, 1);
		Assert.True(drawn("Endless Game"));
		Assert.Equal("1:05", stagesScript.formatTime(65));
		Assert.Equal(0, stagesScript.getSpeed(0, 10));
		Assert.Equal(80, stagesScript.getSpeed(30, 40));
	}

	[Fact]
	public void TheGuiAndTheWordsFitTheScreen() {
		Matrix4x4 before = GUI.matrix;
		Screen.height = 2400;
		GUISizer.BeginGUI();
		// At 1080 by 2400 the scale stays 1 and the layout moves down (2400 - 1920) / 2 = 240.
		Assert.Equal(1, GUI.matrix[0, 0]);
		Assert.Equal(240, GUI.matrix[1, 3]);
		GUISizer.EndGUI();
		Assert.Equal(before, GUI.matrix);
		Assert.Equal(0, mainScript.SPACE_GUI);
		Screen.width = 1920;
		Screen.height = 1080;
		GUISizer.BeginGUI();
		// At 1920 by 1080 the scale is 1080 / 1920 = 0.5625, and the layout is centred at (1920 -
		// 1080 * 0.5625) / 2 = 656.25.
		Assert.Equal(1080f / 1920, GUI.matrix[0, 0], 4);
		Assert.Equal(656.25f, GUI.matrix[0, 3], 2);
		GUISizer.EndGUI();
		Assert.Equal(1166.67f, mainScript.SPACE_GUI, 2);
		Assert.Equal(42.13f, mainScript.SPACE_REAL, 2);
		start(1, 1);
		List<float> xs = new List<float>();
		for (int i = 0; i < 80; i++, Engine.Frame(0.1f))
			xs.AddRange(words().Select(w => w.transform.position.x));
		// On the wide screen some word appears beyond the layout's ±19.5, in the extra room at the
		// sides.
		Assert.Contains(xs, x => Math.Abs(x) > 19.5f);
	}

	[Fact]
	public void TheBannerHidesWhilePlayingAndShowsOnPause() {
		start(3, 1);
		Assert.Equal(1, count("banner hidden"));
		// Pausing shows the banner; pressing TAP again resumes and hides it.
		press("TAP");
		Assert.Equal(1, count("banner shown"));
		press("TAP");
		Assert.Equal(2, count("banner hidden"));
	}
}
