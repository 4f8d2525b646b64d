/*
 * Gathers several small Unity helpers used across the game. A point-in-rectangle test and a sound
 * manager: the manager adds three AudioSources, loads clips by index from Resources and plays
 * music on source 0 and one-shot effects on source 1. Static helpers copy progress and achievement
 * values between the GameSave object and the GameValueModify globals, read cells from a row/column
 * table held in a LibFile, and draw a full-screen fade. A touch component turns finger and mouse
 * input into press/move/release states in the Common arrays and drives grp scrolling, and a last
 * component loops a model animation only while GamePlayState is 4.
 */
using UnityEngine;

[System.Serializable]
public class LibMath
{
    /// <summary>
    /// The comparisons are strict, so a point on the border is outside: with rect 0,0,10,10, x = 5
    /// hits, while x = 0 or x = 10 misses.
    /// </summary>
    public virtual bool isCollision(int x, int y, int rectX, int rectY, int rectW, int rectH) { return x > rectX && x < rectX + rectW && y > rectY && y < rectY + rectH; }

}//LibMath Class

[System.Serializable]
public class SoundManager:MonoBehaviour
{
	/// <summary>
	/// 33 matches the clip indices 0–32 that Get_SoundFileName maps for kinds 1 and 2. Start sizes
	/// both arrays with these values.
	/// </summary>
	public readonly int SOUND_CLIP_MAXNB = 33;
	public readonly int SOUND_SOURCE_MAXNB = 3;
	
	public AudioClip[] audioClips;	
	public AudioSource[] audioSources;
	
	/// <summary>
	/// Start must run before SoundInit, because SoundInit writes into the arrays created here.
	/// </summary>
	public virtual void Start()
	{
		audioClips = new AudioClip[SOUND_CLIP_MAXNB];		
		audioSources = new AudioSource[SOUND_SOURCE_MAXNB];
	}
	
	/// <summary>
	/// Sets up three sources: 0 is looping music, 1 is effects, 2 is a second looping source. Type
	/// selects which clip table is loaded, and each volume flag turns its channel on or off.
	/// </summary>
	public virtual void SoundInit(int Type, int BgmVolume, int EffectVolume)
	{
		int i;
		
		for(i=0; i< SOUND_SOURCE_MAXNB; ++i)//< sound source 3개 생성 
			audioSources[i] = gameObject.AddComponent("AudioSource") as AudioSource;
		
		// Type 0 loads only slots 0 and 1, so other clip indices stay null. A Type outside 0–2
		// loads no clips at all.
		if(Type == 0)
		{
			for(i=0; i<2; ++i)
				audioClips[i] = (AudioClip)Resources.Load (Get_SoundFileName(Type, i)); 
		}
		else if(Type == 1 ||  Type == 2)
		{
			for(i=0; i< SOUND_CLIP_MAXNB; ++i)
				audioClips[i] = (AudioClip)Resources.Load (Get_SoundFileName(Type, i));
			
		}
		
		// Source 0 starts with clip 0 as looping music. Source 2 loops but gets no clip here; it
		// gets one through Volume(2, n, v), Play(2, n) or Stop(2, n).
		audioSources[0].clip = audioClips[0];		
		audioSources[0].loop = true;		
		audioSources[0].playOnAwake = false;		
		audioSources[0].rolloffMode = AudioRolloffMode.Linear;
		
        audioSources[1].playOnAwake = false;
		audioSources[1].rolloffMode = AudioRolloffMode.Linear;

		audioSources[2].loop = true;
		audioSources[2].playOnAwake = false;
		audioSources[2].rolloffMode = AudioRolloffMode.Linear;
		
		// Any nonzero flag gives full volume 1 and only 0 mutes. These calls set sources 0 and 1
		// only, so source 2 keeps its own volume.
		if(BgmVolume == 0)		BGMVolume(0f);
		else					BGMVolume(1f);
		
		if(EffectVolume == 0)	this.EffectVolume (0f);
		else					this.EffectVolume(1f);
	}
	
	public virtual void Volume (int index, float volume)//< 볼륨 조절 
	{
		audioSources[index].volume = volume;
	}

	public virtual void Play(int index)//< 사운드 플레이 
	{
		audioSources[index].Play();
	}

	public virtual void Stop(int index)//< 스탑 
	{
		audioSources[index].Stop();
	}

