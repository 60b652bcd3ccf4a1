/*
 * Builds the game scene and the cube demo entirely in code, for the host to step afterwards.
 * GameScene.Build first resets the engine, then creates every object with small helpers that place
 * tagged objects, add colliders, make silent clips and blank textures, and give objects animators.
 * The components it wires are kept in public fields so the host can read the live scene back. The
 * order of Build matters: the camera's shake, shooter and weapons holder must exist before Gun
 * runs, because Gun reads them from the scene instance. CubeScene.Build resets the engine the same
 * way and reuses GameScene.Obj to place its cubes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game scene, built in code as the scene file and its prefabs would hold it. Art is blank:
/// empty objects, blank textures and silent named clips.
/// </summary>
public class GameScene
{
	/// <summary>
	/// Build fills these fields, and the host reads them afterwards; each holds the component Build
	/// wired into the scene.
	/// </summary>
	public GameObject player, cam, zombie, bullet;
	public PlayerMove move;
	public StatusHandler status;
	public FootSteps feet;
	public MouseLookSmoothed lookX, lookY;
	public AimSpeed aimSpeed;
	public CamShoot shoot;
	public CrossHair crossHair;
	public CamShake camShake, weaponShake;
	public WeaponSway sway;
	public WeaponsAnimator weapons;
	public WeaponControl rifle, burst, shotgun;
	public WeaponMovement rifleAim;
	public WeaponEffect rifleEffect;
	public WeaponTest axe;
	public LethalThrow lethal;
	public Rigidbody crate;
	public ElementalPickup ball;
	public Window window;
	public EnemyHandler handler;
	public InGameGUI gui;

	/// <summary>
	/// The parent is set before the position, so x, y and z are local to the parent, or world
	/// coordinates when parent is null. The method is public so CubeScene can place its cubes with
	/// it.
	/// </summary>
	public static GameObject Obj(string name, Transform parent, float x, float y, float z, string tag = "Untagged")
	{
		GameObject g = new GameObject(name);
		g.tag = tag;
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Marks a fresh object as a prefab through the host and returns that same object, so callers
	/// go on adding components to it.
	/// </summary>
	static GameObject Prefab(string name)
	{
		return Host.Prefab(new GameObject(name));
	}

	/// <summary>
	/// Gives a cube-shaped collider of edge size. Callers needing another shape overwrite size on
	/// the returned collider, as the floor and the zombie body do.
	/// </summary>
	static BoxCollider Box(GameObject g, float size, bool trigger = false)
	{
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.size = Vector3.one * size;
		b.isTrigger = trigger;
		return b;
	}

	/// <summary>
	/// Makes one silent clip half a second long, wrapped in an array because the sound fields take
	/// arrays. Callers that need a single clip take element 0.
	/// </summary>
	static AudioClip[] Sounds(string name)
	{
		return new[] { new AudioClip { name = name, length = 0.5f } };
	}

	static Texture2D Blank(string name)
	{
		return new Texture2D { name = name };
	}

	/// <summary>
	/// Events keep the order given. When playback crosses an event's time, the animator sends the
	/// event's function name as a message to the clip's object, with intParameter as the argument.
	/// </summary>
	static AnimationClip Clip(string name, float length, bool looping, params (float time, string function, int parameter)[] events)
	{
		AnimationClip c = new AnimationClip { name = name, length = length, looping = looping };
		foreach (var e in events) c.AddEvent(new AnimationEvent { time = e.time, functionName = e.function, intParameter = e.parameter });
		return c;
	}

	/// <summary>
	/// The first clip becomes the default state, so clips must not be empty. Each bool pair maps a
	/// parameter to the state it plays while true, and a repeated parameter keeps the last state
	/// given.
	/// </summary>
	static Animator Anim(GameObject g, AnimationClip[] clips, params (string parameter, string state)[] bools)
	{
		Animator a = g.AddComponent<Animator>();
		a.runtimeAnimatorController = new RuntimeAnimatorController { defaultState = clips[0].name };
		a.runtimeAnimatorController.clips.AddRange(clips);
		foreach (var b in bools) a.runtimeAnimatorController.bools[b.parameter] = b.state;
		return a;
	}

	/// <summary>
	/// These clips are static, so every animator built here shares the same clip objects and event
	/// lists, and so does a second Build. Idle is listed first in every Anim call below, which
	/// makes Idle each of those animators' default state.
	/// </summary>
	static readonly AnimationClip idle = Clip("Idle", 1, true), shootClip = Clip("Shoot", 0.1f, false),
		reloadClip = Clip("Reload", 1, false, (0.1f, "PlayReloadSound", 0), (0.5f, "ReloadFunc", 0), (0.7f, "PlayReloadSound", 1)),
		meleeClip = Clip("Melee", 0.5f, false, (0.2f, "MeleeOut", 0)),
		grabClip = Clip("BallGrab", 0.5f, false, (0.3f, "GetBall", 0)), useClip = Clip("BallUse", 0.5f, false, (0.3f, "ApplyElement", 0));

	/// <summary>
	/// This is an instance method because it reads weapons, shoot, camShake and weaponShake from
	/// the scene, so Build must set those first. Each gun sits at the same local spot under the
	/// weapons object and is appended to weaponsHolding, so the list order follows the call order.
	/// </summary>
	WeaponControl Gun(string name, ShootSwitchType type, GameObject muzzleFlash)
	{
		GameObject g = Obj(name, weapons.transform, 0.3f, -0.3f, 0.6f);
		g.AddComponent<AudioSource>();
		WeaponControl w = g.AddComponent<WeaponControl>();
		w._anim = Anim(g, new[] { idle, shootClip, reloadClip, meleeClip, grabClip, useClip });
		w._camShoot = shoot;
		w._weaponsAnimator = weapons;
		w.shootSound = Sounds("Shot")[0];
		w.reloadSounds = new[] { Sounds("MagOut")[0], Sounds("MagIn")[0] };
		w.CamShakeObj = camShake;
		w.WepShakeObj = weaponShake;
		w._shootSwitchType = type;
		w.shootAnim = shootClip;
		w.reloadAnim = reloadClip;
		w.meleeAnim = meleeClip;
		w.muzzlePoint = Obj("Muzzle", g.transform, 0, 0, 0.5f).transform;
		w.muzzleFlash = muzzleFlash;
		weapons.weaponsHolding.Add(g);
		return w;
	}

	public static GameScene Build()
	{
		// Clears every object along with time, input and the random seed, so a second Build starts
		// from the same state as the first.
		Host.Reset();
		GameScene s = new GameScene();
		// The box is 1 tall and centred at -0.5, so the floor's top face is at y 0. The crate's
		// unit box centred at 0.5 rests on it.
		Box(Obj("Floor", null, 0, -0.5f, 0, "Concrete"), 1).size = new Vector3(100, 1, 100);
		s.crate = Obj("Crate", null, -3, 0.5f, 0, "Wood").AddComponent<Rigidbody>();
		Box(s.crate.gameObject, 1);
		s.gui = Obj("GUI", null, 0, 0, 0).AddComponent<InGameGUI>();

		// The player, its camera and what the camera holds.
		s.player = Obj("Player", null, 0, 1, 0, "Player");
		CharacterController controller = s.player.AddComponent<CharacterController>();
		s.move = s.player.AddComponent<PlayerMove>();
		s.status = s.player.AddComponent<StatusHandler>();
		s.player.AddComponent<AudioSource>();
		s.feet = s.player.AddComponent<FootSteps>();
		s.feet._pMove = s.move;
		s.feet.pr = controller;
		s.feet.concrete = Sounds("StepConcrete");
		s.feet.wood = Sounds("StepWood");
		s.feet.dirt = Sounds("StepDirt");
		s.feet.metal = Sounds("StepMetal");
		s.feet.jumpingSounds = Sounds("Jump");
		s.feet.walkSpeed = s.move.walkSpeed;
		s.feet.runSpeed = s.move.runSpeed;
		s.lookX = s.player.AddComponent<MouseLookSmoothed>();
		s.lookX.axes = MouseLookSmoothed.RotationAxes.MouseX;
		GameObject head = Obj("Head", s.player.transform, 0, 0.8f, 0);
		s.lookY = head.AddComponent<MouseLookSmoothed>();
		s.lookY.axes = MouseLookSmoothed.RotationAxes.MouseY;
		// The camera ends up 1.8 above the ground: the player is at y 1 and the head adds 0.8.
		// Because it is a child of Head, whatever rotates the head or the player also carries the
		// camera.
		s.cam = Obj("Camera", head.transform, 0, 0, 0);
		s.camShake = s.cam.AddComponent<CamShake>();
		s.aimSpeed = s.cam.AddComponent<AimSpeed>();
		s.aimSpeed.ml = s.lookX;
		s.aimSpeed.ml2 = s.lookY;
		s.crossHair = s.cam.AddComponent<CrossHair>();
		s.crossHair.crosshairTexture = Blank("Crosshair");
		s.crossHair.friendTexture = Blank("Friend");
		s.crossHair.foeTexture = Blank("Foe");
		s.crossHair.otherTexture = Blank("Other");
		// -1 has every bit set, so every layer is in the mask. The same holds for the shooter's
		// mask below.
		s.crossHair.myMasks = -1;
		s.shoot = s.cam.AddComponent<CamShoot>();
		s.shoot.lMask = -1;
		s.shoot.bullerHole = Prefab("BulletHole");
		s.shoot.metalParticles = Prefab("MetalParticles");
		s.shoot.woodParticles = Prefab("WoodParticles");
		s.shoot.concreteParticles = Prefab("ConcreteParticles");
		s.shoot.dirtParticles = Prefab("DirtParticles");
		s.shoot.glassParticles = Prefab("GlassParticles");
		s.shoot.fleshParticles = Prefab("FleshParticles");
		s.shoot.woodSound = Sounds("HitWood");
		s.shoot.metalSound = Sounds("HitMetal");
		s.shoot.metalThinSound = Sounds("HitMetalThin");
		s.shoot.dirtSound = Sounds("HitDirt");
		s.shoot.concreteSound = Sounds("HitConcrete");
		s.shoot.glassSound = Sounds("HitGlass");
		s.shoot.fleshSound = Sounds("HitFlesh");
		// The chain runs Camera, WeaponShake, GunSway, Weapons. Each gun, the axe and the lethal
		// hang under Weapons, so shaking WeaponShake or moving GunSway moves them all together.
		GameObject shake = Obj("WeaponShake", s.cam.transform, 0, 0, 0);
		s.weaponShake = shake.AddComponent<CamShake>();
		s.sway = Obj("GunSway", shake.transform, 0, 0, 0).AddComponent<WeaponSway>();

		// The weapons and the lethal.
		GameObject held = Obj("Weapons", s.sway.transform, 0, 0, 0);
		s.weapons = held.AddComponent<WeaponsAnimator>();
		s.weapons.enable_Anim = Clip("Enable", 0.3f, false);
		s.weapons.idle_Anim = idle;
		s.weapons.idle_ADS_Anim = Clip("IdleADS", 1, true);
		s.weapons.walk_Anim = Clip("Walk", 1, true);
		s.weapons.walk_ADS_Anim = Clip("WalkADS", 1, true);
		s.weapons.running_Anim = Clip("Run", 1, true);
		s.weapons._anim = Anim(held, new[] { idle, s.weapons.enable_Anim, s.weapons.idle_ADS_Anim, s.weapons.walk_Anim, s.weapons.walk_ADS_Anim, s.weapons.running_Anim });
		s.bullet = Prefab("Bullet");
		// The bullet prefab is a small trigger box, and all three guns receive it as their
		// muzzleFlash.
		Box(s.bullet, 0.1f, true);
		s.bullet.AddComponent<bulletScript>();
		s.rifle = s.Gun("Rifle", ShootSwitchType.Auto, s.bullet);
		s.burst = s.Gun("BurstRifle", ShootSwitchType.Burst, s.bullet);
		s.shotgun = s.Gun("Shotgun", ShootSwitchType.Semi, s.bullet);
		// These values are set after Gun because Gun builds all three guns alike. The chained
		// assignment gives ammoHolding and maxAmmoHolding the same value, 32.
		s.shotgun.shotty = true;
		s.shotgun.currentAmmoClip = 8;
		s.shotgun.ammoHolding = s.shotgun.maxAmmoHolding = 32;

		GameObject rifle = s.rifle.gameObject;
		s.rifleAim = rifle.AddComponent<WeaponMovement>();
		s.rifleAim.aimingPos = new Vector3(0, -0.25f, 0.9f);
		s.rifleAim.hasScope = true;
		s.rifleAim.GunCam = Obj("GunCam", rifle.transform, 0, 0, 0);
		s.rifleAim.GunCam.SetActive(false);
		s.rifleAim.LensesToHide = Obj("Lenses", rifle.transform, 0, 0.1f, 0);
		GameObject rifleMesh = Obj("RifleMesh", rifle.transform, 0, 0, 0);
		// This material must exist before the effect's defaultSkin reads it back below, so the
		// effect keeps this same material object as its default.
		rifleMesh.AddComponent<Renderer>().sharedMaterial = new Material { name = "RifleDefault" };
		s.rifleEffect = rifle.AddComponent<WeaponEffect>();
		s.rifleEffect._anim = s.rifle._anim;
		s.rifleEffect._camShoot = s.shoot;
		s.rifleEffect.defaultSkin = rifleMesh.renderer.sharedMaterial;
		s.rifleEffect.fireSkin = new Material { name = "FireSkin" };
		s.rifleEffect.shockSkin = new Material { name = "ShockSkin" };
		s.rifleEffect.objectsToChange = new[] { rifleMesh };
		s.rifleEffect.ballGrabAnim = grabClip;
		s.rifleEffect.ballUseAnim = useClip;

		// The axe is placed like a gun but built by hand with WeaponTest. It is appended after the
		// three guns, so it is fourth in weaponsHolding.
		GameObject axe = Obj("Axe", held.transform, 0.3f, -0.3f, 0.6f);
		s.axe = axe.AddComponent<WeaponTest>();
		s.axe.attacks_Clips = new[] { Clip("Swing", 0.6f, false, (0.3f, "SendShoot", 0)), Clip("Chop", 0.6f, false, (0.3f, "SendShoot", 0)) };
		s.axe.shoot_Clip = Clip("Throw", 0.4f, false, (0.2f, "SetThrow", 1));
		s.axe.idle_Clip = idle;
		s.axe.aim_Clip = Clip("AxeAim", 1, true);
		s.axe.run_Clip = Clip("AxeRun", 1, true);
		// While run is true the animator plays AxeRun. Setting run to false returns to Idle only
		// if AxeRun is still the playing state.
		s.axe._anim = Anim(axe, new[] { idle, s.axe.attacks_Clips[0], s.axe.attacks_Clips[1], s.axe.shoot_Clip, s.axe.aim_Clip, s.axe.run_Clip }, ("run", "AxeRun"));
		s.axe._wepaponsAnimator = s.weapons;
		s.axe._camShoot = s.shoot;
		s.axe.meshToHide = Obj("AxeMesh", axe.transform, 0, 0, 0);
		s.axe.spawnPosition = Obj("AxeSpawn", axe.transform, 0, 0, 0.5f).transform;
		// The thrown axe gets two boxes: a solid 0.3 box and a unit trigger box around it.
		GameObject thrown = Prefab("ThrownAxe");
		s.axe.throwable = thrown.AddComponent<Rigidbody>();
		Box(thrown, 0.3f);
		Box(thrown, 1, true);
		thrown.AddComponent<AudioSource>();
		StickToStuff stick = thrown.AddComponent<StickToStuff>();
		stick.impactSound = Sounds("AxeImpact")[0];
		stick.fleshSound = Sounds("AxeFlesh")[0];
		s.weapons.weaponsHolding.Add(axe);

		// The lethal is registered as the current lethal and then deactivated, so the scene starts
		// with it inactive.
		GameObject lethal = Obj("Lethal", held.transform, 0, -0.3f, 0.6f);
		s.lethal = lethal.AddComponent<LethalThrow>();
		s.lethal.throwAnim = Clip("ThrowLethal", 0.5f, false, (0.2f, "ThrowLetal", 0), (0.4f, "ThrowIsDone", 0));
		s.lethal._anim = Anim(lethal, new[] { idle, s.lethal.throwAnim });
		s.lethal.spawnPoint = Obj("LethalSpawn", lethal.transform, 0, 0, 0.5f).transform;
		GameObject grenade = Prefab("Grenade");
		s.lethal.objectToThrow = grenade.AddComponent<Rigidbody>();
		Box(grenade, 0.3f);
		DelayExplosion fuse = grenade.AddComponent<DelayExplosion>();
		fuse.explosionSound = Sounds("Explosion")[0];
		fuse.thisMask = -1;
		s.weapons.currentLethalHolding = lethal;
		lethal.SetActive(false);

		// The elemental ball and the window.
		GameObject ball = Obj("FireBall", null, 3, 1, 0);
		Box(ball, 1, true);
		s.ball = ball.AddComponent<ElementalPickup>();
		GameObject window = Obj("Window", null, 0, 1, 8, "Window");
		BoxCollider entrance = Box(window, 1, true);
		// A centre at local z -0.75 with depth 1.5 spans local z -1.5 to 0. With the window at z
		// 8, the trigger covers world z 6.5 to 8, on the side facing the player's start at z 0,
		// and is 3 wide and 3 tall.
		entrance.center = new Vector3(0, 0, -0.75f);
		entrance.size = new Vector3(3, 3, 1.5f);
		s.window = window.AddComponent<Window>();
		s.window.plank = Prefab("Plank");
		// Relative to the window at y 1, the three spawns sit at world heights 1.5, 1 and 0.5.
		s.window.planksSpawn = new[] { Obj("PlankSpawn", window.transform, 0, 0.5f, 0).transform, Obj("PlankSpawn", window.transform, 0, 0, 0).transform, Obj("PlankSpawn", window.transform, 0, -0.5f, 0).transform };
		// In world space this point is at (2, 0, 7), beside the window on the player's side.
		s.window.repairSpawn = Obj("RepairSpawn", window.transform, 2, -1, -1).transform;

		// The zombies: spawn points, the handler and the prefab it clones.
		Obj("ZombieSpawn", null, 0, 1, 20, "ZombieSpawn");
		// No reference to the spawn points is kept, so they can be reached only by name or by the
		// ZombieSpawn tag. They lie 12 and 14 units beyond the window.
		Obj("ZombieSpawn", null, 0.3f, 1, 22, "ZombieSpawn");
		s.zombie = Prefab("Zombie");
		s.zombie.tag = "Enemy";
		EnemyStats stats = s.zombie.AddComponent<EnemyStats>();
		EnemyMind_Z mind = s.zombie.AddComponent<EnemyMind_Z>();
		// Stats and mind reference each other and share one NavMeshAgent and one Animator, so both
		// act on the same movement and states.
		stats._enMindZ = mind;
		mind._enStats = stats;
		stats._nAgent = mind._navAgent = s.zombie.AddComponent<NavMeshAgent>();
		// By the agent's stepping, the zombie walks straight at 2 units a second and halts 1.5
		// units short, measured on the ground plane. For example, a 12-unit approach takes (12 -
		// 1.5) / 2 = 5.25 seconds.
		mind._navAgent.speed = 2;
		mind._navAgent.stoppingDistance = 1.5f;
		// Break and Attack last one second, loop, and send SendDamage at half a second, so damage
		// is sent once a second while either plays. Vault does not loop and falls back to Idle
		// when it ends.
		stats._anim = mind._anim = Anim(s.zombie, new[] { idle, Clip("ZWalk", 1, true), Clip("Break", 1, true, (0.5f, "SendDamage", 0)),
			Clip("Vault", 1, false), Clip("Attack", 1, true, (0.5f, "SendDamage", 0)), Clip("Scratch", 1, true) },
			("walk", "ZWalk"), ("break", "Break"), ("vault", "Vault"), ("attack", "Attack"), ("scratch", "Scratch"));
		stats.attackPoint = Obj("AttackPoint", s.zombie.transform, 0, 0.3f, 0.3f).transform;
		var limbs = new List<Rigidbody>();
		foreach (GameObject limb in new[] { Obj("Body", s.zombie.transform, 0, 0, 0, "Flesh"), Obj("ZombieHead", s.zombie.transform, 0, 1.2f, 0, "Flesh") })
		{
			// Both limbs are tagged Flesh. The body's box is reshaped to 0.6 by 2 by 0.4, while
			// the head keeps the 0.4 cube; each limb's Rigidbody is collected into bodyParts.
			Box(limb, 0.4f).size = limb.name == "Body" ? new Vector3(0.6f, 2, 0.4f) : Vector3.one * 0.4f;
			limbs.Add(limb.AddComponent<Rigidbody>());
			limb.AddComponent<RagdollPart>();
		}
		stats.bodyParts = limbs.ToArray();
		s.handler = Obj("EnemyHandler", null, 0, 0, 0).AddComponent<EnemyHandler>();
		s.handler.zombiesToSpawn = new[] { s.zombie };
		return s;
	}
}

/// <summary>
/// The glowing-cube demo: a circling camera, the main cube and cubes orbiting it.
/// </summary>
public class CubeScene
{
	public SENBDLCameraAnimation cam;
	public SENBDLMainCube main;
	/// <summary>
	/// The array has a fixed length of four, and Build fills one cube per slot.
	/// </summary>
	public SENBDLGlowingOrbitingCube[] cubes = new SENBDLGlowingOrbitingCube[4];

	public static CubeScene Build()
	{
		Host.Reset();
		CubeScene s = new CubeScene();
		s.cam = new GameObject("Main Camera").AddComponent<SENBDLCameraAnimation>();
		s.main = new GameObject("MainCube").AddComponent<SENBDLMainCube>();
		s.main.glowColor = new Color(1, 0.5f, 0.2f);
		for (int i = 0; i < s.cubes.Length; i++)
		{
			// This places the cubes on a circle of radius 6, a quarter turn apart: i = 0 gives (6,
			// 0, 0), i = 1 about (0, 0, 6), i = 2 (-6, 0, 0) and i = 3 (0, 0, -6). The step is
			// fixed, so a fifth slot would land on the first cube.
			GameObject cube = GameScene.Obj("OrbitingCube" + i, null, 6 * Mathf.Cos(i * Mathf.PI / 2), 0, 6 * Mathf.Sin(i * Mathf.PI / 2));
			cube.AddComponent<Renderer>();
			cube.AddComponent<Light>();
			s.cubes[i] = cube.AddComponent<SENBDLGlowingOrbitingCube>();
		}
		return s;
	}
}
