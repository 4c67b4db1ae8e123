// The start: runs the levels from typed input. Each line is an optional frame count (1 when absent)
// and any of left right down jump fire, held for those frames; after it one line tells the state.
using System;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main() {
		Engine.levelBuilder = Levels.Build;
		Engine.Load(0);
		string line;
		while ((line = Console.ReadLine()) != null) {
			for (int frames = Hold(line); frames > 0; frames--) Engine.Step();
			Console.WriteLine(Report());
			AudioSource.played.Clear();
		}
	}

	/// <summary>Holds the keys that the line names and returns its frame count.</summary>
	public static int Hold(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames;
		if (words.Length == 0 || !int.TryParse(words[0], out frames)) frames = 1;
		Input.axes["Horizontal"] = words.Contains("right") ? 1 : words.Contains("left") ? -1 : 0;
		Input.axes["Vertical"] = words.Contains("down") ? -1 : 0;
		Input.buttons.Clear();
		if (words.Contains("jump")) Input.buttons.Add("Jump");
		if (words.Contains("fire")) Input.buttons.Add("Fire");
		return frames;
	}

	static string Report() {
		string text = "level " + Application.loadedLevel + " t " + Time.time.ToString("0.00");
		Transform player = @global.pref_player;
		if (player) text += " | player " + At(player.position) + " v " + At(player.rigidbody2D.velocity) + " life " + @global.player_life + " bar " + @global.lifebar.fillAmount.ToString("0.00");
		foreach (scr_camera cam in UnityEngine.Object.FindObjectsOfType(typeof(scr_camera))) text += " | camera " + At(cam.transform.position);
		text += " | enemies";
		foreach (scr_enemy1 enemy in UnityEngine.Object.FindObjectsOfType(typeof(scr_enemy1))) text += " " + enemy.gameObject.name + At(enemy.transform.position) + "/" + enemy.gameObject.layer;
		foreach (scr_boss1 boss in UnityEngine.Object.FindObjectsOfType(typeof(scr_boss1))) text += " | boss hp " + boss.hp;
		return text + " | sounds " + string.Join(", ", AudioSource.played.Select(c => c ? c.name : "-"));
	}

	static string At(Vector2 v) {
		return "(" + v.x.ToString("0.0") + ", " + v.y.ToString("0.0") + ")";
	}
}