	/// <summary>
	/// Swaps the clip and sets the volume without starting playback.
	/// </summary>
	public virtual void Volume (int index, int soundNum, float volume)//< 번호와 볼륨 설정 
	{
		audioSources[index].clip = audioClips[soundNum];
		audioSources[index].volume = volume;
	}
	
	public virtual void BGMVolume(float volume)//< BGM 볼륨 조절 
	{
		Volume(0, volume);	
	}
	
	public virtual void EffectVolume (float volume)//< 이펙트 볼륨 조절	
	{
		Volume(1, volume);	
	}
	
	/// <summary>
	/// Acts as a toggle. If the source is playing, the call only stops it and ignores soundNum, so
	/// Play_Bgm(5) during music stops the music and a second call starts clip 5.
	/// </summary>
	public virtual void Play(int index, int soundNum)
	{
			if(audioSources[index].isPlaying)
				audioSources[index].Stop();
			else
			{
				audioSources[index].clip = audioClips[soundNum];	
				audioSources[index].Play();
			}
	}
	
	public virtual void Pause_Bgm()
	{
			if(audioSources[0].isPlaying)
				audioSources[0].Pause();
	}

	/// <summary>
	/// PlayOneShot leaves the clip of source 1 unchanged and lets effects overlap. Each shot is
	/// scaled by the volume set through EffectVolume.
	/// </summary>
	public virtual void Play_Effect(int soundNum)
	{
			audioSources[1].PlayOneShot(audioClips[soundNum]);
	}
	
	public virtual void Play_Bgm(int soundNum)
	{
			Play(0, soundNum);	
	}
	
	/// <summary>
	/// Leaves soundNum set as the clip of source 0, so a later Play(0) starts that clip.
	/// </summary>
	public virtual void Stop_Bgm(int soundNum)
	{
			Stop(0, soundNum);	
	}
	
	public virtual void Stop(int index, int soundNum)
	{
			audioSources[index].clip = audioClips[soundNum];
			audioSources[index].Stop();
	}
	
	public virtual bool SoundIsPlaying(int index)
	{
		return audioSources[index].isPlaying;
	}
	
    public virtual void AllStop()
    {
        int i;
        for (i = 0; i < SOUND_SOURCE_MAXNB; ++i) audioSources[i].Stop();
    }
	
	/// <summary>
	/// Only clears the array entries. The AudioSource components added in SoundInit stay on the
	/// GameObject, and later calls through these methods reach null entries.
	/// </summary>
	public virtual void Destroy()
	{
		int i;
		for(i=0; i< SOUND_CLIP_MAXNB; ++i)
			audioClips[i] = null;
		
		for(i=0; i< SOUND_SOURCE_MAXNB; ++i)
			audioSources[i] = null;
	}
	
	/// <summary>
	/// Index 0 is the music and index 1 the result or unlock clip. Kinds 1 and 2 differ only in
	/// those two music paths and share effects 2–32.
	/// </summary>
	public virtual string Get_SoundFileName(int kind, int index)
	{
		if(kind == 0)
		{
			switch(index)
			{
				case 0: return "Sound/BGM/MenuBG";
				case 1: return "Sound/Effect/Unlock";
			}
		}
		else if(kind == 1 || kind== 2)
		{
			switch(index)
			{
				case 0:
					if(kind == 1) 		return "Sound/BGM/theme0_BG";
					else				return "Sound/BGM/theme1_BG";
					
				case 1:
					if(kind == 1) 		return "Sound/BGM/theme0_result";
					else				return "Sound/BGM/theme1_result";
				
				case 2: 					return "Sound/Effect/score";	
				case 3: 					return "Sound/Effect/PushPull";	
				case 4: 					return "Sound/Effect/Slide";	
				case 5:  					return "Sound/Effect/start";
				case 6:  					return "Sound/Effect/beep";	
				case 7: 					return "Sound/Effect/door_crash";	
				case 8: 					return "Sound/Effect/object_crash";	
				case 9: 					return "Sound/Effect/gas";	
				case 10: 					return "Sound/Effect/ghost";	
				case 11: 					return "Sound/Effect/glue";	
				case 12: 					return "Sound/Effect/gas_mask";		
				case 13: 					return "Sound/Effect/spike";	
				case 14: 					return "Sound/Effect/shield";	
				case 15: 					return "Sound/Effect/running";	
				case 16: 					return "Sound/Effect/clover";	
				case 17: 					return "Sound/Effect/lightning";	
				case 18: 					return "Sound/Effect/item_0";	
				case 19: 					return "Sound/Effect/sand_hour";
				case 20: 					return "Sound/Effect/slash";	
				case 21: 					return "Sound/Effect/star_0";	
				case 22: 					return "Sound/Effect/star_1";	
				case 23: 					return "Sound/Effect/star_2";	
				case 24: 					return "Sound/Effect/high_score";	
				case 25: 					return "Sound/Effect/check_point";	
				case 26: 					return "Sound/Effect/game_over";
				case 27:					return "Sound/Effect/have_key";
				case 28:					return "Sound/Effect/get_key";
				case 29:					return "Sound/Effect/danger";
				case 30:					return "Sound/Effect/time_0";
				case 31:					return "Sound/Effect/devil";
				case 32:					return "Sound/Effect/break_glass";
			}		
		}
    
		// Returned for any kind or index the switches do not cover.
		return null;
	}
	  
