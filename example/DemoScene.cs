/*
 * Builds the whole demo scene from an emptied engine. Obj makes named, tagged objects, Box adds
 * sized colliders, Body adds rigidbodies, and each script's component is added and its public
 * fields filled with the objects, clips and textures it uses. Prefabs are built first and taken
 * out of the scene, so they serve only as originals to clone; they are then handed to the hero's
 * Harpoon and Builder and to the chest. Each feature sits on its own x position along z 0, with
 * the enemy at negative x and the small samples in a row at z -20.
 */
using UnityEngine;

// Builds the demo scene in code, as a scene file would in the engine: every script of src/ on its
// object, named, tagged and laid out as the scripts look them up, far enough apart that no trigger
// reaches another's objects.
public static class DemoScene {

	/// <summary>
	/// The position is set before parenting, and the parent setter keeps world position. All
	/// coordinates here are therefore world coordinates: wheelFL given (59, 0.4, 1.5) under a buggy
	/// at (60, 0, 0) ends with local position (-1, 0.4, 1.5).
	/// </summary>
	static GameObject Obj(string name, float x, float y, float z, GameObject parent = null, string tag = "Untagged") {
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.position = new Vector3(x, y, z);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		return go;
	}

	/// <summary>
	/// The box is offset only upward by cy from the object's origin. The floor's box (cy -0.5,
	/// height 1) spans y -1 to 0, so its top is at ground level.
	/// </summary>
	static T Box<T>(GameObject go, float cy, float sx, float sy, float sz, bool trigger = false) where T : Collider, new() {
		T c = go.AddComponent<T>();
		c.center = new Vector3(0, cy, 0);
		c.size = new Vector3(sx, sy, sz);
		c.isTrigger = trigger;
		return c;
	}

	// each texture field of the script gets a placeholder named like the field
	static void Placeholders(object script) {
		// Only public fields of exactly type Texture are filled; Texture arrays such as
		// Gui.curWeaponIcon are left for the caller.
		foreach (System.Reflection.FieldInfo f in script.GetType().GetFields()) {
			if (f.FieldType == typeof(Texture)) {
				f.SetValue(script, new Texture(f.Name));
			}
		}
	}

	/// <summary>
	/// The renderer is added before MakePrefab, so clones made by Instantiate copy it too.
	/// </summary>
	static GameObject Prefab(string name, string tag = "Untagged") {
		GameObject go = Obj(name, 0, 0, 0, null, tag);
		go.AddComponent<Renderer>();
		Engine.MakePrefab(go);
		return go;
	}

	static Rigidbody Body(GameObject go, float drag, bool kinematic = false) {
		Rigidbody r = go.AddComponent<Rigidbody>();
		r.drag = drag;
		r.isKinematic = kinematic;
		return r;
	}

	public static void Build() {
		// The reset empties any earlier scene, input, time and random sequence, so Build can be
		// run again from a clean start.
		Engine.Reset();
		Obj("_GlobalVariables", 0, 0, -100).AddComponent<GlobalVars>();
		GameObject cam = Obj("camera", 0, 10, -20, null, "MainCamera");
		// A 90-degree turn about x points the camera's forward straight down from 10 units up.
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		cam.AddComponent<Camera>();
		Box<Collider>(Obj("floor", 0, 0, 0, null, "terrain"), -0.5f, 2000, 1, 2000);

		// prefabs: the hook, the loot and six blocks
		GameObject hook = Prefab("hook");
		GameObject loot = Prefab("loot");
		loot.AddComponent<Loot>();
		GameObject[] blocks = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			blocks[i] = Prefab("block" + i, "buildBlock");
			// Each block is a unit cube centred on its origin, tagged buildBlock, and handed to
			// Builder as one of six choices.
			Box<Collider>(blocks[i], 0, 1, 1, 1);
		}

		BuildHero(hook, blocks);
		BuildHud();

