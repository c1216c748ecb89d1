/*
 * Checks the hero's controls, movement, health, HUD and face by scripted play. Each test feeds
 * Play keys, axes, placements and sent messages, then reads the Hero and Globals flags, positions,
 * clips and textures. Several tests run the same moves twice with different inputs to show both
 * the allowed case and the refused one. The distances and speeds asserted are those reached after
 * the stated waits, to the precision given.
 */
using UnityEngine;
using Xunit;

public class HeroTests : SceneTest {
	[Fact]
	public void ToolSelectShowsOnlyTheChosenTool() {
		// Alpha1 to Alpha4 pick sword, portal gun, build and hook. For each one, only its own
		// renderer or build particles are on and the HUD shows its icon.
		Play("tap Alpha3", "wait 0.1");
		Assert.True(Globals.usingBuild);
		Assert.False(Globals.usingSword || Globals.usingPortalGun || Globals.usingHook);
		Assert.True(Get<ParticleEmitter>("buildParticle").emit);
		Assert.False(Go("sword").renderer.enabled || Go("grappleGun").renderer.enabled || Go("portalGun").renderer.enabled);
		Assert.Equal("blockIcon0", Tex("hudWeapon").name);
		Play("tap Alpha4", "wait 0.1");
		Assert.True(Globals.usingHook && !Globals.usingBuild);
		Assert.True(Go("grappleGun").renderer.enabled);
		Assert.False(Get<ParticleEmitter>("buildParticle").emit);
		Assert.Equal("curWeaponIconHarpoon", Tex("hudWeapon").name);
		Play("tap Alpha1", "wait 0.1");
		Assert.True(Go("sword").renderer.enabled && !Go("grappleGun").renderer.enabled);
		Assert.Equal("curWeaponIconSword", Tex("hudWeapon").name);
		Play("tap Alpha2", "wait 0.1");
		Assert.True(Go("portalGun").renderer.enabled && !Go("sword").renderer.enabled);
		Assert.Equal("curWeaponIconPg", Tex("hudWeapon").name);
	}

	[Fact]
	public void WalkingRunningCrouchingBackingAndTurning() {
		Play("wait 0.1");
		Assert.True(Playing("dude", "idle"));
		Play("axis Vertical 1", "wait 1");
		// One second of walking covers about 2 units, so the walk speed is about 2 per second.
		Assert.Equal(2, Pos("dude").z, 1);
		Assert.True(Playing("dude", "walk"));
		Play("press LeftShift", "wait 1", "release LeftShift");
		// A second of running takes z from about 2 to 6.9, close to 5 units per second.
		Assert.Equal(6.9, Pos("dude").z, 1);
		Assert.True(Playing("dude", "run"));
		Play("press C", "wait 0.1");
		Assert.True(Playing("dude", "crouch"));
		Play("release C", "axis Vertical -1", "wait 0.1");
		// Backing plays the walk clip in reverse at half speed.
		Assert.Equal(-0.5f, Get<Animation>("dude")["walk"].speed);
		float z = Pos("dude").z;
		Play("wait 1", "axis Vertical 0", "axis Horizontal 1", "wait 0.1");
		// Backing covers about 1 unit in a second.
		Assert.Equal(z - 1, Pos("dude").z, 1);
		Assert.True(Playing("dude", "rotate"));
		Play("wait 0.8", "axis Horizontal 0", "wait 0.1");
		// Turning input for 0.9 s in all ends at a yaw of 90 degrees.
		Assert.Equal(90, Go("dude").transform.eulerAngles.y, 0);
		Assert.True(Playing("dude", "idle"));
	}

	[Fact]
	public void JumpRisesAndLandsAndBackFlipGoesBack() {
		Play("wait 0.1", "tap Jump", "wait 0.5");
		Assert.True(Hero.jumping);
		// Half a second after the jump the hero is more than 2 units up. Within 3 more seconds it
		// has landed at y 0.
		Assert.True(Pos("dude").y > 2);
		Play("wait 3");
		Assert.False(Hero.jumping);
		Assert.Equal(0, Pos("dude").y, 3);
		// Holding back while jumping gives a back flip that carries the hero past z -0.8 in 0.3 s.
		Play("axis Vertical -1", "tap Jump", "wait 0.3");
		Assert.True(Playing("dude", "backFlip"));
		Assert.True(Pos("dude").z < -0.8f);
	}

	[Fact]
	public void JumpIsRefusedWhileCarryingOrOnTheLadder() {
		// The hero is placed beside the pick box; holding Mouse1 picks it up, and a jump is then
		// refused.
		Play("place dude 240 0 -1.2", "wait 0.1", "press Mouse1", "wait 0.1", "tap Jump", "wait 0.1");
		Assert.True(Hero.carring);
		Assert.False(Hero.jumping);
		DemoScene.Build();
		// At the ladder, E then Jump in the same step leaves the hero neither jumping nor on the
		// ladder.
		Play("place dude 150 0 -1", "wait 0.1", "tap E", "tap Jump", "wait 0.1");
		Assert.False(Hero.jumping || Hero.onLadder);
	}

