// Shared by the tests: builds a level through the start's level builder and drives it frame by frame.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game {
	static readonly FieldInfo[] shared = typeof(@global).GetFields(BindingFlags.Public | BindingFlags.Static);
	static readonly object[] launched = shared.Select(f => f.GetValue(null)).ToArray();

	public Game() {
		// The scripts' shared state starts as when the game is launched.
		for (int i = 0; i < shared.Length; i++) shared[i].SetValue(null, launched[i]);
		Engine.Reset();
		Engine.levelBuilder = Levels.Build;
	}

	/// <summary>Builds the level through the start's builder, without its enemies where asked, and runs its first frame.</summary>
	protected static void Load(int level, bool enemies = true) {
		Engine.Load(level);
		if (!enemies) foreach (scr_enemy1 e in All<scr_enemy1>()) UnityEngine.Object.Destroy(e.gameObject);
		Engine.Step();
	}

	/// <summary>Holds the keys, as the start reads them, for that many frames.</summary>
	protected static void Play(int frames, string input = "") {
		AudioSource.played.Clear();
		Program.Hold(input);
		for (int i = 0; i < frames; i++) Engine.Step();
	}

	protected static T[] All<T>() where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	protected static scr_player Player {
		get { return All<scr_player>()[0]; }
	}

	protected static scr_enemy1 Enemy(int type) {
		return All<scr_enemy1>().First(e => e.type == type);
	}

	protected static Transform Spawn(Transform prefab, Vector3 position) {
		return (Transform) UnityEngine.Object.Instantiate(prefab, position, new Quaternion());
	}

	/// <summary>Since the last Play began.</summary>
	protected static bool Played(string clip) {
		return AudioSource.played.Any(c => c && c.name == clip);
	}
}