		GameObject horse = Obj("horse", 30, 0, 0, null, "horse");
		Box<Collider>(horse, 1.5f, 4, 3, 5, true);
		// The horse has two colliders: a large trigger around it and a smaller CharacterController
		// for movement.
		Box<CharacterController>(horse, 1, 1.2f, 2, 2.4f);
		horse.AddComponent<Animation>();
		horse.AddComponent<HorseControl>();
		// The nested calls run innermost first: Bip01 is made under the horse, then Pelvis under
		// Bip01, then Spine under Pelvis.
		Obj("Bip01 Spine", 30, 1.6f, 0, Obj("Bip01 Pelvis", 30, 1.2f, 0, Obj("Bip01", 30, 1.2f, 0, horse)));
		Obj("mountPoint", 30, 1.6f, 0, horse).transform.rotation = Quaternion.Euler(0, 180, 0);
		Obj("dismountPoint", 32.5f, 0, 0, horse).transform.rotation = Quaternion.Euler(0, 180, 0);

		GameObject buggy = Obj("buggy", 60, 0, 0, null, "ride");
		Box<Collider>(buggy, 1, 4, 2, 5, true);
		// Body returns the new Rigidbody, whose mass is then set to 100 with no drag.
		Body(buggy, 0).mass = 100;
		buggy.AddComponent<AudioSource>().clip = new AudioClip("engine");
		CarControl car = buggy.AddComponent<CarControl>();
		car.FrontLeftWheel = Obj("wheelFL", 59, 0.4f, 1.5f, buggy).AddComponent<WheelCollider>();
		car.FrontRightWheel = Obj("wheelFR", 61, 0.4f, 1.5f, buggy).AddComponent<WheelCollider>();
		car.steeringWheel = Obj("steeringWheel", 60, 1.2f, 0.8f, buggy);
		// Four gear ratios are set, from first gear down to top gear.
		car.GearRatio = new float[] { 4.31f, 2.71f, 1.88f, 1.41f };
		Obj("mountPoint", 60, 0.5f, 0, buggy);
		Obj("dismountPoint", 57, 0, 0, buggy);

		GameObject chest = Obj("chest", 90, 0, 0);
		Box<Collider>(chest, 0.5f, 1, 1, 1);
		chest.AddComponent<Animation>();
		chest.AddComponent<Chest>().loot = loot;

		GameObject elevator = Obj("elevator", 120, 0, 0);
		Box<Collider>(elevator, 1.5f, 3, 3, 3, true);
		elevator.AddComponent<Elevator>();
		Obj("elevatorAttacher", 120, 0, 0, elevator);
		// The platform's box is 0.5 thick and centred 0.25 below the origin, so its top lies flush
		// at y 0 and moves with its elevator parent.
		Box<Collider>(Obj("platform", 120, 0, 0, elevator), -0.25f, 3, 0.5f, 3);

		GameObject ladder = Obj("ladder", 150, 0, 0, null, "ladder");
		// The trigger is 10 tall and centred at 5, so it covers the ladder from y 0 to 10.
		Box<Collider>(ladder, 5, 1.5f, 10, 1.5f, true);
		Obj("ladderAligner", 150, 0, -0.3f, ladder);
		// ladderBottom is a root object of its own, not a child of the ladder.
		Box<Collider>(Obj("ladderBottom", 150, 0, 0, null, "ladderBottom"), 0.5f, 1.5f, 1, 1.5f, true);

		Box<Collider>(Obj("wall", 180, 0, 0), 1, 4, 2, 1, true);

		foreach (string box in new[] { "pushBox", "pickBox" }) {
			// The push box stands at x 210 and the pick box at 240, each tagged with its own name.
			GameObject b = Obj(box, box == "pushBox" ? 210 : 240, 0, 0, null, box);
			Box<Collider>(b, 1, 1, 2, 1);
			// the pick box is light, so that a throw carries it clear of the hero
			Body(b, box == "pushBox" ? 10 : 1).mass = box == "pushBox" ? 1 : 0.1f;
			b.AddComponent<Renderer>();
		}

		foreach (string portal in new[] { "portalIn", "portalOut" }) {
			GameObject p = Obj(portal, portal == "portalIn" ? 270 : 300, 0, 0);
			p.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			Box<Collider>(p, 1, 2, 2, 0.2f, true);
			p.AddComponent<PortalControls>();
		}

		BuildEnemy();

