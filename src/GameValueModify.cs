/// <summary>
/// The game's shared state. GamePlayState: 0 and 8 loading, 1-2 opening, 3 tutorial, 4 play, 5 pause,
/// 6 game over, 7 stage result. GameModeState 1..12 is the stage and 13 the endless mode.
/// </summary>
[System.Serializable]
public class GameValueModify
{
	public static int GamePlayState;
	public static int GameModeState = 1;
	public static int ThemaSelectState;
	public static int MainMenuShopMoveState;
	public static int Load_Percent;
	
	public static int GAME_UI_IMGNB = 61;
	
	public static LibGraphics.ANIMATIONINFO loadingAniData;
	public static LibGraphics.ANIMATIONINFO TutoTextAniData;
	
	public static float alpha;
	public static float fadeDir;
	public static float drawDepth;
	
	public static LibFile ItemData;
	
	public static CostData MyCostData = new CostData();
	public static OptionData OtherData = new OptionData();
	public static TutorialData TutoData = new TutorialData();
	public static GameStageData[] Thema1_StageData = new GameStageData[13];
	public static GameStageData[] Thema2_StageData = new GameStageData[13];
	public static GameSave.AchieveData OTD_Achieve = new GameSave.AchieveData();
	
	public static bool bGhostTouchLock;
	
	/// <summary>
	/// ItemSlot: below 0 locked, 0 empty, 1..8 the item kind.
	/// </summary>
	[System.Serializable]
	public class CostData
	{
		public int[] ItemSlot = new int[6];
		public int nHaveKey;
	}
	
	/// <summary>
	/// 1 on, 0 off.
	/// </summary>
	[System.Serializable]
	public class OptionData
	{
		public int BGM_OnOff = 1;
		public int SFX_OnOff = 1;
	}
	
	[System.Serializable]
	public class TutorialData
	{
		public bool Tuto_Stage1_0_Exc;
		public bool Tuto_Stage1_1_Exc;
		public bool Tuto_Stage1_Hunt;
		public bool Tuto_Stage5_0_Exc;
		public bool Tuto_Stage6_0_Exc;
		public bool Tuto_Stage10_0_Exc;
		public bool Tuto_Stage10_1_Exc;
		public bool Tuto_Stage12_0_Exc;
	}
}
