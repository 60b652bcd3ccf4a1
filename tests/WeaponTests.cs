/*
 * Checks each weapon by feeding input through Play and reading ammo counts, enemy health, played
 * clips, spawned clones, shake offsets and animator states. Button 0 fires and button 1 aims or,
 * for the axe, throws, going by what each test holds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
	/// <summary>
	/// Gravity is off so only hits move the box.
	/// </summary>
	static Rigidbody LooseBox(float z)
	{
		GameObject box = GameScene.Obj("Box", null, 0, 1.8f, z, "Metal");
		box.AddComponent<BoxCollider>();
		Rigidbody body = box.AddComponent<Rigidbody>();
		body.useGravity = false;
		return body;
	}

	[Fact]
	public void AutoFireHitsShakesAndSettles()
	{
		GameScene s = Play.Scene();
		GameObject zombie = Play.Zombie(s, 6);
		// Button 1 stays held to the end, so every shot here is aimed; six rounds go in half a
		// second.
		Input.held.Add(1);
		Play.Hold(0.5f, 0);
		Assert.Equal(24, s.rifle.currentAmmoClip);
		Assert.Equal(6, Play.Heard("Shot"));
		Assert.True(zombie.GetComponent<EnemyStats>().health <= 0);
		Assert.Equal(ElementalType.None, zombie.GetComponent<EnemyStats>()._elementalDamage);
		Assert.Contains(Play.Named("BulletHole(Clone)"), h => h.transform.parent.gameObject.CompareTag("Flesh"));
		Assert.NotEmpty(Play.Named("FleshParticles(Clone)"));
		Assert.True(Play.Heard("HitFlesh") > 0);
		// Shake offsets settle to zero within a second of stopping fire.
		Assert.True(s.camShake.Shake > 0 && s.weaponShake.Shake > 0);
		Assert.NotEqual(Vector3.zero, s.cam.transform.localPosition);
		Host.Run(1);
		Assert.Equal(Vector3.zero, s.cam.transform.localPosition);
		Assert.Equal(Vector3.zero, s.weaponShake.transform.localPosition);
		Assert.Empty(Play.Named("FleshParticles(Clone)"));
		// The first body part is thrown forward, along +z.
		Assert.True(Vector3.Dot(zombie.GetComponent<EnemyStats>().bodyParts[0].velocity, Vector3.forward) > 0);

		// One frame of fire gives the box a z velocity of 60.
		Rigidbody box = LooseBox(5);
		Play.Hold(1 / 60f, 0);
		Assert.Equal(60, box.velocity.z, 1);
		Assert.Contains(Play.Named("BulletHole(Clone)"), h => h.transform.parent == box.transform);
		Assert.Equal(1, Play.Heard("HitMetal"));
		Assert.NotEmpty(Play.Named("MetalParticles(Clone)"));
	}

	[Fact]
	public void FireModesCountTheirShots()
	{
		GameScene s = Play.Scene();
		// Burst: a one-second hold spends three rounds; the Host.Step between holds releases fire
		// so the next hold is a new press.
		s.rifle._shootSwitchType = ShootSwitchType.Burst;
		Play.Hold(1, 0);
		Assert.Equal(27, s.rifle.currentAmmoClip);
		Host.Step();
		Play.Hold(1, 0);
		Assert.Equal(24, s.rifle.currentAmmoClip);
		// Semi spends one round per press, held or tapped.
		s.rifle._shootSwitchType = ShootSwitchType.Semi;
		Host.Step();
		Play.Hold(1, 0);
		Assert.Equal(23, s.rifle.currentAmmoClip);
		Host.Step();
		Play.Tap(0);
		Assert.Equal(22, s.rifle.currentAmmoClip);

		// With an empty clip, holding fire plays no shot.
		s.rifle.currentAmmoClip = 0;
		AudioSource.heard.Clear();
		Play.Hold(0.5f, 0);
		Assert.Equal(0, Play.Heard("Shot"));

		// A released frame before the shotgun takes over.
		Play.Tap(new object[] { });
		s.shotgun.gameObject.SetActive(true);
		s.rifle.gameObject.SetActive(false);
		GameObject wall = GameScene.Obj("Wall", null, 0, 1.8f, 5, "Wood");
		wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
		// One shotgun tap puts eight holes in the wall.
		Play.Tap(0);
		Assert.Equal(8, Play.Named("BulletHole(Clone)").Count(h => h.transform.parent == wall.transform));
		Assert.Equal(7, s.shotgun.currentAmmoClip);
	}

	[Fact]
	public void ReloadRefillsFromWhatIsHeldAndMeleeCostsNoAmmo()
	{
		GameScene s = Play.Scene();
		// Reload takes the 12 missing rounds from the 90 held, leaving 78.
		Input.held.Add(0);
		while (s.rifle.currentAmmoClip > 18) Host.Step();
		Input.held.Clear();
		Play.Tap(KeyCode.R);
		Host.Run(1);
		Assert.Equal(30, s.rifle.currentAmmoClip);
		Assert.Equal(78, s.rifle.ammoHolding);
		Assert.Equal(1, Play.Heard("MagOut"));
		Assert.Equal(1, Play.Heard("MagIn"));
		// R with a full clip does not start the Reload animation.
		Play.Tap(KeyCode.R);
		Assert.NotEqual("Reload", s.rifle._anim.state);

		// With only 10 held, reload gives 12 + 10 = 22 and leaves none.
		s.rifle.currentAmmoClip = 12;
		s.rifle.ammoHolding = 10;
		Play.Tap(KeyCode.R);
		Host.Run(1);
		Assert.Equal(22, s.rifle.currentAmmoClip);
		Assert.Equal(0, s.rifle.ammoHolding);

		// Melee kills at two ahead without ammo but misses at four.
		GameObject zombie = Play.Zombie(s, 2);
		Play.Tap(KeyCode.F);
		Host.Run(0.5f);
		Assert.True(zombie.GetComponent<EnemyStats>().health <= 0);
		Assert.Equal(22, s.rifle.currentAmmoClip);
		GameObject far = Play.Zombie(s, 4);
		Play.Tap(KeyCode.F);
		Host.Run(0.5f);
		Assert.Equal(100, far.GetComponent<EnemyStats>().health);
	}

	[Fact]
	public void AimEasesTheScopedWeaponAndSwayDriftsBack()
	{
		// The 5 degree turn checks that aiming leaves the rotation as it was.
		GameScene s = GameScene.Build();
		s.rifle.transform.localRotation = Quaternion.Euler(0, 5, 0);
		Host.Step();
		Play.Hold(1, 1);
		Assert.Equal(s.rifleAim.aimingPos, s.rifle.transform.localPosition);
		Assert.True(s.rifleAim.GunCam.activeSelf);
		Assert.False(s.rifleAim.LensesToHide.activeSelf);
		// A second after release the rifle is back at its rest position with GunCam off and lenses
		// shown.
		Host.Run(1);
		Assert.Equal(new Vector3(0.3f, -0.3f, 0.6f), s.rifle.transform.localPosition);
		Assert.False(s.rifleAim.GunCam.activeSelf);
		Assert.True(s.rifleAim.LensesToHide.activeSelf);
		Assert.Equal(Quaternion.Euler(0, 5, 0), s.rifle.transform.localRotation);
		// Moving aimingPos while not aiming must not turn GunCam back on.
		s.rifleAim.aimingPos = new Vector3(0, -0.2f, 0.4f);
		Host.Step();
		Assert.False(s.rifleAim.GunCam.activeSelf);

		// Sway moves with Mouse X and drifts back to zero within a second.
		Play.Axis("Mouse X", 20, 0.1f);
		Assert.True(s.sway.transform.localPosition.x > 0.01f);
		Host.Run(1);
		Assert.Equal(0, s.sway.transform.localPosition.x, 3);
	}

	[Fact]
	public void ScrollCyclesWeaponsClipsFollowInputAndTheLethalIsThrown()
	{
		GameScene s = Play.Scene();
		var held = s.weapons.weaponsHolding;
		// Each scroll frame moves to the next slot, wrapping from 3 to 0.
		foreach (int expected in new[] { 1, 2, 3, 0 })
		{
			Play.Axis("Mouse ScrollWheel", -1, 1 / 60f);
			Assert.Equal(new[] { expected }, Enumerable.Range(0, 4).Where(i => held[i].activeSelf));
		}
		Host.Run(0.5f);
		Assert.Equal("Idle", s.weapons._anim.state);
		Play.Axis("Vertical", 1, 0.5f);
		Assert.Equal("Walk", s.weapons._anim.state);
		Input.held.Add(1);
		Play.Axis("Vertical", 1, 0.5f);
		Assert.Equal("WalkADS", s.weapons._anim.state);
		// IdleADS needs a frame of stillness after WalkADS.
		Host.Step();
		Assert.Equal("IdleADS", s.weapons._anim.state);
		Input.held.Clear();
		Input.held.Add(KeyCode.LeftShift);
		Play.Axis("Vertical", 1, 0.5f);
		Assert.Equal("Run", s.weapons._anim.state);
		Input.held.Clear();

		s.player.transform.position = new Vector3(0, 1, 0);
		GameObject zombie = Play.Zombie(s, 6);
		// The gravity-free Flesh body high overhead must stay still through the blast.
		Rigidbody overhead = GameScene.Obj("Overhead", null, 0, 30, 3, "Flesh").AddComponent<Rigidbody>();
		overhead.gameObject.AddComponent<BoxCollider>();
		overhead.useGravity = false;
		s.lethal.throwForce = 3;
		// Holding button 2 shows the lethal with every weapon hidden; on release one grenade
		// spawns and slot 0 returns.
		Play.Hold(0.5f, 2);
		Assert.True(s.lethal.gameObject.activeSelf);
		Assert.DoesNotContain(held, w => w.activeSelf);
		Host.Run(0.5f);
		GameObject grenade = Play.Named("Grenade(Clone)").Single();
		Assert.True(held[0].activeSelf);
		Assert.False(s.lethal.gameObject.activeSelf);
		Host.Run(4);
		Assert.False(grenade);
		Assert.True(zombie.GetComponent<EnemyStats>().health <= 0);
		Assert.Equal(Vector3.zero, overhead.velocity);
		Assert.NotEqual(0, s.crate.transform.position.x + 3, 2);
		Assert.Equal(1, Play.Heard("Explosion"));
	}

	[Fact]
	public void AxeSwingsThrowsSticksAndComesBack()
	{
		GameScene s = Play.Scene();
		// Three scrolls select slot 3, the axe.
		for (int i = 0; i < 3; i++) Play.Axis("Mouse ScrollWheel", -1, 1 / 60f);
		GameObject near = Play.Zombie(s, 2);
		Play.Tap(0);
		Host.Run(0.6f);
		Assert.True(near.GetComponent<EnemyStats>().health <= 0);

		// Pressing 0 while aiming throws nothing.
		Input.held.Add(1);
		Play.Tap(0);
		Input.held.Clear();
		Host.Run(0.5f);
		Assert.Empty(Play.Named("ThrownAxe(Clone)"));

		// Tap then a half-second hold of button 1 throws the axe, which sticks in the far zombie
		// without its Rigidbody.
		GameObject far = Play.Zombie(s, 8);
		Play.Tap(1);
		Play.Hold(0.5f, 1);
		Host.Run(0.25f);
		GameObject thrown = Play.Named("ThrownAxe(Clone)").Single();
		Assert.True(s.axe.haveThrown);
		Assert.False(s.axe.meshToHide.activeSelf);
		Host.Run(0.3f);
		Assert.True(far.GetComponent<EnemyStats>().health <= 0);
		Assert.False(thrown.GetComponent<Rigidbody>());
		Assert.True(thrown.transform.parent.CompareTag("Flesh"));
		Assert.Equal(1, Play.Heard("AxeFlesh"));

		// E picks the axe up only while the player stands beside it.
		Vector3 beside = thrown.transform.position - new Vector3(0, 0, 0.9f);
		s.player.transform.position = beside;
		Host.Run(0.1f);
		s.player.transform.position = new Vector3(0, 1, 0);
		Host.Run(0.1f);
		Play.Hold(0.1f, KeyCode.E);
		Assert.True(thrown);
		s.player.transform.position = beside;
		Host.Run(0.1f);
		Play.Hold(0.1f, KeyCode.E);
		Host.Step();
		Assert.False(thrown);
		Assert.True(s.axe.meshToHide.activeSelf);
		Assert.False(s.axe.haveThrown);

		// Q recalls a thrown axe, showing the mesh again.
		Play.Hold(0.5f, 1);
		Host.Run(0.5f);
		Assert.True(s.axe.haveThrown);
		Play.Tap(KeyCode.Q);
		Assert.True(s.axe.meshToHide.activeSelf);
	}

	[Fact]
	public void ElementalBallSkinsTheWeaponAndShotsCarryIt()
	{
		// The first E leaves the ball; after strafing right again E takes it and Q applies
		// FireSkin.
		GameScene s = Play.Scene();
		Play.Axis("Horizontal", 1, 0.6f);
		Play.Axis("Horizontal", -1, 0.6f);
		Play.Hold(0.6f, KeyCode.E);
		Assert.True(s.ball);
		Play.Axis("Horizontal", 1, 0.6f);
		Play.Hold(0.6f, KeyCode.E);
		Assert.False(s.ball);
		Assert.True(s.rifleEffect.holdingElement);
		Play.Tap(KeyCode.Q);
		Host.Run(0.5f);
		Assert.Equal("FireSkin", s.rifleEffect.objectsToChange[0].renderer.sharedMaterial.name);
		Assert.False(s.rifleEffect.holdingElement);

		s.player.transform.position = new Vector3(0, 1, 0);
		GameObject zombie = Play.Zombie(s, 5);
		Play.Tap(0);
		Assert.Equal(ElementalType.Fire, zombie.GetComponent<EnemyStats>()._elementalDamage);

		// Shock hits carry their element and keep changing body spin.
		s.rifleEffect._elementOn = ElementalType.Shock;
		GameObject shocked = Play.Zombie(s, 5);
		Host.Run(0.1f);
		Play.Tap(0);
		EnemyStats stats = shocked.GetComponent<EnemyStats>();
		Assert.Equal(ElementalType.Shock, stats._elementalDamage);
		Vector3 spin = stats.bodyParts[1].angularVelocity;
		Host.Step();
		Assert.NotEqual(spin, stats.bodyParts[1].angularVelocity);
	}

	[Fact]
	public void BulletIsGoneAfterItsTimeOrAtATrigger()
	{
		// The shot's Bullet clone lasts between 0.05 and 0.1 seconds.
		GameScene s = Play.Scene();
		Play.Tap(0);
		GameObject flash = Play.Named("Bullet(Clone)").Single();
		Host.Run(0.05f);
		Assert.True(flash);
		Host.Run(0.05f);
		Assert.False(flash);

		// A bullet spawned at the player with a ten-second lifetime is gone after one step.
		GameObject touching = (GameObject)Object.Instantiate(s.bullet, s.player.transform.position, Quaternion.identity);
		touching.GetComponent<bulletScript>().TimeToDestroy = 10;
		Host.Step();
		Assert.False(touching);
	}
}
