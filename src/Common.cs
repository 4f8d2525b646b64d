using UnityEngine;

/// <summary>
/// Touch state of fingers 0 and 1, written by touchEvent. nTouchState: 0 idle, 1 press, 2 move, 3 release.
/// </summary>
[System.Serializable]
public class Common
{
	public static int EMPTY = -1;
	
	public static int[] nTouchState = new int[2];
	public static Vector2[] nTouch = new Vector2[2];
	public static Vector2[] firstTouch = new Vector2[2];
	public static Vector2[] moveTouch = new Vector2[2];
	public static Vector2[] lastTouch = new Vector2[2];
	public static Vector2[] touchDeltaPos = new Vector2[2];
}
