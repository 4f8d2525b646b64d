using UnityEngine;

/// <summary>
/// Runs a stage on the main camera: the hero runs the stage table's hallway segments with the ghost
/// GhostCharLenGap behind, through tutorials, checkpoints, game over and the stage result. GUI_Main
/// draws it all from these fields.
/// </summary>
[System.Serializable]
public class gameMain : MonoBehaviour
{
	private	readonly float	HERO_SPEED = 50;
	private	readonly float	GHOST_START_GAP = 100;
	private	readonly int	DRAG_MIN_LEN = 30;
	private	readonly int	TUTO_ARROW_LEN = 120;
	/// <summary>
	/// TouchDragType of each 45-degree sector, counter-clockwise from the right: 1 up, 2 down,
	/// 3 left, 4 right, 5 up-left, 6 up-right, 7 down-left, 8 down-right.
	/// </summary>
	private	readonly int[]	DRAG_TYPE_BY_SECTOR = {4, 6, 1, 5, 3, 7, 2, 8};
	
	private GUI_Main	guiMain;
	private SoundManager	soundManager;
	
	public	float	Gas_TimeLeft;
	public	float	Jelly_TimeLeft;
	public	float	boosterHoldingTime;
	
	public	float	progressTotalLen;
	public	float	GhostCurrProgressLen;
	public	float	GhostCharLenGap;
	public	float	GhostProgressTime;
	
	public	int		CheckPointCurrIdx;
	public	int[]	CheckPointLength;
	private	float	CheckPointStartLen;
	public	float	infinityCaseHeroLen;
	
	public	int		timeSlowModeState;
	
	public	int		Tutorial_Case;
	public	int		Tutorial_OrderState;
	public	int		TouchDragType;
	private	int		Tutorial_CheckIdx;
	
	public	int		itemUseNum;
	public	LibFile	StageTableData;
	
	public virtual void Awake()
	{
		StdScLib.grp.initGraphics(640, 960);
		
		StdScLib.grp.loadGID("UI_Res/loading/", 4);
		GameValueModify.loadingAniData = StdScLib.grp.loadAniData("Ui_Data/loading");
		StdScLib.grp.setAniGIDGroupID(GameValueModify.loadingAniData, 0, "UI_Res/loading/");
		
		StdScLib.grp.loadGID("UI_Res/tutorial/", 9);
		GameValueModify.TutoTextAniData = StdScLib.grp.loadAniData("Ui_Data/tuto_text");
		StdScLib.grp.setAniGIDGroupID(GameValueModify.TutoTextAniData, 0, "UI_Res/tutorial/");
		
		GameValueModify.ItemData = new LibFile();
		GameValueModify.ItemData.loadFile("Data/ItemData");
		
		StdScLib.GameDataLoad();
		StdScLib.Achive_DataLoad();
	}
	
	public virtual void Start()
	{
		guiMain = GetComponent<GUI_Main>();
		soundManager = GameObject.Find("Sound_Manager").GetComponent<SoundManager>();
		soundManager.SoundInit(GameValueModify.ThemaSelectState + 1, GameValueModify.OtherData.BGM_OnOff, GameValueModify.OtherData.SFX_OnOff);
		
		StageTableData = new LibFile();
		StageTableData.loadFile("StageData/stage" + GameValueModify.ThemaSelectState + "_" + GameValueModify.GameModeState);
		
		Set_StageLength();
		Retry();
	}
	
	/// <summary>
	/// Each row of the stage table is a hallway segment: column 0 its length, column 1 its tutorial
	/// case or -1.
	/// </summary>
	public virtual void Set_StageLength()
	{
		int i;
		int nRow = StdScLib.Get_Data_nRow(StageTableData);
		
		CheckPointLength = new int[nRow];
		guiMain.StageTotalLength = 0;
		for(i=0; i< nRow; ++i)
		{
			CheckPointLength[i] = StdScLib.Get_FilePosData(i, 0, StageTableData);
			guiMain.StageTotalLength += CheckPointLength[i];
		}
	}
	
