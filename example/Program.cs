// The start: plays the Unity host's part for the scripts in src/. It builds the scene as the inspector
// would, sends Awake, Start and the first frame, then runs one typed command a line (frames, clicks, the
// scripts' buttons) and prints the screen after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part for the scripts: Main wires each component's fields by hand, sends Awake
/// and Start to every active object, runs one frame, then reads commands from standard input until
/// it ends and prints the state after each one.
/// </summary>
static class Program
{
	/// <summary>
	/// Every object is named so Print can list it. An object made inactive here is left out of
	/// FindObjectsOfType until something calls SetActive(true), so Print skips it and it gets no
	/// Awake, Start or Update.
	/// </summary>
	static GameObject New(string name, bool active = true)
	{
		GameObject obj = new GameObject(name);
		obj.SetActive(active);
		return obj;
	}

	/// <summary>
	/// Names carry the index: Many("game.items", 3, false) gives game.items[0] to game.items[2],
	/// all inactive.
	/// </summary>
	static GameObject[] Many(string name, int count, bool active)
	{
		return Enumerable.Range(0, count).Select(i => New(name + "[" + i + "]", active)).ToArray();
	}

	/// <summary>
	/// The list of objects is taken once, before any call, so an object activated during the loop
	/// gets its first message on the next send.
	/// </summary>
	static void SendToAll(string method)
	{
		foreach (GameObject obj in GameObject.FindObjectsOfType<GameObject>())
		{
			obj.SendMessage(method);
		}
	}

	// One frame at 30 a second.
	static void Frame()
	{
		// frameCount rises before Update so that an AsyncOperation begun in the previous frame
		// reports isDone during this frame's Update.
		Time.frameCount++;
		// deltaTime follows timeScale: 1/30 s at a timeScale of 1, and zero while timeScale is 0.
		Time.deltaTime = Time.timeScale / 30;
		SendToAll("Update");
	}

