/*
 * Holds the two save objects and moves them between memory and XML files with XmlSerializer. The
 * constructor reads both files at once, and each Save_ method serializes the current object over
 * its file, so callers change achieveData or myData first and save after. Load_Xml gives null for
 * a missing file, which the constructor replaces with a default object.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The saves: AchieveData.xml and SaveData.xml in Application.persistentDataPath, read back when
/// made. With no save yet only theme 0 stage 1 is unlocked.
/// </summary>
[System.Serializable]
public class GameSave
{
	public AchieveData achieveData;
	public MyData myData;
	
	public GameSave()
	{
		achieveData = (AchieveData)Load_Xml(typeof(AchieveData), "AchieveData.xml") ?? new AchieveData();
		myData = (MyData)Load_Xml(typeof(MyData), "SaveData.xml") ?? new MyData();
	}
	
	public virtual void Save_AchieveDataXml()
	{
		Save_Xml(achieveData, "AchieveData.xml");
	}
	
	public virtual void Save_SaveDataXml()
	{
		Save_Xml(myData, "SaveData.xml");
	}
	
	public virtual object Load_Xml(System.Type type, string strFileName)
	{
		string path = Path.Combine(Application.persistentDataPath, strFileName);
		// A file that exists but does not hold XML of this type makes Deserialize throw
		// InvalidOperationException, and that exception leaves the constructor.
		if(!File.Exists(path)) return null;
		
		using(FileStream stream = File.OpenRead(path))
			return new XmlSerializer(type).Deserialize(stream);
	}
	
	public virtual void Save_Xml(object data, string strFileName)
	{
		// File.Create empties an existing file first, so each save replaces the whole file.
		using(FileStream stream = File.Create(Path.Combine(Application.persistentDataPath, strFileName)))
			new XmlSerializer(data.GetType()).Serialize(stream, data);
	}
	
	[System.Serializable]
	public class AchieveData
	{
		public int nPerfect;
		public int nGreat;
		public int nGood;
		public int nItemUse;
		public bool allStage3Star;
		public int nGhostHunt;
		public bool GhostHouseClear;
		public bool PyramidClear;
		public bool bSuvival_Ach_Op1;
		public bool bSuvival_Ach_Op2;
		public bool bSuvival_Ach_Op3;
		public bool Complete_nPerfect;
		public bool Complete_nGreat;
		public bool Complete_nGood;
		public bool Complete_nItemUse;
		public bool Complete_nGhostHunt;
	}
	
	[System.Serializable]
	public class MyData
	{
		public SaveData saveData = new SaveData();
	}
	
	[System.Serializable]
	public class SaveData
	{
		public int[] ItemSlot = new int[6];
		public int nHaveKey;
		public bool Tuto_Stage1_0_Exc;
		public bool Tuto_Stage1_1_Exc;
		public bool Tuto_Stage1_Hunt;
		public bool Tuto_Stage5_0_Exc;
		public bool Tuto_Stage6_0_Exc;
		public bool Tuto_Stage10_0_Exc;
		public bool Tuto_Stage10_1_Exc;
		public bool Tuto_Stage12_0_Exc;
		public int BGM_OnOff = 1;
		public int SFX_OnOff = 1;
		public GameStageData[] Theme1_SaveData = new GameStageData[13];
		public GameStageData[] Theme2_SaveData = new GameStageData[13];
		
		public SaveData()
		{
			int i;
			for(i=0; i< 13; ++i)
			{
				Theme1_SaveData[i] = new GameStageData();
				Theme2_SaveData[i] = new GameStageData();
			}
			// Index i stands for stage i + 1: on a clear of stage n, Stage_Result unlocks index n,
			// and index 12 belongs to the endless mode.
			Theme1_SaveData[0].bUnLock = true;
		}
	}
}