	public virtual void Retry()
	{
		// A run that used items ends here when it is retried; Start's first call has none to save.
		if(itemUseNum > 0) Run_End();
		progressTotalLen = 0;
		GhostCurrProgressLen = -GHOST_START_GAP;
		GhostCharLenGap = GHOST_START_GAP;
		GhostProgressTime = 0;
		CheckPointCurrIdx = 0;
		CheckPointStartLen = 0;
		infinityCaseHeroLen = 0;
		TouchDragType = 0;
		Tutorial_Case = 0;
		Tutorial_OrderState = 0;
		Tutorial_CheckIdx = -1;
		timeSlowModeState = 0;
		guiMain.TimeSlow_TimeLeft = 0;
		
		guiMain.gameProgressTime = 0;
		guiMain.timeTrialValue = 0;
		guiMain.mainCharSequenceNum = 0;
		
		GameObject.Find("Ghost").GetComponent<Ghost_Proc>().Ghost_Reset();
		GameValueModify.GamePlayState = 1;
	}
	
	public virtual void Update()
	{
		float dTime = Time.deltaTime;
		float ghostSpeed;
		
		if(GameValueModify.GamePlayState == 3)
		{
			Tutorial_TouchProc();
			return;
		}
		if(GameValueModify.GamePlayState != 4 || guiMain.Game_StartGO_TimeCnt > 0) return;
		
		// GUI_Main turned the order to 1 and then back to play: the tutorial is passed.
		if(Tutorial_OrderState == 1)
		{
			Tutorial_Flag(Tutorial_Case, true);
			StdScLib.GameDataSave();
			TouchDragType = 0;
			Tutorial_OrderState = 0;
		}
		if(Tutorial_CheckIdx != CheckPointCurrIdx)
		{
			Tutorial_CheckIdx = CheckPointCurrIdx;
			if(Tutorial_Start()) return;
		}
		
		guiMain.gameProgressTime += dTime;
		progressTotalLen += (HERO_SPEED + guiMain.ItemBooster_SpeedUpVal) * dTime;
		
		if(guiMain.Lightning_TimeLeft <= 0 && guiMain.Clover_GhostFrozenTime <= 0)
		{
			GhostProgressTime += dTime;
			ghostSpeed = 45 + 1.2f * GhostProgressTime;
			if(ghostSpeed > 100) ghostSpeed = 100;
			if(timeSlowModeState == 1) ghostSpeed /= 2;
			GhostCurrProgressLen += ghostSpeed * dTime;
		}
		
		if(guiMain.TimeSlow_TimeLeft > 0) guiMain.TimeSlow_TimeLeft -= dTime;
		if(guiMain.TimeSlow_TimeLeft > 0) timeSlowModeState = 1;
		else
		{
			guiMain.TimeSlow_TimeLeft = 0;
			timeSlowModeState = 0;
		}
		
		GhostCharLenGap = progressTotalLen - GhostCurrProgressLen;
		
		if(GameValueModify.GameModeState != 13 && progressTotalLen >= guiMain.StageTotalLength)
		{
			Stage_Result(true);
			return;
		}
		
		// In mode 13 the segments repeat without end and each one passed counts.
		if(progressTotalLen - CheckPointStartLen >= CheckPointLength[CheckPointCurrIdx])
		{
			CheckPointStartLen += CheckPointLength[CheckPointCurrIdx];
			soundManager.Play_Effect(25);
			if(GameValueModify.GameModeState == 13)
			{
				CheckPointCurrIdx = (CheckPointCurrIdx + 1) % CheckPointLength.Length;
				guiMain.timeTrialValue++;
			}
			else if(CheckPointCurrIdx < CheckPointLength.Length - 1) CheckPointCurrIdx++;
		}
		infinityCaseHeroLen = progressTotalLen - CheckPointStartLen;
		
		if(GhostCharLenGap <= 0) Ghost_Catch();
	}
	