	[Fact]
	public void LongFallHurtsAndStuns() {
		// A fall from 30 takes 50 health and ends in the stand-up clip.
		Play("place dude 0 30 0", "wait 6");
		Assert.Equal(50, Hero.health);
		Assert.True(Playing("dude", "standUp"));
		Assert.False(Globals.islying);
		// standing keeps no fall speed: a later fall is timed afresh
		Play("wait 3", "place dude 0 10 0", "wait 4");
		Assert.Equal(20, Hero.health);
	}

	[Fact]
	public void FallUnderTheLimitTakesNothing() {
		// A fall from 5 lands at y 0 with health untouched.
		Play("place dude 0 5 0", "wait 3");
		Assert.Equal(0, Pos("dude").y, 3);
		Assert.Equal(100, Hero.health);
	}

	[Fact]
	public void DeadlyFallLaysTheHeroDownForGood() {
		// After 95 damage only 5 health is left, so the 50 taken by a fall from 30 kills. Once
		// dead, the hero ignores tool keys and movement.
		Play("wait 0.1", "send dude ManageHealth 95", "place dude 0 30 0", "wait 6");
		Assert.Equal(0, Hero.health);
		Assert.True(Globals.islying);
		Assert.Equal("faceDead", Tex("hudFace").name);
		Vector3 lying = Pos("dude");
		Play("tap Alpha3", "axis Vertical 1", "wait 1");
		Assert.False(Globals.usingBuild);
		Assert.Equal(lying, Pos("dude"));
	}

	[Fact]
	public void LadderClimbsUpAndDownAndLetsGo() {
		// E at the ladder hangs the hero under ladderAligner.
		Play("place dude 150 0 -1", "wait 0.1", "tap E", "wait 0.1");
		Assert.True(Hero.onLadder);
		Assert.Equal("ladderAligner", Go("dude").transform.parent.name);
		Play("axis Vertical 1", "wait 1");
		// One second of climbing gains about 2 units of height.
		Assert.Equal(2, Pos("dude").y, 1);
		Assert.True(Playing("dude", "climbingLadder"));
		Assert.False(Hero.canClimbOff);
		// Going down for 1.2 s reaches the bottom, leaves the ladder and clears the parent.
		Play("axis Vertical -1", "wait 1.2");
		Assert.False(Hero.onLadder);
		Assert.Null(Go("dude").transform.parent);
		// Jumping from partway up drops the hero off the ladder and back to y 0.
		Play("axis Vertical 0", "place dude 150 0 -1", "wait 0.1", "tap E", "axis Vertical 1", "wait 1", "axis Vertical 0", "tap Jump", "wait 2");
		Assert.False(Hero.onLadder);
		Assert.Equal(0, Pos("dude").y, 3);
	}

	[Fact]
	public void WallSneakPutsTheBackToTheWall() {
		// E at the wall turns the hero to a yaw of 180.
		Play("place dude 180 0 -0.7", "wait 0.1", "tap E", "wait 0.1");
		Assert.True(Hero.atWall);
		Assert.Equal(180, Go("dude").transform.eulerAngles.y, 0);
		Play("axis Horizontal 1", "wait 1");
		// Sidestepping for 1 s moves x from 180 to about 181.
		Assert.Equal(181, Pos("dude").x, 1);
		Assert.True(Playing("dude", "wallSneakRight"));
		Play("axis Horizontal -1", "wait 0.5");
		Assert.True(Playing("dude", "wallSneakLeft"));
		// Forward input leaves the wall at once.
		Play("axis Horizontal 0", "axis Vertical 1", "wait 0.02");
		Assert.False(Hero.atWall);
	}

	[Fact]
	public void WalkingIntoThePushBoxPushesIt() {
		// Walking into the box gives it a speed of about 1 in z; running raises this to about 3.
		Play("place dude 210 0 -3", "axis Vertical 1", "wait 2");
		Assert.True(Hero.pushing);
		Assert.True(Playing("dude", "push"));
		Assert.Equal(1, Get<Rigidbody>("pushBox").velocity.z, 1);
		Assert.True(Pos("pushBox").z > 0.5f);
		Play("press LeftShift", "wait 1");
		Assert.Equal(3, Get<Rigidbody>("pushBox").velocity.z, 1);
	}

	[Fact]
	public void PickBoxGoesOverTheHeadAndIsThrown() {
		// Mouse1 puts the box under the hero with its physics off. It sits at a height of 1.7 *
		// 1.7 = 2.89.
		Play("place dude 240 0 -1.2", "wait 0.1", "press Mouse1", "wait 0.1");
		Assert.True(Hero.carring);
		Assert.Equal("dude", Go("pickBox").transform.parent.name);
		Assert.True(Get<Rigidbody>("pickBox").isKinematic);
		Assert.Equal(1.7f * 1.7f, Pos("pickBox").y, 2);
		// Releasing Mouse1 throws the box: it lands at y 0, somewhere ahead in z.
		Play("release Mouse1", "wait 1.5");
		Assert.False(Hero.carring);
		Assert.Null(Go("pickBox").transform.parent);
		Assert.Equal(0, Pos("pickBox").y, 3);
		Assert.True(Pos("pickBox").z > 0);
	}

