using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GhostTests
{
	static GameObject Hall(int theme, string curve)
	{
		Stage.Fresh();
		GameValueModify.ThemaSelectState = theme;
		GameValueModify.GamePlayState = 4;
		GameObject ghost = new GameObject("Ghost");
		ghost.AddComponent<Ghost_Proc>();
		ghost.AddComponent<Renderer>();
		ghost.AddComponent<BoxCollider>();
		ghost.GetComponent<Ghost_Proc>().Ghost_Reset();
		Curve(curve, 0, 100, true);
		return ghost;
	}
	
	static void Curve(string name, float x, float z, bool acrossZ)
	{
		GameObject hall = new GameObject(name);
		hall.transform.position = new Vector3(x, 0, z);
		GameObject box = new GameObject("hallway_c");
		box.AddComponent<BoxCollider>().size = acrossZ ? new Vector3(12, 12, 1) : new Vector3(1, 12, 12);
		box.transform.parent = hall.transform;
		box.transform.localPosition = Vector3.zero;
	}
	
	static float Turn(GameObject ghost)
	{
		for(int i = 0; i < 100 && ghost.transform.eulerAngles.y == 180; ++i) Player.Frame();
		return ghost.transform.eulerAngles.y;
	}
	
	[Fact]
	public void Ghost_in_the_hallways_runs_ahead_turns_bobs_and_vanishes_at_the_ending()
	{
		Stage.Start(0, 1);
		GameValueModify.TutoData.Tuto_Stage1_0_Exc = GameValueModify.TutoData.Tuto_Stage1_1_Exc = GameValueModify.TutoData.Tuto_Stage1_Hunt = true;
		GameObject ghost = GameObject.Find("Ghost");
		List<float> ys = new List<float>();
		float step = 0;
		
		for(int i = 0; i < 600 && ghost.renderer.enabled; ++i)
		{
			float z = ghost.transform.position.z;
			Stage.Wait(1);
			if(step == 0) step = ghost.transform.position.z - z;
			ys.Add(ghost.transform.position.y);
		}
		
		Assert.Equal((45 + 1.2f / 30) / 30, step, 4);
		Assert.False(ghost.renderer.enabled || ghost.collider.enabled);
		Assert.Equal(90, ghost.transform.eulerAngles.y);
		Assert.Equal(93, ghost.transform.position.z);
		Assert.InRange(ghost.transform.position.x, -150, -143);
		Assert.InRange(ys.Max(), 0.45f, 0.6f);
		Assert.InRange(ys.Min(), -0.6f, -0.45f);
		Vector3 end = ghost.transform.position;
		Stage.Wait(5);
		Assert.Equal(end, ghost.transform.position);
	}
	
	[Theory]
	[InlineData(0, "hallway0 Curve0", -1, new float[] { 90, 0, 270, 180 })]
	[InlineData(0, "hallway0 Curve1", 1, new float[] { 270, 0, 90, 180 })]
	[InlineData(1, "hallway1 Curve0", -1, new float[] { 90, 0, 270, 180 })]
	public void Ghost_turns_left_at_Curve0_and_right_at_Curve1_round_a_square(int theme, string curve, int side, float[] angles)
	{
		GameObject ghost = Hall(theme, curve);
		Curve(curve, 100 * side, 93, false);
		Curve(curve, 93 * side, -7, true);
		Curve(curve, -7 * side, 0, false);
		List<float> seen = new List<float> { 180 };
		
		for(int i = 0; i < 400 && seen.Count < 5; ++i)
		{
			Player.Frame();
			if(ghost.transform.eulerAngles.y != seen.Last()) seen.Add(ghost.transform.eulerAngles.y);
		}
		float z = ghost.transform.position.z;
		Stage.Wait(2);
		
		Assert.Equal(angles, seen.Skip(1));
		Assert.Equal(0, ghost.transform.position.x);
		Assert.True(ghost.transform.position.z > z);
	}
	
	[Theory]
	[InlineData("hallway0 Curve2")]
	[InlineData("hallway0 Curve3")]
	public void Ghost_takes_either_way_at_a_fork(string curve)
	{
		GameObject ghost = Hall(0, curve);
		HashSet<float> seen = new HashSet<float>();
		
		for(int i = 0; i < 40 && seen.Count < 2; ++i)
		{
			seen.Add(Turn(ghost));
			ghost.GetComponent<Ghost_Proc>().Ghost_Reset();
		}
		
		Assert.Equal(new HashSet<float> { 90, 270 }, seen);
	}
	
	[Theory]
	[InlineData(1, true, false)]
	[InlineData(2, true, true)]
	[InlineData(3, true, false)]
	[InlineData(4, true, true)]
	[InlineData(5, true, false)]
	[InlineData(6, true, false)]
	[InlineData(7, true, false)]
	[InlineData(4, false, false)]
	public void Ghost_moves_only_in_states_2_and_4_while_visible(int state, bool visible, bool moves)
	{
		GameObject ghost = Hall(0, "hallway0 Curve0");
		GameValueModify.GamePlayState = state;
		ghost.renderer.enabled = visible;
		
		Stage.Wait(3);
		
		Assert.Equal(moves, ghost.transform.position.z > 0);
	}
	
	[Theory]
	[InlineData(0f, 1f, 45f)]
	[InlineData(10f, 0.5f, 28.5f)]
	[InlineData(45.8f, 1f, 99.96f)]
	[InlineData(45.9f, 1f, 100f)]
	public void Ghost_speed_grows_by_1_2_a_second_from_45_up_to_100(float time, float dTime, float len)
	{
		Ghost_Proc ghost = Hall(0, "hallway0 Curve0").GetComponent<Ghost_Proc>();
		typeof(Ghost_Proc).GetField("ghostProgressTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ghost, time);
		
		Assert.Equal(len, ghost.GetTickGhostMoveLen(0, dTime), 3);
	}
}