		GameObject cube = Obj("highlightCube", 0, 0, -20);
		Box<Collider>(cube, 0.5f, 1, 1, 1);
		cube.AddComponent<Renderer>();
		cube.AddComponent<ObjectHighlighter>();
		Obj("moveCube", 30, 0.5f, -20).AddComponent<MoveSample>();
		Obj("rotateCube", 60, 0.5f, -20).AddComponent<RotateSample>();
		Obj("sampleInfo", 90, 0, -20).AddComponent<SampleInfo>();
	}

	static void BuildHero(GameObject hook, GameObject[] blocks) {
		GameObject dude = Obj("dude", 0, 0, 0, null, "Player");
		// Layer 8 sets the hero apart from the other objects, which keep layer 0.
		dude.layer = 8;
		Box<CharacterController>(dude, 1, 0.6f, 2, 0.6f);
		dude.AddComponent<Animation>();
		dude.AddComponent<AudioSource>();
		PlayerControl pc = dude.AddComponent<PlayerControl>();
		pc.hitSound = new[] { new AudioClip("hit1"), new AudioClip("hit2") };
		pc.coinPickUp = new AudioClip("coin");
		dude.AddComponent<LineRenderer>();
		dude.AddComponent<Harpoon>().hookPref = hook;
		dude.AddComponent<Builder>().block = blocks;

		GameObject bone = Obj("Bip01", 0, 1, 0, dude);
		string[] path = { "Bip01 Pelvis", "Bip01 Spine", "Bip01 Spine1", "Bip01 Neck", "Bip01 R Clavicle", "Bip01 R UpperArm", "Bip01 R Forearm", "Bip01 R Hand" };
		float[] height = { 1, 1.2f, 1.4f, 1.6f, 1.6f, 1.5f, 1.2f, 1 };
		for (int i = 0; i < path.Length; i++) {
			// The first four bones (Pelvis to Neck) sit on x 0; the right-arm chain steps out to x
			// 0.2, 0.3, 0.4 and 0.5. Each bone is parented to the one before it.
			bone = Obj(path[i], i < 4 ? 0 : 0.2f + 0.1f * (i - 4), height[i], 0, bone);
		}
		// After the loop, bone is the right hand. Its parent, the forearm, gets a kinematic
		// rigidbody, and the hand gets the joint stored in PlayerControl.spring.
		Body(bone.transform.parent.gameObject, 0, true);
		pc.spring = bone.AddComponent<CharacterJoint>();

		Obj("torso", 0, 1.2f, 0, dude, "torso");
		Obj("head", 0, 1.7f, 0, dude, "head");
		foreach (string part in new[] { "grappleGun", "sword", "portalGun" }) {
			// grappleGun and portalGun are tagged gun and get a small collider; the sword stays
			// Untagged and has none.
			GameObject g = Obj(part, 0.5f, 1, 0, dude, part == "sword" ? "Untagged" : "gun");
			g.AddComponent<Renderer>();
			if (part != "sword") {
				Box<Collider>(g, 0, 0.2f, 0.2f, 0.2f);
			}
		}
		Obj("buildParticle", 0, 1, 0, dude).AddComponent<ParticleEmitter>();
		GameObject face = Obj("face", 0, 1.7f, 0.1f, dude);
		face.AddComponent<Renderer>();
		Placeholders(face.AddComponent<FaceExpressions>());
	}

	static void BuildHud() {
		string[] parts = { "hudFace", "hudHealth", "hudStamina", "hudWeapon", "hudAction", "hudScore" };
		for (int i = 0; i < parts.Length; i++) {
			// The HUD pieces line up at x -50, -45 and so on up to -25, at y 50 and z -50.
			GameObject go = Obj(parts[i], -50 + 5 * i, 50, -50);
			Gui gui = go.AddComponent<Gui>();
			// Only the score piece (index 5) shows text through a GUIText; the others get a
			// Renderer.
			if (i == 5) {
				go.AddComponent<GUIText>();
			} else {
				go.AddComponent<Renderer>();
			}
			// Each flag is true for just the one index it matches, so every HUD object has exactly
			// one role.
			gui.ThisIsFace = i == 0;
			gui.ThisIsHealth = i == 1;
			gui.ThisIsStamina = i == 2;
			gui.CurWeapon = i == 3;
			gui.ThisIsActionIco = i == 4;
			gui.ThisIsScore = i == 5;
			// Placeholders fills only single Texture fields, so the six block icons are set
			// separately afterwards.
			Placeholders(gui);
			gui.curWeaponIcon = new Texture[6];
			for (int b = 0; b < 6; b++) {
				gui.curWeaponIcon[b] = new Texture("blockIcon" + b);
			}
		}
	}

	static void BuildEnemy() {
		GameObject enemy = Obj("enemy", -100, 0, 0);
		Box<CharacterController>(enemy, 1, 0.6f, 2, 0.6f);
		enemy.AddComponent<Animation>();
		enemy.AddComponent<AudioSource>();
		FSM fsm = enemy.AddComponent<FSM>();
		fsm.hitSound = new[] { new AudioClip("enemyHit1"), new AudioClip("enemyHit2") };
		// idlePoint and the waypoints are root objects rather than children of the enemy, so they
		// stay where they are when it moves. With the idle point, they form a loop from (-100, 0)
		// out to (-100, 15), (-115, 15) and (-115, 0).
		fsm.idlePoint = Obj("idlePoint", -100, 0, 0).transform;
		fsm.waypoint = new[] { Obj("waypoint0", -100, 0, 15).transform, Obj("waypoint1", -115, 0, 15).transform, Obj("waypoint2", -115, 0, 0).transform };
		Obj("hideout", -130, 0, -10, null, "hideout");

		GameObject pelvis = Obj("Bip01 Pelvis", -100, 1, 0, Obj("Bip01", -100, 1, 0, enemy));
		GameObject spine = Obj("Bip01 Spine", -100, 1.2f, 0, pelvis);
		// The spine carries a large trigger for hits; it is not part of the ragdoll list.
		Box<Collider>(spine, 0.3f, 3, 3, 3, true);
		GameObject spine1 = Obj("Bip01 Spine1", -100, 1.4f, 0, spine);
		GameObject neck = Obj("Bip01 Neck", -100, 1.6f, 0, spine1);
		System.Collections.Generic.List<Collider> ragdoll = new System.Collections.Generic.List<Collider>();
		// Only Pelvis and Spine1 among the trunk bones get a small collider and a rigidbody for
		// the ragdoll.
		foreach (GameObject b in new[] { pelvis, spine1 }) {
			ragdoll.Add(Box<Collider>(b, 0, 0.4f, 0.4f, 0.4f));
			Body(b, 1);
		}
		foreach (string side in new[] { "R", "L" }) {
			// The sign s mirrors the x offsets: +1 for the right side and -1 for the left.
			float s = side == "R" ? 1 : -1;
			GameObject bone = Obj("Bip01 " + side + " Clavicle", -100 + 0.2f * s, 1.6f, 0, neck);
			string[] arm = { "UpperArm", "Forearm", "Hand" };
			for (int i = 0; i < 3; i++) {
				// The arm bones step out 0.3, 0.4 and 0.5 and down to heights 1.5, 1.3 and 1.1, so
				// the left hand ends at (-100.5, 1.1, 0).
				bone = Obj("Bip01 " + side + " " + arm[i], -100 + (0.3f + 0.1f * i) * s, 1.5f - 0.2f * i, 0, bone);
				ragdoll.Add(Box<Collider>(bone, 0, 0.2f, 0.2f, 0.2f));
				Body(bone, 1);
			}
			if (side == "L") {
				// After the loop, bone is the left hand, so the sword hangs from it, 0.4 further
				// along z.
				GameObject sword = Obj("swordWooden", -100.5f, 1.1f, 0.4f, bone);
				sword.AddComponent<Renderer>();
				Box<Collider>(sword, 0, 0.1f, 0.1f, 0.6f);
				sword.AddComponent<Sword>();
			}
		}
		// The list holds 8 colliders: 2 from the trunk and 3 from each arm.
		fsm.ragDallColliders = ragdoll.ToArray();
	}
}
