/// <summary>
/// The record of one stage, kept in GameValueModify and saved in SaveData.xml.
/// </summary>
[System.Serializable]
public class GameStageData
{
	public int nStar;
	public int Score;
	public float timeRecord;
	public bool clear;
	public bool bUnLock;
}