	/// <summary>
	/// A shield knocks the ghost back, else a clover freezes it; otherwise the run ends.
	/// </summary>
	public virtual void Ghost_Catch()
	{
		if(guiMain.shield_CountLeft > 0)
		{
			guiMain.shield_CountLeft--;
			guiMain.shield_AniTimeLeft = 1;
			GhostCurrProgressLen = progressTotalLen - GHOST_START_GAP;
			GhostCharLenGap = GHOST_START_GAP;
		}
		else if(guiMain.Clover_CountLeft > 0)
		{
			guiMain.Clover_CountLeft--;
			guiMain.Clover_GhostFrozenTime = 2;
			guiMain.Clover_AniTimeLeft = 1;
		}
		else if(GameValueModify.GameModeState == 13) Stage_Result(false);
		else
		{
			// Set here, not in Retry: a retry from the game over screen runs its fade step after Retry.
			guiMain.gameOverFadeState = 0;
			guiMain.bGameOverAniCheck = false;
			guiMain.gameOverType = 0;
			soundManager.Play_Effect(26);
			GameValueModify.GamePlayState = 6;
			Run_End();
		}
	}
	
	/// <summary>
	/// A clear gives 3 stars with the ghost 100 or more behind, 2 with 50 or more, else 1, as many
	/// keys, and unlocks the stage Get_UnLockNextStage reads next (stage 12 unlocks the endless mode).
	/// </summary>
	public virtual void Stage_Result(bool bClear)
	{
		int nStar = 0;
		bool bInfinityUnlock = false;
		GameStageData[] StageData = (GameValueModify.ThemaSelectState == 0) ? GameValueModify.Thema1_StageData : GameValueModify.Thema2_StageData;
		
		if(bClear)
		{
			if(GhostCharLenGap >= 100) nStar = 3;
			else if(GhostCharLenGap >= 50) nStar = 2;
			else nStar = 1;
			GameValueModify.MyCostData.nHaveKey += nStar;
			
			if(GameValueModify.GameModeState == 12) bInfinityUnlock = !StageData[12].bUnLock;
			StageData[GameValueModify.GameModeState].bUnLock = true;
		}
		guiMain.Set_ResultData(nStar, nStar, (int)progressTotalLen, bInfinityUnlock);
		
		soundManager.AllStop();
		soundManager.Play_Bgm(1);
		GameValueModify.GamePlayState = 7;
		Run_End();
	}
	
	/// <summary>
	/// Counts the run's used items once and saves both files, so the emptied slots stay empty.
	/// </summary>
	public virtual void Run_End()
	{
		GameValueModify.OTD_Achieve.nItemUse += itemUseNum;
		itemUseNum = 0;
		StdScLib.GameDataSave();
		StdScLib.Achive_DataSave();
	}
	
	/// <summary>
	/// Entering a segment whose tutorial is not passed yet stops the run in state 3, with the arrows
	/// on the expected drag (case c passes on drag c + 1) or the hunt marker for case 7.
	/// </summary>
	public virtual bool Tutorial_Start()
	{
		int nCase = StdScLib.Get_FilePosData(CheckPointCurrIdx, 1, StageTableData);
		float centerX = Screen.width / 2;
		float centerY = Screen.height / 2;
		
		if(nCase < 0 || Tutorial_Flag(nCase, false)) return false;
		
		GameValueModify.GamePlayState = 3;
		Tutorial_Case = nCase;
		Tutorial_OrderState = 0;
		guiMain.Tuto_NextTimeLeft = 1;
		guiMain.Tutorial_ArrowPos1 = Vector3.zero;
		guiMain.Tutorial_ArrowPos2 = Vector3.zero;
		
		if(nCase == 7) guiMain.Tutorial_HuntPos = new Vector3(centerX, centerY, 0);
		else
		{
			double angle = System.Array.IndexOf(DRAG_TYPE_BY_SECTOR, nCase + 1) * System.Math.PI / 4;
			float dirX = (float)System.Math.Cos(angle) * TUTO_ARROW_LEN;
			float dirY = -(float)System.Math.Sin(angle) * TUTO_ARROW_LEN;
			
			guiMain.Tutorial_ArrowPos1 = new Vector3(centerX - dirX, centerY - dirY, 0);
			guiMain.Tutorial_ArrowPos2 = new Vector3(centerX + dirX, centerY + dirY, 0);
		}
		return true;
	}
	
