using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helper: a fresh game (static state, a temporary save folder) with the stage scene built as
/// the example builds it, and the log of what it played.
/// </summary>
public static class Stage
{
	public static List<string> Log = new List<string>();
	
	/// <summary>
	/// Fresh static state and saves, without a scene.
	/// </summary>
	public static void Fresh()
	{
		Player.Reset();
		Log.Clear();
		Player.Log = Log.Add;
		Player.ResourcesFolder = Program.FindResources(AppContext.BaseDirectory);
		Application.persistentDataPath = Directory.CreateTempSubdirectory("stage").FullName;
		GameValueModify.GamePlayState = 0;
		GameValueModify.ThemaSelectState = 0;
		GameValueModify.GameModeState = 1;
		GameValueModify.MainMenuShopMoveState = 0;
		GameValueModify.MyCostData = new GameValueModify.CostData();
		GameValueModify.OtherData = new GameValueModify.OptionData();
		GameValueModify.TutoData = new GameValueModify.TutorialData();
		GameValueModify.OTD_Achieve = new GameSave.AchieveData();
		StdScLib.grp = new LibGraphics();
		StdScLib.gameSave = new GameSave();
		Program.bRunEnded = false;
	}
	
	/// <summary>
	/// Builds the stage scene for theme and stage and runs its first frame (Awake and Start).
	/// </summary>
	public static void Start(int theme, int stage)
	{
		Fresh();
		GameValueModify.ThemaSelectState = theme;
		GameValueModify.GameModeState = stage;
		Program.BuildScene(theme);
		Program.Frame();
	}
	
	public static void Wait(int frames)
	{
		for(int i = 0; i < frames; ++i) Program.Frame();
	}
	
	/// <summary>
	/// Runs frames until the play state is reached, at most limit frames.
	/// </summary>
	public static void WaitState(int state, int limit = 1000)
	{
		for(int i = 0; i < limit && GameValueModify.GamePlayState != state; ++i) Program.Frame();
		Assert.Equal(state, GameValueModify.GamePlayState);
	}
	
	public static void Tap(int x, int y)
	{
		Program.Touch(TouchPhase.Began, x.ToString(), y.ToString(), x.ToString(), y.ToString());
		Program.Touch(TouchPhase.Ended, x.ToString(), y.ToString(), x.ToString(), y.ToString());
		Program.Frame();
	}
	
	public static void Drag(int x1, int y1, int x2, int y2)
	{
		Program.Touch(TouchPhase.Began, x1.ToString(), y1.ToString(), x1.ToString(), y1.ToString());
		Program.Touch(TouchPhase.Moved, x2.ToString(), y2.ToString(), x1.ToString(), y1.ToString());
		Program.Touch(TouchPhase.Ended, x2.ToString(), y2.ToString(), x2.ToString(), y2.ToString());
		Program.Frame();
	}
	
	public static T Camera<T>() where T : Component
	{
		return GameObject.Find("Main Camera").GetComponent<T>();
	}
	
	public static object Get(object target, string field)
	{
		return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
	}
	
	/// <summary>
	/// The last frame's draws of one image.
	/// </summary>
	public static List<Draw> Draws(string name)
	{
		return Player.Draws.FindAll(draw => draw.name == name);
	}
}