	[Fact]
	public void ManageHealthHurtsAndKillsAtZero() {
		// 30 damage leaves 70 and knocks the hero back to z -1.
		Play("wait 0.1", "send dude ManageHealth 30");
		Assert.Equal(70, Hero.health);
		Assert.True(Playing("dude", "hitted"));
		Assert.StartsWith("hit", Get<AudioSource>("dude").lastPlayed.name);
		Assert.Equal(-1, Pos("dude").z, 2);
		// The next 70 takes health to 0 and lays the hero down. More damage after that keeps
		// health at 0.
		Play("send dude ManageHealth 70", "wait 0.1");
		Assert.Equal(0, Hero.health);
		Assert.True(Globals.islying);
		Play("send dude ManageHealth 1", "wait 0.1");
		Assert.Equal(0, Hero.health);
	}

	[Fact]
	public void HudFollowsHealthStaminaAndScore() {
		Play("wait 0.1");
		Assert.Equal("faceSmile", Tex("hudFace").name);
		// The _Cutoff value follows the health lost: 0.01 at full health, and 0.3 after 30 of 100
		// is lost.
		Assert.Equal(0.01f, Go("hudHealth").renderer.material.floats["_Cutoff"]);
		Play("send dude ManageHealth 30", "wait 0.02");
		// The face is a smile at 100, angry at 70 and fearful at 40.
		Assert.Equal("faceAngry", Tex("hudFace").name);
		Assert.Equal(0.3f, Go("hudHealth").renderer.material.floats["_Cutoff"], 3);
		Play("send dude ManageHealth 30", "wait 0.02");
		Assert.Equal("faceFear", Tex("hudFace").name);
		Play("send hudStamina DecreaseStamina", "wait 0.02");
		// Each DecreaseStamina takes 10. Eleven more from 90 would reach -20, but stamina stops at
		// 0, and 30 s of rest bring it back to 100.
		Assert.Equal(90, Globals.stamina, 2);
		for (int i = 0; i < 11; i++) {
			Play("send hudStamina DecreaseStamina");
		}
		Play("wait 0.02");
		Assert.Equal(0, Globals.stamina);
		Play("wait 30");
		Assert.InRange(Globals.stamina, 99.9f, 100);
		Globals.score = 30;
		Play("wait 0.02");
		// The score text has two spaces before the dollar sign.
		Assert.Equal("SCORE:  $30", Get<GUIText>("hudScore").text);
	}

	[Fact]
	public void ActionIconPrefersThePortalGun() {
		Play("wait 0.1");
		Assert.Equal("emptyIco", Tex("hudAction").name);
		Globals.canUseHook = true;
		Play("wait 0.02");
		// With both tools usable, the portal icon replaces the hook icon.
		Assert.Equal("hookIco", Tex("hudAction").name);
		Globals.canUsePortalGun = true;
		Play("wait 0.02");
		Assert.Equal("portalIco", Tex("hudAction").name);
	}

	[Fact]
	public void FaceShowsFearBearingAngerAndCrouch() {
		Play("wait 0.1");
		Assert.Equal("faceSmile", Tex("face").name);
		Play("tap Jump", "wait 0.1");
		Assert.Equal("faceFear", Tex("face").name);
		Play("send dude SlashAnimation", "wait 0.1");
		Assert.Equal("faceAngry", Tex("face").name);
		Play("press C", "wait 0.1");
		// Crouching shows the plain face.
		Assert.Equal("face", Tex("face").name);
		DemoScene.Build();
		// Pushing, and then carrying, show the bearing face. A shot shows the angry face.
		Play("place dude 210 0 -1", "axis Vertical 1", "wait 0.5");
		Assert.Equal("faceBearing", Tex("face").name);
		Play("axis Vertical 0", "place dude 240 0 -1.2", "wait 0.1", "press Mouse1", "wait 0.1");
		Assert.Equal("faceBearing", Tex("face").name);
		Play("send dude ShotAnimation", "wait 0.1");
		Assert.Equal("faceAngry", Tex("face").name);
	}

	[Fact]
	public void FightingClipsPlayOnTheTorso() {
		Play("wait 0.1");
		// Each fight message plays its clip mixed on the torso, and the fighting flag clears
		// within a second.
		foreach (string clip in new[] { "Slash:slash", "Shot:shot", "HorseSlash:slashOnHorse" }) {
			string[] p = clip.Split(':');
			Play("send dude " + p[0] + "Animation", "wait 0.1");
			Assert.True(Hero.fighting);
			Assert.True(Playing("dude", p[1]));
			Assert.Equal("torso", Get<Animation>("dude")[p[1]].mixingTransform.name);
			Play("wait 1");
			Assert.False(Hero.fighting);
		}
	}
}
