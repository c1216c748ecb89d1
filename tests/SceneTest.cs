using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the example's demo scene afresh and drives it with the example's commands.
public abstract class SceneTest : IDisposable {
	protected readonly StringWriter log = new StringWriter();

	protected SceneTest() {
		Console.SetOut(log);
		DemoScene.Build();
	}

	// No script threw, and no message went unreceived.
	public virtual void Dispose() {
		Assert.Empty(Engine.errors);
		Assert.DoesNotContain("no receiver", log.ToString());
	}

	protected static void Play(params string[] lines) {
		foreach (string line in lines) {
			Commands.Run(line);
		}
	}

	protected static GameObject Go(string name) => GameObject.Find(name);
	protected static T Get<T>(string name) where T : Component => Go(name).GetComponent<T>();
	protected static Vector3 Pos(string name) => Go(name).transform.position;
	protected static GlobalVars Globals => Get<GlobalVars>("_GlobalVariables");
	protected static PlayerControl Hero => Get<PlayerControl>("dude");
	protected static bool Playing(string name, string clip) => Get<Animation>(name).IsPlaying(clip);
	protected static Texture Tex(string name) => Go(name).renderer.material.mainTexture;
}

public static class Reflect {
	// a script's private field, for rules that show nowhere else
	public static object Field(this object o, string name) =>
		o.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o);
}
