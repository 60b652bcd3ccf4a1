/*
 * Drives the game scene through the host loop to check enemy waves and the HUD, a zombie's path
 * from breaking a window through vaulting to attacking and downing the player, the limits on its
 * strikes, plank loss and repair at a window, and death into a ragdoll whose body is later
 * removed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	static void RunUntil(System.Func<bool> done, float seconds)
	{
		// Steps at 60 frames a second until done holds or the time runs out, then fails if it
		// still does not hold.
		for (float t = 0; t < seconds && !done(); t += 1 / 60f) Host.Step();
		Assert.True(done());
	}

	[Fact]
	public void WavesGrowAndReachTheHud()
	{
		GameScene s = Play.Scene();
		s.handler.runSpawner = true;
		Host.Run(5.2f);
		Assert.Equal(1, s.handler.waveCount);
		// Spawned enemies sit under the handler, so its child count is the number of enemies
		// alive.
		Assert.Equal(1, s.handler.transform.childCount);
		Assert.True(Play.Drawn("Wave: 1") && Play.Drawn("Enemies Left: 1"));
		GameObject[] zombies = GameObject.FindGameObjectsWithTag("Enemy");
		Assert.Equal(s.handler.transform, zombies.Single().transform.parent);

		zombies[0].SendMessage("Damage", 100);
		Host.Run(5.1f);
		Assert.Equal(0, s.handler.transform.childCount);
		Host.Run(5.05f);
		Assert.Equal(2, s.handler.waveCount);
		Assert.Equal(1, s.handler.transform.childCount);
		Host.Run(0.25f);
		Assert.Equal(3, s.handler.transform.childCount);
		Assert.True(Play.Drawn("Wave: 2") && Play.Drawn("Enemies Left: 3"));
	}

	[Fact]
	public void ZombieBreaksInVaultsAndDownsThePlayer()
	{
		GameScene s = Play.Scene();
		EnemyMind_Z mind = Play.Zombie(s, 20).GetComponent<EnemyMind_Z>();
		RunUntil(() => mind._aiState == EnemyMind_Z.AIState.BreakingEntrance, 8);
		Assert.InRange(Vector3.Distance(mind.transform.position, s.window.transform.position), 1.4f, 1.5f);
		Host.Run(1);
		// Full health counts as 300 + 100 - 100, so 250 means the window lost 50 in that second.
		Assert.Equal(250, s.window.windowHealth + s.window.tempHealth - 100);
		RunUntil(() => mind._aiState == EnemyMind_Z.AIState.PassTheEntrance, 6);
		Host.Run(0.5f);
		Assert.Equal("Vault", mind._anim.state);
		Assert.True(mind.passedEntrance);
		RunUntil(() => mind._aiState == EnemyMind_Z.AIState.GotoPlayer, 2);
		Assert.Equal(new Vector3(0, 1.3f, 8), mind.transform.position);
		RunUntil(() => mind._aiState == EnemyMind_Z.AIState.AttackPlayer, 5);
		RunUntil(() => s.status.health == 50, 2);
		RunUntil(() => s.status.isDown, 2);
		Host.Run(0.5f);
		Assert.Empty(mind.players);
		Assert.Equal("Scratch", mind._anim.state);
		Assert.False(mind._navAgent.hasPath);

		s.status.isDown = false;
		s.status.health = 100;
		// The revived player is put 5 units along -z from the zombie to check that it hunts again.
		s.player.transform.position = mind.transform.position + new Vector3(0, 0, -5);
		RunUntil(() => mind._aiState == EnemyMind_Z.AIState.AttackPlayer, 4);
	}

	[Fact]
	public void ZombieStrikesOnlyWithinItsConeAndReach()
	{
		GameScene s = Play.Scene();
		s.window.windowHealth = 0;
		s.window.planksOut.Clear();
		GameObject zombie = Play.Zombie(s, 4);
		EnemyMind_Z mind = zombie.GetComponent<EnemyMind_Z>();
		mind.SetPassed();
		mind._aiState = EnemyMind_Z.AIState.LookForPlayer;
		RunUntil(() => mind._aiState == EnemyMind_Z.AIState.AttackPlayer, 3);
		// A point 1.2 units to the zombie's right lies outside its cone, so two seconds pass with
		// no hit.
		s.player.transform.position = zombie.transform.position + zombie.transform.right * 1.2f;
		Host.Run(2);
		Assert.Equal(100, s.status.health);
		Assert.NotEqual("Attack", mind._anim.state);
	}

	[Fact]
	public void WindowLosesPlanksCarryingDamageAndIsRebuilt()
	{
		GameScene s = Play.Scene();
		Assert.Equal(3, s.window.planksOut.Count);
		Assert.Equal(300, s.window.windowHealth);
		// 120 takes the first 100-point plank and 20 from the next one, leaving 80 in tempHealth.
		s.window.gameObject.SendMessage("Damage", 120);
		Host.Step();
		Assert.Equal(2, s.window.planksOut.Count);
		Assert.Equal(80, s.window.tempHealth);
		Assert.Equal(200, s.window.windowHealth);

		s.player.transform.position = new Vector3(0, 1, 7);
		Host.Step();
		Input.held.Add(KeyCode.E);
		Host.Run(1.5f);
		Assert.Equal(50, s.window.tempRepairHealth);
		Host.Run(2);
		Assert.Equal(3, s.window.planksOut.Count);
		Assert.Equal(300, s.window.windowHealth);
		Assert.Equal(100, s.window.tempHealth);
		Assert.True(Vector3.Distance(s.window.planksOut[2].transform.position, s.window.planksSpawn[2].position) < 0.01f);
	}

	[Fact]
	public void DeathGoesLimpAndTheBodyIsRemoved()
	{
		GameScene s = Play.Scene();
		GameObject zombie = Play.Zombie(s, 6);
		EnemyStats stats = zombie.GetComponent<EnemyStats>();
		Assert.All(stats.bodyParts, b => Assert.True(b.isKinematic));
		Input.held.Add(1);
		Play.Tap(0);
		Assert.All(stats.bodyParts, b => Assert.False(b.isKinematic));
		Assert.False(stats._enMindZ.enabled || stats._nAgent.enabled || stats._anim.enabled);
		RagdollPart part = stats.bodyParts.Select(b => b.GetComponent<RagdollPart>()).Single(p => p.forcePosition != Vector3.zero);
		Assert.Equal(Vector3.zero, part.forceRecieved);
		Assert.True(part.rigid.velocity.z > 50);
		// The body is still there at 4.8 seconds and is gone by 5.
		Host.Run(4.8f);
		Assert.True(zombie);
		Host.Run(0.2f);
		Assert.False(zombie);

		// The player goes down only on the second hit, once 100 damage in total has landed.
		s.player.SendMessage("Damage", 60);
		Host.Step();
		Assert.False(s.status.isDown);
		s.player.SendMessage("Damage", 40);
		Host.Step();
		Assert.True(s.status.isDown);
	}
}
