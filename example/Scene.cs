// The scene that the game's scripts expect, built in code in the form the scene file would hold it.
// Art, particles and effects are blank placeholders. The buttons' wiring is kept in clicks and holds.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scene {
	/// <summary>
	/// Button actions keyed by object name and read by the click command; a later object with the
	/// same name replaces the entry.
	/// </summary>
	public static Dictionary<string, Action> clicks = new Dictionary<string, Action>();
	/// <summary>
	/// Actions for objects that are pressed and released, called with true on press and false on
	/// release.
	/// </summary>
	public static Dictionary<string, Action<bool>> holds = new Dictionary<string, Action<bool>>();

	// Unloads what was there, loads the scene for a screen of that size and runs its first frame.
	public static void Load(int width, int height) {
		// Clears the engine's objects, coroutines and timers, and below that the button wiring, so
		// Load can run again; PlayerPrefs are kept.
		Engine.Reset();
		clicks.Clear();
		holds.Clear();

		var camera = Obj("Main Camera", null, 0, 0, -10);
		camera.tag = "MainCamera";
		var view = camera.AddComponent<Camera>();
		view.aspect = (float)width / height;
		view.orthographicSize = 8.15f;
		camera.AddComponent<CameraScaler>().adaptPosition = -1;

		// Prefabs and resources, outside the scene: their holder is never active.
		var assets = Obj("Assets");
		Resources.assets["Particles/FinishStars"] = Obj("FinishStars", assets);

		var managers = Obj("Managers");
		managers.AddComponent<CoinManager>();
		var starManager = managers.AddComponent<StarManager>();
		var skinManager = managers.AddComponent<SkinManager>();
		var messages = managers.AddComponent<MessageHandler>();
		var selection = managers.AddComponent<LevelSelection>();
		// Levels 1 and 3 let the player move; level 2 does not.
		selection.levels = new[] { Level(assets, 1, true), Level(assets, 2, false), Level(assets, 3, true) };
		var menu = managers.AddComponent<Menu>();
		managers.AddComponent<StartPlayAd>();
		Obj("LogManager", managers).AddComponent<LogManager>().Label = new GUIStyle();

		var canvas = Obj("Canvas");
		var mainMenu = menu.mainMenu = Obj("MainMenu", canvas);
		// Play's click runs menu.OnClickPlay through clicks.
		menu.playButton = Clickable("Play", mainMenu, menu.OnClickPlay, 0, -2);
		menu.playButton.AddComponent<WithButtonAnimation>();
		starManager.starsText = Label("Stars", mainMenu, -8, 7);
		Label("Coins", mainMenu, 8, 7).gameObject.AddComponent<CoinCounter>();

		var shop = Obj("Shop", mainMenu, 0, -6);
		skinManager.skins = new Skin[3];
		// Three skins at x = -4, 0 and 4, priced 0, 30 and 100, with sprite offsets of 0, 0.1 and
		// 0.2 upward.
		for (int i = 0; i < 3; i++) {
			var button = Obj("Skin" + (i + 1), shop, 4 * i - 4, 0);
			var skin = skinManager.skins[i] = button.AddComponent<Skin>();
			Clickable(button, skin.OnClickButton);
			skin.id = i;
			skin.price = new[] { 0, 30, 100 }[i];
			skin.buttonText = Label("Price", button, 0, -1);
			skin.coin = Obj("Coin", button, -1, -1);
			skin.skinImage = Picture("Image", button);
			skin.skinImage.sprite = new Sprite { name = "skin" + (i + 1) };
			skin.offset = new Vector3(0, 0.1f * i, 0);
		}

		var levelSelection = menu.levelSelectionMenu = Obj("LevelSelectionMenu", mainMenu);
		// Hidden at first, so the behaviours on its buttons wait until the menu shows it.
		levelSelection.SetActive(false);
		// The scroll buttons have no click action, only a hold: press moves by -1 or 1, and
		// release moves by 0.
		Clickable("ScrollLeft", levelSelection, null, -8, 0);
		holds["ScrollLeft"] = down => selection.MoveScrollbarButton(down ? -1 : 0);
		Clickable("ScrollRight", levelSelection, null, 8, 0);
		holds["ScrollRight"] = down => selection.MoveScrollbarButton(down ? 1 : 0);
		selection.scrollBar = Obj("Scrollbar", levelSelection, 0, -3).AddComponent<Scrollbar>();
		var levels = Obj("Levels", levelSelection);
		for (int i = 0; i < 3; i++) {
			// Buttons Level1 to Level3 share their names with the prefab roots under Assets, which
			// stay inactive, so GameObject.Find and the click command reach the buttons.
			var button = Obj("Level" + (i + 1), levels, 4 * i - 4, 0);
			var level = button.AddComponent<Level>();
			// The locked object carries its own button, over the level's.
			Clickable(button, () => {
				// Checked at click time, so the same entry serves the level both before and after
				// it unlocks.
				if (level.lockedObject.activeSelf)
					level.OnClickLocked();
				else
					level.OnClick();
			});
			// Stars needed to unlock: 0, 2 and 5.
			level.starsToUnlock = new[] { 0, 2, 5 }[i];
			level.levelText = Label("Number", button);
			level.unlockedObject = Obj("Unlocked", button);
			level.lockedObject = Picture("Locked", button).gameObject;
			// Stars named like Level1Star1 to Level1Star3 sit inside Unlocked, so they hide along
			// with it.
			level.stars = Stars(button.name + "Star", level.unlockedObject, -1);
		}

		var gameUI = menu.gameUI = Obj("GameUI", canvas);
		gameUI.SetActive(false);
		var ui = gameUI.AddComponent<GameUi>();
		ui.goldStars = Stars("GoldStar", gameUI, 7);
		ui.levelText = Label("LevelText", gameUI, 0, 7).gameObject;
		ui.moveButton = Clickable("Move", gameUI, null, 7, -6);
		// Move has no click action either: press and release map to the UI's OnMouseDown and
		// OnMouseUp.
		holds["Move"] = down => {
			if (down)
				ui.OnMouseDown();
			else
				ui.OnMouseUp();
		};
		ui.failedEffect = Picture("FailedEffect", gameUI);
		// The failure flash starts as fully transparent red, and hidden.
		ui.failedEffect.color = new Color(1, 0, 0, 0);
		ui.failedEffect.gameObject.SetActive(false);
		var panel = ui.levelCompleted = Obj("LevelCompleted", gameUI);
		panel.SetActive(false);
		ui.completedStars = Stars("CompletedStar", panel, 2);
		ui.coinCollectedObject = Picture("CoinCollected", panel).gameObject;
		Clickable("Home", panel, ui.OnClickHome, -3, -3);
		Clickable("Next", panel, ui.NextLevel, 0, -3);
		// A second listener on Restart hides the panel.
		Clickable("Restart", panel, () => {
			ui.RestartLevel();
			panel.SetActive(false);
		}, 3, -3);

		messages.backgroundImage = Picture("MessageBackground", canvas);
		// The message background and its text both start at alpha 0.
		messages.backgroundImage.color = new Color(0, 0, 0, 0);
		messages.messageText = Label("Message", messages.backgroundImage.gameObject);
		messages.messageText.color = new Color(1, 1, 1, 0);

		// Only now does anything wake. Each root's behaviours get Awake and OnEnable from the top
		// down: managers, then camera, then canvas. Every field set above is already in place by
		// then, and the first frame afterwards runs their Start and Update.
		foreach (var root in new[] { managers, camera, canvas })
			root.SetActive(true);
		Engine.Frame(Commands.FrameTime);
	}

	/// <summary>
	/// Builds one level prefab under the inactive Assets holder and returns it for
	/// LevelSelection.levels; the level in play is a clone of it.
	/// </summary>
	static GameObject Level(GameObject assets, int number, bool canPlayerMove) {
		var root = Obj("Level" + number, assets);
		root.AddComponent<LevelPrefab>().canPlayerMove = canPlayerMove;

		// Player at (-10, -4), with a body whose type is Dynamic, the enum's first value and so
		// the default.
		var player = Solid("Player", root, -10, -4);
		player.tag = "Player";
		player.AddComponent<Rigidbody2D>();
		var script = player.AddComponent<Player>();
		script.velocity = 0.2f;
		script.maxSpeed = 5;
		script.spriteRenderer = Obj("Sprite", player).AddComponent<SpriteRenderer>();

		for (int i = 1; i <= 3; i++)
			Solid("Star" + i, root, 4 * i - 6, 0, true).AddComponent<Star>().particle = Obj("StarParticle", assets);
		// Finish is a trigger at (10, -4).
		var finish = Solid("Finish", root, 10, -4, true);
		finish.tag = "Finish";
		finish.AddComponent<Finish>().particles = new[] { Obj("Firework1", assets), Obj("Firework2", assets) };

		var pad = Solid("JumpPad", root, -4, -5);
		pad.tag = "Jump";
		var jump = pad.AddComponent<JumpObject>();
		jump.velocityModifier = new Vector2(0, 12);
		jump.particleEffect = Obj("JumpParticle", assets);
		// A second dynamic body at (-6, -4), carrying JumpMovement.
		var box = Solid("Box", root, -6, -4);
		box.AddComponent<Rigidbody2D>();
		box.AddComponent<JumpMovement>();

		// Crate starts kinematic; the click test expects its ClickEffect to make it Dynamic, and
		// Block's to remove Block and leave a BlockEffect clone.
		var crate = Solid("Crate", root, 0, -4);
		crate.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		crate.AddComponent<ClickEffect>().switchToDynamicRigidbody = true;
		var block = Solid("Block", root, 2, -4).AddComponent<ClickEffect>();
		block.destroy = true;
		block.destroyEffect = Obj("BlockEffect", assets);
		Solid("Plank", root, 4, -3).AddComponent<MouseDrag>();
		// Spikes are solid and tagged Death, and the pit is a trigger tagged Respawn; in the
		// tests, touching either one restarts the level.
		Solid("Spikes", root, 6, -5).tag = "Death";
		Solid("Pit", root, 8, -7, true).tag = "Respawn";
		return root;
	}

	// A scene root stays inactive until the whole scene is loaded.
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		var obj = new GameObject(name);
		if (parent == null)
			obj.SetActive(false);
		else
			obj.transform.SetParent(parent.transform);
		// Set after parenting, so the coordinates are local to the parent: SetParent keeps the new
		// object at the world origin, and this line then replaces that position.
		obj.transform.localPosition = new Vector3(x, y, z);
		return obj;
	}

	static GameObject Solid(string name, GameObject parent, float x, float y, bool isTrigger = false) {
		var obj = Obj(name, parent, x, y);
		obj.AddComponent<Collider2D>().isTrigger = isTrigger;
		return obj;
	}

	static Text Label(string name, GameObject parent, float x = 0, float y = 0) => Obj(name, parent, x, y).AddComponent<Text>();

	static Image Picture(string name, GameObject parent) => Obj(name, parent).AddComponent<Image>();

	static GameObject Clickable(string name, GameObject parent, Action onClick, float x, float y) =>
		Clickable(Obj(name, parent, x, y), onClick);

	/// <summary>
	/// Every clickable gets a Button, so show prints its interactable state; a null action
	/// registers nothing.
	/// </summary>
	static GameObject Clickable(GameObject obj, Action onClick) {
		obj.AddComponent<Button>();
		if (onClick != null)
			clicks[obj.name] = onClick;
		return obj;
	}

	static GameObject[] Stars(string name, GameObject parent, float y) {
		var stars = new GameObject[3];
		for (int i = 0; i < 3; i++)
			stars[i] = Obj(name + (i + 1), parent, i - 1, y).AddComponent<Image>().gameObject;
		return stars;
	}
}
