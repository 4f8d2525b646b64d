/*
 * Runs the 2D overlay for a play scene as a state machine keyed on GameValueModify.GamePlayState.
 * Update counts down tutorial and item timers, and OnGUI draws one screen per state: the opening
 * chase, the tutorial, the play HUD, pause, game over and results. Touch buttons are drawn between
 * grp.resetButton and grp.getTouchButtonIdx each frame and read back with getTouchExcuteIdx. Much
 * of the state is shared with the gameMain component on the main camera. Start must run first
 * because it loads the animation data and creates every ticker; the two exits (MainMenuStateChange
 * and NextStageStateChange) free that data and switch to state 8, where only the loading UI is
 * drawn.
 */
using UnityEngine;
using System;

[Serializable]
public class GUI_Main : MonoBehaviour {


	/// <summary>
	/// In-game UI animation set, bound in Start to image group 0 (game_ui) and group 1 (common).
	/// </summary>
	private LibGraphics.ANIMATIONINFO	aniData;
	/// <summary>
	/// Result-screen animation set, bound to the stage_clear images plus the same shared common
	/// group.
	/// </summary>
	private LibGraphics.ANIMATIONINFO	resultAniData;

	public 	int		nTic;
	
	private GameObject 	mainCamera;
	private GameObject	soundManager;
	
	//메인캐릭터 결과씬용.
	private	GameObject[]	StarParticleObj;
	/// <summary>
	/// Child "Main_Char" of the main camera; Result_MainCharProc moves and animates it during the
	/// result sequence.
	/// </summary>
	private Transform 	mainCharTrans;
	/// <summary>
	/// Distance walked so far in the result walk, counted in 0.1 steps.
	/// </summary>
	private float		mainCharCurrMove;
	/// <summary>
	/// Walk length for the result scene: at 0.1 per repaint, the walk lasts 200 repaints.
	/// </summary>
	private	readonly float	MAIN_CHARACTER_RESULT_MOVELEN = 20;
	/// <summary>
	/// How many extra JUMP clips have been replayed; once it reaches 2, JUMP_WAIT is played
	/// instead.
	/// </summary>
	private int			mainCharJumpCheckNum;
	/// <summary>
	/// Step of the result walk (0 to 4). OnGUI shows the result UI only once this passes 1. Nothing
	/// in this class sets it back to 0.
	/// </summary>
	public 	int			mainCharSequenceNum;
	
	/// <summary>
	/// Screen centre, computed in Init_FluidObjectPos from grp.width/height; almost every draw call
	/// is positioned from it.
	/// </summary>
	private 	int 	Ui_StartPosX;
	private 	int 	Ui_StartPosY;
	/// <summary>
	/// Glyph sizes of the number images, used to offset positions and as digit spacing in
	/// drawNumber/drawNumberTime.
	/// </summary>
	private 	readonly int PROGRESS_TIMENUM_IMG_W = 19;
	private 	readonly int PROGRESS_TIMENUM_IMG_H = 27;
	private 	readonly int PROGRESS_BLUENUM_IMG_W = 82;
	private 	readonly int PROGRESS_BLUENUM_IMG_H = 107;
	private 	readonly int PROGRESS_LENGTH_IMG_W = 27;
	private 	readonly int PROGRESS_LENGTH_IMG_H = 37;	
	private	readonly int HAVEKEY_NUM_IMG_W = 20;	
	private	readonly int HAVEKEY_NUM_IMG_H = 29;
	
	/// <summary>
	/// HUD anchors, all filled by Init_FluidObjectPos relative to the screen centre.
	/// </summary>
	private	int	progressTime_PosX;
	private	int	progressTime_PosY;
	private	int	timeTrial_PosX;
	private	int	timeTrial_PosY;
	private	int	progressLen_PosX;
	private	int	progressLen_PosY;
	private	int	moveSpeed_PosX;
	private	int	moveSpeed_PosY;
	
	private LibGraphics.ANITICKER		gameOver0AniTick;
	private LibGraphics.ANITICKER		gameOver1AniTick;
	private LibGraphics.ANITICKER		gameOver2AniTick;
	private LibGraphics.ANITICKER		gameOver3AniTick;
	private LibGraphics.ANITICKER		gameOpeningAniTick1;
	private LibGraphics.ANITICKER		gameOpeningAniTick2;
	private LibGraphics.ANITICKER		gameOpeningAniTick3;
	private LibGraphics.ANITICKER		gameOpeningAniTick4;
	private LibGraphics.ANITICKER		gameOpeningAniTick5;
	/// <summary>
	/// Vertical offset of layer 25 during the opening; starts at 100 and slides down by 3 per
	/// repaint to 0.
	/// </summary>
	private 	int	gameOpeningHeadY;
	/// <summary>
	/// Opening step: 0 initialises, 1 runs the chase, 2 is finished. A value above 1 is reset to 0
	/// when state 1 is entered again.
	/// </summary>
	private 	int	gameOpeningState;
	/// <summary>
	/// 0 while opening animation 16 is still running, 1 once it has finished and is held on frame
	/// 14.
	/// </summary>
	private 	int 	gameOpeningChAniSt;
	/// <summary>
	/// Opening monster progress from 0 to 300 in steps of 3; divided by 3 it gives the 0 to 100
	/// rate for DrawChaseMonster.
	/// </summary>
	private 	int	gameOpeningMonVal;
	private 	int	gameOpeningCMVal;
	/// <summary>
	/// Set once the state-2 fade reaches alpha 0; only then is the run-off animation drawn.
	/// </summary>
	private 	bool	bAlphaFleeState;
	/// <summary>
	/// Smoothed copy of gameMain.GhostCharLenGap, moved by 1 per repaint in DrawGameUi; set to 100
	/// when play starts.
	/// </summary>
	private 	int 	back_GhostGapLen;
	private LibGraphics.ANITICKER		ghostChaseAniTick;
	private LibGraphics.ANITICKER		boosterEffectAniTick;
	/// <summary>
	/// Divisor for the story-mode progress chart in DrawGameUi; it must be set before the HUD is
	/// drawn outside mode 13.
	/// </summary>
	public 	float	StageTotalLength;
	/// <summary>
	/// Chooses which rating animation DrawGameUi plays while bDrawInPutLevel is true; the flag
	/// clears when drawAni returns true.
	/// </summary>
	public  	int		inputLevel;
	public 	int		comboNum;
	public 	LibGraphics.ANITICKER	inputLevelAniTick;
	public 	LibGraphics.ANITICKER	comboAniTick;
	public  	bool	bDrawInPutLevel;
	public  	bool	bDrawCombo;
	/// <summary>
	/// 0 draws a fixed game-over frame, 1 plays animation 15; any other value draws neither.
	/// </summary>
	public	int 		gameOverType;
	public	bool		bGameOverAniCheck;
	/// <summary>
	/// Game-over fade step from 0 to 3: fade toward opaque, then toward clear, then buttons are
	/// live.
	/// </summary>
	public 	int	gameOverFadeState;
	/// <summary>
	/// 0 means none; 1 or 2 plays animation 18 or 38 at ItemPos_X/Y once, then resets to 0.
	/// </summary>
	public	int			getItemType;
	public	int			ItemPos_X;
	public	int			ItemPos_Y;
	public	LibGraphics.ANITICKER		getItemAniTick;
	
	private	readonly int	RESULT_STAGE_IMG_W = 90;
	private	readonly int	RESULT_STAGE_IMG_H = 106;
	
	private 	int 	StageClear_NumPosX;
	private	int	 	StageClear_NumPosY;
	private	int 	GhostGain_NumPosX;
	private	int 	GhostGain_NumPosY;
	private	int 	KeyGain_NumPosX;
	private	int	 KeyGain_NumPosY;
	private	int 	GameScore_NumPosX;
	private	int	 GameScore_NumPosY;
	private	int 	Infinity_TimePosX;
	private	int	 Infinity_TimePosY;
	private	int 	HaveKey_PosX;
	private	int	 HaveKey_PosY;
	
	/// <summary>
	/// Run time shown on the HUD. Set_ResultData copies it for the result roll and the best-time
	/// check.
	/// </summary>
	public	float gameProgressTime;
	public	int		timeTrialValue;
	public	int 		gameProgressLen;
	public	int		moveSpeed;
	/// <summary>
	/// Countdown of about 1 second, set during the opening; in state 4 the HUD is replaced by intro
	/// frames until it reaches 0.
	/// </summary>
	public	float 	Game_StartGO_TimeCnt;
	/// <summary>
	/// Minimum wait between candle-bar frame steps on the result screen.
	/// </summary>
	private	readonly float	result_AniInterval = 0.5f;
	/// <summary>
	/// Result-screen phase (0 to 4) advanced by DrawResultUi; 4 is the resting state.
	/// </summary>
	private	int		curr_ProcessIdx;
	private	float	currAniTimeLeft;
	/// <summary>
	/// Current frame of candle-bar animation 1; it climbs to 25, 51 or 57 for 1, 2 or 3 stars.
	/// </summary>
	private	int		currStarFrameIdx;
	private	int		currKeyGainNum;
	private	int		currGhostGainNum;
	private	int		currScoreGainNum;
	/// <summary>
	/// Phase timer shared by result phases 0, 1 and 3; each phase resets it to 0 when it finishes.
	/// </summary>
	private	float	ScoreRandomAniTime;	
	/// <summary>
	/// Return value of GameStageData_CheckSave; when true, DrawResultUi plays animation 6 in phase
	/// 4.
	/// </summary>
	private	bool	bNewRecord;
	private	int		NewRecordFrameNb;
	private	int		nStarNum;
	private	int		ghostGainNum;
	private	int		gameScoreNum;
	
	/// <summary>
	/// Snapshot of gameProgressTime taken in Set_ResultData; the result roll ends on this value.
	/// </summary>
	private	float	lastProgressTime;
	private	float	lastProgressLen;
	/// <summary>
	/// Time actually displayed on the result screen: random while rolling, then lastProgressTime.
	/// </summary>
	private	float	currViewProgressTime;
	/// <summary>
	/// Target for the key count-up in result phase 3.
	/// </summary>
	private	int		rewardKeyNum;
	private	bool	bInfinity_UnlockMassage;
	
	/// <summary>
	/// Tutorial arrow positions in touch coordinates, divided by wRatio/hRatio before drawing. An
	/// arrow is hidden unless both x and y exceed 1, so zero hides it.
	/// </summary>
	public	Vector3 Tutorial_ArrowPos1;
	public	Vector3 Tutorial_ArrowPos2;
	public	Vector3 Tutorial_ArrowPos3;
	public	Vector3 Tutorial_ArrowPos4;
	public	Vector3 Tutorial_HuntPos;
	private LibGraphics.ANITICKER		Tutorial_AniTick1;
	private LibGraphics.ANITICKER		Tutorial_AniTick2;
	private LibGraphics.ANITICKER		Tutorial_AniTick3;
	private LibGraphics.ANITICKER		Tutorial_AniTick4;

	/// <summary>
	/// Copied from gameMain on every DrawTutorial call; Update reads these copies.
	/// </summary>
	private	int		Tuto_Type;
	private	int		Tuto_Order;
	/// <summary>
	/// Delay before the tutorial step advances, counted down in Update.
	/// </summary>
	public 	float 	Tuto_NextTimeLeft;
	
