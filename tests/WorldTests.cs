/*
 * Scripted input drives the rebuilt demo scene to check the world features: building blocks, the
 * harpoon, portals, the loot chest, the elevator, the mouse highlighter and the tween samples.
 * Each test issues commands through Play and then checks clone counts, positions, parents, HUD
 * textures and GlobalVars flags.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : SceneTest {
	/// <summary>
	/// Counts scene transforms by exact name, so spawned clones are counted by their "(Clone)"
	/// names.
	/// </summary>
	static int Count(string name) => Engine.All<Transform>().Count(t => t.name == name);

	[Fact]
	public void BuilderPlacesStacksAndRemovesBlocks() {
		Play("tap Alpha3", "place camera 5 10 -20", "mouse 400 300", "tap Mouse0", "wait 0.02");
		Assert.Equal(new Vector3(5, 0, -20), Pos("block0(Clone)"));
		Play("tap Mouse0", "wait 0.02");
		// A second click stacks a new block on the first. The three right clicks that follow
		// remove both blocks, and the last one has nothing left to remove.
		Assert.Equal(2, Count("block0(Clone)"));
		Play("tap Mouse1", "wait 0.02", "tap Mouse1", "wait 0.02", "tap Mouse1", "wait 0.02");
		Assert.Equal(0, Count("block0(Clone)"));
		// A click from either of these camera spots places nothing.
		Play("place camera 0 10 -20", "tap Mouse0", "place camera 5 25 -20", "tap Mouse0", "wait 0.02");
		Assert.Equal(0, Count("block0(Clone)"));
		// Key 1 switches away from the builder, so clicking no longer places blocks.
		Play("tap Alpha1", "place camera 5 10 -20", "tap Mouse0", "wait 0.02");
		Assert.Equal(0, Count("block0(Clone)"));
	}

	[Fact]
	public void WheelPicksTheBlockAndWraps() {
		// A held scroll steps the block id once per frame: 5, then 4. Scrolling up for two frames
		// goes from 4 to 5 and then wraps to 0.
		Play("tap Alpha3", "axis Mouse ScrollWheel -1", "wait 0.02");
		Assert.Equal(5, Globals.blockId);
		Assert.Equal("blockIcon5", Tex("hudWeapon").name);
		Play("wait 0.02");
		Assert.Equal(4, Globals.blockId);
		Play("axis Mouse ScrollWheel 1", "wait 0.04");
		Assert.Equal(0, Globals.blockId);
		Play("axis Mouse ScrollWheel 0", "place camera 5 10 -20", "mouse 400 300", "tap Mouse0", "wait 0.02");
		Assert.Equal(1, Count("block0(Clone)"));
	}

	[Fact]
	public void HarpoonPullsThePushBoxIn() {
		Play("place dude 210 0 -10", "tap Alpha4", "wait 0.1");
		Assert.True(Globals.canUseHook);
		Assert.Equal("hookIco", Tex("hudAction").name);
		// The hook lodges in the push box and sits under it as a child. The rope's two line points
		// follow the gun and the hook.
		Play("press Fire2", "wait 0.1");
		Assert.True(Globals.isHooked);
		Assert.True(Playing("dude", "grapple"));
		Assert.Equal("pushBox", Go("hook(Clone)").transform.parent.name);
		LineRenderer line = Get<LineRenderer>("dude");
		Assert.Equal(Pos("grappleGun"), line.positions[0]);
		Assert.Equal(Pos("hook(Clone)"), line.positions[1]);
		Play("wait 1");
		// After one second the box has been pulled to z -5.5.
		Assert.Equal(-5.5f, Pos("pushBox").z, 1);
		Play("axis Vertical 1", "wait 0.1", "axis Vertical 0");
		// While hooked, forward input leaves the hero at z -10.
		Assert.Equal(-10, Pos("dude").z);
		Play("wait 1");
		Assert.Null(Go("hook(Clone)"));
		Assert.False(Globals.isHooked);
		// With the box at z 0, a 0.2 second pull still ends at z -1.1, and no hook remains.
		Play("release Fire2", "wait 0.02", "place pushBox 210 0 0", "press Fire2", "wait 0.2", "release Fire2", "wait 0.02");
		Assert.Null(Go("hook(Clone)"));
		Assert.Equal(-1.1f, Pos("pushBox").z, 1);
	}

	[Fact]
	public void HarpoonIgnoresAnythingButAPushBox() {
		Play("place dude 240 0 -10", "tap Alpha4", "wait 0.1", "press Fire2", "wait 0.1");
		Assert.False(Globals.canUseHook || Globals.isHooked);
		Assert.Null(Go("hook(Clone)"));
	}

	[Fact]
	public void PortalsGrowAndTeleport() {
		Play("wait 3.1");
		Assert.Equal(new Vector3(1.4f, 1.4f, 1.5f), Go("portalIn").transform.localScale);
		Play("place dude 270 0 -0.5", "axis Vertical 1", "wait 0.1", "axis Vertical 0", "wait 0.1");
		// Walking into the entry portal at x 270 brings the hero out at x 300, just in front of
		// the exit.
		Assert.Equal(300, Pos("dude").x);
		Assert.InRange(Pos("dude").z, 1, 1.2f);
		// The link works both ways: a box dropped on the exit at x 300 comes out at x 270, moving
		// forward along z.
		Play("place pickBox 300 0 0", "wait 0.02");
		Assert.Equal(270, Pos("pickBox").x);
		Assert.Equal(2, Pos("pickBox").z, 1);
		Assert.True(Get<Rigidbody>("pickBox").velocity.z > 0);
	}

	[Fact]
	public void PortalsLeaveTheBuggyGunsAndKinematicBodies() {
		Get<Rigidbody>("pushBox").isKinematic = true;
		Play("place pushBox 270 0 0", "place buggy 300 0 0", "place portalGun 270 1 0", "wait 0.1");
		Assert.Equal(270, Pos("pushBox").x);
		Assert.Equal(300, Pos("buggy").x);
		Assert.Equal(270, Pos("portalGun").x);
		// With the exit portal destroyed, the entry portal no longer moves the box, and the box
		// keeps its velocity.
		Object.Destroy(Go("portalOut"));
		Play("wait 0.02", "place pickBox 270 0 0");
		Get<Rigidbody>("pickBox").velocity = new Vector3(0, 0, 2);
		Play("wait 0.1");
		Assert.Equal(270, Pos("pickBox").x);
		Assert.True(Get<Rigidbody>("pickBox").velocity.z > 1);
	}

	[Fact]
	public void ChestSpillsLootOnceAndCoinsComeToTheHero() {
		// From z -2.5 the chest is out of reach, so E spills nothing.
		Play("place dude 90 0 -2.5", "wait 0.1", "tap E", "wait 0.1");
		Assert.Equal(0, Count("loot(Clone)"));
		Play("place dude 90 0 -1.5", "wait 0.1", "tap E", "wait 0.02");
		Assert.True(Playing("chest", "openUp"));
		int coins = Count("loot(Clone)");
		Assert.InRange(coins, 1, 9);
		Play("wait 3");
		int taken = coins - Count("loot(Clone)");
		Assert.True(taken > 0);
		// Each coin that flies to the hero adds 10 to the score.
		Assert.Equal(10 * taken, Globals.score);
		Assert.Equal("coin", Get<AudioSource>("dude").lastPlayed.name);
		Play("place dude 90 0 -5", "wait 0.1");
		Assert.True(Playing("chest", "close"));
		Play("place dude 90 0 -1.5", "wait 0.1", "tap E", "wait 0.02");
		Assert.True(Playing("chest", "openUp"));
		// Reopening the chest spills no new coins; only the coins not yet taken remain.
		Assert.Equal(coins - taken, Count("loot(Clone)"));
	}

	[Fact]
	public void ElevatorCarriesOnePassengerAndNeverAGun() {
		Play("wait 0.1", "place dude 120 0.5 0", "place pickBox 120.8 1 0.8", "wait 3");
		// Only the hero is parented to the elevator. The pick box placed beside him stays
		// unparented.
		Assert.Equal("elevatorAttacher", Go("dude").transform.parent.name);
		Assert.Null(Go("pickBox").transform.parent);
		Assert.Equal(Pos("elevator").y, Pos("dude").y, 1);
		Play("wait 9");
		// The elevator's height follows 20 minus the elapsed time.
		Assert.Equal(20 - Time.time, Pos("elevator").y, 3);
		Play("axis Vertical 1", "wait 1.5");
		Assert.Null(Go("dude").transform.parent);
		// The scene is rebuilt so that the gun can be detached and dropped on a fresh elevator,
		// and the gun must not be picked up.
		DemoScene.Build();
		GameObject gun = Go("grappleGun");
		gun.transform.parent = null;
		Play("place grappleGun 120 1 0", "wait 0.2");
		Assert.Null(gun.transform.parent);
	}

	[Fact]
	public void HighlighterColoursTheCubeUnderTheMouse() {
		Play("mouse 400 300", "wait 0.02");
		// The cube under the mouse turns red-tinted and goes back to grey when the mouse leaves
		// it.
		Assert.Equal(new Color(1, 0.8f, 0.8f), Go("highlightCube").renderer.material.color);
		Play("mouse 0 0", "wait 0.02");
		Assert.Equal(new Color(0.8f, 0.8f, 0.8f), Go("highlightCube").renderer.material.color);
	}

	[Fact]
	public void TweenSamplesAndSampleInfo() {
		Play("wait 1.12");
		// The moving cube reaches x 32 at 1.12 seconds and is back at x 30 a second later.
		// Meanwhile the rotating cube's up axis turns to z and then to y.
		Assert.Equal(32, Pos("moveCube").x, 2);
		Play("wait 0.3");
		Assert.Equal(1, Go("rotateCube").transform.up.z, 2);
		Play("wait 0.7");
		Assert.Equal(30, Pos("moveCube").x, 2);
		Play("wait 0.3");
		Assert.Equal(1, Go("rotateCube").transform.up.y, 2);
		Assert.Equal(2, GUILayout.labels.Count);
		Assert.Single(GUILayout.buttons);
		// Clicking the single button writes an OpenURL line to the captured console log.
		Play("click http://itween.pixelplacement.com", "wait 0.02");
		Assert.Contains("OpenURL http://itween.pixelplacement.com", log.ToString());
	}
}