	static float Number(string text)
	{
		// The invariant culture makes "0.5" parse the same under any locale. Bad text throws, and
		// Main's catch reports it.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static void Main(string[] args)
	{
		AudioClip[] clips = Resources.LoadAll("Sounds").Cast<AudioClip>().ToArray();

		BondAudioPlayer player = New("audioPlayer").AddComponent<BondAudioPlayer>();
		player.oneShotSoundsSource = New("oneShotSoundsSource").AddComponent<AudioSource>();
		player.loopSoundSource = New("loopSoundSource").AddComponent<AudioSource>();
		player.sources = new[] { player.oneShotSoundsSource, player.loopSoundSource };

		BondSelect select = New("select").AddComponent<BondSelect>();
		select.helpContainer = New("helpContainer");
		select.selectContainer = New("selectContainer");
		select.gameContainer = New("gameContainer");
		select.items = Many("select.items", 3, false);
		select.items[0].SetActive(true);

		BondGame game = New("game").AddComponent<BondGame>();
		game.items = Many("game.items", 3, false);
		// First throws when no clip named scan was loaded, so the program stops before Awake.
		game.scanSound = clips.First(c => c.name == "scan");
		game.scannerLight = New("scannerLight", false);
		game.scanButton = New("scanButton");
		game.resultContainer = New("resultContainer", false);
		game.resultBackground = New("resultBackground").AddComponent<UI2DSprite>();
		game.gameBackground01 = new Sprite { name = "gameBackground01" };
		game.gameBackground02 = new Sprite { name = "gameBackground02" };
		game.resultsDefault = Many("resultsDefault", 3, false);
		game.resultsSecond = Many("resultsSecond", 3, false);
		// results is the resultsDefault array itself, not a copy.
		game.results = game.resultsDefault;

		GameObject link = New("link");
		link.AddComponent<BondOpenUrl>().andoidURL = "https://example.com/scanner";

		GameObject cameraView = New("cameraView");
		UITexture texture = cameraView.AddComponent<UITexture>();
		texture.material = new Material();
		WebCamHandler webCam = cameraView.AddComponent<WebCamHandler>();

		// Both flags take effect before Awake and Start are sent, so the scripts see them from
		// their first call.
		if (!args.Contains("--deny-webcam"))
		{
			Application.grantedAuthorizations.Add(UserAuthorization.WebCam);
		}
		if (args.Contains("--no-camera"))
		{
			WebCamTexture.devices = new WebCamDevice[0];
		}

		// Awake reaches every object before any Start does. A Start that yields becomes a
		// coroutine that resumes after each Update.
		SendToAll("Awake");
		SendToAll("Start");
		// The engine's first frame comes before the user can type.
		Frame();
		Print(texture);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Dropping empty entries lets words be separated by several spaces. A blank line skips
			// Print as well.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			// An unknown name passes no clip, as an empty inspector field does.
			AudioClip clip = clips.FirstOrDefault(c => words.Length > 1 && c.name == words[1]);
			try
			{
				switch (words[0])
				{
					case "left": select.SwitchLeft(); break;
					case "right": select.SwitchRight(); break;
					case "help": select.ShowHelp(); break;
					case "select": select.ShowSelect(); break;
					case "load": select.Load(); break;
					case "scan": game.StartScan(); break;
					case "close": game.CloseResult(); break;
					case "first": game.SelectTypeFirst(); break;
					case "second": game.SelectTypeSecond(); break;
					case "wait":
						// Runs Math.Round(seconds * 30) frames, so "wait 2.9" runs 87 frames.
						for (int frame = 0; frame < Math.Round(Number(words[1]) * 30); frame++)
						{
							Frame();
						}
						break;
					// Sends OnClick to the link object, as a click would, and reflection finds the
					// method on BondOpenUrl.
					case "url": link.SendMessage("OnClick"); break;
					case "stopcam": webCam.StopWebCam(); break;
					case "play": player.PlaySound(clip); break;
					// A clip name, then an optional number (default 0) and an optional id (default
					// empty), as in "loop scan 1 a".
					case "loop": player.PlayLoopSound(clip, words.Length > 2 ? Number(words[2]) : 0, words.Length > 3 ? words[3] : ""); break;
					case "stop": player.StopLoopSound(words.Length > 1 ? words[1] : ""); break;
					// Any word other than "on" unmutes. A missing word throws, and the catch
					// reports it.
					case "mute": player.MuteSounds(words[1] == "on"); break;
					case "pitch": player.SetLoopPitch(Number(words[1])); break;
					case "volume": player.SetLoopVolume(Number(words[1])); break;
					default: Console.WriteLine("unknown command: " + line); break;
				}
			}
			catch (Exception e)
			{
				// The engine logs a script's exception and goes on.
				Console.WriteLine("Exception: " + e.Message);
			}
			// Runs after every non-blank line, including unknown commands and commands that threw.
			Print(texture);
		}
	}

	static void Print(UITexture texture)
	{
		Console.WriteLine("active: " + string.Join(", ", GameObject.FindObjectsOfType<GameObject>().Select(g => g.name)));
		Console.WriteLine("result background: " + (BondGame.Instance.resultBackground.sprite2D?.name ?? "none"));
		// PlayOneShot never sets isPlaying, so one-shot sounds show only as their own console
		// line.
		foreach (AudioSource source in GameObject.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying))
		{
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "playing: {0} clip {1}, loop {2}, mute {3}, volume {4}, pitch {5}",
				source.gameObject.name, source.clip?.name, source.loop, source.mute, source.volume, source.pitch));
		}
		// The camera counts as playing only when mainTexture is a WebCamTexture that is playing. A
		// null texture or any other type prints "not playing".
		WebCamTexture camera = texture.mainTexture as WebCamTexture;
		Console.WriteLine(camera != null && camera.isPlaying ? "camera: playing " + camera.deviceName : "camera: not playing");
		Console.WriteLine();
	}
}