	public virtual void Update () {}
	public virtual void Main () {}
}//SoundManager.cs

[System.Serializable]
public class StdScLib : MonoBehaviour
{
	/// <summary>
	/// Created once when the class is loaded and shared by every caller. touchEvent reaches grp
	/// through here for scrolling.
	/// </summary>
	public static LibGraphics grp = new LibGraphics();	
    public static LibMath math =  new LibMath();
	public static GameSave gameSave = new GameSave();
	
    public static Font font;
	public static float FPS_Value;

    /// <summary>
    /// Copies in the opposite direction from Achive_DataSave, field for field. Nothing is read from
    /// disk here, so gameSave.achieveData must already hold the loaded values. A new achievement
    /// field must be added to both methods.
    /// </summary>
    public static void  Achive_DataLoad ()
	{
		GameValueModify.OTD_Achieve.nPerfect = gameSave.achieveData.nPerfect;
		GameValueModify.OTD_Achieve.nGreat = gameSave.achieveData.nGreat;
		GameValueModify.OTD_Achieve.nGood = gameSave.achieveData.nGood;
		GameValueModify.OTD_Achieve.nItemUse = gameSave.achieveData.nItemUse;
		GameValueModify.OTD_Achieve.allStage3Star = gameSave.achieveData.allStage3Star;
		GameValueModify.OTD_Achieve.nGhostHunt = gameSave.achieveData.nGhostHunt;
		GameValueModify.OTD_Achieve.GhostHouseClear = gameSave.achieveData.GhostHouseClear;
		GameValueModify.OTD_Achieve.PyramidClear = gameSave.achieveData.PyramidClear;
		GameValueModify.OTD_Achieve.bSuvival_Ach_Op1 = gameSave.achieveData.bSuvival_Ach_Op1;
		GameValueModify.OTD_Achieve.bSuvival_Ach_Op2 = gameSave.achieveData.bSuvival_Ach_Op2;
		GameValueModify.OTD_Achieve.bSuvival_Ach_Op3 = gameSave.achieveData.bSuvival_Ach_Op3;
		GameValueModify.OTD_Achieve.Complete_nPerfect = gameSave.achieveData.Complete_nPerfect;
		GameValueModify.OTD_Achieve.Complete_nGreat = gameSave.achieveData.Complete_nGreat;
		GameValueModify.OTD_Achieve.Complete_nGood = gameSave.achieveData.Complete_nGood;
		GameValueModify.OTD_Achieve.Complete_nItemUse = gameSave.achieveData.Complete_nItemUse;
		GameValueModify.OTD_Achieve.Complete_nGhostHunt = gameSave.achieveData.Complete_nGhostHunt;
    }
    /// <summary>
    /// Copies the globals back into gameSave and then writes them out with Save_AchieveDataXml.
    /// Copying first is needed because the write reads from gameSave.
    /// </summary>
    public static void  Achive_DataSave ()
	{
		gameSave.achieveData.nPerfect = GameValueModify.OTD_Achieve.nPerfect;
		gameSave.achieveData.nGreat = GameValueModify.OTD_Achieve.nGreat;
		gameSave.achieveData.nGood = GameValueModify.OTD_Achieve.nGood;
		gameSave.achieveData.nItemUse = GameValueModify.OTD_Achieve.nItemUse;
		gameSave.achieveData.allStage3Star = GameValueModify.OTD_Achieve.allStage3Star;
		gameSave.achieveData.nGhostHunt = GameValueModify.OTD_Achieve.nGhostHunt;
		gameSave.achieveData.GhostHouseClear = GameValueModify.OTD_Achieve.GhostHouseClear;
		gameSave.achieveData.PyramidClear = GameValueModify.OTD_Achieve.PyramidClear;
		gameSave.achieveData.bSuvival_Ach_Op1 = GameValueModify.OTD_Achieve.bSuvival_Ach_Op1;
		gameSave.achieveData.bSuvival_Ach_Op2 = GameValueModify.OTD_Achieve.bSuvival_Ach_Op2;
		gameSave.achieveData.bSuvival_Ach_Op3 = GameValueModify.OTD_Achieve.bSuvival_Ach_Op3;
		gameSave.achieveData.Complete_nPerfect = GameValueModify.OTD_Achieve.Complete_nPerfect;
		gameSave.achieveData.Complete_nGreat = GameValueModify.OTD_Achieve.Complete_nGreat;
		gameSave.achieveData.Complete_nGood = GameValueModify.OTD_Achieve.Complete_nGood;
		gameSave.achieveData.Complete_nItemUse = GameValueModify.OTD_Achieve.Complete_nItemUse;
		gameSave.achieveData.Complete_nGhostHunt = GameValueModify.OTD_Achieve.Complete_nGhostHunt;
		
		gameSave.Save_AchieveDataXml();
    }	
	