	/// <summary>
	/// Shared slot tickers: [0] item icon, [1] helper glow, [2] shield/clover effect.
	/// </summary>
	private	readonly int ITEM_ANITICK_MAXNB = 3;
	/// <summary>
	/// One frame counter per hero-state overlay in DrawItemUseHeroState, indexes 0 to 7.
	/// </summary>
	private	readonly int ITEM_STATE_FRAME_MAXNB = 8;
	/// <summary>
	/// Item effect timers, counted down to 0 in Update while GamePlayState is 4 and set when an
	/// item is used in DrawGameUi.
	/// </summary>
	private	float	gasMask_AniTimeLeft;
	private	float	spike_AniTimeLeft;
	public  	float	shield_AniTimeLeft;
	public 	int   	shield_CountLeft;
	public 	float 	ItemBooster_TimeLeft;
	public 	float 	ItemBooster_SpeedUpVal;
	public 	float 	Clover_TimeLeft;
	public 	int		Clover_CountLeft;
	public 	float 	Clover_GhostFrozenTime;
	public 	float 	Clover_AniTimeLeft;
	public 	float 	Lightning_TimeLeft;
	public 	int 		OpenHelper_CountLeft;
	public 	int   	OpenHelper_DirArrow;
	public 	float 	TimeSlow_TimeLeft;
	private	LibGraphics.ANITICKER[]		ItemSlotAniTick;
	/// <summary>
	/// Per-overlay frame numbers; ItemUseAniFrm_Reset sets one back to 0 so its overlay replays
	/// from the start.
	/// </summary>
	private	int[] ItemStateFrameNb;
	/// <summary>
	/// Per-slot highlight flags for the six item slots, refreshed by Update and drawn by
	/// DrawGameUi.
	/// </summary>
	private	bool[] ItemSlotHelper;
	
	public	int tempVal;
	
	/// <summary>
	/// Loads the UI animation sets and image folders, computes the layout, and creates every ticker
	/// and array that the draw methods index, so it must finish before OnGUI draws anything.
	/// </summary>
	public virtual void Start()
	{
		int idx;
		
		mainCamera = GameObject.Find("Main Camera");
		soundManager = GameObject.Find("Sound_Manager");
		
		aniData = StdScLib.grp.loadAniData("Ui_Data/gap_game_ui");
		resultAniData = StdScLib.grp.loadAniData("Ui_Data/gap_stage_clear");
		
		// setAniGIDGroupID ties animation group indexes to the loaded folders: index 0 is
		// per-screen, index 1 is the common folder shared by both sets.
		StdScLib.grp.loadGID("UI_Res/game_ui/",GameValueModify.GAME_UI_IMGNB);
		StdScLib.grp.loadGID("UI_Res/common/",49);
		StdScLib.grp.setAniGIDGroupID(aniData,0,"UI_Res/game_ui/");
		StdScLib.grp.setAniGIDGroupID(aniData,1,"UI_Res/common/");
		
		StdScLib.grp.loadGID("UI_Res/stage_clear/",28);
		StdScLib.grp.setAniGIDGroupID(resultAniData,0,"UI_Res/stage_clear/");
		StdScLib.grp.setAniGIDGroupID(resultAniData,1,"UI_Res/common/");		
		
		
		nTic = 0;
		
		//Fluid Object 배치.
		Init_FluidObjectPos();
		
		inputLevelAniTick = new LibGraphics.ANITICKER();
		comboAniTick = new LibGraphics.ANITICKER();
				
		getItemAniTick = new LibGraphics.ANITICKER();
		
		gameOver0AniTick = new LibGraphics.ANITICKER();
		gameOver1AniTick = new LibGraphics.ANITICKER();
		gameOver2AniTick = new LibGraphics.ANITICKER();
		gameOver3AniTick = new LibGraphics.ANITICKER();
		gameOpeningAniTick1 = new LibGraphics.ANITICKER();
		gameOpeningAniTick2 = new LibGraphics.ANITICKER();
		gameOpeningAniTick3 = new LibGraphics.ANITICKER();
		gameOpeningAniTick4 = new LibGraphics.ANITICKER();
		gameOpeningAniTick5 = new LibGraphics.ANITICKER();
		
		ghostChaseAniTick = new LibGraphics.ANITICKER();
		boosterEffectAniTick = new LibGraphics.ANITICKER();
		
		Tutorial_AniTick1 = new LibGraphics.ANITICKER();
		Tutorial_AniTick2 = new LibGraphics.ANITICKER();
		Tutorial_AniTick3 = new LibGraphics.ANITICKER();
		Tutorial_AniTick4 = new LibGraphics.ANITICKER();
		
		// Three tickers, one for each role listed on ITEM_ANITICK_MAXNB.
		ItemSlotAniTick = new LibGraphics.ANITICKER[ITEM_ANITICK_MAXNB];
		for(idx=0;idx<ITEM_ANITICK_MAXNB;idx++)	ItemSlotAniTick[idx] = new LibGraphics.ANITICKER();
		
		ItemStateFrameNb = new int[ITEM_STATE_FRAME_MAXNB];
		// Six entries, matching the six item slots looped over in Update and DrawGameUi.
		ItemSlotHelper = new bool[6];
		
		// One particle object per result star; MainMenuStateChange destroys the ones that exist.
		StarParticleObj = new GameObject[3];
		
		StdScLib.grp.setAniDelay(0);
		// Looked up by name under the camera; Result_MainCharProc uses it without a null check.
		mainCharTrans = mainCamera.transform.Find("Main_Char");
		if(GameValueModify.MainMenuShopMoveState == 1)
		{
		}
	}
	
	/// <summary>
	/// Clears every item timer and count, plus gameMain's jelly and booster timers. It is called
	/// before Retry and before NextStageStateChange so a new run starts with no active effect.
	/// </summary>
	public virtual void Init_ItemVariable()
	{
		gasMask_AniTimeLeft = 0;
		spike_AniTimeLeft = 0;
		shield_AniTimeLeft = 0;
		shield_CountLeft = 0;
		ItemBooster_TimeLeft = 0;
		ItemBooster_SpeedUpVal = 0;
		Clover_TimeLeft = 0;
		Clover_CountLeft = 0;
		Clover_GhostFrozenTime = 0;
		Clover_AniTimeLeft = 0;
		Lightning_TimeLeft = 0;
		OpenHelper_CountLeft = 0;
		OpenHelper_DirArrow = 0;
		TimeSlow_TimeLeft = 0;
		mainCamera.GetComponent<gameMain>().Jelly_TimeLeft = 0;		
		mainCamera.GetComponent<gameMain>().boosterHoldingTime = 0;		
	}
	
	/// <summary>
	/// idx must be 0 to 5, the size of ItemSlotHelper.
	/// </summary>
	public virtual void Set_ItemSlot_Helper(int idx, bool bVal)
	{
		ItemSlotHelper[idx] = bVal;	
	}
	
	/// <summary>
	/// Advances the tutorial step (state 3) and the item timers and slot highlights (state 4).
	/// Drawing is left to OnGUI.
	/// </summary>
	public virtual void Update ()
	{
		int idx;
		
		if(GameValueModify.GamePlayState == 3)
		{
			// Step 0: wait Tuto_NextTimeLeft, then tell gameMain to enter step 1, restart arrow
			// ticker 1 and clear the four arrows.
			if(Tuto_Order == 0)
			{
				if(Tuto_NextTimeLeft <= 0)
				{
					Tuto_NextTimeLeft = 1;
					mainCamera.GetComponent<gameMain>().Tutorial_OrderState = 1;
					StdScLib.grp.resetTicker(Tutorial_AniTick1);
					Tutorial_ArrowPos1 = new Vector3(0, 0, 0);
					Tutorial_ArrowPos2 = new Vector3(0, 0, 0);
					Tutorial_ArrowPos3 = new Vector3(0, 0, 0);
					Tutorial_ArrowPos4 = new Vector3(0, 0, 0);
				}
				else
				{
					Tuto_NextTimeLeft -= Time.deltaTime;
				}
			}
			else if(Tuto_Order == 1)
			{
				// Step 1: once the delay is over, check every frame whether the last drag matches
				// this tutorial, then resume play.
				if(Tuto_NextTimeLeft <= 0)
				{
					float dragType = mainCamera.GetComponent<gameMain>().TouchDragType;
					Tuto_NextTimeLeft = 0;
					
					// Each case n expects TouchDragType n+1; for example, Tuto_Type 2 waits for
					// drag type 3. Type 7 falls to default and never resumes play from here.
					// Tuto_Order is reloaded from gameMain whenever DrawTutorial runs.
					switch(Tuto_Type)
					{
						case 0 :
							if(dragType == 1)
							{
								GameValueModify.GamePlayState = 4;
								Tuto_Order = 0;
							}
							break;
						case 1 :
							if(dragType == 2)
							{
								GameValueModify.GamePlayState = 4;
								Tuto_Order = 0;
							}
							break;
						case 2 :
							if(dragType == 3)
							{
								GameValueModify.GamePlayState = 4;
								Tuto_Order = 0;
							}
							break;
						case 3 :
							if(dragType == 4)
							{
								GameValueModify.GamePlayState = 4;
								Tuto_Order = 0;
							}
							break;
						case 4 :
							if(dragType == 5)
							{
								GameValueModify.GamePlayState = 4;
								Tuto_Order = 0;
							}
							break;
						case 5 :
							if(dragType == 6)
							{
								GameValueModify.GamePlayState = 4;
								Tuto_Order = 0;
							}
							break;
						case 6 :
							if(dragType == 7)
							{
								GameValueModify.GamePlayState = 4;
								Tuto_Order = 0;
							}
							break;
						default :	break;
					}
				}
				else
				{
					Tuto_NextTimeLeft -= Time.deltaTime;
				}
			}
		}
		else if(GameValueModify.GamePlayState == 4)
		{
			var dTime = Time.deltaTime;
			
			// Each timer is only decreased while positive, so it can dip below 0 for one frame
			// before the else branch clamps it.
			if(gasMask_AniTimeLeft > 0) gasMask_AniTimeLeft -= dTime;
			else gasMask_AniTimeLeft = 0;
			if(spike_AniTimeLeft > 0)	spike_AniTimeLeft -= dTime;
			else spike_AniTimeLeft = 0;
			if(shield_AniTimeLeft > 0)	shield_AniTimeLeft -= dTime;
			else shield_AniTimeLeft = 0;
			// When the booster expires its speed bonus is cleared too, and when the clover timer
			// expires its remaining count is cleared.
			if(ItemBooster_TimeLeft > 0)	ItemBooster_TimeLeft -= dTime;
			else{
				ItemBooster_SpeedUpVal = 0;
				ItemBooster_TimeLeft = 0;
			}
			if(Clover_TimeLeft > 0)	Clover_TimeLeft -= dTime;
			else{
				Clover_TimeLeft = 0;
				Clover_CountLeft = 0;
			}
			if(Clover_GhostFrozenTime > 0)	Clover_GhostFrozenTime -= dTime;
			else Clover_GhostFrozenTime = 0;
			
			if(Clover_AniTimeLeft > 0)	Clover_AniTimeLeft -= dTime;
			else Clover_AniTimeLeft = 0;
			
			if(Lightning_TimeLeft > 0)	Lightning_TimeLeft -= dTime;
			else Lightning_TimeLeft = 0;
			
			// Slot highlight rules: item 1 while gameMain.Gas_TimeLeft > 0, item 2 while
			// Jelly_TimeLeft > 0, items 4 to 6 while the ghost gap is under 50. Items 3, 7 and 8
			// keep their last flag. An empty or negative slot is cleared.
			for(idx=0;idx<6;idx++)
			{
				var itemKind = GameValueModify.MyCostData.ItemSlot[idx];
				if(itemKind > 0)
				{
					switch(itemKind)
					{
						case 1 :
							if(mainCamera.GetComponent<gameMain>().Gas_TimeLeft > 0)
							Set_ItemSlot_Helper(idx, true);
							else Set_ItemSlot_Helper(idx, false);
							break;
						case 2 :
							if(mainCamera.GetComponent<gameMain>().Jelly_TimeLeft > 0)
							Set_ItemSlot_Helper(idx, true);	
							else Set_ItemSlot_Helper(idx, false);	
							break;
						case 3 :	break;
						case 4 :
						case 5 :
						case 6 :
							if(mainCamera.GetComponent<gameMain>().GhostCharLenGap < 50)
							Set_ItemSlot_Helper(idx, true);
							else Set_ItemSlot_Helper(idx, false);
							break;
						case 7 :	break;
						case 8 :	break;
					}
				}
				else Set_ItemSlot_Helper(idx, false);
			}
		}
	}
	
	
	//Fluid Object 배치.
	public virtual void Init_FluidObjectPos()
	{
		Ui_StartPosX = (int)(StdScLib.grp.width/2);
		Ui_StartPosY = (int)(StdScLib.grp.height/2);
		
		progressTime_PosX = Ui_StartPosX-59;
		progressTime_PosY = Ui_StartPosY-468+PROGRESS_TIMENUM_IMG_H/2;
		timeTrial_PosX = Ui_StartPosX-82;
		timeTrial_PosY = Ui_StartPosY-425+PROGRESS_BLUENUM_IMG_H/2;
		progressLen_PosX = Ui_StartPosX+261;
		progressLen_PosY = Ui_StartPosY-473+PROGRESS_LENGTH_IMG_H/2;
		moveSpeed_PosX = Ui_StartPosX + 20;
		moveSpeed_PosY = Ui_StartPosY + 425 + PROGRESS_LENGTH_IMG_H/2;
		
		HaveKey_PosX = Ui_StartPosX+190;
		HaveKey_PosY = Ui_StartPosY - 430;
		
		StageClear_NumPosX = Ui_StartPosX-245;
		StageClear_NumPosY = Ui_StartPosY-470+RESULT_STAGE_IMG_H/2;
		KeyGain_NumPosX = Ui_StartPosX-135;
		KeyGain_NumPosY = Ui_StartPosY+30+PROGRESS_LENGTH_IMG_H/2;
		GhostGain_NumPosX = Ui_StartPosX-135;
		GhostGain_NumPosY = Ui_StartPosY+PROGRESS_LENGTH_IMG_H/2;
		GameScore_NumPosX = Ui_StartPosX+127;
		GameScore_NumPosY = Ui_StartPosY-120+PROGRESS_LENGTH_IMG_H/2;
		Infinity_TimePosX = Ui_StartPosX-309;
		Infinity_TimePosY = Ui_StartPosY-311+RESULT_STAGE_IMG_H/2;
	}
	
	
	
