using UnityEngine;
using Xunit;

public class GameMainTests
{
	[Fact]
	public void Stage_opening_plays_the_chase_then_starts_play_with_bgm_and_cursor()
	{
		Stage.Start(0, 1);
		Assert.Equal(1, GameValueModify.GamePlayState);
		
		Stage.WaitState(4);
		
		Assert.Equal(new[] { "oneshot Sound/Effect/devil", "oneshot Sound/Effect/break_glass", "oneshot Sound/Effect/beep", "oneshot Sound/Effect/beep", "oneshot Sound/Effect/beep", "oneshot Sound/Effect/start", "play Sound/BGM/theme0_BG" }, Stage.Log.FindAll(line => line.StartsWith("oneshot") || line.StartsWith("play")));
		Assert.True(GameObject.Find("Main Camera").transform.Find("cursor").renderer.enabled);
	}
}