	/// <summary>
	/// The counts 6 and 13 are fixed, so the item-slot and stage arrays on both sides need at least
	/// that many entries. This method and GameDataSave must list the same fields.
	/// </summary>
	public static void  GameDataLoad ()
	{
		int 				i;
		
		for(i=0; i< 6; ++i)
			GameValueModify.MyCostData.ItemSlot[i] = gameSave.myData.saveData.ItemSlot[i];
		
		GameValueModify.MyCostData.nHaveKey = gameSave.myData.saveData.nHaveKey;
		
		GameValueModify.TutoData.Tuto_Stage1_0_Exc = gameSave.myData.saveData.Tuto_Stage1_0_Exc;
		GameValueModify.TutoData.Tuto_Stage1_1_Exc = gameSave.myData.saveData.Tuto_Stage1_1_Exc;
		GameValueModify.TutoData.Tuto_Stage1_Hunt = gameSave.myData.saveData.Tuto_Stage1_Hunt;
		GameValueModify.TutoData.Tuto_Stage5_0_Exc = gameSave.myData.saveData.Tuto_Stage5_0_Exc;
		GameValueModify.TutoData.Tuto_Stage6_0_Exc = gameSave.myData.saveData.Tuto_Stage6_0_Exc;
		GameValueModify.TutoData.Tuto_Stage10_0_Exc = gameSave.myData.saveData.Tuto_Stage10_0_Exc;
		GameValueModify.TutoData.Tuto_Stage10_1_Exc = gameSave.myData.saveData.Tuto_Stage10_1_Exc;
		GameValueModify.TutoData.Tuto_Stage12_0_Exc = gameSave.myData.saveData.Tuto_Stage12_0_Exc;
		
		GameValueModify.OtherData.BGM_OnOff = gameSave.myData.saveData.BGM_OnOff;
		GameValueModify.OtherData.SFX_OnOff = gameSave.myData.saveData.SFX_OnOff;


		for(i=0; i< 13; ++i)
		{
			GameValueModify.Thema1_StageData[i] = gameSave.myData.saveData.Theme1_SaveData[i];
			GameValueModify.Thema2_StageData[i] = gameSave.myData.saveData.Theme2_SaveData[i];
		}

	}
	