	/// <summary>
	/// Merges one run into a stage record and returns true if any field improved. It keeps the
	/// higher star count and score, the lower time, and clear once set. For example, a record of 2
	/// stars, 500 points and 40 s with a run of 3 stars, 450 points and 38 s becomes 3 stars, 500
	/// points, 38 s and returns true.
	/// </summary>
	public virtual bool GameStageData_CheckSave(GameStageData StageData, int nStar, int Score, float timeRecord, bool clear)
	{
		var bSave = false;
		
		//별체크.
		if(nStar > StageData.nStar)
		{
			StageData.nStar = nStar;
			bSave = true;
		}
		
		if(Score > StageData.Score)
		{
			StageData.Score = Score;
			bSave = true;
		}
		
		//플레이시간 체크.
		if(timeRecord < StageData.timeRecord || StageData.timeRecord == 0)
		{
			StageData.timeRecord = timeRecord;
			bSave = true;
		}
		
		//클리어 체크.
		if(StageData.clear == false && clear)
		{
			StageData.clear = clear;
			bSave = true;
		}
		
		return bSave;
	}
	
	/// <summary>
	/// Hands the finished run to the result screen and merges it into the stage's record (score is
	/// the distance run; clear outside mode 13). bNewRecord tells whether the record changed.
	/// </summary>
	public virtual void Set_ResultData(int nStar, int nKey, int Score, bool bInfinityUnlock)
	{
		// Selects the stage array of the current theme: 0 is the first theme, anything else the
		// second.
		var StageData = (GameValueModify.ThemaSelectState == 0) ? GameValueModify.Thema1_StageData : GameValueModify.Thema2_StageData;
		
		nStarNum = nStar;
		rewardKeyNum = nKey;
		lastProgressTime = gameProgressTime;
		bInfinity_UnlockMassage = bInfinityUnlock;
		
		// Restarts the result phases and counters so DrawResultUi begins at phase 0.
		curr_ProcessIdx = 0;
		currAniTimeLeft = 0;
		currStarFrameIdx = 0;
		currKeyGainNum = 0;
		NewRecordFrameNb = 0;
		ScoreRandomAniTime = 0;
		
		// Stage numbers are 1-based, so stage n uses array entry n-1.
		bNewRecord = GameStageData_CheckSave(StageData[GameValueModify.GameModeState - 1], nStar, Score, gameProgressTime, GameValueModify.GameModeState != 13);
	}
	
	/// <summary>
	/// Result walk, advanced once per repaint. Step 0 starts WALK; step 1 walks 20 units along the
	/// camera's yaw; steps 2 and 3 turn, then jump or get ready; step 4 loops N_DORIDORI. Two or
	/// more stars take the jump branch, fewer take the N_ branch.
	/// </summary>
	public virtual void Result_MainCharProc()
	{
		// The yaw is truncated to an int and only 0, 90, 180 or 270 moves the character; any other
		// angle still counts toward the walk distance without moving it.
		var camRotY = (int)mainCamera.transform.eulerAngles.y;
		var moveSpeed = 0.1f;
		
		if(mainCharSequenceNum == 0)
		{
			//메인캐릭터 이동 초기화.
			mainCharCurrMove = 0;
			mainCharJumpCheckNum = 0;
			mainCharTrans.gameObject.animation.Play("WALK");
			mainCharSequenceNum++;
		}
		else if(mainCharSequenceNum == 1 )
		{
			if(mainCharCurrMove < MAIN_CHARACTER_RESULT_MOVELEN)
			{
				mainCharCurrMove += moveSpeed;
				
				switch(camRotY)
				{
					case 0 : 
					{
						mainCharTrans.position = new Vector3(mainCharTrans.position.x, mainCharTrans.position.y, mainCharTrans.position.z + moveSpeed);
					}
					break;
					case 90 : 
					{
						mainCharTrans.position = new Vector3(mainCharTrans.position.x + moveSpeed, mainCharTrans.position.y, mainCharTrans.position.z);
					}
					break;
					case 180 : 
					{
						mainCharTrans.position = new Vector3(mainCharTrans.position.x, mainCharTrans.position.y, mainCharTrans.position.z - moveSpeed);
					}
					break;
					case 270 : 
					{
						mainCharTrans.position = new Vector3(mainCharTrans.position.x - moveSpeed, mainCharTrans.position.y, mainCharTrans.position.z);
					}
					break;
				}
				
				if(mainCharTrans.gameObject.animation.IsPlaying("WALK") == false) mainCharTrans.gameObject.animation.Play("WALK");
			}
			else
			{
				mainCharSequenceNum++;
				// TRUN_JUMP for two or more stars, N_TRUN otherwise; the star count decides the
				// branch at every later step.
				if(nStarNum >= 2) mainCharTrans.gameObject.animation.Play("TRUN_JUMP");
				else mainCharTrans.gameObject.animation.Play("N_TRUN");
			}
		}
		else if(mainCharSequenceNum == 2)
		{
			if(nStarNum >= 2)
			{
				if(mainCharTrans.gameObject.animation.IsPlaying("TRUN_JUMP") == false)
				{
					mainCharSequenceNum++;
					mainCharTrans.gameObject.animation.Play("JUMP");
				}
			}
			else
			{
				if(mainCharTrans.gameObject.animation.IsPlaying("N_TRUN") == false)
				{
					mainCharSequenceNum++;
					mainCharTrans.gameObject.animation.Play("N_READY");
				}
			}
		}
		else if(mainCharSequenceNum == 3)
		{
			if(nStarNum >= 2)
			{
				if(mainCharTrans.gameObject.animation.IsPlaying("JUMP") == false)
				{
					// After two extra JUMP replays, JUMP_WAIT is played instead, and the sequence
					// stays at step 3 from then on.
					if(mainCharJumpCheckNum >= 2) mainCharTrans.gameObject.animation.Play("JUMP_WAIT");
					else
					{
						mainCharTrans.gameObject.animation.Play("JUMP");
						mainCharJumpCheckNum ++;
					}
				}
			}
			else
			{
				if(mainCharTrans.gameObject.animation.IsPlaying("N_READY") == false)
				{
					mainCharSequenceNum++;
					mainCharTrans.gameObject.animation.Play("N_DORIDORI");
				}
			}
		}
		else if(mainCharSequenceNum == 4)
		{
			// The last step of the fewer-stars branch restarts N_DORIDORI whenever it stops.
			if(mainCharTrans.gameObject.animation.IsPlaying("N_DORIDORI") == false)
			{
				mainCharTrans.gameObject.animation.Play("N_DORIDORI");
			}
		}
	}
	
	
	/// <summary>
	/// Draws the two chasing sprites sliding in from the bottom corners; a larger drawRate brings
	/// them further in and up. Rates outside 0 to 100 draw nothing.
	/// </summary>
	public virtual void DrawChaseMonster(int drawRate)
	{
		if(drawRate < 0 || drawRate > 100) return;
		
		// Remaps 0 to 100 onto 18 to 100, so the sprites always show partly. For example, 50
		// becomes 50*82/100 + 18 = 59.
		drawRate = drawRate * 82 / 100 + 18;
		
		var spriteWidth = 371;
		var spriteHeight = 274;
		var ghostMaxGap = spriteWidth - 130;
		
		var endStopLeftPosY = spriteHeight;
		
		var startPosX = -spriteWidth/2;
		var startPosY = (int)(StdScLib.grp.height + (spriteHeight/2));
		var startRightPosX = (int)(StdScLib.grp.width + (spriteWidth/2.0f));
		var startRightPosY = (int)(StdScLib.grp.height + (spriteHeight/2));
		
		// With drawRate 59, the horizontal shift is 241*59/100 = 142 and the rise is 274*59/100 =
		// 161, applied mirrored to the left and right sprites.
		var calcGhostGapVal = ghostMaxGap * drawRate / 100;
		var calcGhostGapHeight = endStopLeftPosY * drawRate/100;
		
		// Opening tickers 1 and 2 also drive these sprites on the play HUD.
		StdScLib.grp.drawAni(aniData,startPosX + calcGhostGapVal,startPosY - calcGhostGapHeight,26,gameOpeningAniTick1);
		StdScLib.grp.drawAni(aniData,startRightPosX - calcGhostGapVal,startRightPosY - calcGhostGapHeight,27,gameOpeningAniTick2);
		
	}
	
