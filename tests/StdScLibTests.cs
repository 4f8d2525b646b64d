using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class StdScLibFader : MonoBehaviour
{
	void OnGUI()
	{
		StdScLib.Fade_InOut_Proc();
	}
}

public class StdScLibTests
{
	static SoundManager Sounds(int kind, int bgm, int sfx)
	{
		Stage.Fresh();
		SoundManager sound = new GameObject("Sound_Manager").AddComponent<SoundManager>();
		Player.Frame();
		sound.SoundInit(kind, bgm, sfx);
		return sound;
	}
	
	static void Fill(object data, int seed)
	{
		int i = seed;
		foreach(FieldInfo field in data.GetType().GetFields())
		{
			if(field.FieldType == typeof(int)) field.SetValue(data, i);
			if(field.FieldType == typeof(float)) field.SetValue(data, i + 0.5f);
			if(field.FieldType == typeof(bool)) field.SetValue(data, i % 2 == 0);
			++i;
		}
	}
	
	static List<object> Runtime()
	{
		return new List<object> { GameValueModify.MyCostData, GameValueModify.OtherData, GameValueModify.TutoData, GameValueModify.OTD_Achieve, GameValueModify.Thema1_StageData, GameValueModify.Thema2_StageData };
	}
	
	static string Xml(IEnumerable<object> data)
	{
		StringWriter text = new StringWriter();
		foreach(object one in data) new XmlSerializer(one.GetType()).Serialize(text, one);
		return text.ToString();
	}
	
	static LibFile Items()
	{
		Stage.Fresh();
		LibFile items = new LibFile();
		items.loadFile("Data/ItemData");
		return items;
	}
	