	/// <summary>
	/// Mirrors GameDataLoad, then calls Save_SaveDataXml once all fields are copied.
	/// </summary>
	public static void GameDataSave()
	{
		int 				i;
		
		for(i=0; i< 6; ++i)
			gameSave.myData.saveData.ItemSlot[i] = GameValueModify.MyCostData.ItemSlot[i];
		
		gameSave.myData.saveData.nHaveKey = GameValueModify.MyCostData.nHaveKey;
		
		gameSave.myData.saveData.Tuto_Stage1_0_Exc = GameValueModify.TutoData.Tuto_Stage1_0_Exc;
		gameSave.myData.saveData.Tuto_Stage1_1_Exc = GameValueModify.TutoData.Tuto_Stage1_1_Exc;
		gameSave.myData.saveData.Tuto_Stage1_Hunt = GameValueModify.TutoData.Tuto_Stage1_Hunt;
		gameSave.myData.saveData.Tuto_Stage5_0_Exc = GameValueModify.TutoData.Tuto_Stage5_0_Exc;
		gameSave.myData.saveData.Tuto_Stage6_0_Exc = GameValueModify.TutoData.Tuto_Stage6_0_Exc;
		gameSave.myData.saveData.Tuto_Stage10_0_Exc = GameValueModify.TutoData.Tuto_Stage10_0_Exc;
		gameSave.myData.saveData.Tuto_Stage10_1_Exc = GameValueModify.TutoData.Tuto_Stage10_1_Exc;
		gameSave.myData.saveData.Tuto_Stage12_0_Exc = GameValueModify.TutoData.Tuto_Stage12_0_Exc;
		
		gameSave.myData.saveData.BGM_OnOff = GameValueModify.OtherData.BGM_OnOff;
		gameSave.myData.saveData.SFX_OnOff = GameValueModify.OtherData.SFX_OnOff;

		for(i=0; i< 13; ++i)
		{
			gameSave.myData.saveData.Theme1_SaveData[i] = GameValueModify.Thema1_StageData[i];
			gameSave.myData.saveData.Theme2_SaveData[i] = GameValueModify.Thema2_StageData[i];
		}
		
		gameSave.Save_SaveDataXml();	
	}

    /// <summary>
    /// Both draws are centered on grp.width/2, grp.height/2. The second passes Load_Percent into
    /// the clipped draw of image 1.
    /// </summary>
    public static void  DrawLoadingUi ()
	{
		grp.drawAniOneFrame(GameValueModify.loadingAniData, (int) (grp.width / 2), (int) (grp.height / 2), 0, 0);	
		grp.drawClip_AniOneImage(GameValueModify.loadingAniData, (int) (grp.width / 2), (int) (grp.height / 2), 0, 1, 0, GameValueModify.Load_Percent);	
    }

    //[방법A] 데이터로딩 함수(File 형식의 ArrayData에서 사용)
    public static int  Get_Data_nRow (LibFile data)
	{
		// Rewinds the shared nLoadFilePos to 0 and returns the first int of the table, its row
		// count. Every reader in this class rewinds this position, so reads from one LibFile must
		// not interleave.
		int 				ReturnValue;
		data.nLoadFilePos = 0;
		ReturnValue = data.fsReadIntJ();
		return ReturnValue;	
    }
	
    //[방법B] 데이터로딩 함수(File 형식의 ArrayData에서 사용)
    public static int  Get_FilePosData_FirstNoSkip (int nRowIdx, int nColIdx, LibFile data)
	{
		int 				nRow;
		int 				nCol;	
		byte 				type;
		int 				nextPos;
		int 				ReturnValue;
			
		// Jumps straight to a cell header as if each cell were exactly 5 bytes, a type byte and an
		// int. Column indexes here count from the first stored column. Example: nCol = 3, nRowIdx
		// = 1, nColIdx = 2 lands 15 + 10 = 25 bytes past the two counts. Returns -2 when out of
		// range, otherwise the int after the type byte.
		data.nLoadFilePos = 0;
		nRow = data.fsReadIntJ();
		nCol = data.fsReadIntJ();
	
		if(nRowIdx >= nRow)						ReturnValue = -2;
		else if(nColIdx >= nCol)				ReturnValue = -2;
		else
		{	
			data.nLoadFilePos = data.nLoadFilePos + (nRowIdx * nCol * 5);
			data.nLoadFilePos = data.nLoadFilePos + (nColIdx * 5);			
			type = data.fsReadByte();												
			nextPos = data.fsReadIntJ();															
            
            ReturnValue = nextPos;	
        }

        return ReturnValue;
    }