	/// <summary>
	/// Draws the tutorial overlay from gameMain's current case and step. Step 0 shows drag arrows
	/// and an instruction text frame; step 1 shows a central demo animation, or for case 7 a marker
	/// at Tutorial_HuntPos.
	/// </summary>
	public virtual void DrawTutorial()
	{
		var orderTextPosY = 350;
		var calcX = 0;
		var calcY = 0;
		
		var calcXF = 0.0f;
		var calcYF = 0.0f;
		
		Tuto_Type = mainCamera.GetComponent<gameMain>().Tutorial_Case;
		Tuto_Order = mainCamera.GetComponent<gameMain>().Tutorial_OrderState;
		
		// Base text frame 0 is drawn under every case except 7.
		if(Tuto_Type != 7) StdScLib.grp.drawAniOneFrame(GameValueModify.TutoTextAniData,Ui_StartPosX,Ui_StartPosY+orderTextPosY,0,0);
		
		if(Tuto_Order == 0)
		{
			//드레그 포인트 1 2개.
			if(Tutorial_ArrowPos1.x > 1 && Tutorial_ArrowPos1.y > 1)
			{
				// Arrow positions are divided by grp.wRatio/hRatio to convert touch coordinates
				// into UI draw coordinates, then truncated to int.
				calcXF = Tutorial_ArrowPos1.x/StdScLib.grp.wRatio;
				calcYF = Tutorial_ArrowPos1.y/StdScLib.grp.hRatio;
				calcX = (int)calcXF;
				calcY = (int)calcYF;
		
				StdScLib.grp.drawAni(aniData,calcX,calcY,37,Tutorial_AniTick1);
			}
			if(Tutorial_ArrowPos2.x > 1 && Tutorial_ArrowPos2.y > 1)
			{
				calcXF = Tutorial_ArrowPos2.x/StdScLib.grp.wRatio;
				calcYF = Tutorial_ArrowPos2.y/StdScLib.grp.hRatio;
				calcX = (int)calcXF;
				calcY = (int)calcYF;
		
				StdScLib.grp.drawAni(aniData,calcX,calcY,37,Tutorial_AniTick2);
			}
			if(Tutorial_ArrowPos3.x > 1 && Tutorial_ArrowPos3.y > 1)
			{
				calcXF = Tutorial_ArrowPos3.x/StdScLib.grp.wRatio;
				calcYF = Tutorial_ArrowPos3.y/StdScLib.grp.hRatio;
				calcX = (int)calcXF;
				calcY = (int)calcYF;
			
				StdScLib.grp.drawAni(aniData,calcX,calcY,37,Tutorial_AniTick3);
			}
			if(Tutorial_ArrowPos4.x > 1 && Tutorial_ArrowPos4.y > 1)
			{
				calcXF = Tutorial_ArrowPos4.x/StdScLib.grp.wRatio;
				calcYF = Tutorial_ArrowPos4.y/StdScLib.grp.hRatio;
				calcX = (int)calcXF;
				calcY = (int)calcYF;
			
				StdScLib.grp.drawAni(aniData,calcX,calcY,37,Tutorial_AniTick4);
			}
			
			// Text frame for each case in step 0; cases 2, 3 and 6 share frame 4.
			switch(Tuto_Type)
			{
				case 0 :	StdScLib.grp.drawAniOneFrame(GameValueModify.TutoTextAniData,Ui_StartPosX,Ui_StartPosY+orderTextPosY,0,1);	break;
				case 1 :	StdScLib.grp.drawAniOneFrame(GameValueModify.TutoTextAniData,Ui_StartPosX,Ui_StartPosY+orderTextPosY,0,3);	break;
				case 2 :	StdScLib.grp.drawAniOneFrame(GameValueModify.TutoTextAniData,Ui_StartPosX,Ui_StartPosY+orderTextPosY,0,4);	break;
				case 3 :	StdScLib.grp.drawAniOneFrame(GameValueModify.TutoTextAniData,Ui_StartPosX,Ui_StartPosY+orderTextPosY,0,4);	break;
				case 4 :	StdScLib.grp.drawAniOneFrame(GameValueModify.TutoTextAniData,Ui_StartPosX,Ui_StartPosY+orderTextPosY,0,5);	break;
				case 5 :	StdScLib.grp.drawAniOneFrame(GameValueModify.TutoTextAniData,Ui_StartPosX,Ui_StartPosY+orderTextPosY,0,7);	break;
				case 6 :	StdScLib.grp.drawAniOneFrame(GameValueModify.TutoTextAniData,Ui_StartPosX,Ui_StartPosY+orderTextPosY,0,4);	break;
				case 7 :	break;
				default :	break;
			}
		}
		else if(Tuto_Order == 1)
		{
			// Step 1 uses demo animations 30 to 36 per case; cases 2 and 3 use animations 33 and
			// 32 in that order.
			switch(Tuto_Type)
			{
				case 0 :
					StdScLib.grp.drawAni(aniData,Ui_StartPosX,Ui_StartPosY,30,Tutorial_AniTick1);
					StdScLib.grp.drawAniOneFrame(GameValueModify.TutoTextAniData,Ui_StartPosX,Ui_StartPosY+orderTextPosY,0,2);
					break;
				case 1 :
					StdScLib.grp.drawAni(aniData,Ui_StartPosX,Ui_StartPosY,31,Tutorial_AniTick1);
					StdScLib.grp.drawAniOneFrame(GameValueModify.TutoTextAniData,Ui_StartPosX,Ui_StartPosY+orderTextPosY,0,8);
					break;
				case 2 :
					StdScLib.grp.drawAni(aniData,Ui_StartPosX,Ui_StartPosY,33,Tutorial_AniTick1);
					StdScLib.grp.drawAniOneFrame(GameValueModify.TutoTextAniData,Ui_StartPosX,Ui_StartPosY+orderTextPosY,0,2);	
					break;
				case 3 :
					StdScLib.grp.drawAni(aniData,Ui_StartPosX,Ui_StartPosY,32,Tutorial_AniTick1);
					StdScLib.grp.drawAniOneFrame(GameValueModify.TutoTextAniData,Ui_StartPosX,Ui_StartPosY+orderTextPosY,0,2);	
					break;
				case 4 :
					StdScLib.grp.drawAni(aniData,Ui_StartPosX,Ui_StartPosY,34,Tutorial_AniTick1);	
					StdScLib.grp.drawAniOneFrame(GameValueModify.TutoTextAniData,Ui_StartPosX,Ui_StartPosY+orderTextPosY,0,6);	
					break;
				case 5 :
					StdScLib.grp.drawAni(aniData,Ui_StartPosX,Ui_StartPosY,35,Tutorial_AniTick1);
					StdScLib.grp.drawAniOneFrame(GameValueModify.TutoTextAniData,Ui_StartPosX,Ui_StartPosY+orderTextPosY,0,6);	
					break;
				case 6 :
					StdScLib.grp.drawAni(aniData,Ui_StartPosX,Ui_StartPosY,36,Tutorial_AniTick1);	
					StdScLib.grp.drawAniOneFrame(GameValueModify.TutoTextAniData,Ui_StartPosX,Ui_StartPosY+orderTextPosY,0,6);	
					break;
				case 7 :
					calcXF = Tutorial_HuntPos.x/StdScLib.grp.wRatio;
					calcYF = Tutorial_HuntPos.y/StdScLib.grp.hRatio;
					calcX = (int)calcXF;
					calcY = (int)calcYF;
					
					StdScLib.grp.drawAni(aniData,calcX,calcY,29,Tutorial_AniTick1);
					break;
				default :	break;
			}
		}
		
	}
	
