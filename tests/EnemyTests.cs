/*
 * Drives the enemy's state machine through scripted play and checks what it shows from outside:
 * the FSM's state and other private values read through Field, its health, the clips playing, its
 * layer and its position. Each test hands Play a sequence of commands that waits, places the dude
 * or a prop, or sends ManageHealth, and then asserts. A short wait follows each command before the
 * check, so the FSM has had frames to react. The last test moves on to the hero's side and drags
 * the dead enemy's ragdoll.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest {
	static FSM Enemy => Get<FSM>("enemy");
	static string State => Enemy.Field("state").ToString();
	/// <summary>
	/// Straight-line distance from the enemy to the hero, used to check where the attack run stops.
	/// </summary>
	static float ToHero => Vector3.Distance(Pos("enemy"), Pos("dude"));

	[Fact]
	public void EnemyAttacksSlashesAndSearches() {
		Play("wait 0.5");
		Assert.Equal("Idle", State);
		// At z 8 the hero is close enough that the enemy leaves Idle for Attack within 0.2 s.
		Play("place dude -100 0 8", "wait 0.2");
		Assert.Equal("Attack", State);
		Assert.True(Playing("enemy", "run"));
		Play("wait 3");
		// After 3 s of running the enemy has stopped between 1.5 and 2 units from the hero and is
		// slashing, and it is still slashing a second later.
		Assert.InRange(ToHero, 1.5f, 2);
		Assert.True(Playing("enemy", "slash"));
		Play("wait 1");
		Assert.True(Playing("enemy", "slash"));
		// Moving the hero out to z 30 sends the enemy into Search within 0.1 s.
		Play("place dude -100 0 30", "wait 0.1");
		Assert.Equal("Search", State);
		Assert.True(Playing("enemy", "walk"));
	}

	[Fact]
	public void EnemyPatrolsItsWaypointsAfterIdling() {
		// Idle lasts less than 3.2 s before patrolling starts.
		Play("wait 3.2");
		Assert.Equal("Patrol", State);
		Play("wait 20");
		Assert.True((int)Enemy.Field("currentWaypoint") >= 1);
		Assert.True(Vector3.Distance(Pos("enemy"), Pos("waypoint0")) < 14);
	}

	[Fact]
	public void HurtEnemyFleesToTheNearestHideout() {
		// Health starts at 100, as the pick-box test confirms, so 80 damage leaves 100 - 80 = 20,
		// which is still above zero.
		Play("place dude -100 0 8", "wait 1", "send enemy ManageHealth 80");
		Assert.Equal(20, Enemy.health);
		Assert.True(Playing("enemy", "hitted"));
		Assert.StartsWith("enemyHit", Get<AudioSource>("enemy").lastPlayed.name);
		Play("wait 0.1");
		Assert.Equal("Flee", State);
		Play("wait 12");
		Assert.True(Vector3.Distance(Pos("enemy"), Pos("hideout")) < 0.1f);
	}

	[Fact]
	public void WithNoHideoutTheEnemyTurnsToFight() {
		// With the hideout removed before the hit, the fleeing flag is still set but the state
		// falls back to Attack.
		Object.Destroy(Go("hideout"));
		Play("place dude -100 0 8", "wait 1", "send enemy ManageHealth 80", "wait 0.1");
		Assert.Equal("Attack", State);
		Assert.True((bool)Enemy.Field("fleeing"));
	}

	[Fact]
	public void DeadEnemyBecomesARagdollAndTakesNoMore() {
		// 100 damage takes health from 100 to 0; 0.02 s later the root and every child are on
		// layer 12 with the ragdoll physics switched on.
		Play("wait 0.1", "send enemy ManageHealth 100", "wait 0.02");
		Assert.Equal(12, Go("enemy").layer);
		Assert.All(Go("enemy").GetComponentsInChildren<Transform>(), t => Assert.Equal(12, t.gameObject.layer));
		Assert.All(Enemy.rigidBodies, r => Assert.False(((Rigidbody)r).isKinematic));
		Assert.All(Enemy.ragDallColliders, c => Assert.True(c.enabled));
		Assert.False(Go("swordWooden").collider.enabled);
		Assert.False(Get<CharacterController>("enemy").enabled);
		Vector3 at = Pos("enemy");
		// Damage after death leaves health at 0, and the presence of the hero does not move the
		// body.
		Play("send enemy ManageHealth 50", "place dude -100 0 8", "wait 1");
		Assert.Equal(0, Enemy.health);
		Assert.Equal(at, Pos("enemy"));
		Assert.False((bool)Enemy.Field("alive"));
	}

	[Fact]
	public void OnlyAFastPickBoxKillsTheEnemy() {
		Play("place dude -100 0 8", "wait 1");
		Vector3 e = Pos("enemy");
		// A box resting 1.1 units in front does no harm.
		Play("place pickBox " + e.x + " 0 " + (e.z + 1.1f), "wait 0.5");
		Assert.Equal(100, Enemy.health);
		Assert.True(Get<CharacterController>("enemy").enabled);
		// Put 0.9 units in front and given an upward speed of 6, the box kills the enemy within
		// 0.3 s.
		Go("pickBox").transform.position = new Vector3(e.x, 0, Pos("enemy").z + 0.9f);
		Get<Rigidbody>("pickBox").velocity = new Vector3(0, 6, 0);
		Play("wait 0.3");
		Assert.Equal(12, Go("enemy").layer);
	}

	[Fact]
	public void HeroDragsTheRagdollByTheHand() {
		// The enemy is killed first; after 2 s the hero at z -2.5 has the spine chosen as the
		// ragdoll to grab.
		Play("wait 0.1", "send enemy ManageHealth 100", "wait 2", "place dude -100 0 -2.5", "wait 0.1");
		Assert.Equal("Bip01 Spine", Hero.currentRagdoll.name);
		// At z -3.2, E does not start a drag; at z -2.5 it does.
		Play("place dude -100 0 -3.2", "wait 0.1", "tap E", "wait 0.02");
		Assert.False(Hero.dragging);
		Play("place dude -100 0 -2.5", "wait 0.1", "tap E", "wait 0.02");
		Assert.True(Hero.dragging);
		// Jump is refused while dragging.
		Play("tap Jump", "wait 0.02");
		Assert.False(Hero.jumping);
		Transform hand = Hero.CurrentRagdollHand;
		Assert.True(hand.rigidbody.isKinematic);
		Assert.Equal(hand.rigidbody, Hero.spring.connectedBody);
		Play("axis Vertical -1", "wait 1", "axis Vertical 0");
		Assert.Equal(Hero.spring.transform.position, hand.position);
		Assert.True(Playing("dude", "walkDrag"));
		// F lets go: the hand gets back its physics and returns under the forearm, and the spring
		// is attached to the forearm.
		Play("tap F", "wait 0.5");
		Assert.False(Hero.dragging || hand.rigidbody.isKinematic);
		Assert.Equal("Bip01 R Forearm", hand.parent.name);
		Assert.Equal("Bip01 R Forearm", Hero.spring.connectedBody.name);
		Play("axis Vertical -1", "wait 2");
		Assert.Null(Hero.currentRagdoll);
		// forgotten, the ragdoll's layer blocks the hero again: it stops at the dropped hand
		Play("place dude -99.5 0 -6", "axis Vertical 1", "wait 2");
		// The hero stops 0.4 units short of the hand in z, to two decimal places.
		Assert.Equal(hand.position.z - 0.4f, Pos("dude").z, 2);
	}
}