	public virtual void Tutorial_TouchProc()
	{
		if(Common.nTouchState[0] != 3) return;
		
		TouchDragType = Get_TouchDragType();
		if(Tutorial_Case == 7 && Tutorial_OrderState == 1 && TouchDragType == 0) GameValueModify.GamePlayState = 4;
	}
	
	/// <summary>
	/// The drag from firstTouch to lastTouch (screen y up): 0 under DRAG_MIN_LEN, else its sector.
	/// </summary>
	public virtual int Get_TouchDragType()
	{
		float dx = Common.lastTouch[0].x - Common.firstTouch[0].x;
		float dy = Common.lastTouch[0].y - Common.firstTouch[0].y;
		int sector;
		
		if(dx * dx + dy * dy < DRAG_MIN_LEN * DRAG_MIN_LEN) return 0;
		
		sector = (int)System.Math.Round(System.Math.Atan2(dy, dx) / (System.Math.PI / 4));
		return DRAG_TYPE_BY_SECTOR[(sector + 8) % 8];
	}
	
	/// <summary>
	/// The passed flag of tutorial case nCase; bSet sets it first.
	/// </summary>
	public virtual bool Tutorial_Flag(int nCase, bool bSet)
	{
		GameValueModify.TutorialData tuto = GameValueModify.TutoData;
		
		switch(nCase)
		{
			case 0 :	if(bSet) tuto.Tuto_Stage1_0_Exc = true;		return tuto.Tuto_Stage1_0_Exc;
			case 1 :	if(bSet) tuto.Tuto_Stage1_1_Exc = true;		return tuto.Tuto_Stage1_1_Exc;
			case 2 :	if(bSet) tuto.Tuto_Stage5_0_Exc = true;		return tuto.Tuto_Stage5_0_Exc;
			case 3 :	if(bSet) tuto.Tuto_Stage6_0_Exc = true;		return tuto.Tuto_Stage6_0_Exc;
			case 4 :	if(bSet) tuto.Tuto_Stage10_0_Exc = true;	return tuto.Tuto_Stage10_0_Exc;
			case 5 :	if(bSet) tuto.Tuto_Stage10_1_Exc = true;	return tuto.Tuto_Stage10_1_Exc;
			case 6 :	if(bSet) tuto.Tuto_Stage12_0_Exc = true;	return tuto.Tuto_Stage12_0_Exc;
			case 7 :	if(bSet) tuto.Tuto_Stage1_Hunt = true;		return tuto.Tuto_Stage1_Hunt;
		}
		return true;
	}
	
	public virtual void Set_TimeSlowOn(int nType, float fTime)
	{
		guiMain.TimeSlow_TimeLeft = fTime;
		timeSlowModeState = 1;
	}
	
	public virtual void ImgEff_VortexOff()
	{
		GetComponent<Vortex>().enabled = false;
	}
	
	public virtual void ImgEff_SepiaTone_Off()
	{
		GetComponent<SepiaToneEffect>().enabled = false;
	}
	
	public virtual void Game_Destroy()
	{
		soundManager.AllStop();
		soundManager.Destroy();
		StageTableData = null;
	}
	
	public virtual void MainMenuGOGO()
	{
		Run_End();
		Application.LoadLevel("MainMenu");
	}
}