	/// <summary>
	/// Per-frame UI dispatcher keyed on GamePlayState. Drawing and state changes happen only on
	/// Repaint, so they run once per frame even though OnGUI is called for other event types too.
	/// </summary>
	public virtual void OnGUI()
	{
		//전처리 부분.
		if(Event.current.type != EventType.Repaint) return;
		
		// Every drawButton call this frame comes between this reset and getTouchButtonIdx at the
		// end.
		StdScLib.grp.resetButton();
		if(GameValueModify.GamePlayState == 1)
		{
			// Entering the opening again after a finished one (step 2) resets its counters.
			if(gameOpeningState > 1)
			{
				gameOpeningState = 0;gameOpeningMonVal = 0;gameOpeningCMVal = 0;gameOpeningChAniSt = 0;
			}
			if(gameOpeningState == 0)
			{
				Game_StartGO_TimeCnt = 1;
				gameOpeningState++;
			}
			else if(gameOpeningState == 1)
			{
				if(gameOpeningChAniSt == 0)
				{
					// Effect 32 is played when opening ticker 3 reaches tic 9.
					if(gameOpeningAniTick3.nTic == 9) soundManager.GetComponent<SoundManager>().Play_Effect(32);//2s가 끝나는 시점.
					// When drawAni returns true the animation is held on frame 14 from then on,
					// and a fade-out starts.
					if(StdScLib.grp.drawAni(aniData,Ui_StartPosX,Ui_StartPosY,16,gameOpeningAniTick3))
					{
						gameOpeningChAniSt = 1;
						StdScLib.FadeOut();
					}
				}
				else StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY,16,14);
				
				if(gameOpeningMonVal == 0)	soundManager.GetComponent<SoundManager>().Play_Effect(31);
				DrawChaseMonster(gameOpeningMonVal/3);
				// 3 per repaint, so the monsters reach rate 100 after 100 repaints; fading is
				// processed once past 200.
				if(gameOpeningMonVal < 300) gameOpeningMonVal += 3;
				if(gameOpeningMonVal > 200)	StdScLib.Fade_InOut_Proc();
				// Leaves the opening only when the monsters are fully in and the fade has reached
				// alpha 1. It then starts a fade-in, switches to state 2 and puts the head layer
				// 100 below its rest position.
				if(gameOpeningMonVal >= 300 && GameValueModify.alpha >= 1) 
				{
					gameOpeningMonVal = 300;
					gameOpeningState++;
					StdScLib.FadeIn();
					GameValueModify.GamePlayState = 2;
					gameOpeningHeadY = 100;
				}
			}
		}
		else if(GameValueModify.GamePlayState == 2)
		{
			// Keeps fading in until alpha reaches 0, then forces GUI alpha to 1 so the run-off
			// animation is drawn fully opaque.
			if(GameValueModify.alpha <= 0)
			{
				bAlphaFleeState = true;
				var clr = GUI.color;
				clr.a = 1;
				GUI.color = clr;
			}
			else StdScLib.Fade_InOut_Proc();
			
			//캐릭터 씬 추격씬처럼 나오게 하기.
			if(bAlphaFleeState)
			{
				// Effect 6 is played at tics 0, 8 and 16 of animation 40, and effect 5 at tic 24.
				if(gameOpeningAniTick4.nTic == 0 || gameOpeningAniTick4.nTic == 8 || gameOpeningAniTick4.nTic == 16)
				{
					soundManager.GetComponent<SoundManager>().Play_Effect(6);
				}
				else if(gameOpeningAniTick4.nTic == 24)
				{
					soundManager.GetComponent<SoundManager>().Play_Effect(5);
				}
				
				// When animation 40 returns true, play begins: state 4, cursor renderer on, ghost
				// gap smoothing starting at 100, and BGM 0.
				if(StdScLib.grp.drawAni(aniData,Ui_StartPosX,Ui_StartPosY,40,gameOpeningAniTick4))
				{
					GameValueModify.GamePlayState = 4;
					mainCamera.transform.Find("cursor").renderer.enabled = true;
					back_GhostGapLen = 100;
					bAlphaFleeState = false;
					soundManager.GetComponent<SoundManager>().Play_Bgm(0);
				}
				StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY+gameOpeningHeadY,25,0);
				StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY,24,0);
				// From 100 in steps of 3, the offset passes 0 after 34 repaints and is then
				// clamped at 0.
				if(gameOpeningHeadY > 0) gameOpeningHeadY -= 3;
				else gameOpeningHeadY = 0;
			}
		}
		else if(GameValueModify.GamePlayState == 4)
		{
			// Counts down the intro delay set in the opening; the HUD, and Escape to pause, only
			// become active once it reaches 0.
			Game_StartGO_TimeCnt -= Time.deltaTime;
			if(Game_StartGO_TimeCnt <= 0)
			{
				Game_StartGO_TimeCnt = 0;
				DrawGameUi();
				
				if(Input.GetKeyUp(KeyCode.Escape)) GameValueModify.GamePlayState = 5;
			}
			else
			{
				StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY,40,31);
				StdScLib.grp.drawAni(aniData,Ui_StartPosX,Ui_StartPosY,25,gameOpeningAniTick5);
				StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY,24,0);
			}
		}
		else if(GameValueModify.GamePlayState == 7)
		{
			// Mode 13 shows the result UI at once; other modes first run the character walk and
			// show it once the walk is over (step above 1).
			if(GameValueModify.GameModeState == 13)
			{
				DrawResultUi();
			}
			else
			{
				Result_MainCharProc();
				if(mainCharSequenceNum > 1) DrawResultUi();
			}
		}
		else if(GameValueModify.GamePlayState == 0)
		{
			StdScLib.DrawLoadingUi();
		}
		else if(GameValueModify.GamePlayState == 8)
		{
			StdScLib.DrawLoadingUi();
		}
		else if(GameValueModify.GamePlayState == 5)
		{
			DrawPauseMenu();
			if(Input.GetKeyUp(KeyCode.Escape)) GameValueModify.GamePlayState = 4;
		}
		else if(GameValueModify.GamePlayState == 6)
		{
			DrawGameOver();
		}
		else if(GameValueModify.GamePlayState == 3)	//튜토리얼
		{
			DrawTutorial();
		}
		
		//후처리 부분.
		StdScLib.grp.getTouchButtonIdx();
	}
	
	
	/// <summary>
	/// Sets the shared fade to start opaque with direction -1; DrawGameOver runs the fade through
	/// Fade_InOut_Proc.
	/// </summary>
	public virtual void GameOverFadeIn()
	{
		GameValueModify.alpha = 1.0f;
		GameValueModify.fadeDir = -1;
	}
	
	/// <summary>
	/// Sets the shared fade to start transparent with direction +20.
	/// </summary>
	public virtual void GameOverFadeOut()
	{
		GameValueModify.alpha = 0;
		GameValueModify.fadeDir = +20;
	}
	
	/// <summary>
	/// Game-over screen. Fade step 0 starts from alpha 0; step 1 waits for alpha 1, then restarts
	/// from 1 with direction -1; step 2 waits for alpha 0. The panel is drawn from step 2, and
	/// touches are read only at step 3.
	/// </summary>
	public virtual void DrawGameOver()
	{
		var dispOffset = Ui_StartPosY;
		if(gameOverFadeState > 1)
		{
			GUI.DrawTexture(new Rect(0,0,StdScLib.grp.width,StdScLib.grp.height),StdScLib.grp.gid[StdScLib.grp.getGIDIdx("UI_Res/loading/")].img[3],ScaleMode.StretchToFill);
			StdScLib.grp.drawAni(aniData,Ui_StartPosX,Ui_StartPosY,59,gameOver0AniTick);
			if(bGameOverAniCheck == false) 
			{
				// Intro animation 8 plays until drawAni returns true; after that, animation 9
				// loops in its place.
				if(StdScLib.grp.drawAni(aniData,Ui_StartPosX,dispOffset,8,gameOver1AniTick)) bGameOverAniCheck = 
				true;
			}
			else StdScLib.grp.drawAni(aniData,Ui_StartPosX,dispOffset,9,gameOver2AniTick);
			
			if(gameOverType == 0) 	StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY,6,2);
			else if(gameOverType == 1)	StdScLib.grp.drawAni(aniData,Ui_StartPosX,Ui_StartPosY, 15,gameOver3AniTick);
			
			StdScLib.grp.drawButton(aniData,  6,  3,  4, Ui_StartPosX,Ui_StartPosY,0,false);
			StdScLib.grp.drawButton(aniData,  6,  5,  6, Ui_StartPosX,Ui_StartPosY,0,false);
			StdScLib.grp.drawButton(aniData,  6,  7,  8, Ui_StartPosX,Ui_StartPosY,0,false);
			StdScLib.grp.drawButton(aniData,  6,  9, 10, Ui_StartPosX,Ui_StartPosY,0,false);
		}

		if(gameOverFadeState >= 3)
		{
			// Touch indexes 0 to 3 are handled below; any other value does nothing.
			var touchIdx = StdScLib.grp.getTouchExcuteIdx();

			if(touchIdx == 0)	//Retry.
			{
				Init_ItemVariable();
				soundManager.GetComponent<SoundManager>().AllStop();
				mainCamera.GetComponent<gameMain>().Retry();
			}
			else if(touchIdx == 1)	//Next Stage.
			{
				// In mode 13 this button returns to the main menu (state 0) instead of loading
				// another stage.
				if(GameValueModify.GameModeState == 13)	MainMenuStateChange(0);
				else{
					Init_ItemVariable();
					soundManager.GetComponent<SoundManager>().AllStop();
					NextStageStateChange();
				}
			}
			else if(touchIdx == 2)	//Main Menu.
			{
				MainMenuStateChange(1);
			}
			else if(touchIdx == 3)	//Exit.
			{
				MainMenuStateChange(0);
			}
		}
		
		
		//페이드 아웃 처리부.
		if(gameOverFadeState == 0)
		{
			GameOverFadeOut();
			gameOverFadeState = 1;
		}
		else if(gameOverFadeState == 1)
		{
			if(GameValueModify.alpha >= 1)
			{
				gameOverFadeState = 2;
				GameOverFadeIn();
			}
		}
		else if(gameOverFadeState == 2)
		{
			if(GameValueModify.alpha <= 0)		//페이드 인 과정.
			{
				GameValueModify.alpha = 0;
				gameOverFadeState = 3;
				
				var clr = GUI.color;
				clr.a = GameValueModify.alpha;
				GUI.color = clr;
			}
		}
		// The fade is advanced only while the screen is still fading.
		if(gameOverFadeState < 3) StdScLib.Fade_InOut_Proc();	
	}
	
	/// <summary>
	/// Pause panel: sound and effect toggles, retry, main menu, and resume (touch index 4 sets
	/// state 4).
	/// </summary>
	public virtual void DrawPauseMenu()
	{
		//화면 프레임.
		StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY,5,1);

		//버튼.
		StdScLib.grp.drawButton(aniData, 5,  2,  3, Ui_StartPosX,Ui_StartPosY,0,false);
		
		//사운드
		if(GameValueModify.OtherData.BGM_OnOff == 0) StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY,5,12);
		StdScLib.grp.drawButton(aniData,  5,  4,  5, Ui_StartPosX,Ui_StartPosY,0,false);
		
		//이펙트.
		if(GameValueModify.OtherData.SFX_OnOff == 0) StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY,5,13);
		StdScLib.grp.drawButton(aniData,  5,  6,  7, Ui_StartPosX,Ui_StartPosY,0,false);
		
		StdScLib.grp.drawButton(aniData,  5,  8,  9, Ui_StartPosX,Ui_StartPosY,0,false);//Stage_Down
		StdScLib.grp.drawButton(aniData,  5, 10, 11, Ui_StartPosX,Ui_StartPosY,0,false);//StageSelect
		
		//터치 처리부.
		var touchIdx = StdScLib.grp.getTouchExcuteIdx();
		if(touchIdx == 0)
		{
			// 1 - x flips the stored flag between 0 and 1, and the volume is set to match; 0 also
			// draws the off overlay frame 12 or 13 above.
			GameValueModify.OtherData.BGM_OnOff = 1-GameValueModify.OtherData.BGM_OnOff;
			if(GameValueModify.OtherData.BGM_OnOff == 0)
			{
				soundManager.GetComponent<SoundManager>().BGMVolume(0);
			}
			else  soundManager.GetComponent<SoundManager>().BGMVolume(1);
		}
		else if(touchIdx == 1)
		{
			GameValueModify.OtherData.SFX_OnOff = 1-GameValueModify.OtherData.SFX_OnOff;
			if(GameValueModify.OtherData.SFX_OnOff == 0)
			{
				soundManager.GetComponent<SoundManager>().EffectVolume(0);
			}
			else  soundManager.GetComponent<SoundManager>().EffectVolume(1);
		}
		else if(touchIdx == 2)
		{
			Init_ItemVariable();
			mainCamera.GetComponent<gameMain>().Retry();
			soundManager.GetComponent<SoundManager>().AllStop();
		}
		else if(touchIdx == 3)
		{
			MainMenuStateChange(0);
		}
		else if(touchIdx == 4)
		{
			GameValueModify.GamePlayState = 4;
		}
	}
		
	/// <summary>
	/// Animates the result panel one phase at a time, draws it, and handles its four buttons.
	/// Phases: 0 candle bar (mode 13: time roll), 1 time roll (skipped in mode 13), 2 pass-through,
	/// 3 key count-up (skipped in mode 13), 4 rest.
	/// </summary>
	public virtual void DrawResultUi()
	{
		var aniFrmNb = 0;
		
		switch(curr_ProcessIdx)
		{
			case 0 :	//candlebar.
				if(GameValueModify.GameModeState == 13)
				{
					// For 2 seconds a random time between 0 and the real time is shown, with
					// effect 2 each repaint; then the real time is shown.
					if(ScoreRandomAniTime < 2)
					{
						ScoreRandomAniTime += Time.deltaTime;
						currViewProgressTime = UnityEngine.Random.Range(0,lastProgressTime);
						soundManager.GetComponent<SoundManager>().Play_Effect(2);
					}
					else
					{
						ScoreRandomAniTime = 0;
						currViewProgressTime = lastProgressTime;
						curr_ProcessIdx++;
					}
				}
				else
				{
					//스테이지 캔들바.
					if(nStarNum > 0)
					{
						// Each candle-bar step needs more than result_AniInterval of accumulated
						// time; the frame spent stepping does not add time.
						if(currAniTimeLeft > result_AniInterval)
						{
							currAniTimeLeft = 0;
							// Star particles are spawned as the frame index passes 0, 26 and 52.
							// Since the bar stops at 25, 51 or 57, one star spawns one particle,
							// two spawn two, and three spawn all three.
							switch(currStarFrameIdx)
							{
								case 0 :
									StarParticleObj[0] = (GameObject)Instantiate(Resources.Load("EFfect/star"),mainCamera.transform.position,mainCamera.transform.rotation);
									StarParticleObj[0].transform.parent = mainCamera.transform;
									StarParticleObj[0].transform.localPosition = new Vector3(-4,4.5f,23);
									soundManager.GetComponent<SoundManager>().Play_Effect(21);
									break;
								case 26 :
									StarParticleObj[1] = (GameObject)Instantiate(Resources.Load("EFfect/star"),mainCamera.transform.position,mainCamera.transform.rotation);
									StarParticleObj[1].transform.parent = mainCamera.transform;
									StarParticleObj[1].transform.localPosition = new Vector3(0,4.5f,23);
									soundManager.GetComponent<SoundManager>().Play_Effect(22);
									break;
								case 52 :
									StarParticleObj[2] = (GameObject)Instantiate(Resources.Load("EFfect/star"),mainCamera.transform.position,mainCamera.transform.rotation);
									StarParticleObj[2].transform.parent = mainCamera.transform;
									StarParticleObj[2].transform.localPosition = new Vector3(4,4.5f,23);
									soundManager.GetComponent<SoundManager>().Play_Effect(23);
									break;
							}
							
							switch(nStarNum)
							{
								case 0 : aniFrmNb = 0;	break;
								case 1 : aniFrmNb = 25; break;
								case 2 : aniFrmNb = 51; break;
								case 3 : aniFrmNb = 57; break;
							}
							// Climbs by one frame per step up to the target, then holds it and
							// moves to phase 1. Zero stars skip the bar entirely.
							if(currStarFrameIdx < aniFrmNb) currStarFrameIdx++;
							else
							{
								currStarFrameIdx = aniFrmNb;
								curr_ProcessIdx++;
							}
						}
						else currAniTimeLeft += Time.deltaTime;
					}
					else curr_ProcessIdx++;
				}
				break;
			case 1 :	//job Panel.
				if(GameValueModify.GameModeState == 13)
				{
					//무한
					curr_ProcessIdx++;
				}
				else
				{
					if(ScoreRandomAniTime < 2)
					{
						ScoreRandomAniTime += Time.deltaTime;
						currViewProgressTime = UnityEngine.Random.Range(0,lastProgressTime);
						soundManager.GetComponent<SoundManager>().Play_Effect(2);
					}
					else
					{
						ScoreRandomAniTime = 0;
						currViewProgressTime = lastProgressTime;
						curr_ProcessIdx++;
					}
				}
				break;
			case 2 :	
				curr_ProcessIdx++; //검은 바탕 우정 부분.
				break;
			case 3 :
				if(GameValueModify.GameModeState == 13) 	curr_ProcessIdx++;
				else
				{
					// One key is added after each wait of more than 0.05 s until rewardKeyNum is
					// reached; for example, 3 keys finish after four waits.
					if(ScoreRandomAniTime < 0.05f)
					{
						ScoreRandomAniTime += Time.deltaTime;
					}
					else
					{
						ScoreRandomAniTime = 0;
						if(currKeyGainNum < rewardKeyNum)
						{
							currKeyGainNum++;
							soundManager.GetComponent<SoundManager>().Play_Effect(28);
						}
						else
						{
							currKeyGainNum = rewardKeyNum;
							curr_ProcessIdx++;
						}
					}
				}
				break;
			case 4 :	//결과 화면.
				break;
		}
		
		//UI 화면 구성부.
		if(GameValueModify.GameModeState == 13)
		{
			//일단 바탕 깜. 제일 밑.
			StdScLib.grp.drawAniOneFrame(resultAniData,Ui_StartPosX,Ui_StartPosY,3,1);
			//무한모드 한정 걸린 시간 표시.
			StdScLib.grp.drawNumberTime(Infinity_TimePosX ,Infinity_TimePosY,currViewProgressTime,0,resultAniData,5,RESULT_STAGE_IMG_W-13,0);
		}
		else
		{
			//일단 바탕 깜. 제일 밑.
			StdScLib.grp.drawAniOneFrame(resultAniData,Ui_StartPosX,Ui_StartPosY,0,1);
			//스테이지 숫자만 표시.
			StdScLib.grp.drawNumber(StageClear_NumPosX ,StageClear_NumPosY, GameValueModify.GameModeState,2,resultAniData,2,RESULT_STAGE_IMG_W-25,0);
			//캔들바.
			if(nStarNum > 0) StdScLib.grp.drawAniOneFrame(resultAniData,Ui_StartPosX,Ui_StartPosY,1,currStarFrameIdx);
			StdScLib.grp.drawAniOneFrame(resultAniData,Ui_StartPosX,Ui_StartPosY,0,10);
			//여자에 점수.
			StdScLib.grp.drawNumberTime(GameScore_NumPosX,GameScore_NumPosY,currViewProgressTime,2,resultAniData,4,PROGRESS_LENGTH_IMG_H - 10,0);
			//우정 숫자.
			StdScLib.grp.drawAniOneFrame(resultAniData,Ui_StartPosX,Ui_StartPosY,0,11);
			StdScLib.grp.drawNumber(KeyGain_NumPosX ,KeyGain_NumPosY, currKeyGainNum,2,resultAniData,4,PROGRESS_LENGTH_IMG_H - 10,0);
			//유혹 획득 메시지 부분
			if(bInfinity_UnlockMassage == true) StdScLib.grp.drawAniOneFrame(resultAniData,Ui_StartPosX,Ui_StartPosY,7,0);	
		}
		
		//중앙에 new record 표시부.
		if(curr_ProcessIdx == 4 && bNewRecord == true)
		{
			StdScLib.grp.drawAniOneFrame(resultAniData,Ui_StartPosX,Ui_StartPosY,6,NewRecordFrameNb);
			if(NewRecordFrameNb < resultAniData.ani[6].nTotalFrame-1)
			{
				NewRecordFrameNb++;
				if(NewRecordFrameNb == resultAniData.ani[6].nTotalFrame - 2) soundManager.GetComponent<SoundManager>().Play_Effect(24);
			}
			
		}
		
		StdScLib.grp.drawButton(resultAniData,  0,  2,  3, Ui_StartPosX,Ui_StartPosY,0,false);
		StdScLib.grp.drawButton(resultAniData,  0,  4,  5, Ui_StartPosX,Ui_StartPosY,0,false);
		StdScLib.grp.drawButton(resultAniData,  0,  6,  7, Ui_StartPosX,Ui_StartPosY,0,false);
		StdScLib.grp.drawButton(resultAniData,  0,  8,  9, Ui_StartPosX,Ui_StartPosY,0,false);
		
		var touchIdx = StdScLib.grp.getTouchExcuteIdx();
		if(touchIdx == 0)	//Retry.
		{
			Init_ItemVariable();
			soundManager.GetComponent<SoundManager>().AllStop();
			mainCamera.GetComponent<gameMain>().Retry();
		}
		else if(touchIdx == 1)	//Next Stage.
		{
			if(GameValueModify.GameModeState == 13)	MainMenuStateChange(0);
			else{
				Init_ItemVariable();
				soundManager.GetComponent<SoundManager>().AllStop();
				NextStageStateChange();
			}
		}
		else if(touchIdx == 2)	//Main Menu.
		{
			// This button also moves the selection to the next stage before opening the shop.
			// Stages below 12 increase by one; 12 or above in the first theme switches to the
			// second theme's stage 1; in the second theme nothing changes.
			if(GameValueModify.GameModeState < 12) 	GameValueModify.GameModeState++;
			else
			{
				if(GameValueModify.ThemaSelectState == 0)
				{
					GameValueModify.ThemaSelectState++;
					GameValueModify.GameModeState = 1;
				}
			}
			MainMenuStateChange(1);
		}
		else if(touchIdx == 3)	//Exit.
		{
			MainMenuStateChange(0);
		}
	}
	
	//메인메뉴로의 화면전환부.
	public virtual void MainMenuStateChange(int State)
	{
		GameValueModify.GamePlayState = 8;	//화면전환부 로딩 Estep.
		
		StdScLib.grp.freeAniData(aniData);
		StdScLib.grp.freeAniData(resultAniData);
		
		StdScLib.grp.freeGIDStrResID("UI_Res/game_ui/");
		StdScLib.grp.freeGIDStrResID("UI_Res/common/");
		StdScLib.grp.freeGIDStrResID("UI_Res/stage_clear/");
		
		gameOver0AniTick = null;
		gameOver1AniTick = null;
		gameOver2AniTick = null;
		gameOver3AniTick = null;
		gameOpeningAniTick1 = null;
		gameOpeningAniTick2 = null;
		gameOpeningAniTick3 = null;
		gameOpeningAniTick4 = null;
		gameOpeningAniTick5 = null;
		ghostChaseAniTick = null;
		boosterEffectAniTick = null;
		inputLevelAniTick = null;
		comboAniTick = null;
		getItemAniTick = null;
		Tutorial_AniTick1 = null;
		Tutorial_AniTick2 = null;
		Tutorial_AniTick3 = null;
		Tutorial_AniTick4 = null;
		
		var idx = 0;
		for(idx=0;idx<ITEM_ANITICK_MAXNB;idx++)	ItemSlotAniTick[idx] = null;
		ItemSlotAniTick = null;
		ItemStateFrameNb = null;
		ItemSlotHelper = null;
		
		for(idx=0;idx<3;idx++)
		{
			if(StarParticleObj[idx] != null) 
			{
				Destroy(StarParticleObj[idx]);
			}
		}
		
		// Invoke finds the target by name, so the method names must stay as written.
		if(State == 0) 	Invoke("MainMenuMove",1);
		else if(State == 1) Invoke("MainMenuShopMove",1);
	}
	
	/// <summary>
	/// Tells whether the next stage is unlocked. The next stage's 0-based index equals the current
	/// 1-based stage number, so stage 4 of the first theme checks Thema1_StageData[4]. After stage
	/// 12 of the first theme it checks the second theme's first stage; mode 13, and stage 12 of the
	/// second theme, give false.
	/// </summary>
	public virtual bool Get_UnLockNextStage()
	{
		var bResult = false;
		
		//unlock->clear->bougth.
		if(GameValueModify.ThemaSelectState == 0)	//theme0
		{
			if(GameValueModify.GameModeState+1 <= 12)	//일반
			{
				bResult = GameValueModify.Thema1_StageData[GameValueModify.GameModeState].bUnLock;
			}
			else
			{
				if(GameValueModify.GameModeState == 13) bResult = false;//추가 테마 넘어가기 해제.
				else	bResult = GameValueModify.Thema2_StageData[0].bUnLock;	//추가 테마.
			}
		}
		else if(GameValueModify.ThemaSelectState == 1)	//theme1
		{
			if(GameValueModify.GameModeState+1 <= 12)	//일반
			{
				bResult = GameValueModify.Thema2_StageData[GameValueModify.GameModeState].bUnLock;
			}
		}
		
		return bResult;
	}
	
	/// <summary>
	/// Does nothing while the next stage is locked. Within a theme it reloads the stage table from
	/// "StageData/stage{theme}_{stage}", resets the stage length and retries in place. Past stage
	/// 12 of the first theme it frees the UI like MainMenuStateChange, tears down gameMain, and
	/// loads the next theme scene after 1 second.
	/// </summary>
	public virtual void NextStageStateChange()
	{
		if(!Get_UnLockNextStage()) return;
		
		GameValueModify.GameModeState++;
		
		//다음 테마로 넘어가는 부분.
		if(GameValueModify.ThemaSelectState == 1 && GameValueModify.GameModeState > 12) GameValueModify.GameModeState = 12;
		
		// For example, theme 0 stage 5 becomes stage 6 and loads "StageData/stage0_6".
		if(GameValueModify.GameModeState <= 12)
		{
			mainCamera.GetComponent<gameMain>().StageTableData = null;
			mainCamera.GetComponent<gameMain>().StageTableData = new LibFile();
			
			mainCamera.GetComponent<gameMain>().StageTableData.loadFile("StageData/stage"+GameValueModify.ThemaSelectState.ToString()+"_"+GameValueModify.GameModeState.ToString());
			
			mainCamera.GetComponent<gameMain>().Set_StageLength();
			mainCamera.GetComponent<gameMain>().Retry();
		}
		else
		{	//다음 테마 넘어가는 부분.
			// Moving on from stage 12 of theme 0 gives theme 1, stage 1; the clamp keeps the theme
			// at 1 at most.
			GameValueModify.ThemaSelectState++;
			GameValueModify.GameModeState = 1;
			if(GameValueModify.ThemaSelectState > 1) GameValueModify.ThemaSelectState = 1;
			
			
			GameValueModify.GamePlayState = 8;	//화면전환부 로딩 Estep.
			GameValueModify.Load_Percent = 0;
			
			StdScLib.grp.freeAniData(aniData);
			StdScLib.grp.freeAniData(resultAniData);
			
			StdScLib.grp.freeGIDStrResID("UI_Res/game_ui/");
			StdScLib.grp.freeGIDStrResID("UI_Res/common/");
			StdScLib.grp.freeGIDStrResID("UI_Res/stage_clear/");
			
			gameOver0AniTick = null;
			gameOver1AniTick = null;
			gameOver2AniTick = null;
			gameOver3AniTick = null;
			gameOpeningAniTick1 = null;
			gameOpeningAniTick2 = null;
			gameOpeningAniTick3 = null;
			gameOpeningAniTick4 = null;
			gameOpeningAniTick5 = null;
			ghostChaseAniTick = null;
			boosterEffectAniTick = null;
			inputLevelAniTick = null;
			comboAniTick = null;
			getItemAniTick = null;
			Tutorial_AniTick1 = null;
			Tutorial_AniTick2 = null;
			Tutorial_AniTick3 = null;
			Tutorial_AniTick4 = null;
			
			for(var idx=0;idx<3;idx++)
			{
				if(StarParticleObj[idx] != null) 
				{
					Destroy(StarParticleObj[idx]);
				}
			}
			
			mainCamera.GetComponent<gameMain>().Game_Destroy();
			
			Invoke("NextTheme",1);
		}
	}
	
	/// <summary>
	/// Records which main-menu screen to open (0 here, 1 in MainMenuShopMove) in
	/// MainMenuShopMoveState before handing over to gameMain.MainMenuGOGO.
	/// </summary>
	public virtual void MainMenuMove()
	{
		GameValueModify.MainMenuShopMoveState = 0;
		mainCamera.GetComponent<gameMain>().MainMenuGOGO();
	}
	public virtual void MainMenuShopMove()
	{
		GameValueModify.MainMenuShopMoveState = 1;
		mainCamera.GetComponent<gameMain>().MainMenuGOGO();
	}
	
	/// <summary>
	/// Called by Invoke from NextStageStateChange; the scene name is "Theme" followed by the
	/// already-advanced theme index.
	/// </summary>
	public virtual void NextTheme()
	{
		Application.LoadLevel("Theme"+GameValueModify.ThemaSelectState.ToString());
	}
	
	/// <summary>
	/// idx is an overlay index 0 to 7 as used in DrawItemUseHeroState.
	/// </summary>
	public virtual void ItemUseAniFrm_Reset(int idx)
	{
		ItemStateFrameNb[idx] = 0;
	}
	
	
	/// <summary>
	/// Play HUD: chase sprites, time, rating and combo popups, key count, the six item slots with
	/// their buttons, item use, and the progress chart on the left, which shows the hero and the
	/// ghost.
	/// </summary>
	public virtual void DrawGameUi()
	{
		var idx = 0;
		var touchNumIdx = 0;
		
		var ghostGap = (int)mainCamera.GetComponent<gameMain>().GhostCharLenGap;
		// Eases toward the real ghost gap by 1 per repaint; for example, from 100 to a gap of 40
		// takes 60 repaints.
		if(back_GhostGapLen < ghostGap) back_GhostGapLen++;
		else if(back_GhostGapLen > ghostGap) back_GhostGapLen--;
		
		// The *100/100.0f leaves the value unchanged, so the rate is 100 minus the smoothed gap. A
		// gap of 40 gives rate 60, and a gap over 100 gives a negative rate that draws no sprites.
		DrawChaseMonster((int)(100-back_GhostGapLen*100/100.0f));
		
		StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY,0,7);	//Pause Button
		StdScLib.grp.drawNumberTime(progressTime_PosX,progressTime_PosY,gameProgressTime,0,aniData,1,PROGRESS_TIMENUM_IMG_W-1,0);
		if(GameValueModify.GameModeState == 13)	StdScLib.grp.drawNumber(timeTrial_PosX,timeTrial_PosY,timeTrialValue,0,aniData,2,PROGRESS_BLUENUM_IMG_W-2,0);
		
		var moveSpeedX = 0;
		var moveSpeedY = 300;
		
		var progressResultX = moveSpeedX;
		// The rating popup is drawn 220 above the centre and the combo 300 above.
		var progressResultY = moveSpeedY - 80;		//현재 챠트의 키음 액션이 그리는 위치는 바텀에 박힘.
		
		
		if(bDrawInPutLevel)
		{
			// Maps the rating to an animation: 1→10, 2→11, 3→12, 4→14, 0→13. Any other value draws
			// nothing and leaves the flag set.
			switch(inputLevel)
			{
				case 1:	if(StdScLib.grp.drawAni(aniData,Ui_StartPosX - progressResultX,Ui_StartPosY-progressResultY,10,inputLevelAniTick)) bDrawInPutLevel = false;	break;
				case 2:	if(StdScLib.grp.drawAni(aniData,Ui_StartPosX - progressResultX,Ui_StartPosY-progressResultY,11,inputLevelAniTick)) bDrawInPutLevel = false;	break;
				case 3:	if(StdScLib.grp.drawAni(aniData,Ui_StartPosX - progressResultX,Ui_StartPosY-progressResultY,12,inputLevelAniTick)) bDrawInPutLevel = false;	break;
				case 4:	if(StdScLib.grp.drawAni(aniData,Ui_StartPosX - progressResultX,Ui_StartPosY-progressResultY,14,inputLevelAniTick)) bDrawInPutLevel = false;	break;
				case 0:	if(StdScLib.grp.drawAni(aniData,Ui_StartPosX - progressResultX,Ui_StartPosY-progressResultY,13,inputLevelAniTick)) bDrawInPutLevel = false;	break;
			}
		}
		if(bDrawCombo)
		{
			StdScLib.grp.drawNumber(Ui_StartPosX - moveSpeedX - 75, Ui_StartPosY - moveSpeedY, comboNum,1,aniData,4,40,0);
			if(StdScLib.grp.drawAni(aniData,Ui_StartPosX - moveSpeedX,Ui_StartPosY-moveSpeedY,7,comboAniTick)) bDrawCombo = false;
		}
		
		StdScLib.grp.drawAniOneFrame(aniData,HaveKey_PosX,HaveKey_PosY,28,0);			//보유 우정 표시.
		StdScLib.grp.drawNumber(HaveKey_PosX+110,HaveKey_PosY+20,GameValueModify.MyCostData.nHaveKey,1,aniData,17,HAVEKEY_NUM_IMG_W-3,0);
		
		// The pause button is drawn first, and the code below treats touch index 0 as pause.
		StdScLib.grp.drawButton(aniData,  0, 13, 20, Ui_StartPosX,Ui_StartPosY,0,false);
		StdScLib.grp.drawAni(aniData,Ui_StartPosX,Ui_StartPosY,25,gameOpeningAniTick5);
		StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY,24,0);
		
		//회피 본능, 이상함 표시기. 
		if(getItemType == 1)
		{
			if(StdScLib.grp.drawAni(aniData,ItemPos_X,ItemPos_Y,18,getItemAniTick))
			{
				getItemType=0;
				StdScLib.grp.resetTicker(getItemAniTick);
			}
		}
		else if(getItemType == 2)
		{
			if(StdScLib.grp.drawAni(aniData,ItemPos_X,ItemPos_Y,38,getItemAniTick))
			{
				getItemType=0;
				StdScLib.grp.resetTicker(getItemAniTick);
			}
		}
		
		//아이템 슬롯.
		StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY,0,25);
		// Slots sit 99 apart from centre-248, so slot 0 is at -248 and slot 5 at +247. Each branch
		// draws exactly one button per slot (an empty slot gets one at -10,-10), and the handler
		// below reads slot touchNumIdx-1.
		for(idx=0;idx<6;idx++)
		{
			if(ItemSlotHelper[idx])	StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX-248+idx*99,Ui_StartPosY+384+44,57,0);
			
			if(GameValueModify.MyCostData.ItemSlot[idx] < 0) StdScLib.grp.drawButton(aniData, 43,  16,  16, Ui_StartPosX-248+idx*99,Ui_StartPosY+384+44,0,false);//addSlot
			else if(GameValueModify.MyCostData.ItemSlot[idx] == 0) StdScLib.grp.drawButton(aniData,  0,  19,  19, -10, -10,0,false);//none
			else if(GameValueModify.MyCostData.ItemSlot[idx] > 0)
			{
				StdScLib.grp.drawAni(aniData,Ui_StartPosX-248+idx*99,Ui_StartPosY+384+44,44,ItemSlotAniTick[0]);
				// Item buttons use frame pairs (kind-1)*2 and (kind-1)*2+1; for example, kind 4
				// uses frames 6 and 7.
				StdScLib.grp.drawButton(aniData, 43,  (GameValueModify.MyCostData.ItemSlot[idx]-1)*2,(GameValueModify.MyCostData.ItemSlot[idx]-1)*2+1, Ui_StartPosX-248+idx*99,Ui_StartPosY+384+44,0,false);//items
			}
			if(ItemSlotHelper[idx])	StdScLib.grp.drawAni(aniData,Ui_StartPosX-248+idx*99,Ui_StartPosY+384+44,56,ItemSlotAniTick[1]);
			
		}
		
		touchNumIdx = StdScLib.grp.getTouchExcuteIdx();
		if(touchNumIdx == 0)	//Pause창
		{
			GameValueModify.GamePlayState = 5;
		}
		else if(touchNumIdx == 1 || touchNumIdx == 2 || touchNumIdx == 3 || touchNumIdx == 4 || touchNumIdx == 5 || touchNumIdx == 6)	//아이템 사용.
		{
			// Item parameters come from ItemData row kind-1: column 1 holds durations and column 2
			// holds counts or speed values; for example, the booster (kind 4) reads row 3, columns
			// 1 and 2.
			var useItemKind = GameValueModify.MyCostData.ItemSlot[touchNumIdx-1];
			switch(useItemKind)
			{
				case 1 :
					mainCamera.GetComponent<gameMain>().Gas_TimeLeft = 0;
					mainCamera.GetComponent<gameMain>().ImgEff_VortexOff();
					gasMask_AniTimeLeft = 1;
					ItemUseAniFrm_Reset(0);
					soundManager.GetComponent<SoundManager>().Play_Effect(12);
					break;
				case 2 :
					mainCamera.GetComponent<gameMain>().Jelly_TimeLeft = 0;
					mainCamera.GetComponent<gameMain>().ImgEff_SepiaTone_Off();
					spike_AniTimeLeft = 1;
					ItemUseAniFrm_Reset(1);
					soundManager.GetComponent<SoundManager>().Play_Effect(13);
					break;
				case 3 :
					shield_CountLeft = StdScLib.Get_FilePosData((GameValueModify.MyCostData.ItemSlot[touchNumIdx-1]-1),2,GameValueModify.ItemData);
					ItemUseAniFrm_Reset(2);
					soundManager.GetComponent<SoundManager>().Play_Effect(14);
					break;
				case 4 :
					ItemBooster_TimeLeft = StdScLib.Get_FilePosData((GameValueModify.MyCostData.ItemSlot[touchNumIdx-1]-1),1,GameValueModify.ItemData);
					ItemBooster_SpeedUpVal = StdScLib.Get_FilePosData((GameValueModify.MyCostData.ItemSlot[touchNumIdx-1]-1),2,GameValueModify.ItemData);
					ItemUseAniFrm_Reset(3);
					soundManager.GetComponent<SoundManager>().Play_Effect(15);
					break;
				case 5 :
					Clover_TimeLeft = StdScLib.Get_FilePosData((GameValueModify.MyCostData.ItemSlot[touchNumIdx-1]-1),1,GameValueModify.ItemData);
					Clover_CountLeft = StdScLib.Get_FilePosData((GameValueModify.MyCostData.ItemSlot[touchNumIdx-1]-1),2,GameValueModify.ItemData);
					ItemUseAniFrm_Reset(4);
					soundManager.GetComponent<SoundManager>().Play_Effect(16);
					break;
				case 6 :
					Lightning_TimeLeft = StdScLib.Get_FilePosData((GameValueModify.MyCostData.ItemSlot[touchNumIdx-1]-1),1,GameValueModify.ItemData);
					mainCamera.GetComponent<gameMain>().GhostProgressTime = 0;
					ItemUseAniFrm_Reset(5);
					soundManager.GetComponent<SoundManager>().Play_Effect(17);
					break;
				case 7 :
					OpenHelper_CountLeft = StdScLib.Get_FilePosData((GameValueModify.MyCostData.ItemSlot[touchNumIdx-1]-1),2,GameValueModify.ItemData);
					// -1 matches no case in DrawItemUseHeroState, so no arrow is drawn until
					// gameMain sets a direction.
					OpenHelper_DirArrow = -1;
					ItemUseAniFrm_Reset(7);
					soundManager.GetComponent<SoundManager>().Play_Effect(18);
					break;
				case 8 :
					mainCamera.GetComponent<gameMain>().Set_TimeSlowOn(0,StdScLib.Get_FilePosData((GameValueModify.MyCostData.ItemSlot[touchNumIdx-1]-1),1,GameValueModify.ItemData));
					ItemUseAniFrm_Reset(6);
	    			soundManager.GetComponent<SoundManager>().Play_Effect(19);
					break;
			}
			
			// Only a real item empties its slot and counts as used; tapping a locked (negative)
			// slot changes nothing.
			if(GameValueModify.MyCostData.ItemSlot[touchNumIdx-1] > 0)
			{
				GameValueModify.MyCostData.ItemSlot[touchNumIdx-1] = 0;
				mainCamera.GetComponent<gameMain>().itemUseNum += 1;
			}
		}
		
		//전속력 몬스터 챠트 오른쪽.
		var ghostMoveChartHeight = 150;	//Bottom offset.
		var ghostMoveChartWidth = 69;
		// Chart background top is at 639-150 = 489 and its bottom reference at 960-150 = 810;
		// markers rise 550 px over 0 to 100%.
		var ghostMoveChartPosY = 639 - ghostMoveChartHeight;
		var ghostMoveChartBottomPos = 960 - ghostMoveChartHeight;
		var ghostMoveChartBasePosY = 0;
		var ghostMoveChartGhsPosY = 0;
		var ghostMoveChartPercent = 0;
		var ghostMoveChartPercent2 = 0;
		var ghostMoveChartHeight2 = 0;
		var ghostMoveChartHeight3 = 0;
		
		if(GameValueModify.GameModeState != 13)
		{
			//스토리모드
			ghostMoveChartPercent = (int)((mainCamera.GetComponent<gameMain>().progressTotalLen*100)/StageTotalLength);
			ghostMoveChartPercent2 = (int)((mainCamera.GetComponent<gameMain>().GhostCurrProgressLen*100)/StageTotalLength);
			
		}
		else
		{
			//무한모드
			var currCheckPointIdx = mainCamera.GetComponent<gameMain>().CheckPointCurrIdx;
			var CurrCheckPointLen = mainCamera.GetComponent<gameMain>().CheckPointLength[currCheckPointIdx];
			var heroLen = mainCamera.GetComponent<gameMain>().infinityCaseHeroLen;
			var ghostCurrCKPointLen = 0.0f;
			
			// In mode 13 the ghost sits ghostGap behind the hero inside the current checkpoint,
			// clamped at 0. For example, heroLen 300, gap 120 and checkpoint 600 give hero 50% and
			// ghost 30%.
			if(ghostGap < heroLen)	ghostCurrCKPointLen = (heroLen-ghostGap);	
			else ghostCurrCKPointLen = 0;
			
			ghostMoveChartPercent	= (int)(heroLen * 100 / CurrCheckPointLen);
			ghostMoveChartPercent2	= (int)(ghostCurrCKPointLen * 100 / CurrCheckPointLen);
		}
		
		// Percentages are capped at 100 only; for example, 50% gives height 275 and a marker y of
		// 810-53-275 = 482.
		if(ghostMoveChartPercent > 100)	ghostMoveChartPercent = 100;
		if(ghostMoveChartPercent2 > 100) ghostMoveChartPercent2 = 100;
		ghostMoveChartHeight2 = 550* ghostMoveChartPercent / 100;
		ghostMoveChartHeight3 = 550* ghostMoveChartPercent2 / 100;

		//백그라운드.
		StdScLib.grp.drawAniOneFrame(aniData,40,ghostMoveChartPosY,42,0);
		//주인공.
		ghostMoveChartBasePosY = ghostMoveChartBottomPos - 53 - ghostMoveChartHeight2;
		ghostMoveChartGhsPosY = ghostMoveChartBottomPos - 53 - ghostMoveChartHeight3;
		StdScLib.grp.drawAniOneFrame(aniData,40,ghostMoveChartBasePosY,42,1);	//주인공
		
		//아이템 효과 표시부.
		DrawItemUseHeroState(40,ghostMoveChartBasePosY);

		// The ghost marker appears only once the ghost has moved. It uses animation 54 while
		// lightning or clover frozen time is active, and its gap label is capped at 999.
		if(mainCamera.GetComponent<gameMain>().GhostCurrProgressLen > 0)//스코아치. 현재
		{
			if(Lightning_TimeLeft > 0 || Clover_GhostFrozenTime > 0)	StdScLib.grp.drawAni(aniData,40,ghostMoveChartGhsPosY,54,ghostChaseAniTick);
			else StdScLib.grp.drawAni(aniData,40,ghostMoveChartGhsPosY,41,ghostChaseAniTick);
			StdScLib.grp.drawAniOneFrame(aniData,40,ghostMoveChartGhsPosY,60,0);
			if(ghostGap < 1000)	StdScLib.grp.drawNumber(40+ghostMoveChartWidth,ghostMoveChartGhsPosY,ghostGap,2,aniData,3,PROGRESS_LENGTH_IMG_W-13,0);
			else StdScLib.grp.drawNumber(40+ghostMoveChartWidth,ghostMoveChartGhsPosY,999,2,aniData,3,PROGRESS_LENGTH_IMG_W-13,0);
		}
	}
	
	/// <summary>
	/// Draws an overlay at the hero's chart marker for each active effect. Each overlay advances
	/// one frame per repaint through ItemStateFrameNb and holds its last frame until
	/// ItemUseAniFrm_Reset restarts it.
	/// </summary>
	public virtual void DrawItemUseHeroState(int posX, int posY)
	{
		//가스.
		if(gasMask_AniTimeLeft > 0)
		{
			StdScLib.grp.drawAniOneFrame(aniData,posX,posY,45,ItemStateFrameNb[0]);
			if(ItemStateFrameNb[0] < aniData.ani[45].nTotalFrame-1) ItemStateFrameNb[0] = ItemStateFrameNb[0]+1;
		}
		
		//감겨 죽음.
		if(spike_AniTimeLeft > 0)
		{
			StdScLib.grp.drawAniOneFrame(aniData,posX,posY,46,ItemStateFrameNb[1]);
			if(ItemStateFrameNb[1] < aniData.ani[46].nTotalFrame-1) ItemStateFrameNb[1] = ItemStateFrameNb[1]+1;
		}
		
		//보호막 표시.
		if(shield_CountLeft > 0)
		{
			StdScLib.grp.drawAniOneFrame(aniData,posX,posY,47,ItemStateFrameNb[2]);
			if(ItemStateFrameNb[2] < aniData.ani[47].nTotalFrame-1) ItemStateFrameNb[2] = ItemStateFrameNb[2]+1;
		}
		
		//체력 충전기. 
		if(ItemBooster_TimeLeft > 0)
		{
			StdScLib.grp.drawAniOneFrame(aniData,posX,posY,48,ItemStateFrameNb[3]);
			if(ItemStateFrameNb[3] < aniData.ani[48].nTotalFrame-1) ItemStateFrameNb[3] = ItemStateFrameNb[3]+1;
		}
		
		//집중력 충전기. 
		if(Clover_TimeLeft > 0)
		{
			StdScLib.grp.drawAniOneFrame(aniData,posX,posY,49,ItemStateFrameNb[4]);
			if(ItemStateFrameNb[4] < aniData.ani[49].nTotalFrame-1) ItemStateFrameNb[4] = ItemStateFrameNb[4]+1;
		}
		
		//벼락표시.
		if(Lightning_TimeLeft > 0)
		{
			StdScLib.grp.drawAniOneFrame(aniData,posX,posY,50,ItemStateFrameNb[5]);
			if(ItemStateFrameNb[5] < aniData.ani[50].nTotalFrame-1) ItemStateFrameNb[5] = ItemStateFrameNb[5]+1;
		}
		
		//타임슬로우 상태 표시부.
		if(mainCamera.GetComponent<gameMain>().timeSlowModeState == 1 )
		{
			StdScLib.grp.drawAniOneFrame(aniData,posX,posY,52,ItemStateFrameNb[6]);
			if(ItemStateFrameNb[6] < aniData.ani[52].nTotalFrame-1) ItemStateFrameNb[6] = ItemStateFrameNb[6]+1;
		}
		
		//헬퍼 아이템 표시부.
		if(OpenHelper_CountLeft > 0)
		{
			StdScLib.grp.drawAniOneFrame(aniData,posX,posY,51,ItemStateFrameNb[7]);
			if(ItemStateFrameNb[7] < aniData.ani[51].nTotalFrame-1) ItemStateFrameNb[7] = ItemStateFrameNb[7]+1;
			// Helper arrow directions 0 to 8 select frames of animation 55; directions 0 and 2
			// share frame 0, and 1 and 3 share frame 1.
			switch(OpenHelper_DirArrow)
			{
				case 0 : StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY+100,55,0);	break;
				case 1 : StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY+100,55,1);	break;
				case 2 : StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY+100,55,0);	break;
				case 3 : StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY+100,55,1);	break;
				case 4 : StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY+100,55,3);	break;
				case 5 : StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY+100,55,2);	break;
				case 6 : StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY+100,55,4);	break;
				case 7 : StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY+100,55,5);	break;
				case 8 : StdScLib.grp.drawAniOneFrame(aniData,Ui_StartPosX,Ui_StartPosY+100,55,6);	break;
			}
		}
		
		//아이템 효과에 의한 지속 이펙트들. 
		if(shield_AniTimeLeft > 0 || Clover_AniTimeLeft > 0)	StdScLib.grp.drawAni(aniData,Ui_StartPosX,Ui_StartPosY+250,53,ItemSlotAniTick[2]);
	}
	
	public virtual void Main(){}
}