    public static string  Get_FileString_UTF8 (int nRowIdx, int nColIdx, LibFile data)
	{
		int 				nRow;
		int 				nCol;
		byte 				type;		
		int 				nextPos;
		int 				i;
		int 				j;
		int 				k;
		string 				ReturnValue =  null;		
		byte[] 				byteList = null;
	
		//file data 에서  row 와 column 개수를 읽어옴.
		data.nLoadFilePos = 0;
		nRow = data.fsReadIntJ();
		nCol = data.fsReadIntJ();		
	
		// Only logs, then reads anyway. The first column of each row is skipped, so nColIdx may be
		// at most nCol - 2.
		if(nRowIdx > (nRow-1) || nColIdx + 1 > (nCol-1))		Debug.Log (" Get_FileString_UTF8 - Row & Col OverFlow ");
	
		// Walks past whole rows. Each row is 5 bytes for its first cell, then nCol - 1 cells of
		// one type byte, a length int and that many payload bytes. The walk goes cell by cell
		// because payload lengths differ.
		for(i=0; i< nRowIdx; ++i)
		{
			data.nLoadFilePos = data.nLoadFilePos + 5; //각 ROW 첫번째는 skip						
			for(j=0; j< nCol-1; ++j)
			{
				data.nLoadFilePos = data.nLoadFilePos + 1;						
				nextPos = data.fsReadIntJ();
				data.nLoadFilePos = data.nLoadFilePos + nextPos;		
			}
		}
	
		data.nLoadFilePos = data.nLoadFilePos + 5;//각 ROW 첫번째는 skip					
		// nColIdx counts from the second stored column: 0 reads column 1 of the row.
		for(i=0; i< nColIdx; ++i)
		{
			data.nLoadFilePos = data.nLoadFilePos + 1;						
			nextPos = data.fsReadIntJ();
			data.nLoadFilePos = data.nLoadFilePos + nextPos;		
		}
	
		// The type byte is read to advance but not used. nextPos is the payload length in bytes.
		type = data.fsReadByte();												
		nextPos = data.fsReadIntJ();
		
		byteList = new byte[nextPos];	
	
		for(k=0; k < nextPos; ++k)
			byteList[k] = data.fsReadByte();

        // Decoding as UTF-8 keeps multibyte text intact. The byte count nextPos is therefore not
        // the character count of the result.
        ReturnValue = System.Text.Encoding.UTF8.GetString(byteList);
		return ReturnValue;
	}
	
    public static string  Get_FileString (int nRowIdx, int nColIdx, LibFile data)
	{
		int 			nRow;
		int 			nCol;
		byte 			type;		
		int 			nextPos;
		int 			i;
		int 			j;
		int 			k;
		string 			ReturnValue = null;		
		char[] 			charList = null;
	
		//file data 에서  row 와 column 개수를 읽어옴.
		data.nLoadFilePos = 0;
		nRow = data.fsReadIntJ();
		nCol = data.fsReadIntJ();		
	
		// Same layout walk as Get_FileString_UTF8, differing only in how the payload bytes become
		// text.
		if(nRowIdx > (nRow-1) || nColIdx + 1 > (nCol-1))
			Debug.Log (" Get_FileString - Row & Col OverFlow ");
		
		for(i=0; i< nRowIdx; ++i)
		{
			data.nLoadFilePos = data.nLoadFilePos + 5;	
			for(j=0; j< nCol-1; ++j)
			{
				data.nLoadFilePos = data.nLoadFilePos + 1;						
				nextPos = data.fsReadIntJ();
				data.nLoadFilePos = data.nLoadFilePos + nextPos;		
			}
		}
	
		data.nLoadFilePos = data.nLoadFilePos + 5;						
		for(i=0; i< nColIdx; ++i)
		{
			data.nLoadFilePos = data.nLoadFilePos + 1;						
			nextPos = data.fsReadIntJ();
			data.nLoadFilePos = data.nLoadFilePos + nextPos;		
		}
	
		type = data.fsReadByte();												
		nextPos = data.fsReadIntJ();
		
		charList = new char[nextPos];	
	
		for(k=0; k < nextPos; ++k)
			charList[k] = (char)data.fsReadByte();
	
		ReturnValue = new string(charList);		
	
		return ReturnValue;
	}
	
    public static int  Get_FilePosData (int nRowIdx, int nColIdx, LibFile data)
	{
		int 			nRow;
		int 			nCol;
		byte 			type;
		int 			nextPos;
		int 			ReturnValue;
			
		data.nLoadFilePos = 0;
		nRow = data.fsReadIntJ();
		nCol = data.fsReadIntJ();
	
		// Shifts the column by one past the first stored column, like the string readers. Example:
		// nCol = 4, nRowIdx = 2, nColIdx = 1 moves 40 + 10 = 50 bytes past the counts. nColIdx = 3
		// returns -2 because 4 >= 4.
		if(nRowIdx >= nRow)						ReturnValue = -2;
		else if(nColIdx + 1 >= nCol)			ReturnValue = -2;
		else
		{	
			data.nLoadFilePos = data.nLoadFilePos + (nRowIdx * nCol * 5);
			data.nLoadFilePos = data.nLoadFilePos + ((nColIdx + 1) * 5);			
			type = data.fsReadByte();												
			nextPos = data.fsReadIntJ();			
            
			ReturnValue = nextPos;
		}

        return ReturnValue;
    }

