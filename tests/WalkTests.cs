/*
 * Drives a loaded "walk" scene through simulated axes, keys and frames and asserts the positions,
 * rotations, animator values and UI states that result. The W-numbered facts each cover one scene
 * object end to end. The later facts pin down the rules those rest on: sprint and crouch speeds,
 * jump arc and no double jump, and the head pitch delay and limits. Every fact calls Start first,
 * so each begins from a freshly loaded scene after one frame.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WalkTests : SceneTest
{
	static Transform Player => Engine.Find("Player").transform;
	static Animator Animator => Get<Animator>("Model");
	/// <summary>
	/// Maps a local x angle from 0..360 to a signed pitch, so 340 reads as -20 and 20 stays 20;
	/// this lets the range checks compare against negative limits.
	/// </summary>
	static float Pitch(Transform t) => t.localEulerAngles.x > 180 ? t.localEulerAngles.x - 360 : t.localEulerAngles.x;
	/// <summary>
	/// About 1.667 degrees, used as the allowed overshoot past a pitch lock.
	/// </summary>
	const float Step = 100f / 60; // one frame of full mouse at sensitivity 10

	/// <summary>
	/// The extra frame after Load lets scene objects settle before any input is given.
	/// </summary>
	void Start()
	{
		Load("walk");
		Engine.Frame();
	}

	// ---- one test a job ----

	[Fact]
	public void W1_CharControllerWalksJumpsTurnsAndLooks()
	{
		Start();
		Engine.Axis("Vertical", 1);
		Engine.Wait(1);
		// One second of full forward input covers 5 units, and the animator's Speed carries the
		// same value.
		Assert.Equal(5f, Player.position.z, 2);
		Assert.Equal(5f, Animator.GetFloat("Speed"), 2);
		Assert.False(Animator.GetBool("IsCrouch"));

		Engine.Axis("Vertical", 0);
		Engine.Key(KeyCode.Space);
		// Checked right after the key, with no Wait, so the jump has already lifted the player.
		Assert.True(Player.position.y > 0.2f);
		Engine.Wait(1);
		Assert.Equal(0f, Player.position.y);

		Engine.Axis("Mouse X", 1);
		Engine.Wait(0.9f);
		Assert.Equal(90f, Player.eulerAngles.y, 1);
		Engine.Axis("Mouse X", 0);
		Engine.Axis("Mouse Y", 1);
		Engine.Wait(1);
		// The pitch may pass the -20 lock by at most one frame's Step.
		Assert.InRange(Pitch(Engine.Find("Head").transform), -20 - Step, -20);
	}

	[Fact]
	public void W2_SimplePlayerWalksRunsFallsAndLooksWithinItsLimit()
	{
		Start();
		var walker = Engine.Find("SimplePlayer").transform;
		Engine.Axis("Vertical", 1);
		Engine.Wait(1);
		// SimplePlayer walks 1.15 in the first second; with shift held the total reaches 5.15, so
		// the second second adds 4.
		Assert.Equal(1.15f, walker.position.z, 2);
		Engine.KeyDown(KeyCode.LeftShift);
		Engine.Wait(1);
		Assert.Equal(5.15f, walker.position.z, 2);
		Engine.KeyUp(KeyCode.LeftShift);
		Engine.Axis("Vertical", 0);

		walker.position = new Vector3(10, 1, 0);
		Engine.Frames(5);
		// Five frames after being lifted to y = 1, the walker must be partway down, not snapped to
		// the ground.
		Assert.InRange(walker.position.y, 0.1f, 0.9f);
		Engine.Wait(1);
		Assert.Equal(0f, walker.position.y);

		Engine.Axis("Mouse Y", 1);
		Engine.Axis("Mouse X", 1);
		Engine.Wait(1);
		Assert.Equal(-60f, Pitch(Engine.Find("SimplePlayer/Camera").transform), 2);
		Assert.Equal(120f, walker.eulerAngles.y, 1);
	}

	[Fact]
	public void W3_SmallBehavioursDoTheirPart()
	{
		Start();
		Engine.Frames(2);
		Assert.Equal(75f, Engine.Find("Spinner").transform.localEulerAngles.z, 1);

		var cube = Get<CubeDetect>("Cube");
		cube.OnHover(true);
		Assert.Equal(Color.green, cube.GetComponent<MeshRenderer>().material.color);
		cube.OnHover(false);
		Assert.Equal(Color.white, cube.GetComponent<MeshRenderer>().material.color);

		// 7.5 is half of that 15 width.
		Assert.Equal(7.5f, Engine.Find("Value").transform.position.x, 3); // "Score" at 5 pt is 15 wide
		Get<TextMeshPro>("Label").text = "Score: 100";
		Engine.Frame();
		Assert.Equal(15f, Engine.Find("Value").transform.position.x, 3);

		Assert.False(Engine.Find("Hint").activeSelf);
		Assert.Null(Shown("Hint"));

		var menu = Get<bl_SelectableTextManager>("Menu");
		menu.OnEnter();
		Assert.All(menu.GetComponentsInChildren<Text>(), t => Assert.Equal(Color.yellow, t.color));
		menu.OnExit();
		Assert.All(menu.GetComponentsInChildren<Text>(), t => Assert.Equal(Color.white, t.color));

		Assert.Null(Shown("AllSettingsPro/SettingsMenu/Title"));
		Engine.Key(KeyCode.Escape);
		Assert.Equal("Settings", Shown("AllSettingsPro/SettingsMenu/Title"));
	}

	// ---- the rules they rest on ----

	[Fact]
	public void SprintDoublesCrouchHalvesAndWinsAndMovesFollowTheBody()
	{
		Start();
		var controller = Get<CharController>("Player");
		Engine.Axis("Vertical", 1);
		Engine.KeyDown(KeyCode.LeftShift);
		Engine.Wait(1);
		Assert.Equal(10f, Animator.GetFloat("Speed"), 2);

		// So the frame right after the press still sprints, and only the second frame shows the
		// crouch.
		Engine.KeyDown(KeyCode.LeftControl); // crouch is read after the move: it counts from the next frame
		Engine.Frame();
		Assert.True(controller.sprinting);
		Engine.Frame();
		Assert.False(controller.sprinting);
		// 2.5 is half the 5 walk speed, not half of 10, because crouch turns sprint off.
		Assert.Equal(2.5f, Animator.GetFloat("Speed"), 2);
		Assert.True(Animator.GetBool("IsCrouch"));

		Engine.KeyUp(KeyCode.LeftControl); // held, not a toggle
		Engine.KeyUp(KeyCode.LeftShift);
		Engine.Frames(2);
		Assert.False(Animator.GetBool("IsCrouch"));
		Assert.Equal(5f, Animator.GetFloat("Speed"), 2);

		Engine.Axis("Vertical", 0);
		// Turned 90 degrees about y, local forward (0,0,1) becomes world +x and local right
		// (1,0,0) becomes world -z.
		Player.rotation = Quaternion.Euler(0, 90, 0);
		var from = Player.position;
		Engine.Axis("Vertical", 1);
		Engine.Axis("Horizontal", 1);
		Engine.Wait(1);
		var moved = Player.position - from;
		Assert.Equal(5f, moved.x, 2); // forward is +x
		Assert.Equal(-5f, moved.z, 2); // right is -z
	}

	[Fact]
	public void JumpRisesOnceAndGravityBringsItBackToTheGround()
	{
		Start();
		Engine.KeyDown(KeyCode.Space);
		Engine.Frame();
		Engine.KeyUp(KeyCode.Space);
		float peak = 0;
		int frames = 1;
		// frames starts at 1 to count the frame of the press; the cap of 100 stops the loop if the
		// player never lands.
		for (; Player.position.y > 0 && frames < 100; frames++)
		{
			if (frames == 10) Engine.KeyDown(KeyCode.Space); // in the air: no second jump
			if (frames == 11) Engine.KeyUp(KeyCode.Space);
			peak = Mathf.Max(peak, Player.position.y);
			Engine.Frame();
		}
		// Over 20 rising frames the sum is (20·10 − 0.5·190)/60 = 105/60 = 1.75.
		Assert.Equal(1.75f, peak, 2); // 10/60 a frame, less 0.5/60 each frame
		// 41 includes the press frame and roughly as many falling frames as rising ones.
		Assert.Equal(41, frames);
		Assert.True(Get<CharacterController>("Player").isGrounded);

		Engine.Key(KeyCode.Space);
		Assert.True(Player.position.y > 0.2f);
	}

	[Fact]
	public void HeadPitchWaitsHalfASecondThenStopsAtTheLockBothWays()
	{
		Start();
		var head = Engine.Find("Head").transform;
		Engine.Axis("Mouse Y", 1);
		// Twenty frames is a third of a second, still inside the half-second delay, so the pitch
		// has not moved.
		Engine.Frames(20);
		Assert.Equal(0f, Pitch(head), 3);

		Engine.Wait(1);
		Assert.InRange(Pitch(head), -20 - Step, -20);
		Assert.True(Camera.main.transform.forward.y > 0.3f); // the camera looks up with the head

		Engine.Axis("Mouse Y", -1);
		Engine.Wait(2);
		// Reversed input must cross the full 40 degrees and stop at +20, again with at most one
		// Step of overshoot.
		Assert.InRange(Pitch(head), 20, 20 + Step);
		Assert.Equal(0f, Player.eulerAngles.x, 3); // the body stays level
	}
}
