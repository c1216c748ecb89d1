/*
 * Scripted input drives the rebuilt demo scene to check riding, first on the horse and then on the
 * buggy. Each test issues command strings through Play and then reads positions, parents, flags,
 * animations and wheel values. MountHorse is shared setup that puts the hero next to the horse and
 * presses E.
 */
using UnityEngine;
using Xunit;

public class RideTests : SceneTest {
	void MountHorse() => Play("place dude 30 0 -2", "wait 0.1", "tap E", "wait 0.1");

	[Fact]
	public void HorseCarriesTheHeroAndSetsItDown() {
		// From z -4 the hero is out of reach, so canMount stays false until MountHorse moves him
		// to z -2.
		Play("place dude 30 0 -4", "wait 0.1");
		Assert.False(Hero.canMount);
		MountHorse();
		Assert.True(Hero.canMount && Globals.isMounted);
		Assert.Equal("Bip01 Spine", Go("dude").transform.parent.name);
		// One second of forward input moves the horse to z -2, and the seated hero moves with it.
		Play("axis Vertical 1", "wait 1");
		Assert.Equal(-2, Pos("horse").z, 1);
		Assert.Equal(-2, Pos("dude").z, 1);
		Assert.True(Playing("horse", "walk") && Playing("dude", "ride"));
		// Holding shift for a second covers eight more units, from z -2 to -10.
		Play("press LeftShift", "wait 1", "release LeftShift");
		Assert.Equal(-10, Pos("horse").z, 0);
		Assert.True(Playing("horse", "run"));
		Play("axis Vertical -1", "wait 1", "axis Vertical 0");
		Assert.Equal(-9, Pos("horse").z, 0);
		// Turning right for 0.9 seconds leaves the horse facing 90 degrees.
		Play("axis Horizontal 1", "wait 0.9", "axis Horizontal 0");
		Assert.Equal(90, Go("horse").transform.eulerAngles.y, 0);
		Play("tap Jump", "wait 0.3");
		Assert.True(Globals.horseInAir && Pos("horse").y > 1);
		// F pressed mid-jump is ignored: two seconds later the horse has landed and the hero is
		// still mounted.
		Play("tap F", "wait 2");
		Assert.True(Globals.isMounted);
		Assert.False(Globals.horseInAir);
		Assert.Equal(0, Pos("horse").y, 3);
		Play("tap F", "wait 0.02");
		Assert.False(Globals.isMounted);
		Assert.Null(Go("dude").transform.parent);
		Assert.Equal(Pos("dismountPoint").z, Pos("dude").z, 3);
		Play("place dude 30 0 -20", "wait 0.1");
		Assert.False(Hero.canMount);
	}

	[Fact]
	public void HorseIgnoresInputUnlessItCarriesTheHero() {
		MountHorse();
		// The horse must stay at z 0 in both cases: while the buggy flag isRiding is set, and
		// while the hero's current mount is the buggy.
		Globals.isRiding = true;
		Play("axis Vertical 1", "wait 0.5");
		Assert.Equal(0, Pos("horse").z);
		Globals.isRiding = false;
		Hero.currentHorse = Go("buggy");
		Play("wait 0.5");
		Assert.Equal(0, Pos("horse").z);
	}

	[Fact]
	public void BuggyTakesTheSeatAndDrives() {
		Play("place dude 60 0 -2.6", "wait 0.1", "tap E", "wait 0.1");
		Assert.True(Globals.isRiding);
		Assert.False(Get<CharacterController>("dude").enabled);
		Assert.Equal("mountPoint", Go("dude").transform.parent.name);
		Assert.Equal(1, Get<CarControl>("buggy").CurrentGear);
		WheelCollider wheel = Get<WheelCollider>("wheelFL");
		Play("axis Vertical 1", "axis Horizontal 1", "wait 0.5");
		// First gear gives 600 / 2.71, about 221.4, of motor torque.
		Assert.Equal(600 / 2.71f, wheel.motorTorque, 1);
		Assert.Equal(15, wheel.steerAngle);
		Assert.True(wheel.rpm > 100);
		// The 15 degree wheel steer turns the steering wheel five times as far, to 75 degrees.
		Assert.Equal(75, Go("steeringWheel").transform.eulerAngles.z, 0);
		Assert.InRange(Get<AudioSource>("buggy").pitch, 1.2f, 2);
		Play("axis Horizontal 0", "wait 3");
		Assert.Equal(3, Get<CarControl>("buggy").CurrentGear);
		Assert.Equal(2, Get<AudioSource>("buggy").pitch);
		Play("press Jump", "wait 0.1");
		Assert.Equal(300, wheel.brakeTorque);
		Play("release Jump", "axis Vertical 0", "wait 0.1");
		Assert.Equal(0, wheel.brakeTorque);
		Play("tap F", "wait 0.02");
		Assert.False(Globals.isRiding);
		Assert.True(Get<CharacterController>("dude").enabled);
		// Leaving the buggy sets the hero down at x 57, three units from the buggy's x 60.
		Assert.Equal(57, Pos("dude").x, 3);
		float rpm = wheel.rpm;
		Play("axis Vertical 1", "wait 0.5");
		// Once the hero is out, throttle no longer changes the wheel.
		Assert.Equal(rpm, wheel.rpm);
	}

	[Fact]
	public void GearsShiftDownButNotBelowOne() {
		// Four seconds forward and then twelve in reverse shift the gears back down, and the gear
		// stops at one.
		Play("place dude 60 0 -2.6", "wait 0.1", "tap E", "axis Vertical 1", "wait 4", "axis Vertical -1", "wait 12");
		Assert.Equal(1, Get<CarControl>("buggy").CurrentGear);
		Assert.InRange(Get<AudioSource>("buggy").pitch, 1, 2);
	}
}
