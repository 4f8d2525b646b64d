using UnityEngine;

/// <summary>
/// A resource file read front to back. nLoadFilePos is the read position and every read moves it on.
/// </summary>
[System.Serializable]
public class LibFile
{
	public byte[] fileData;
	public int nLoadFilePos;
	
	public virtual void loadFile(string strFileName)
	{
		fileData = ((TextAsset)Resources.Load(strFileName)).bytes;
		nLoadFilePos = 0;
	}
	
	public virtual byte fsReadByte()
	{
		return fileData[nLoadFilePos++];
	}
	
	public virtual int fsReadUByte()
	{
		return fileData[nLoadFilePos++];
	}
	
	//16-bit little-endian.
	public virtual short fsReadShort()
	{
		short ReturnValue = (short)(fileData[nLoadFilePos] | (fileData[nLoadFilePos + 1] << 8));
		nLoadFilePos += 2;
		return ReturnValue;
	}
	
	//32-bit little-endian (animation files).
	public virtual int fsReadInt()
	{
		int ReturnValue = fileData[nLoadFilePos] | (fileData[nLoadFilePos + 1] << 8) | (fileData[nLoadFilePos + 2] << 16) | (fileData[nLoadFilePos + 3] << 24);
		nLoadFilePos += 4;
		return ReturnValue;
	}
	
	//32-bit big-endian (data tables).
	public virtual int fsReadIntJ()
	{
		int ReturnValue = (fileData[nLoadFilePos] << 24) | (fileData[nLoadFilePos + 1] << 16) | (fileData[nLoadFilePos + 2] << 8) | fileData[nLoadFilePos + 3];
		nLoadFilePos += 4;
		return ReturnValue;
	}
}
