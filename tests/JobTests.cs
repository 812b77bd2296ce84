// One test a job of shared/JOBS.md, then the rules and branches they rest on. Each test joins the
// scripts as example/ does and sends Awake, Start and Update as the engine would.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static Instance fields.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so each test gets fresh scripts. GameObject.all and
/// the Time, Application and WebCamTexture fields are static, however, and carry over between
/// tests.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Single throws unless exactly one clip named scan is under Resources/Sounds beside the test
	/// assembly, and then every test fails in construction.
	/// </summary>
	readonly AudioClip scan = Resources.LoadAll("Sounds").Cast<AudioClip>().Single(c => c.name == "scan");
	readonly BondAudioPlayer player;
	readonly BondSelect select;
	readonly BondGame game;

	/// <summary>
	/// Objects keep the default name, so tests find them by reference, not by name.
	/// </summary>
	static GameObject New(bool active = true)
	{
		GameObject obj = new GameObject();
		obj.SetActive(active);
		return obj;
	}

	static GameObject[] Many()
	{
		return new[] { New(false), New(false), New(false) };
	}

	/// <summary>
	/// The active flags in order, e.g. {false, true, false} when only the second object is shown.
	/// </summary>
	static bool[] Shown(GameObject[] objects)
	{
		return objects.Select(o => o.activeSelf).ToArray();
	}

	/// <summary>
	/// Captures what the action writes (warnings, PlayOneShot, OpenURL). The finally block restores
	/// the console writer even when the action throws, so later tests write to the real console.
	/// </summary>
	static string Output(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public JobTests()
	{
		player = New().AddComponent<BondAudioPlayer>();
		player.oneShotSoundsSource = New().AddComponent<AudioSource>();
		player.loopSoundSource = New().AddComponent<AudioSource>();
		player.sources = new[] { player.oneShotSoundsSource, player.loopSoundSource };

		select = New().AddComponent<BondSelect>();
		select.helpContainer = New();
		select.selectContainer = New();
		select.gameContainer = New();
		select.items = Many();

		game = New().AddComponent<BondGame>();
		game.items = Many();
		game.scanSound = scan;
		game.scannerLight = New(false);
		game.scanButton = New();
		game.resultContainer = New(false);
		game.resultBackground = New().AddComponent<UI2DSprite>();
		game.gameBackground01 = new Sprite();
		game.gameBackground02 = new Sprite();
		game.resultsDefault = Many();
		game.resultsSecond = Many();
		game.results = game.resultsDefault;

		// timeScale is static and one test sets it to 0, so it is reset before the scripts start.
		Time.timeScale = 1;
		Send("Awake");
		Send("Start");
	}

	/// <summary>
	/// Only these three objects get messages, in this order. Objects that a test creates get none
	/// unless it sends them itself.
	/// </summary>
	void Send(string method)
	{
		foreach (Component script in new Component[] { player, select, game })
		{
			script.gameObject.SendMessage(method);
		}
	}

	// Frames at 30 a second.
	void Wait(float seconds)
	{
		// Wait(2.7f) runs 81 frames and Wait(0.2f) runs 6.
		for (int frame = 0; frame < Math.Round(seconds * 30); frame++)
		{
			// Unlike Program's Frame, this loop never advances frameCount, so an AsyncOperation
			// begun inside a test stays pending through Wait. CameraView advances it by hand.
			Time.deltaTime = Time.timeScale / 30;
			Send("Update");
		}
	}

	[Fact]
	public void CarouselWrapsRoundShowingOneItem()
	{
		// The first item starts shown. Left from the first wraps to the last, and right from the
		// last wraps to the first and then moves on to the second.
		Assert.Equal(new[] { true, false, false }, Shown(select.items));
		select.SwitchLeft();
		Assert.Equal(new[] { false, false, true }, Shown(select.items));
		select.SwitchRight();
		select.SwitchRight();
		Assert.Equal(new[] { false, true, false }, Shown(select.items));
	}

	[Fact]
	public void ScreensSwitchBetweenSelectAndHelp()
	{
		GameObject[] screens = { select.helpContainer, select.selectContainer, select.gameContainer };
		Assert.Equal(new[] { false, true, false }, Shown(screens));
		select.ShowHelp();
		Assert.Equal(new[] { true, false, false }, Shown(screens));
		select.ShowSelect();
		Assert.Equal(new[] { false, true, false }, Shown(screens));

		// The help and select containers may be left empty.
		select.helpContainer = null;
		select.selectContainer = null;
		// With both containers null, ShowGame and then ShowHelp must not throw, and ShowHelp still
		// hides the game container.
		select.ShowGame();
		select.ShowHelp();
		Assert.False(select.gameContainer.activeSelf);
	}

	[Fact]
	public void LoadOpensTheChosenItemInTheGame()
	{
		// Setting timeScale to 0 first means that a 1 afterwards comes from Load, not from the
		// constructor.
		Time.timeScale = 0;
		select.SwitchRight();
		select.Load();
		Assert.True(select.gameContainer.activeSelf);
		Assert.False(select.selectContainer.activeSelf);
		// SwitchRight chose item 1, and Load shows the game item with the same index.
		Assert.Equal(new[] { false, true, false }, Shown(game.items));
		Assert.Equal(1, Time.timeScale);

		// With no items, Open still picks the result set: 2 gives resultsSecond and 0 gives
		// resultsDefault.
		game.items = new GameObject[0];
		game.Open(2);
		Assert.Same(game.resultsSecond, game.results);
		game.Open(0);
		Assert.Same(game.resultsDefault, game.results);
	}

	[Fact]
	public void ScanShowsOneResultAfterTwoPlaysOfTheSoundLessAFifth()
	{
		game.StartScan();
		Assert.True(player.loopSoundSource.isPlaying);
		Assert.Equal("scan", player.loopSoundSource.clip.name);
		Assert.True(game.scannerLight.activeSelf);
		Assert.False(game.scanButton.activeSelf);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

		// After 81 frames the scan is still running. By 87 frames it has ended, with exactly one
		// result shown, and it comes from the default set.
		Wait(2.7f);
		Assert.True(game.scannerLight.activeSelf);
		Assert.False(game.resultContainer.activeSelf);

		Wait(0.2f);
		Assert.False(player.loopSoundSource.isPlaying);
		Assert.False(game.scannerLight.activeSelf);
		Assert.True(game.scanButton.activeSelf);
		Assert.True(game.resultContainer.activeSelf);
		Assert.Single(game.resultsDefault, r => r.activeSelf);
		Assert.DoesNotContain(game.resultsSecond, r => r.activeSelf);
	}

	[Fact]
	public void EveryResultOfTheSetCanComeUp()
	{
		bool[] seen = new bool[3];
		for (int i = 0; i < 100; i++)
		{
			game.GenerateResult();
			// CloseResult between draws hides the last result, so FindIndex sees only the new one.
			// A draw that showed nothing would give -1 and throw on the index.
			seen[Array.FindIndex(game.results, r => r.activeSelf)] = true;
			game.CloseResult();
		}
		Assert.Equal(new[] { true, true, true }, seen);
	}

	[Fact]
	public void CloseHidesTheContainerAndTheCurrentSet()
	{
		game.GenerateResult();
		game.CloseResult();
		Assert.False(game.resultContainer.activeSelf);
		Assert.DoesNotContain(game.resultsDefault, r => r.activeSelf);

		// A result from a set swapped out while shown stays.
		game.GenerateResult();
		// SelectTypeSecond swaps results, so CloseResult hides within the second set and the
		// default set's result stays.
		game.SelectTypeSecond();
		game.CloseResult();
		Assert.Single(game.resultsDefault, r => r.activeSelf);
	}

	[Fact]
	public void ResultTypeSwitchesBackgroundAndSet()
	{
		game.SelectTypeSecond();
		Assert.Same(game.gameBackground02, game.resultBackground.sprite2D);
		game.GenerateResult();
		Assert.Single(game.resultsSecond, r => r.activeSelf);

		game.SelectTypeFirst();
		Assert.Same(game.gameBackground01, game.resultBackground.sprite2D);
		Assert.Same(game.resultsDefault, game.results);
	}

	[Fact]
	public void OneShotPlaysALoadedClipByNameElseWarns()
	{
		// A fresh clip object named scan plays and one named missing warns, so the lookup goes by
		// name, not by reference. A null clip gives its own warning.
		Assert.Contains("PlayOneShot: scan", Output(() => player.PlaySound(new AudioClip { name = "scan" })));
		Assert.Contains("Warning: Can't find audioclip with name : missing", Output(() => player.PlaySound(new AudioClip { name = "missing" })));
		Assert.Contains("Warning: Audioclip not attached", Output(() => player.PlaySound(null)));
	}

	[Fact]
	public void LoopsPlayOnTheSharedSourceOrASpawnedObject()
	{
		player.PlayLoopSound(scan);
		Assert.True(player.loopSoundSource.isPlaying);
		Assert.True(player.loopSoundSource.loop);
		// Stopping with no id stops the shared source and clears its clip.
		player.StopLoopSound();
		Assert.False(player.loopSoundSource.isPlaying);
		Assert.Null(player.loopSoundSource.clip);

		// A loop already playing on the shared source is kept.
		AudioClip other = new AudioClip { name = "other" };
		player.loopSoundSource.clip = other;
		player.loopSoundSource.Play();
		player.PlayLoopSound(scan);
		Assert.Same(other, player.loopSoundSource.clip);

		// With an id, the loop goes to a new object named LoopSoundObject_ plus the id, under the
		// player. Filtering on the parent picks it out among sources that earlier tests left in
		// GameObject.all.
		player.PlayLoopSound(scan, 0, "a");
		AudioSource spawned = GameObject.FindObjectsOfType<AudioSource>().Single(s => s.transform.parent == player.transform);
		Assert.Equal("LoopSoundObject_a", spawned.gameObject.name);
		Assert.True(spawned.isPlaying && spawned.loop);
		player.StopLoopSound("a");
		// Destroy makes the implicit bool operator return false, so this asserts that the object
		// was destroyed.
		Assert.False(spawned.gameObject);
	}

	[Fact]
	public void DelayedLoopStartsOnTheSharedSourceUnlessStopped()
	{
		// With a delay of 1 s the shared source is still silent at 27 frames and playing by 33.
		player.PlayLoopSound(scan, 1, "b");
		Wait(0.9f);
		Assert.False(player.loopSoundSource.isPlaying);
		Wait(0.2f);
		Assert.True(player.loopSoundSource.isPlaying);

		player.StopLoopSound();
		player.PlayLoopSound(scan, 1);
		// Stopping before the delay ends cancels the delayed loop, so nothing plays 60 frames
		// later.
		player.StopLoopSound();
		Wait(2);
		Assert.False(player.loopSoundSource.isPlaying);
	}

	[Fact]
	public void SoundSettingsReachTheirSources()
	{
		player.PlayLoopSound(scan, 0, "c");
		AudioSource spawned = GameObject.FindObjectsOfType<AudioSource>().Single(s => s.transform.parent == player.transform);
		// Mute reaches the two shared sources but not the spawned one. Pitch reaches only the
		// shared loop source, and volume reaches both loop sources.
		player.MuteSounds(true);
		player.SetLoopPitch(2);
		player.SetLoopVolume(0.5f);
		Assert.True(player.oneShotSoundsSource.mute && player.loopSoundSource.mute);
		Assert.False(spawned.mute);
		Assert.Equal(2, player.loopSoundSource.pitch);
		Assert.Equal(1, spawned.pitch);
		Assert.Equal(0.5f, player.loopSoundSource.volume);
		Assert.Equal(0.5f, spawned.volume);
		player.MuteSounds(false);
		Assert.False(player.loopSoundSource.mute);
		// Stopping by id destroys the spawned object.
		player.StopLoopSound("c");
	}

	[Fact]
	public void LinkClickOpensItsUrl()
	{
		GameObject link = New();
		link.AddComponent<BondOpenUrl>().andoidURL = "https://example.com/scanner";
		Assert.Contains("OpenURL: https://example.com/scanner", Output(() => link.SendMessage("OnClick")));
	}

	static UITexture CameraView(bool granted)
	{
		// The grant set is static, so it is cleared before this view's request.
		Application.grantedAuthorizations.Clear();
		if (granted)
		{
			Application.grantedAuthorizations.Add(UserAuthorization.WebCam);
		}
		GameObject view = New();
		UITexture texture = view.AddComponent<UITexture>();
		texture.material = new Material();
		view.AddComponent<WebCamHandler>();
		view.SendMessage("Awake");
		view.SendMessage("Start");
		// The user's answer to the permission request comes with the next frame.
		Time.frameCount++;
		view.SendMessage("Update");
		return texture;
	}

	[Fact]
	public void CameraPlaysIntoTheTextureWithPermission()
	{
		UITexture texture = CameraView(true);
		// IsType both checks the type and returns the camera, so the same object can be compared
		// with the material's texture.
		WebCamTexture camera = Assert.IsType<WebCamTexture>(texture.mainTexture);
		Assert.Same(camera, texture.material.mainTexture);
		Assert.True(camera.isPlaying);
		Assert.Equal(WebCamTexture.devices[0].name, camera.deviceName);
		WebCamHandler.Instance.StopWebCam();
		Assert.False(camera.isPlaying);
	}

	[Fact]
	public void CameraStaysOffWithoutPermissionOrCamera()
	{
		UITexture texture = CameraView(false);
		Assert.Null(texture.mainTexture);
		Assert.Null(texture.material.mainTexture);
		WebCamHandler.Instance.StopWebCam();

		WebCamDevice[] cameras = WebCamTexture.devices;
		// devices is static. The finally block restores the list even when the assertion fails, so
		// later tests still see a camera.
		WebCamTexture.devices = new WebCamDevice[0];
		try
		{
			Assert.Null(CameraView(true).mainTexture);
		}
		finally
		{
			WebCamTexture.devices = cameras;
		}
	}
}
