using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameMainTests
{
	/// <summary>
	/// Calls Stage.Camera on every access instead of caching, so tests where a level load replaces
	/// the camera still reach the current GUI_Main.
	/// </summary>
	static GUI_Main Gui { get { return Stage.Camera<GUI_Main>(); } }
	
	static gameMain Play(int stage, int theme = 0)
	{
		Stage.Start(theme, stage);
		// A new TutorialData leaves every flag not named here false, so only the stages named skip
		// their tutorials; A_tutorial_passes_only_on_its_own_gesture replaces it again to bring
		// two back.
		GameValueModify.TutoData = new GameValueModify.TutorialData { Tuto_Stage1_0_Exc = true, Tuto_Stage1_1_Exc = true, Tuto_Stage1_Hunt = true, Tuto_Stage5_0_Exc = true, Tuto_Stage6_0_Exc = true, Tuto_Stage10_0_Exc = true, Tuto_Stage10_1_Exc = true, Tuto_Stage12_0_Exc = true };
		Stage.WaitState(4);
		Stage.Wait(31);
		return Stage.Camera<gameMain>();
	}
	
	/// <summary>
	/// Puts the ghost one unit past the hero, a gap of -1, and runs one frame so the game handles
	/// the catch; GamePlayState then ends at 4, 6 or 7 depending on shields, clovers and the
	/// endless stage.
	/// </summary>
	static void Catch(gameMain game)
	{
		game.GhostCurrProgressLen = game.progressTotalLen + 1;
		Program.Frame();
	}
	
	/// <summary>
	/// Leaves the hero one unit short of the stage end with the ghost gap units behind; one frame
	/// at 50 units a second moves the hero about 1.67 units, past the end. The gap picks the stars:
	/// 150 gives three, 70 two and 20 one.
	/// </summary>
	static void Clear(gameMain game, float gap)
	{
		game.progressTotalLen = Gui.StageTotalLength - 1;
		game.GhostCurrProgressLen = game.progressTotalLen - gap;
		Program.Frame();
		Assert.Equal(7, GameValueModify.GamePlayState);
	}
	
	/// <summary>
	/// x may differ by up to 2 pixels and y must match exactly, so At(name, 611, 70) accepts draws
	/// at x 609 through 613.
	/// </summary>
	static Draw[] At(string name, int x, int y)
	{
		return Stage.Draws(name).Where(draw => Math.Abs(draw.rect.x - x) <= 2 && draw.rect.y == y).ToArray();
	}
	
	[Fact]
	public void Stage_opening_plays_the_chase_then_starts_play_with_bgm_and_cursor()
	{
		Stage.Start(0, 1);
		Assert.Equal(1, GameValueModify.GamePlayState);
		
		Stage.WaitState(4);
		
		// Only oneshot and play lines are compared, in order, so the theme BGM has to start after
		// every opening effect.
		Assert.Equal(new[] { "oneshot Sound/Effect/devil", "oneshot Sound/Effect/break_glass", "oneshot Sound/Effect/beep", "oneshot Sound/Effect/beep", "oneshot Sound/Effect/beep", "oneshot Sound/Effect/start", "play Sound/BGM/theme0_BG" }, Stage.Log.FindAll(line => line.StartsWith("oneshot") || line.StartsWith("play")));
		Assert.True(GameObject.Find("Main Camera").transform.Find("cursor").renderer.enabled);
	}
	
	[Fact]
	public void Play_HUD_shows_time_keys_slots_chart_and_chasers_and_pause_opens_the_menu()
	{
		gameMain game = Play(1);
		GameValueModify.MyCostData.nHaveKey = 7;
		GameValueModify.MyCostData.ItemSlot = new[] { 4, 0, 0, 0, 0, -1 };
		// The ghost is put 40 units behind; the gap GUI_Main shows is read back after 70 frames
		// and must be within 1 of the real one.
		game.GhostCurrProgressLen = game.progressTotalLen - 40;
		Stage.Wait(70);
		
		float time = Gui.gameProgressTime;
		// Digit sprites are UI_Res/common/ followed by the digit, 14 characters in, and
		// UI_Res/common/10 is the colon; the draws on row y 25 must spell minutes, seconds and
		// hundredths, so 12.5 seconds reads 00:12:50.
		Assert.Equal(string.Format("00:{0:00}:{1:00}", (int)time, (int)(time % 1f / 0.01f)), string.Concat(Player.Draws.Where(draw => draw.rect.y == 25).Select(draw => draw.name == "UI_Res/common/10" ? ":" : draw.name.Substring(14))));
		Assert.NotEmpty(At("UI_Res/common/7", 611, 70));
		Assert.NotEmpty(At("UI_Res/game_ui/43", 40, 876));
		Assert.NotEmpty(At("UI_Res/game_ui/43", 535, 876));
		Assert.NotEmpty(At("UI_Res/game_ui/42", 40, 489));
		Assert.NotEmpty(Stage.Draws("UI_Res/game_ui/41"));
		int shown = (int)Stage.Get(Gui, "back_GhostGapLen");
		Assert.InRange(game.GhostCharLenGap - shown, -1, 1);
		// The chaser marker scales with f = (100 - shown) * 82 / 100 + 18 in integer steps; for
		// shown 40, f = 49 + 18 = 67, shift = 241 * 67 / 100 = 161, so the marker is expected at x
		// -24 and y 1097 - 183 = 914.
		int shift = 241 * ((100 - shown) * 82 / 100 + 18) / 100;
		Assert.NotEmpty(At("UI_Res/game_ui/26", -185 + shift, 1097 - 274 * ((100 - shown) * 82 / 100 + 18) / 100));
		
		// The pause button at (588, 52) takes the state from 4 to 5; each Escape then flips it
		// between 5 and 4 within one frame.
		Stage.Tap(588, 52);
		Assert.Equal(5, GameValueModify.GamePlayState);
		Input.keyUp = KeyCode.Escape;
		Program.Frame();
		Assert.Equal(4, GameValueModify.GamePlayState);
		Input.keyUp = KeyCode.Escape;
		Program.Frame();
		Assert.Equal(5, GameValueModify.GamePlayState);
	}
	
	/// <summary>
	/// Each row puts item kind 1 to 8 in slot 2 and expects the GUI_Main field it sets, its effect
	/// sound, badge sprite 45 to 52 and the slot set to 0.
	/// </summary>
	[Theory]
	[InlineData(1, "gasMask_AniTimeLeft", 1f, "gas_mask", 45)]
	[InlineData(2, "spike_AniTimeLeft", 1f, "spike", 46)]
	[InlineData(3, "shield_CountLeft", 1f, "shield", 47)]
	[InlineData(4, "ItemBooster_SpeedUpVal", 20f, "running", 48)]
	[InlineData(5, "Clover_TimeLeft", 5f, "clover", 49)]
	[InlineData(6, "Lightning_TimeLeft", 3f, "lightning", 50)]
	[InlineData(7, "OpenHelper_CountLeft", 3f, "item_0", 51)]
	[InlineData(8, "TimeSlow_TimeLeft", 5f, "sand_hour", 52)]
	public void Use_an_item_from_a_slot_sets_its_value_badge_and_sound_and_empties_the_slot(int kind, string field, float value, string sound, int badge)
	{
		gameMain game = Play(1);
		GameValueModify.MyCostData.ItemSlot[2] = kind;
		
		// Item buttons lie on y 908 at x = 72 + 99 * slot, as the taps and glow checks in this
		// class use: 72 for slot 0, 270 for slot 2, 369 for slot 3, 567 for slot 5.
		Stage.Tap(270, 908);
		
		// Convert.ToSingle takes the boxed value whether the field is an int count or a float
		// time.
		Assert.Equal(value, Convert.ToSingle(Stage.Get(Gui, field)));
		Assert.Contains("oneshot Sound/Effect/" + sound, Stage.Log);
		Assert.NotEmpty(Stage.Draws("UI_Res/game_ui/" + badge));
		Assert.Equal(0, GameValueModify.MyCostData.ItemSlot[2]);
		Assert.Equal(1, game.itemUseNum);
	}
	
	/// <summary>
	/// Filling all six slots means the tap at slot 2 hits the value under test; the log is cleared
	/// so any sound from the tap would show.
	/// </summary>
	[Theory]
	[InlineData(0)]
	[InlineData(-1)]
	public void An_empty_or_locked_slot_does_nothing(int slot)
	{
		gameMain game = Play(1);
		GameValueModify.MyCostData.ItemSlot = new[] { slot, slot, slot, slot, slot, slot };
		Stage.Log.Clear();
		
		Stage.Tap(270, 908);
		
		Assert.Equal(slot, GameValueModify.MyCostData.ItemSlot[2]);
		Assert.Equal(0, game.itemUseNum);
		Assert.DoesNotContain(Stage.Log, line => line.StartsWith("oneshot"));
		Assert.Equal(4, GameValueModify.GamePlayState);
	}
	
	/// <summary>
	/// At 30 frames a second, 20 frames take 0.667 seconds: the booster drops from 1 to 0.333 and
	/// keeps its +20, lightning drops from 2 to 1.333, and the clover's 0.5 seconds run out, taking
	/// its count to 0. After 11 more frames, 1.033 seconds in all, the booster reaches 0 and its
	/// bonus is cleared.
	/// </summary>
	[Fact]
	public void Item_timers_count_down_each_frame_and_slots_glow_by_gas_jelly_or_a_close_ghost()
	{
		gameMain game = Play(1);
		GameValueModify.MyCostData.ItemSlot = new[] { 1, 2, 4, 5, 6, -1 };
		GUI_Main gui = Gui;
		gui.ItemBooster_TimeLeft = 1;
		gui.ItemBooster_SpeedUpVal = 20;
		gui.Clover_TimeLeft = 0.5f;
		gui.Clover_CountLeft = 1;
		gui.Lightning_TimeLeft = 2;
		Stage.Wait(20);
		
		Assert.Equal(1 - 20 / 30f, gui.ItemBooster_TimeLeft, 3);
		Assert.Equal(20, gui.ItemBooster_SpeedUpVal);
		Assert.Equal(2 - 20 / 30f, gui.Lightning_TimeLeft, 3);
		Assert.Equal(0, gui.Clover_TimeLeft);
		Assert.Equal(0, gui.Clover_CountLeft);
		Assert.Equal(new bool[6], (bool[])Stage.Get(gui, "ItemSlotHelper"));
		Stage.Wait(11);
		Assert.Equal(0, gui.ItemBooster_TimeLeft);
		Assert.Equal(0, gui.ItemBooster_SpeedUpVal);
		
		// With gas, jelly and a 40-unit ghost gap all set, every slot holding an item glows and
		// the -1 slot does not, so the glow sprite is drawn at x 72 but not at x 567.
		game.Gas_TimeLeft = 1;
		game.Jelly_TimeLeft = 1;
		game.GhostCurrProgressLen = game.progressTotalLen - 40;
		Stage.Wait(1);
		
		Assert.Equal(new[] { true, true, true, true, true, false }, (bool[])Stage.Get(gui, "ItemSlotHelper"));
		Assert.NotEmpty(At("UI_Res/game_ui/57", 72, 908));
		Assert.Empty(At("UI_Res/game_ui/57", 567, 908));
	}
	
	[Fact]
	public void The_run_moves_hero_and_ghost_and_passes_checkpoints()
	{
		gameMain game = Play(1);
		// The hero runs 50 units a second; the ghost starts 100 back at 45 units a second, gaining
		// 1.2 each second. At t = 2 the hero is at 100 and the ghost at -100 + 90 + 2.4 = -7.6, a
		// gap of 107.6.
		Stage.Wait(60);
		
		float time = Gui.gameProgressTime;
		Assert.Equal(50 * time, game.progressTotalLen, 2);
		Assert.Equal(-100 + 45 * time + 0.6f * time * time, game.GhostCurrProgressLen, 0);
		Assert.Equal(game.progressTotalLen - game.GhostCurrProgressLen, game.GhostCharLenGap, 3);
		Assert.Equal(0, game.CheckPointCurrIdx);
		
		// Two frames from 149 cross the first checkpoint at 150: the index becomes 1, check_point
		// sounds and infinityCaseHeroLen counts from 150.
		game.progressTotalLen = 149;
		Stage.Wait(2);
		
		Assert.Equal(1, game.CheckPointCurrIdx);
		Assert.Equal(game.progressTotalLen - 150, game.infinityCaseHeroLen, 3);
		Assert.Contains("oneshot Sound/Effect/check_point", Stage.Log);
	}
	
	/// <summary>
	/// One frame after using an item from slot 0: the booster (4) raises the hero to 70 units a
	/// second, lightning (6) stops the ghost and time slow (8) halves it. The ghost moves (45 + 1.2
	/// * GhostProgressTime) * rate / 30 a frame, so at time 2 and rate 0.5 it moves 47.4 * 0.5 / 30
	/// = 0.79.
	/// </summary>
	[Theory]
	[InlineData(4, 70, 1)]
	[InlineData(6, 50, 0)]
	[InlineData(8, 50, 0.5f)]
	public void Booster_lightning_and_time_slow_act_on_hero_and_ghost(int kind, float heroSpeed, float ghostRate)
	{
		gameMain game = Play(1);
		GameValueModify.MyCostData.ItemSlot[0] = kind;
		Stage.Tap(72, 908);
		float hero = game.progressTotalLen, ghost = game.GhostCurrProgressLen;
		
		Program.Frame();
		
		Assert.Equal(heroSpeed / 30, game.progressTotalLen - hero, 3);
		Assert.Equal((45 + 1.2f * game.GhostProgressTime) * ghostRate / 30, game.GhostCurrProgressLen - ghost, 3);
	}
	
	/// <summary>
	/// A shield is spent first and resets the gap to 100; with none, a clover still running (time
	/// 5) is spent and freezes the ghost for 2 seconds, and the run stays in state 4. With neither,
	/// stage 1 ends in 6 with game_over and endless stage 13 goes to 7.
	/// </summary>
	[Theory]
	[InlineData(1, 1, 1, 4, 0, 1)]
	[InlineData(0, 1, 1, 4, 0, 0)]
	[InlineData(0, 0, 1, 6, 0, 0)]
	[InlineData(0, 0, 13, 7, 0, 0)]
	public void A_catch_spends_a_shield_then_a_clover_else_ends_the_run(int shields, int clovers, int stage, int state, int shieldsLeft, int cloversLeft)
	{
		gameMain game = Play(stage);
		GUI_Main gui = Gui;
		gui.shield_CountLeft = shields;
		gui.Clover_CountLeft = clovers;
		gui.Clover_TimeLeft = 5;
		
		Catch(game);
		
		Assert.Equal(state, GameValueModify.GamePlayState);
		Assert.Equal(shieldsLeft, gui.shield_CountLeft);
		Assert.Equal(cloversLeft, gui.Clover_CountLeft);
		Assert.Equal(shields > 0, game.GhostCharLenGap == 100);
		Assert.Equal(shields == 0 && clovers > 0 ? 2 : 0, gui.Clover_GhostFrozenTime, 1);
		Assert.Equal(state == 6, Stage.Log.Contains("oneshot Sound/Effect/game_over"));
	}
	
	/// <summary>
	/// A one-second freeze: after 25 frames (0.83 s) the ghost has not moved, after 35 (1.17 s) it
	/// has.
	/// </summary>
	[Fact]
	public void A_frozen_ghost_stays_while_the_hero_runs_on()
	{
		gameMain game = Play(1);
		Gui.Clover_GhostFrozenTime = 1;
		float ghost = game.GhostCurrProgressLen;
		
		Stage.Wait(25);
		
		Assert.Equal(ghost, game.GhostCurrProgressLen);
		Stage.Wait(10);
		Assert.True(game.GhostCurrProgressLen > ghost);
	}
	
	/// <summary>
	/// Stage 13 runs in 300-unit segments: crossing 300, 600 and 900 counts three in
	/// timeTrialValue, keeps the checkpoint index at 0, restarts infinityCaseHeroLen at 900 and
	/// stays in state 4; the count is drawn as digit sprite 3 at (278, 108).
	/// </summary>
	[Fact]
	public void Endless_mode_repeats_its_segments_counting_each_and_never_clears()
	{
		gameMain game = Play(13);
		foreach(int end in new[] { 300, 600, 900 })
		{
			game.progressTotalLen = end - 1;
			Stage.Wait(2);
		}
		
		Assert.Equal(4, GameValueModify.GamePlayState);
		Assert.Equal(0, game.CheckPointCurrIdx);
		Assert.Equal(3, Gui.timeTrialValue);
		Assert.Equal(game.progressTotalLen - 900, game.infinityCaseHeroLen, 3);
		Assert.NotEmpty(At("UI_Res/common/3", 278, 108));
	}
	
	[Theory]
	[InlineData(100, 3)]
	[InlineData(99.9f, 2)]
	[InlineData(50, 2)]
	[InlineData(49.9f, 1)]
	public void Stars_by_the_gap_at_the_clear_are_added_as_keys(float gap, int stars)
	{
		// Stage_Result is called right after Stage.Start with the gap set by hand. Stars step at
		// 100 and 50: 100 gives 3, 99.9 and 50 give 2, 49.9 gives 1, and each star adds a key to
		// the 5 held.
		Stage.Start(0, 3);
		gameMain game = Stage.Camera<gameMain>();
		GameValueModify.MyCostData.nHaveKey = 5;
		game.GhostCharLenGap = gap;
		
		game.Stage_Result(true);
		
		Assert.Equal(stars, (int)Stage.Get(Gui, "nStarNum"));
		Assert.Equal(5 + stars, GameValueModify.MyCostData.nHaveKey);
		Assert.Equal(7, GameValueModify.GamePlayState);
	}
	
	/// <summary>
	/// Arrays count from 0 and stages from 1, so data[stage] is the stage after the one cleared:
	/// clearing 3 unlocks index 3, stage 4. The other theme stays locked, and the endless message
	/// shows only when stage 12 is cleared with index 12 still locked.
	/// </summary>
	[Theory]
	[InlineData(0, 3, false, false)]
	[InlineData(1, 3, false, false)]
	[InlineData(0, 12, false, true)]
	[InlineData(0, 12, true, false)]
	public void A_clear_unlocks_the_next_stage_of_its_theme_and_stage_12_the_endless_mode(int theme, int stage, bool endlessOpen, bool message)
	{
		Stage.Start(theme, stage);
		GameStageData[] data = theme == 0 ? GameValueModify.Thema1_StageData : GameValueModify.Thema2_StageData;
		data[12].bUnLock = endlessOpen;
		
		Stage.Camera<gameMain>().Stage_Result(true);
		
		Assert.True(data[stage].bUnLock);
		Assert.False((theme == 0 ? GameValueModify.Thema2_StageData : GameValueModify.Thema1_StageData)[stage].bUnLock);
		Assert.Equal(message, (bool)Stage.Get(Gui, "bInfinity_UnlockMassage"));
	}
	
	/// <summary>
	/// Without Play, stage 1 stops in state 3 with the hero at 0 and arrows at y 600 and 360. The
	/// drag between them clears the arrows, shows sprite 30, leads to state 4 and stores the flag
	/// in TutoData and the save, so after Retry the run reaches and keeps state 4.
	/// </summary>
	[Fact]
	public void Tutorial_shows_arrows_then_the_gesture_passes_on_the_matching_drag_and_is_not_shown_again()
	{
		Stage.Start(0, 1);
		Stage.WaitState(3, 300);
		gameMain game = Stage.Camera<gameMain>();
		
		Assert.Equal(0, game.progressTotalLen);
		Assert.NotEmpty(At("UI_Res/game_ui/37", 320, 600));
		Assert.NotEmpty(At("UI_Res/game_ui/37", 320, 360));
		Stage.Drag(320, 600, 320, 360);
		Stage.Wait(30);
		Assert.Equal(3, GameValueModify.GamePlayState);
		Assert.Empty(Stage.Draws("UI_Res/game_ui/37"));
		Assert.NotEmpty(Stage.Draws("UI_Res/game_ui/30"));
		Stage.WaitState(4, 40);
		Stage.Wait(2);
		
		Assert.True(GameValueModify.TutoData.Tuto_Stage1_0_Exc);
		Assert.True(StdScLib.gameSave.myData.saveData.Tuto_Stage1_0_Exc);
		Assert.True(game.progressTotalLen > 0);
		game.Retry();
		Stage.WaitState(4);
		Stage.Wait(40);
		Assert.Equal(4, GameValueModify.GamePlayState);
	}
	
	/// <summary>
	/// Progress 149 leads into the Tuto_Stage1_1 tutorial and 299, with that flag set, into the
	/// Hunt one. At 149 a drag from y 360 to 600 passes and the reverse fails; at 299 a drag that
	/// does not move passes and the 600 to 360 drag fails, leaving state 3 and the flag unset.
	/// </summary>
	[Theory]
	[InlineData(149, 320, 360, 320, 600, true)]
	[InlineData(149, 320, 600, 320, 360, false)]
	[InlineData(299, 320, 480, 320, 480, true)]
	[InlineData(299, 320, 600, 320, 360, false)]
	public void A_tutorial_passes_only_on_its_own_gesture(int progress, int x1, int y1, int x2, int y2, bool passes)
	{
		gameMain game = Play(1);
		GameValueModify.TutoData = new GameValueModify.TutorialData { Tuto_Stage1_0_Exc = true, Tuto_Stage1_1_Exc = progress > 150 };
		game.progressTotalLen = progress;
		Stage.WaitState(3, 5);
		Stage.Wait(35);
		
		Stage.Drag(x1, y1, x2, y2);
		Stage.Wait(40);
		
		Assert.Equal(passes ? 4 : 3, GameValueModify.GamePlayState);
		Assert.Equal(passes, progress > 150 ? GameValueModify.TutoData.Tuto_Stage1_Hunt : GameValueModify.TutoData.Tuto_Stage1_1_Exc);
	}
	
	/// <summary>
	/// The drag runs from the first to the last touch. Below 30 on both axes gives 0, and 30 is
	/// enough: (29, 0) gives 0, (30, 0) gives 4. Straight moves give 1 for +y, 2 for -y, 3 for -x,
	/// 4 for +x; diagonals give 5 for (-x, +y), 6 for (+x, +y), 7 for (-x, -y), 8 for (+x, -y).
	/// </summary>
	[Theory]
	[InlineData(20, 20, 0)]
	[InlineData(29, 0, 0)]
	[InlineData(30, 0, 4)]
	[InlineData(0, 40, 1)]
	[InlineData(0, -40, 2)]
	[InlineData(-40, 0, 3)]
	[InlineData(-40, 40, 5)]
	[InlineData(40, 40, 6)]
	[InlineData(-40, -40, 7)]
	[InlineData(40, -40, 8)]
	public void Drag_type_by_direction_with_screen_y_up(float dx, float dy, int type)
	{
		Stage.Fresh();
		Common.firstTouch[0] = new Vector2(300, 400);
		Common.lastTouch[0] = new Vector2(300 + dx, 400 + dy);
		
		Assert.Equal(type, new GameObject("Main Camera").AddComponent<gameMain>().Get_TouchDragType());
	}
	
	/// <summary>
	/// Pause menu buttons at x 320, as used across this class: y 232 music, 352 effects, 472 retry,
	/// 592 leave, 712 resume. Each toggle logs its volume line at once and progress holds until
	/// resume; Escape after a new pause also resumes.
	/// </summary>
	[Fact]
	public void Pause_menu_holds_the_run_switches_music_and_effects_at_once_and_resumes()
	{
		gameMain game = Play(1);
		Stage.Tap(588, 52);
		float hero = game.progressTotalLen;
		Stage.Log.Clear();
		
		Stage.Tap(320, 232);
		Stage.Tap(320, 352);
		
		Assert.Equal(0, GameValueModify.OtherData.BGM_OnOff);
		Assert.Equal(0, GameValueModify.OtherData.SFX_OnOff);
		Assert.Equal(new[] { "volume 0 Sound/BGM/theme0_BG", "volume 0" }, Stage.Log);
		Assert.NotEmpty(Stage.Draws("UI_Res/game_ui/5"));
		Stage.Tap(320, 232);
		Assert.Equal(1, GameValueModify.OtherData.BGM_OnOff);
		Assert.Equal("volume 1 Sound/BGM/theme0_BG", Stage.Log.Last());
		Assert.Equal(hero, game.progressTotalLen);
		
		Stage.Tap(320, 712);
		Assert.Equal(4, GameValueModify.GamePlayState);
		Stage.Tap(588, 52);
		Input.keyUp = KeyCode.Escape;
		Program.Frame();
		Assert.Equal(4, GameValueModify.GamePlayState);
		Stage.Wait(2);
		Assert.True(game.progressTotalLen > hero);
	}
	
	/// <summary>
	/// Retry from the pause menu must reset progress to 0 and the gap to 100, clear the booster
	/// bonus and shields and stop the BGM.
	/// </summary>
	[Fact]
	public void Pause_retry_restarts_the_run_without_item_effects()
	{
		gameMain game = Play(1);
		Gui.ItemBooster_TimeLeft = 3;
		Gui.ItemBooster_SpeedUpVal = 20;
		Gui.shield_CountLeft = 1;
		Stage.Tap(588, 52);
		
		Stage.Tap(320, 472);
		
		Assert.Equal(1, GameValueModify.GamePlayState);
		Assert.Equal(0, game.progressTotalLen);
		Assert.Equal(100, game.GhostCharLenGap);
		Assert.Equal(0, Gui.ItemBooster_SpeedUpVal);
		Assert.Equal(0, Gui.shield_CountLeft);
		Assert.Contains("stop Sound/BGM/theme0_BG", Stage.Log);
		Stage.WaitState(4);
	}
	
	/// <summary>
	/// The game-over screen fades in over loading/3: after 5 frames alpha is between 0.5 and 0.95
	/// and a tap at (320, 232) does nothing yet. After 30 more, one loading/3 draw remains with
	/// four game_ui/6 buttons at y 200 to 560, and the same tap retries.
	/// </summary>
	[Fact]
	public void Game_over_when_caught_fades_in_its_screen_then_retry_restarts()
	{
		gameMain game = Play(1);
		Catch(game);
		Assert.Equal(6, GameValueModify.GamePlayState);
		
		Assert.Contains("oneshot Sound/Effect/game_over", Stage.Log);
		Assert.Empty(Stage.Draws("UI_Res/game_ui/59"));
		Stage.Wait(5);
		Assert.InRange(Stage.Draws("UI_Res/loading/3").Last().alpha, 0.5f, 0.95f);
		Assert.NotEmpty(Stage.Draws("UI_Res/game_ui/59"));
		Stage.Tap(320, 232);
		Assert.Equal(6, GameValueModify.GamePlayState);
		Stage.Wait(30);
		Assert.Single(Stage.Draws("UI_Res/loading/3"));
		Assert.Equal(4, At("UI_Res/game_ui/6", 288, 560).Length + At("UI_Res/game_ui/6", 288, 200).Length + At("UI_Res/game_ui/6", 288, 320).Length + At("UI_Res/game_ui/6", 288, 440).Length);
		
		Stage.Tap(320, 232);
		
		Assert.Equal(1, GameValueModify.GamePlayState);
		Assert.Equal(0, game.progressTotalLen);
		Stage.WaitState(4);
		Stage.Wait(31);
		// A second catch after the retry must fade in again from the start.
		Catch(game);
		Stage.Wait(5);
		Assert.InRange(Stage.Draws("UI_Res/loading/3").Last().alpha, 0.5f, 0.95f);
		Stage.Wait(35);
		Stage.Tap(320, 232);
		Assert.Equal(1, GameValueModify.GamePlayState);
	}
	
	[Fact]
	public void Items_used_are_counted_once_however_the_run_ends_and_emptied_slots_are_saved()
	{
		// One item is used in the first run and one after the pause retry; with the retry after
		// the catch, the save, read back through a new GameSave, must count 2 items with all six
		// slots saved empty.
		gameMain game = Play(1);
		GameValueModify.MyCostData.ItemSlot = new[] { 0, 0, 1, 1, 0, 0 };
		Stage.Tap(270, 908);
		Stage.Tap(588, 52);
		Stage.Tap(320, 472);
		Stage.WaitState(4);
		Stage.Wait(31);
		Stage.Tap(369, 908);
		
		Catch(game);
		Stage.Wait(40);
		Stage.Tap(320, 232);
		
		GameSave saved = new GameSave();
		Assert.Equal(2, saved.achieveData.nItemUse);
		Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, saved.myData.saveData.ItemSlot);
		Assert.Equal(1, GameValueModify.GamePlayState);
	}
	
	[Fact]
	public void Endless_result_rolls_the_time_and_shows_the_new_record()
	{
		// On the endless stage a catch leads to state 7, not 6, and after 70 frames stage_clear
		// sprites 3 and 6 and high_score must appear.
		gameMain game = Play(13);
		Catch(game);
		Assert.Equal(7, GameValueModify.GamePlayState);
		
		Stage.Wait(70);
		
		Assert.NotEmpty(Stage.Draws("UI_Res/stage_clear/3"));
		Assert.NotEmpty(Stage.Draws("UI_Res/stage_clear/6"));
		Assert.Contains("oneshot Sound/Effect/high_score", Stage.Log);
	}
	
	[Theory]
	[InlineData(1, false, 320, 352, 6, 1, 5)]
	[InlineData(1, true, 320, 352, 1, 2, 5)]
	[InlineData(1, false, 320, 472, 8, 1, 1)]
	[InlineData(1, false, 320, 592, 8, 1, 0)]
	public void Game_over_buttons(int stage, bool nextOpen, int x, int y, int state, int nextStage, int shopMove)
	{
		// Game-over buttons at x 320: y 352 moves on to stage 2 in the same gameMain, with four
		// checkpoints, only if stage 2 is unlocked and otherwise stays in 6; y 472 and 592 reach
		// state 8 and load MainMenu with shop move 1 or 0 in place of the 5 set here.
		gameMain game = Play(stage);
		GameValueModify.Thema1_StageData[1].bUnLock = nextOpen;
		GameValueModify.MainMenuShopMoveState = 5;
		Catch(game);
		Stage.Wait(40);
		
		Stage.Tap(x, y);
		Stage.Wait(30);
		
		Assert.Equal(state, GameValueModify.GamePlayState);
		Assert.Equal(nextStage, GameValueModify.GameModeState);
		Assert.Equal(state == 8, Stage.Log.Contains("level MainMenu"));
		Assert.Equal(shopMove, GameValueModify.MainMenuShopMoveState);
		Assert.Same(game, Stage.Camera<gameMain>());
		Assert.Equal(nextStage == 2 ? 4 : 3, game.CheckPointLength.Length);
	}
	
	[Fact]
	public void Stage_result_walks_fills_the_star_bar_rolls_the_time_counts_keys_and_shows_the_new_record()
	{
		gameMain game = Play(1);
		Transform hero = GameObject.Find("Main Camera").transform.Find("Main_Char");
		Clear(game, 150);
		Stage.Log.Clear();
		
		Stage.Wait(1300);
		
		// Over 1300 frames, about 43 seconds, the walk plays WALK, TRUN_JUMP, JUMP and JUMP_WAIT
		// in that order and ends at z 20. Three stars give three star sounds, three get_key, about
		// 60 score ticks and high_score; the star particles carry the (Clone) name that
		// Object.Instantiate gives.
		Assert.Equal(new[] { "WALK", "TRUN_JUMP", "JUMP", "JUMP_WAIT" }, Stage.Log.Where(line => line.StartsWith("animation")).Select(line => line.Substring(10)).Distinct());
		Assert.Equal(20, hero.position.z, 1);
		Assert.Equal(new[] { "star_0", "star_1", "star_2", "get_key", "get_key", "get_key", "high_score" }, Stage.Log.Where(line => line.StartsWith("oneshot") && !line.EndsWith("/score")).Select(line => line.Substring(21)));
		Assert.InRange(Stage.Log.Count(line => line == "oneshot Sound/Effect/score"), 59, 61);
		Assert.All((GameObject[])Stage.Get(Gui, "StarParticleObj"), star => Assert.Equal("star(Clone)", star.name));
		// The star bar sprite sits 57 pixels right of 320, the time is spelled on row y 378 as in
		// the HUD check, and digit 3 is drawn at (184, 528).
		Assert.NotEmpty(At("UI_Res/stage_clear/1", 320 + 57, 480));
		float time = Gui.gameProgressTime;
		Assert.Equal(string.Format("00:{0:00}:{1:00}", (int)time, (int)(time % 1f / 0.01f)), string.Concat(Player.Draws.Where(draw => draw.rect.y == 378).Select(draw => draw.name == "UI_Res/common/10" ? ":" : draw.name.Substring(14))));
		Assert.NotEmpty(At("UI_Res/common/3", 184, 528));
		Assert.NotEmpty(Stage.Draws("UI_Res/stage_clear/6"));
	}
	
	[Theory]
	[InlineData(70, "TRUN_JUMP", "JUMP")]
	[InlineData(20, "N_TRUN", "N_READY", "N_DORIDORI")]
	public void Result_walk_jumps_for_two_stars_and_shakes_the_head_below(float gap, params string[] after)
	{
		// Gap 70 gives two stars and TRUN_JUMP then JUMP; gap 20 gives one star and N_TRUN,
		// N_READY, N_DORIDORI. Only the first distinct names after WALK are compared.
		gameMain game = Play(1);
		Clear(game, gap);
		Stage.Log.Clear();
		
		Stage.Wait(300);
		
		Assert.Equal(new[] { "WALK" }.Concat(after), Stage.Log.Where(line => line.StartsWith("animation")).Select(line => line.Substring(10)).Distinct().Take(after.Length + 1));
	}
	
	[Theory]
	[InlineData(0, 1, 320, 232, 1, 0, 1, 5)]
	[InlineData(0, 1, 320, 472, 8, 0, 2, 1)]
	[InlineData(0, 12, 320, 472, 8, 1, 1, 1)]
	[InlineData(1, 12, 320, 472, 8, 1, 12, 1)]
	[InlineData(0, 1, 320, 592, 8, 0, 1, 0)]
	[InlineData(0, 13, 320, 352, 8, 0, 13, 0)]
	public void Result_buttons(int theme, int stage, int x, int y, int state, int nextTheme, int nextStage, int shopMove)
	{
		// Stage 13 reaches its result by a catch, the others by Clear with three stars, and 210
		// frames pass before the tap.
		gameMain game = Play(stage, theme);
		GameValueModify.MainMenuShopMoveState = 5;
		if(stage == 13) Catch(game);
		else Clear(game, 150);
		Stage.Wait(210);
		
		// Result buttons at x 320: y 232 retries (state 1); y 472 goes to the menu with shop move
		// 1 and the next stage selected, theme 0 stage 12 leading to theme 1 stage 1 while theme 1
		// stage 12 keeps 12; y 592 goes with shop move 0 and the stage unchanged; on stage 13 y
		// 352 goes to the menu.
		Stage.Tap(x, y);
		Stage.Wait(30);
		
		Assert.Equal(state, GameValueModify.GamePlayState);
		Assert.Equal(nextTheme, GameValueModify.ThemaSelectState);
		Assert.Equal(nextStage, GameValueModify.GameModeState);
		Assert.Equal(state == 8, Stage.Log.Contains("level MainMenu"));
		Assert.Equal(shopMove, GameValueModify.MainMenuShopMoveState);
	}
	
	[Fact]
	public void Stage_progress_stores_the_record_and_next_stage_reloads_the_table_in_place()
	{
		gameMain game = Play(1);
		Clear(game, 150);
		float time = Gui.gameProgressTime;
		Stage.Wait(210);
		
		// Next stage at (320, 352): stage 1's record saves as 3 stars, score 400, the clear time
		// and cleared, and stage 2 loads into the same gameMain with four checkpoints of 225
		// making its length of 900.
		Stage.Tap(320, 352);
		
		GameStageData record = StdScLib.gameSave.myData.saveData.Theme1_SaveData[0];
		Assert.Equal(new object[] { 3, 400, time, true }, new object[] { record.nStar, record.Score, record.timeRecord, record.clear });
		Assert.True(GameValueModify.Thema1_StageData[1].bUnLock);
		Assert.Equal(2, GameValueModify.GameModeState);
		Assert.Equal(1, GameValueModify.GamePlayState);
		Assert.Same(game, Stage.Camera<gameMain>());
		Assert.Equal(new[] { 225, 225, 225, 225 }, game.CheckPointLength);
		Assert.Equal(900, Gui.StageTotalLength);
		Assert.Equal(0, game.progressTotalLen);
		Assert.Contains("stop Sound/BGM/theme0_result", Stage.Log);
		Stage.WaitState(4);
	}
	
	[Fact]
	public void Next_stage_past_stage_12_of_theme_0_loads_the_Theme1_scene()
	{
		// After theme 0 stage 12, next stage goes to theme 1 stage 1: state 8 with Load_Percent 0
		// at the tap, level Theme1 after 31 frames and a new gameMain with checkpoints 150, 150
		// and 100.
		gameMain game = Play(12);
		GameValueModify.Thema2_StageData[0].bUnLock = true;
		Clear(game, 150);
		Stage.Wait(210);
		
		Stage.Tap(320, 352);
		Assert.Equal(8, GameValueModify.GamePlayState);
		Assert.Equal(0, GameValueModify.Load_Percent);
		Stage.Wait(31);
		
		Assert.Equal("level Theme1", Stage.Log.Last(line => line.StartsWith("level")));
		Assert.Equal(1, GameValueModify.ThemaSelectState);
		Assert.Equal(1, GameValueModify.GameModeState);
		Assert.NotSame(game, Stage.Camera<gameMain>());
		Assert.Equal(new[] { 150, 150, 100 }, Stage.Camera<gameMain>().CheckPointLength);
		Stage.WaitState(4);
		Assert.Contains("play Sound/BGM/theme1_BG", Stage.Log);
	}
	
	[Fact]
	public void Leaving_tears_down_to_the_loading_screen_and_loads_the_menu_after_a_second()
	{
		// Leaving at (320, 592): the next frame draws loading/0 and not game_ui/0, MainMenu is not
		// yet loaded after 29 frames and is after 31, and SaveData.xml exists by then.
		Play(1);
		Stage.Tap(588, 52);
		
		Stage.Tap(320, 592);
		
		Assert.Equal(8, GameValueModify.GamePlayState);
		Stage.Wait(1);
		Assert.NotEmpty(Stage.Draws("UI_Res/loading/0"));
		Assert.Empty(Stage.Draws("UI_Res/game_ui/0"));
		Stage.Wait(28);
		Assert.DoesNotContain("level MainMenu", Stage.Log);
		Stage.Wait(2);
		Assert.Contains("level MainMenu", Stage.Log);
		Assert.True(Program.bRunEnded);
		Assert.Equal(0, GameValueModify.MainMenuShopMoveState);
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "SaveData.xml")));
	}
	
	[Theory]
	[InlineData(2, 100, 50, true, 3, 100, 50, true, true)]
	[InlineData(2, 100, 50, true, 2, 101, 50, true, true)]
	[InlineData(2, 100, 50, true, 2, 100, 49, true, true)]
	[InlineData(2, 100, 0, true, 2, 100, 60, true, true)]
	[InlineData(2, 100, 50, false, 2, 100, 50, true, true)]
	[InlineData(2, 100, 50, true, 2, 100, 50, true, false)]
	[InlineData(2, 100, 50, true, 1, 90, 60, false, false)]
	public void Record_merge_keeps_the_best_of_each_field(int stars, int score, float time, bool clear, int newStars, int newScore, float newTime, bool newClear, bool changed)
	{
		// Each field keeps its better value: more stars, higher score, lower time with a stored 0
		// taking the new time, and clear if either was. It returns whether any field changed: 0
		// replaced by 60 counts, while equal values or a worse result give false.
		Stage.Fresh();
		GameStageData record = new GameStageData { nStar = stars, Score = score, timeRecord = time, clear = clear };
		
		Assert.Equal(changed, new GameObject("Main Camera").AddComponent<GUI_Main>().GameStageData_CheckSave(record, newStars, newScore, newTime, newClear));
		
		Assert.Equal(Math.Max(stars, newStars), record.nStar);
		Assert.Equal(Math.Max(score, newScore), record.Score);
		Assert.Equal(time == 0 ? newTime : Math.Min(time, newTime), record.timeRecord);
		Assert.Equal(clear || newClear, record.clear);
	}
	
	[Theory]
	[InlineData(0, 3, 0, 3, true)]
	[InlineData(0, 3, 1, 3, false)]
	[InlineData(0, 12, 1, 0, true)]
	[InlineData(0, 12, 0, 12, false)]
	[InlineData(0, 13, -1, 0, false)]
	[InlineData(1, 3, 1, 3, true)]
	[InlineData(1, 3, 0, 3, false)]
	[InlineData(1, 12, -1, 0, false)]
	public void Next_stage_unlock_rules(int theme, int stage, int openTheme, int openIndex, bool unlocked)
	{
		// Every entry of both themes is replaced so only the given index of the given theme is
		// unlocked, or all when openTheme is -1. Stage 3 checks its own theme at index 3, theme 0
		// stage 12 checks theme 1 index 0, and theme 1 stage 12 and stage 13 give false even with
		// all unlocked.
		Stage.Fresh();
		GameValueModify.ThemaSelectState = theme;
		GameValueModify.GameModeState = stage;
		for(int i = 0; i < 13; ++i)
		{
			GameValueModify.Thema1_StageData[i] = new GameStageData { bUnLock = openTheme < 0 || (openTheme == 0 && i == openIndex) };
			GameValueModify.Thema2_StageData[i] = new GameStageData { bUnLock = openTheme < 0 || (openTheme == 1 && i == openIndex) };
		}
		
		Assert.Equal(unlocked, new GameObject("Main Camera").AddComponent<GUI_Main>().Get_UnLockNextStage());
	}
}
