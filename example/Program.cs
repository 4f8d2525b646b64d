using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the host's part that Unity does in a build of the game: builds the stage scene on the
/// stand-in engine, runs it at 30 frames a second, feeds it the input read from standard input and
/// prints what it draws and plays. Usage: dotnet run --project example -- [theme] [stage]
/// </summary>
public static class Program
{
	public static bool bRunEnded;
	
	public static void Main(string[] args)
	{
		string line;
		
		// The choice the game's menu makes before it loads the stage scene.
		GameValueModify.ThemaSelectState = (args.Length > 0) ? int.Parse(args[0]) : 0;
		GameValueModify.GameModeState = (args.Length > 1) ? int.Parse(args[1]) : 1;
		
		Player.ResourcesFolder = FindResources(AppContext.BaseDirectory);
		Application.persistentDataPath = Directory.GetCurrentDirectory();
		Screen.width = 640;
		Screen.height = 960;
		Time.deltaTime = 1f / 30;
		Player.Log = text => Console.WriteLine("[" + Player.FrameCount + "] " + text);
		
		BuildScene(GameValueModify.ThemaSelectState);
		while(!bRunEnded && (line = Console.ReadLine()) != null)
		{
			string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(word.Length == 0) continue;
			
			switch(word[0])
			{
				case "wait":
					for(int i = 0; i < int.Parse(word[1]) && !bRunEnded; ++i) Frame();
					break;
				case "tap":
					Touch(TouchPhase.Began, word[1], word[2], word[1], word[2]);
					Touch(TouchPhase.Ended, word[1], word[2], word[1], word[2]);
					Frame();
					break;
				case "drag":
					Touch(TouchPhase.Began, word[1], word[2], word[1], word[2]);
					Touch(TouchPhase.Moved, word[3], word[4], word[1], word[2]);
					Touch(TouchPhase.Ended, word[3], word[4], word[3], word[4]);
					break;
				case "key":
					Input.keyUp = (KeyCode)Enum.Parse(typeof(KeyCode), word[1]);
					Frame();
					break;
				case "screen":
					Console.WriteLine("[" + Player.FrameCount + "] screen: state " + GameValueModify.GamePlayState + ", " + Player.Draws.Count + " draws");
					foreach(Draw draw in Player.Draws) Console.WriteLine("  " + draw);
					break;
				default:
					Console.WriteLine("unknown command: " + line);
					break;
			}
		}
	}
	
	/// <summary>
	/// One frame with one finger at (x, y), screen pixels from the top left; (fromX, fromY) is where
	/// it was the frame before.
	/// </summary>
	public static void Touch(TouchPhase phase, string x, string y, string fromX, string fromY)
	{
		Vector2 position = new Vector2(float.Parse(x), Screen.height - float.Parse(y));
		Vector2 from = new Vector2(float.Parse(fromX), Screen.height - float.Parse(fromY));
		
		Input.touches = new Touch[] { new Touch { fingerId = 0, phase = phase, position = position, deltaPosition = new Vector2(position.x - from.x, position.y - from.y) } };
		Frame();
	}
	
	/// <summary>
	/// A loaded "Theme0" or "Theme1" level rebuilds the stage scene; any other level ends the run.
	/// </summary>
	public static void Frame()
	{
		Player.Frame();
		if(Player.LoadedLevel == null) return;
		bRunEnded = !Player.LoadedLevel.StartsWith("Theme");
		if(bRunEnded) return;
		
		Player.Reset();
		BuildScene(GameValueModify.ThemaSelectState);
	}
	
	/// <summary>
	/// The stage scene: the sound manager first (its Start makes the arrays gameMain's Start fills),
	/// the camera with the stage scripts, the ghost, and the hallway pieces its ray looks for: a left
	/// curve straight ahead of its start and the ending along the hall after the turn.
	/// </summary>
	public static void BuildScene(int theme)
	{
		new GameObject("Sound_Manager").AddComponent<SoundManager>();
		
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<gameMain>();
		camera.AddComponent<GUI_Main>();
		camera.AddComponent<touchEvent>();
		camera.AddComponent<Vortex>();
		camera.AddComponent<SepiaToneEffect>();
		
		GameObject mainChar = new GameObject("Main_Char");
		mainChar.AddComponent<Animation>();
		mainChar.transform.parent = camera.transform;
		GameObject cursor = new GameObject("cursor");
		cursor.AddComponent<Renderer>().enabled = false;
		cursor.transform.parent = camera.transform;
		
		GameObject ghost = new GameObject("Ghost");
		ghost.AddComponent<Ghost_Proc>();
		ghost.AddComponent<Renderer>();
		ghost.AddComponent<BoxCollider>();
		ghost.AddComponent<Animation>();
		ghost.AddComponent<AniLoopPlay>();
		
		GameObject curve = new GameObject("hallway" + theme + " Curve0");
		curve.transform.position = new Vector3(0, 0, 100);
		GameObject curveBox = new GameObject("hallway_c");
		curveBox.AddComponent<BoxCollider>().size = new Vector3(12, 12, 1);
		curveBox.transform.parent = curve.transform;
		curveBox.transform.localPosition = Vector3.zero;
		
		GameObject ending = new GameObject("ending");
		ending.AddComponent<BoxCollider>().size = new Vector3(1, 12, 12);
		ending.transform.position = new Vector3(-150, 0, 94);
	}
	
	/// <summary>
	/// The repository's Resources/ folder, looked for upward from the program's own folder.
	/// </summary>
	public static string FindResources(string folder)
	{
		while(!Directory.Exists(Path.Combine(folder, "Resources", "Ui_Data"))) folder = Path.GetDirectoryName(folder.TrimEnd('/'));
		return Path.Combine(folder, "Resources");
	}
}