    public static void  Fade_InOut_Proc ()
	{
		// fadeDir is +1 or -1, so a full fade lasts about one second whatever the frame rate: at
		// 60 fps each step is about 0.0167. The clamp keeps alpha at 0 or 1 once reached.
		GameValueModify.alpha += GameValueModify.fadeDir * 1f * Time.deltaTime;		
		GameValueModify.alpha = Mathf.Clamp01(GameValueModify.alpha);
		
		// GUI calls need an OnGUI pass. This alpha stays on GUI.color after return and tints later
		// GUI draws in the same pass.
		Color color = GUI.color;
		
		color.a = GameValueModify.alpha;
	    GUI.color = color;
	    GUI.depth = (int) GameValueModify.drawDepth;
		
	    // With the identity matrix, the Screen.width by Screen.height rect covers the real screen.
	    // The next draw then sets the scaled wRatio/hRatio matrix.
	    GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
		
	    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), grp.gid[grp.getGIDIdx("UI_Res/loading/")].img[3], ScaleMode.StretchToFill);
		
	    GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(grp.wRatio, grp.hRatio, 1));
    }
	
    /// <summary>
    /// Starts opaque and fades to clear; FadeOut does the reverse, clear to opaque. Fade_InOut_Proc
    /// must then be called each GUI pass to move alpha.
    /// </summary>
    public static void  FadeIn ()
	{
        GameValueModify.alpha = 1;
        GameValueModify.fadeDir = -1;
    }
	
    public static void  FadeOut ()
	{
        GameValueModify.alpha = 0f;
        GameValueModify.fadeDir = 1; //Fade out
    }
	
    public virtual void Main () {}
} //StdScLib Class

[System.Serializable]
public class touchEvent:MonoBehaviour
{
    
    /// <summary>
    /// One flag shared by both tracked fingers. It is set on an accepted press and cleared on
    /// release; move and release handlers do nothing while it is false.
    /// </summary>
    private bool bTouchObjMove;
    
	private float nTouchStartTime;
    
	/// <summary>
	/// Press position for the mouse path; set to -1 after release.
	/// </summary>
	private float nSrcX;
    
	private float nSrcY;
    
    public virtual void  Start ()
	{
        nSrcX = 0;
        nSrcY = 0;
    }
    
    /// <summary>
    /// Only touch input is polled here. MouseUpDate has to be called separately.
    /// </summary>
    public virtual void  Update ()
	{
        TouchUpDate();
	}

    public virtual void  OnApplicationQuit ()
	{
	}
    
    /// <summary>
    /// nTouchState[0] uses 1 for pressed, 2 for moved and 3 for released. A 3 left from the last
    /// frame first triggers a full reset.
    /// </summary>
    public virtual void  MouseUpDate ()
	{
        if (Common.nTouchState[0] == 3)
            touchReset ();
        if (Input.GetMouseButtonDown (0) && !Input.GetMouseButtonUp(0) && !bTouchObjMove)
		{
            Common.nTouchState[0] = 1; 
            touchPressEvent (Input.mousePosition.x, Input.mousePosition.y, 0);
            nSrcX = Input.mousePosition.x;
            nSrcY = Input.mousePosition.y;
        }
        else if (Input.GetMouseButton (0) && !Input.GetMouseButtonUp (0) && !Input.GetMouseButtonDown (0) && bTouchObjMove)
		{
             // A button held at the press spot sends no move and state stays 1.
             if (nSrcX == Input.mousePosition.x && nSrcY == Input.mousePosition.y) return;
            Common.nTouchState[0] = 2;
            touchMoveEvent (Input.mousePosition.x, Input.mousePosition.y, 0);
        }
        else if (Input.GetMouseButtonUp (0))
		{
            Common.nTouchState[0] = 3;
            touchReleaseEvent (Input.mousePosition.x, Input.mousePosition.y, 0);
            nSrcX = -1;
            nSrcY = -1;
        } 
    }
    
