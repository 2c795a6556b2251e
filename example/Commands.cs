// The host's part: loads the scene, then turns each typed command into the clicks, presses, drags
// and physics contacts that the engine would deliver, and runs one frame after it.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Commands {
	public const float FrameTime = 1 / 60f;

	static void Main(string[] args) {
		// With no argument the screen is 1920x1080; an argument such as 1024x768 splits on x into
		// width 1024 and height 768.
		var size = (args.Length > 0 ? args[0] : "1920x1080").Split('x');
		Scene.Load(int.Parse(size[0]), int.Parse(size[1]));
		// Each line read is one command, until standard input ends and ReadLine gives null.
		for (string line; (line = Console.ReadLine()) != null;)
			Run(line);
	}

	public static void Run(string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			// The second word, if any, names the target, looked up among active objects; an empty
			// line, an unknown command or a target that Do rejects is reported and skipped.
			if (words.Length == 0 || !Do(words, words.Length > 1 ? GameObject.Find(words[1]) : null))
				Console.WriteLine("unknown command or name: " + line);
		} catch (Exception e) {
			Console.WriteLine(e);
		}
		// One frame follows every line, even one that failed or threw, so a plain click also moves
		// time on by one frame.
		Engine.Frame(FrameTime);
	}

	static bool Do(string[] words, GameObject target) {
		if (words[0] == "show") {
			foreach (var t in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
				Show(t, "");
			return true;
		}
		// Runs one frame fewer than the rounded count, since Run adds the last one: wait 0.5 gives
		// round(30) = 30, so 29 here plus 1 there; wait 0 gives only Run's single frame.
		if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out var seconds)) {
			for (int frames = (int)Math.Round(seconds / FrameTime); frames > 1; frames--)
				Engine.Frame(FrameTime);
			return true;
		}
		// Every command past this point needs the named object to exist and be alive.
		if (!target)
			return false;
		switch (words[0]) {
		case "click":
			// A button runs the action Scene registered under its name; any other object gets
			// OnMouseDown on its behaviours.
			if (Scene.clicks.TryGetValue(target.name, out var click))
				click();
			else
				target.SendMessage("OnMouseDown");
			return true;
		case "press":
		case "release":
			if (!Scene.holds.TryGetValue(target.name, out var hold))
				return false;
			hold(words[0] == "press");
			return true;
		case "touch":
			// The third word names the other object, Player by default; both objects must carry a
			// Collider2D.
			var other = GameObject.Find(words.Length > 2 ? words[2] : "Player");
			var mine = target.GetComponent<Collider2D>();
			var theirs = other ? other.GetComponent<Collider2D>() : null;
			if (mine == null || theirs == null)
				return false;
			// Both sides get the same kind of message: a trigger if either collider is one,
			// otherwise a collision that names the other object.
			bool trigger = mine.isTrigger || theirs.isTrigger;
			Contact(target, other, theirs, trigger);
			Contact(other, target, mine, trigger);
			return true;
		case "drag":
			// Needs exactly drag, a name, x and y, and a target with an IDragHandler.
			if (words.Length != 4 || !float.TryParse(words[2], out var x) || !float.TryParse(words[3], out var y)
				|| target.GetComponent<IDragHandler>() == null)
				return false;
			Drag(target, new Vector3(x, y));
			return true;
		}
		return false;
	}

	static void Contact(GameObject to, GameObject from, Collider2D collider, bool trigger) {
		if (trigger)
			to.SendMessage("OnTriggerEnter2D", collider);
		else
			to.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = from });
	}

	// The pointer rests a frame, moves over ten frames and rests a frame; OnDrag comes each frame.
	static void Drag(GameObject target, Vector3 delta) {
		const int steps = 10;
		var data = new PointerEventData();
		target.GetComponent<IBeginDragHandler>()?.OnBeginDrag(data);
		// Indices 0 to 11 give twelve OnDrag calls and twelve frames, but only 1 to 10 move the
		// pointer, each by a tenth: drag Plank 30 -20 moves it by (3, -2) ten times.
		for (int i = 0; i <= steps + 1; i++) {
			if (i > 0 && i <= steps)
				Input.mousePosition += delta * (1f / steps);
			target.GetComponent<IDragHandler>().OnDrag(data);
			Engine.Frame(FrameTime);
		}
		target.GetComponent<IEndDragHandler>()?.OnEndDrag(data);
	}

	/// <summary>
	/// An inactive object is skipped together with its whole subtree; each level of depth indents
	/// two more spaces.
	/// </summary>
	static void Show(Transform t, string indent) {
		var obj = t.gameObject;
		if (!obj.activeSelf)
			return;
		var line = $"{indent}{obj.name} position {t.position} scale {t.localScale}";
		if (obj.GetComponent<Text>() is Text text)
			line += $" text \"{text.text}\" alpha {text.color.a:F2}";
		if (obj.GetComponent<Image>() is Image image)
			line += $" image alpha {image.color.a:F2} {image.sprite?.name}";
		if (obj.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
			line += $" sprite {sprite.sprite?.name}";
		if (obj.GetComponent<Rigidbody2D>() is Rigidbody2D body)
			line += $" velocity {body.velocity} {body.bodyType}";
		if (obj.GetComponent<Button>() is Button button)
			line += $" interactable {button.interactable}";
		if (obj.GetComponent<Scrollbar>() is Scrollbar bar)
			line += $" value {bar.value:F2}";
		if (obj.GetComponent<Camera>() is Camera camera)
			line += $" size {camera.orthographicSize:F2}";
		Console.WriteLine(line);
		foreach (Transform child in t)
			Show(child, indent + "  ");
	}
}