	static byte[] Table(params string[][] rows)
	{
		List<byte> bytes = new List<byte>();
		void Int(int value) => bytes.AddRange(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
		
		Int(rows.Length);
		Int(rows[0].Length);
		foreach(string cell in rows.SelectMany(row => row))
		{
			byte[] text = Encoding.UTF8.GetBytes(cell);
			bytes.Add(1);
			Int(text.Length);
			bytes.AddRange(text);
		}
		return bytes.ToArray();
	}
	
	[Fact]
	public void Sound_manager_plays_pauses_stops_and_toggles_with_on_off_volumes()
	{
		SoundManager sound = Sounds(1, 0, 3);
		
		sound.Play_Bgm(0);
		Assert.True(sound.SoundIsPlaying(0));
		sound.Play_Effect(28);
		sound.Pause_Bgm();
		Assert.False(sound.SoundIsPlaying(0));
		sound.Play_Bgm(1);
		sound.Play_Bgm(0);
		Assert.False(sound.SoundIsPlaying(0));
		sound.Stop_Bgm(0);
		sound.Play(0);
		sound.Volume(1, 2, 0.5f);
		
		Assert.Equal(new[] { "volume 0 Sound/BGM/theme0_BG", "volume 1", "play Sound/BGM/theme0_BG", "oneshot Sound/Effect/get_key", "pause Sound/BGM/theme0_BG", "play Sound/BGM/theme0_result", "stop Sound/BGM/theme0_result", "stop Sound/BGM/theme0_BG", "play Sound/BGM/theme0_BG", "volume 0.5 Sound/Effect/score" }, Stage.Log);
	}
	
	[Theory]
	[InlineData(0, "Sound/BGM/MenuBG", "Sound/Effect/Unlock", 2)]
	[InlineData(1, "Sound/BGM/theme0_BG", "Sound/BGM/theme0_result", 33)]
	[InlineData(2, "Sound/BGM/theme1_BG", "Sound/BGM/theme1_result", 33)]
	[InlineData(3, null, null, 0)]
	public void SoundInit_loads_the_clips_of_its_kind(int kind, string bgm, string result, int loaded)
	{
		SoundManager sound = Sounds(kind, 1, 1);
		
		Assert.Equal(bgm, sound.audioClips[0]?.name);
		Assert.Equal(result, sound.audioClips[1]?.name);
		Assert.Equal(loaded, sound.audioClips.Count(clip => clip != null));
		Assert.All(sound.audioClips.Where(clip => clip != null), clip => Assert.Equal(sound.Get_SoundFileName(kind, System.Array.IndexOf(sound.audioClips, clip)), clip.name));
	}
	
	[Theory]
	[InlineData(0, 2)]
	[InlineData(1, 33)]
	[InlineData(2, -1)]
	[InlineData(3, 0)]
	public void Sound_file_names_outside_the_kinds_table_are_null(int kind, int index)
	{
		Assert.Null(Sounds(1, 1, 1).Get_SoundFileName(kind, index));
	}
	
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void Save_and_load_give_back_records_slots_keys_tutorials_sound_and_achievements(int parity)
	{
		Stage.Fresh();
		StdScLib.GameDataLoad();
		List<object> data = Runtime().Take(4).Concat(GameValueModify.Thema1_StageData).Concat(GameValueModify.Thema2_StageData).ToList();
		for(int i = 0; i < data.Count; ++i) Fill(data[i], 20 * i + parity);
		GameValueModify.MyCostData.ItemSlot = new[] { -1, 0, 3, 8, 5, 2 + parity };
		
		StdScLib.GameDataSave();
		StdScLib.Achive_DataSave();
		string saved = Xml(Runtime());
		string path = Application.persistentDataPath;
		Stage.Fresh();
		Application.persistentDataPath = path;
		StdScLib.gameSave = new GameSave();
		StdScLib.GameDataLoad();
		StdScLib.Achive_DataLoad();
		
		Assert.Equal(saved, Xml(Runtime()));
	}
	
	[Fact]
	public void With_no_save_only_theme_0_stage_1_is_unlocked_slots_are_empty_and_sound_is_on()
	{
		Stage.Fresh();
		for(int i = 0; i < 4; ++i) Fill(Runtime()[i], 20 * i);
		GameValueModify.MyCostData.ItemSlot[0] = 3;
		
		StdScLib.GameDataLoad();
		StdScLib.Achive_DataLoad();
		
		Assert.Equal(Xml(new object[] { new GameValueModify.CostData(), new GameValueModify.OptionData(), new GameValueModify.TutorialData(), new GameSave.AchieveData() }), Xml(Runtime().Take(4)));
		Assert.Equal(Enumerable.Range(0, 26).Select(i => i == 0), GameValueModify.Thema1_StageData.Concat(GameValueModify.Thema2_StageData).Select(stage => stage.bUnLock));
	}
	
	[Fact]
	public void Data_tables_read_rows_cells_and_strings()
	{
		LibFile items = Items();
		LibFile strings = new LibFile { fileData = Table(new[] { "", "key", "한글" }, new[] { "", "", "ghost" }) };
		
		Assert.Equal(8, StdScLib.Get_Data_nRow(items));
		Assert.Equal(3, StdScLib.Get_FilePosData(3, 1, items));
		Assert.Equal(20, StdScLib.Get_FilePosData(3, 2, items));
		Assert.Equal(4, StdScLib.Get_FilePosData_FirstNoSkip(3, 0, items));
		Assert.Equal(1, StdScLib.Get_FilePosData_FirstNoSkip(4, 3, items));
		items.nLoadFilePos = 17;
		Assert.Equal(5, StdScLib.Get_FilePosData(7, 1, items));
		Assert.Equal("key", StdScLib.Get_FileString(0, 0, strings));
		Assert.Equal("ghost", StdScLib.Get_FileString(1, 1, strings));
		Assert.Equal("한글", StdScLib.Get_FileString_UTF8(0, 1, strings));
		Assert.Equal("", StdScLib.Get_FileString_UTF8(1, 0, strings));
	}
	
	[Theory]
	[InlineData(8, 1)]
	[InlineData(0, 4)]
	[InlineData(7, 4)]
	public void Table_cells_past_the_last_row_or_column_read_minus_2(int row, int cell)
	{
		LibFile items = Items();
		
		Assert.Equal(-2, StdScLib.Get_FilePosData(row, cell - 1, items));
		Assert.Equal(-2, StdScLib.Get_FilePosData_FirstNoSkip(row, cell, items));
	}
	
	[Theory]
	[InlineData(false, " Get_FileString - Row & Col OverFlow ")]
	[InlineData(true, " Get_FileString_UTF8 - Row & Col OverFlow ")]
	public void String_cells_past_the_last_column_log_the_overflow(bool utf8, string overflow)
	{
		Stage.Fresh();
		LibFile strings = new LibFile { fileData = Table(new[] { "", "key", "ghost" }, new[] { "", "", "" }) };
		
		for(int col = 1; col <= 2; ++col)
		{
			if(utf8) StdScLib.Get_FileString_UTF8(0, col, strings);
			else StdScLib.Get_FileString(0, col, strings);
		}
		
		Assert.Equal(new[] { overflow }, Stage.Log);
	}
	
	[Fact]
	public void LibFile_reads_little_endian_short_and_int_big_endian_intJ_and_unsigned_bytes_moving_on()
	{
		LibFile file = new LibFile { fileData = new byte[] { 0x00, 0x80, 0x01, 0x02, 0x03, 0x84, 0x81, 0x02, 0x03, 0x04, 0xFE } };
		
		Assert.Equal((short)-32768, file.fsReadShort());
		Assert.Equal(2, file.nLoadFilePos);
		Assert.Equal(unchecked((int)0x84030201), file.fsReadInt());
		Assert.Equal(6, file.nLoadFilePos);
		Assert.Equal(unchecked((int)0x81020304), file.fsReadIntJ());
		Assert.Equal(10, file.nLoadFilePos);
		Assert.Equal(254, file.fsReadUByte());
		Assert.Equal(11, file.nLoadFilePos);
	}
	
	[Fact]
	public void Fade_and_loading_screen_cover_the_screen_and_fill_the_bar_by_load_percent()
	{
		Stage.Start(0, 1);
		GameValueModify.GamePlayState = 8;
		GameValueModify.Load_Percent = 50;
		new GameObject("Fader").AddComponent<StdScLibFader>();
		
		StdScLib.FadeOut();
		Stage.Wait(1);
		Draw fade = Stage.Draws("UI_Res/loading/3").Single();
		Assert.Equal(new Rect(0, 0, 640, 960), fade.rect);
		Assert.Equal(1f / 30, fade.alpha, 5);
		Assert.Equal(new Rect(288, 448, 64, 64), Stage.Draws("UI_Res/loading/0").Single().rect);
		Assert.Equal(new Rect(288, 544, 32, 64), Stage.Draws("UI_Res/loading/1").Single().rect);
		
		StdScLib.FadeIn();
		Stage.Wait(1);
		Assert.Equal(29f / 30, Stage.Draws("UI_Res/loading/3").Single().alpha, 5);
	}
	
	[Theory]
	[InlineData(0.99f, 1f, 1f)]
	[InlineData(0.01f, -1f, 0f)]
	public void Fade_alpha_is_clamped_to_0_and_1(float alpha, float dir, float clamped)
	{
		Stage.Start(0, 1);
		GameValueModify.GamePlayState = 8;
		new GameObject("Fader").AddComponent<StdScLibFader>();
		GameValueModify.alpha = alpha;
		GameValueModify.fadeDir = dir;
		
		Stage.Wait(1);
		
		Assert.Equal(clamped, GameValueModify.alpha);
		Assert.Equal(clamped, Stage.Draws("UI_Res/loading/3").Single().alpha);
	}
	
	[Fact]
	public void AniLoopPlay_plays_Take_001_only_while_playing()
	{
		Stage.Start(0, 1);
		Animation ghost = GameObject.Find("Ghost").animation;
		
		Stage.WaitState(4);
		Assert.DoesNotContain("animation Take 001", Stage.Log);
		Stage.Wait(1);
		Assert.True(ghost.IsPlaying("Take 001"));
		GameValueModify.GamePlayState = 5;
		Stage.Wait(1);
		Assert.False(ghost.IsPlaying("Take 001"));
		GameValueModify.GamePlayState = 4;
		Stage.Wait(1);
		Assert.Equal(2, Stage.Log.Count(line => line == "animation Take 001"));
	}
}
