/*
 * Checks movement, look, footsteps, crosshair and HUD by feeding input through Play and asserting
 * on the scene GameScene builds, reading controller state, transforms, played clips and drawn GUI
 * items after set amounts of simulated time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void MoveWalksRunsJumpsCrouchesActsAndPushes()
	{
		GameScene s = Play.Scene();
		CharacterController controller = s.player.GetComponent<CharacterController>();
		// Strafing left should push the crate along negative x at 4.5 to 5 units per second.
		Play.Axis("Horizontal", -1, 0.7f);
		Assert.InRange(s.crate.velocity.x, -5, -4.5f);
		s.player.transform.position = new Vector3(0, 1, 0);
		Play.Axis("Vertical", 1, 0.5f);
		Assert.True(controller.isGrounded);
		Assert.Equal(4, controller.velocity.z, 1);
		Input.held.Add(KeyCode.LeftShift);
		Play.Axis("Vertical", 1, 0.5f);
		Assert.Equal(8, controller.velocity.z, 1);
		Input.held.Clear();

		// Jump lifts the player above 1.5; a second later it lands at height 1.
		Play.Hold(0.1f, "Jump");
		Assert.False(controller.isGrounded);
		Assert.True(s.player.transform.position.y > 1.5f);
		Host.Run(1);
		Assert.True(controller.isGrounded);
		Assert.Equal(1, s.player.transform.position.y, 1);

		// C toggles crouch to height 1, where Jump stays grounded; a second tap restores height 2.
		Play.Tap(KeyCode.C);
		Host.Run(0.5f);
		Assert.Equal(1, controller.height);
		Assert.Equal(PlayerMove.stanceState.Crouch, s.move.stance);
		Play.Hold(0.1f, "Jump");
		Assert.True(controller.isGrounded);
		Play.Tap(KeyCode.C);
		Host.Run(0.5f);
		Assert.Equal(2, controller.height);
		Assert.Equal(PlayerMove.stanceState.Standing, s.move.stance);

		// doAction holds while E or Action is pressed and clears a frame after release.
		Play.Hold(0.1f, KeyCode.E);
		Assert.True(s.move.doAction);
		Host.Step();
		Assert.False(s.move.doAction);
		Play.Hold(0.1f, "Action");
		Assert.True(s.move.doAction);
	}

	[Fact]
	public void LookTurnsAveragedClampedAndStepsSettings()
	{
		GameScene s = Play.Scene();
		// One frame of Mouse X turns 1.75 degrees and the next, input-free frame turns 1.75 more.
		Play.Axis("Mouse X", 1, 1 / 60f);
		Assert.Equal(1.75f, s.player.transform.eulerAngles.y, 2);
		Host.Step();
		Assert.Equal(3.5f, s.player.transform.eulerAngles.y, 2);
		// Pitch clamps at 300, that is -60 degrees; a tenth of a second down reaches 319.25.
		Play.Axis("Mouse Y", 1, 1);
		Assert.Equal(300, s.lookY.transform.localEulerAngles.x, 1);
		Play.Axis("Mouse Y", -1, 0.1f);
		Assert.Equal(319.25f, s.lookY.transform.localEulerAngles.x, 1);

		// Sensitivity starts at 3.5, per the HUD; bumpers step it by 0.1 and R Bumper stops at 5.
		Play.Tap("R Bumper");
		Assert.Equal(3.6f, s.aimSpeed.MainSensativity, 4);
		Assert.Equal(3.6f, s.lookX.sensitivityX, 4);
		Play.Tap("L Bumper");
		Play.Tap("L Bumper");
		Assert.Equal(3.4f, s.lookY.sensitivityY, 4);
		s.aimSpeed.MainSensativity = 5;
		Play.Tap("R Bumper");
		Assert.Equal(5, s.aimSpeed.MainSensativity);
		// Switch raises smoothing from 3 to 4; each Crouch lowers it by one.
		Play.Tap("Switch");
		Assert.Equal(4, s.lookX.frameCounter);
		Play.Tap("Crouch");
		Play.Tap("Crouch");
		Assert.Equal(2, s.lookY.frameCounter);
		// Aiming with button 1 sets both sensitivities to 2.5.
		Input.held.Add(1);
		Host.Step();
		Assert.Equal(2.5f, s.lookX.sensitivityX);
		Assert.Equal(2.5f, s.lookY.sensitivityY);

		// With stepping off and one-frame smoothing, pitch must not become NaN.
		s = GameScene.Build();
		s.aimSpeed.enabled = false;
		s.lookY.frameCounter = 1;
		Play.Axis("Mouse Y", 1, 0.1f);
		Assert.False(float.IsNaN(s.lookY.transform.localEulerAngles.x));
	}

	[Fact]
	public void FootstepsFollowSpeedSurfaceAndJump()
	{
		GameScene s = Play.Scene();
		Play.Axis("Vertical", 1, 1);
		// A second of walking gives three concrete steps at volume 0.1; running a second and a
		// half gives five at 0.3.
		var steps = AudioSource.heard.Where(h => h.clip.name == "StepConcrete").ToList();
		Assert.Equal(3, steps.Count);
		Assert.All(steps, h => Assert.Equal(0.1f, h.volume));
		AudioSource.heard.Clear();
		Input.held.Add(KeyCode.LeftShift);
		Play.Axis("Vertical", 1, 1.5f);
		Input.held.Clear();
		Assert.Equal(5, AudioSource.heard.Count(h => h.clip.name == "StepConcrete" && h.volume == 0.3f));
		GameObject.FindGameObjectsWithTag("Concrete")[0].tag = "Wood";
		Play.Axis("Vertical", 1, 0.5f);
		Assert.Equal(1, Play.Heard("StepWood"));

		// Jumping while crouched plays no second Jump clip.
		Play.Tap("Jump");
		Assert.Equal(1, Play.Heard("Jump"));
		Host.Run(1);
		Play.Tap(KeyCode.C);
		Host.Run(0.5f);
		Play.Tap("Jump");
		Assert.Equal(1, Play.Heard("Jump"));
	}

	[Fact]
	public void CrossHairSpreadsWithMovementAndNamesWhatIsAhead()
	{
		GameScene s = Play.Scene();
		// Crosshair pieces start at x 436, spread to 361 walking, close to 366 a frame after
		// stopping, and vanish while aiming.
		Assert.Equal(4, GUI.drawn.Count(d => d.image != null));
		Assert.Equal(436, GUI.drawn.Find(d => d.image != null).rect.x);
		Play.Axis("Vertical", 1, 20 / 60f);
		Assert.Equal(361, GUI.drawn.Find(d => d.image != null).rect.x);
		Host.Step();
		Assert.Equal(366, GUI.drawn.Find(d => d.image != null).rect.x);
		Input.held.Add(1);
		Host.Step();
		Assert.DoesNotContain(GUI.drawn, d => d.image != null);
		Input.held.Clear();

		GameObject target = GameScene.Obj("Target", null, 0, 1.8f, 12);
		target.AddComponent<BoxCollider>();
		// The target's tag picks the crosshair image; Wood gets the plain one.
		foreach (var tagged in new[] { ("Enemy", "Foe"), ("Flesh", "Foe"), ("Player", "Friend"), ("Weapon", "Other"), ("Usable", "Other"), ("Wood", "Crosshair") })
		{
			target.tag = tagged.Item1;
			Host.Run(0.1f);
			Assert.Equal(tagged.Item2, GUI.drawn.Find(d => d.image != null).image.name);
		}
	}

	[Fact]
	public void HudDrawsTheValuesScaledToTheScreen()
	{
		GameScene s = Play.Scene();
		Screen.width = 2048;
		Screen.height = 1536;
		Host.Step();
		foreach (string text in new[] { "Sensativity: 3.5", "Smoothing: 3", "30 / 90", "Wave: 0", "Enemies Left: 0" })
			Assert.True(Play.Drawn(text), text);
		Rect ammo = GUI.drawn.Find(d => d.text == "30 / 90").rect;
		Assert.Equal(1930, ammo.x, 2);
		Assert.Equal(1460, ammo.y, 2);
		Assert.Equal(400, ammo.width, 2);
	}
}