    public virtual void  TouchUpDate ()
	{
		int 			i;
        int 			fc = Input.touchCount;		
		Touch 			touch = new Touch();
		Vector2 		touchPos = new Vector2();
		
		// With no fingers down, every frame clears all touch state.
		if(fc == 0) 		touchReset ();		
		else
		{
	        // A finger released last frame is no longer among the touches, so its release is
	        // cleared here.
	        for (i=0; i < 2; ++i)
	            if (Common.nTouchState[i] == 3)		Common.nTouchState[i] = 0;
	        for (i=0; i < fc; ++i)
			{
	            touch = Input.GetTouch (i);
	            touchPos = touch.position;
	        
	            // Only fingerIds 0 and 1 are handled, matching the two slots that the
	            // release-clear and reset loops cover.
	            if (touch.fingerId >= 2)		continue;
				
	            // A Stationary touch matches no branch, so its state stays 1 or 2 from earlier
	            // frames.
	            if (touch.phase == TouchPhase.Began)
				{
	                Common.nTouchState[touch.fingerId] = 1;
	                touchPressEvent(touchPos.x, touchPos.y, touch.fingerId);
	                Common.touchDeltaPos[touch.fingerId].x = 0; 
	                Common.touchDeltaPos[touch.fingerId].y = 0; 
				}
				else if (touch.phase == TouchPhase.Moved)
				{
	                Common.nTouchState[touch.fingerId] = 2;
	                touchMoveEvent(touchPos.x, touchPos.y, touch.fingerId);
	                Common.touchDeltaPos[touch.fingerId] = touch.deltaPosition;
				}
				else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
	                Common.nTouchState[touch.fingerId] = 3;
	                touchReleaseEvent(touchPos.x, touchPos.y, touch.fingerId);
	                Common.touchDeltaPos[touch.fingerId] = touch.deltaPosition;
				}
			}
		}
    }
    
    public virtual void  touchPressEvent (float screenX, float screenY, int idx)
	{
       // Screen y counts up from the bottom, so a press at or above Screen.height is ignored and
       // leaves bTouchObjMove false.
       if (Screen.height > screenY)
	   {
            bTouchObjMove = true;
            Common.nTouch[idx].x = Common.firstTouch[idx].x = screenX;
            Common.nTouch[idx].y = Common.firstTouch[idx].y = screenY;
            nTouchStartTime = Time.time;
            
			StdScLib.grp.resetScrollVelocity();//Resets the velocity of the layer or windows.
       }
	}
    
    public virtual void  touchMoveEvent (float screenX, float screenY, int idx)
	{
       if (bTouchObjMove)
       {
            Common.nTouch[idx].x = Common.moveTouch[idx].x = screenX;
            Common.nTouch[idx].y = Common.moveTouch[idx].y = screenY;
            
			StdScLib.grp.onScroll (screenX, screenY, idx);
       }
	}
    
    public virtual void  touchReleaseEvent (float screenX, float screenY, int idx)
	{
       if (bTouchObjMove)
       {
            Common.nTouch[idx].x = Common.lastTouch[idx].x = screenX;
            Common.nTouch[idx].y = Common.lastTouch[idx].y = screenY;
            // Time from press to release, passed to onFling before resetScroll.
            float fSpeedTime = Time.time - nTouchStartTime;
            
			StdScLib.grp.onFling(fSpeedTime);
            StdScLib.grp.resetScroll();
            bTouchObjMove = false;
       }
	}
	
    /// <summary>
    /// Zeros every Common touch value for slots 0 and 1 and clears bGhostTouchLock.
    /// </summary>
    public virtual void touchReset()
    { 
		int 			i;
		
        for (i=0; i<2; ++i)
        {   
            Common.firstTouch[i].x = 0;
            Common.firstTouch[i].y = 0;
        	Common.moveTouch[i].x = 0;
            Common.moveTouch[i].y = 0;
        	Common.lastTouch[i].x = 0;
            Common.lastTouch[i].y = 0;
        	Common.touchDeltaPos[i].x = 0;
        	Common.touchDeltaPos[i].y = 0;        	
        	Common.nTouch[i].x = 0;
            Common.nTouch[i].y = 0;			
			Common.nTouchState[i] = 0;
			GameValueModify.bGhostTouchLock = false;
        }
    }//touchReset
    
    public virtual void  Main ()
	{
    }
} //touchEvent class


[System.Serializable]
public class AniLoopPlay:MonoBehaviour
{
    public virtual void  Start ()
	{}
	
    /// <summary>
    /// Runs every frame: outside play state 4 the clip "Take 001" is stopped, and in state 4 it is
    /// restarted whenever it finishes, so it loops.
    /// </summary>
    public virtual void  Update ()
	{
        if (GameValueModify.GamePlayState != 4)
        {
            animation.Stop ("Take 001");
        }
        else
        {
            if (!animation.IsPlaying ("Take 001"))
                animation.Play ("Take 001");
        }
    } // Update
	
    public virtual void  Main ()
	{}
} // AniLoopPlay class
