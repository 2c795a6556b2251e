/*
 * Each test drives the example scene with the same text commands the host reads from the console.
 * It then checks objects found by name, component fields, PlayerPrefs and the scripts' _instance
 * singletons. The constructor runs before every test, because xunit builds a new instance for each
 * one. It wipes PlayerPrefs, which Scene.Load leaves alone, and reloads the scene at 1920x1080.
 * Find sees only objects active in the hierarchy, so Assert.Null on a name checks that the object
 * is hidden or destroyed. Time moves only through commands: each command runs one frame, and wait
 * n runs round(n × 60) frames in all.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job, played through the example's scene and commands. The tests share the engine's
// static state, so they stay in one class, which xunit runs one test at a time.
public class GameTests {
	public GameTests() {
		PlayerPrefs.DeleteAll();
		Scene.Load(1920, 1080);
	}

	static void Play(params string[] commands) {
		foreach (var command in commands)
			Commands.Run(command);
	}

	static GameObject Find(string name) => GameObject.Find(name);

	static Rigidbody2D Body(string name) => Find(name).GetComponent<Rigidbody2D>();

	static string TextOf(string name) => Find(name).GetComponent<Text>().text;

	[Fact]
	public void MenuOpensLevelSelectionAndLocksLevelsByStars() {
		Play("click Play");
		Assert.Null(Find("Play"));
		var message = MessageHandler._instance.messageText;
		// Level2 needs 2 stars and none are saved, so clicking it shows a message instead of
		// starting, and GameUI stays hidden.
		Play("click Level2", "wait 0.1");
		Assert.Equal("收集 2 星级", message.text);
		Assert.Null(Find("GameUI"));
		float alpha = message.color.a;
		// A second click on the same locked level while its message is fading must raise the alpha
		// again.
		Play("click Level2");
		Assert.True(message.color.a > alpha);
		// Another message while that one shows: its older fade must not hide the new one.
		Play("wait 0.5", "click Level3", "wait 1.6");
		Assert.Equal("收集 5 星级", message.text);
		Assert.True(message.color.a >= 1);
		// Level1 needs 0 stars, so it starts, hides the menu and shows level number 1.
		Play("click Level1");
		Assert.Null(Find("MainMenu"));
		Assert.Equal("1", TextOf("LevelText"));
		Assert.True(Find("Move").GetComponent<Button>().interactable);
	}

	[Fact]
	public void HoldingMoveSpeedsThePlayerUpPastMaxSpeedWhereTheLevelAllows() {
		// Holding Move for one frame, then 12, then one more on release gives some speed. Nothing
		// else changes velocity, so the speed must hold through the 30 frames after release.
		Play("click Play", "click Level1", "press Move", "wait 0.2", "release Move");
		var player = GameUi._instance.player;
		var body = player.GetComponent<Rigidbody2D>();
		float speed = body.velocity.x;
		Play("wait 0.5");
		Assert.True(speed > 0);
		Assert.Equal(speed, body.velocity.x);
		Play("press Move", "wait 1");
		speed = body.velocity.x;
		Play("wait 0.5");
		// After a further second held, level 1, which allows movement, has let the speed pass
		// maxSpeed.
		Assert.True(speed > player.maxSpeed);
		Assert.Equal(speed, body.velocity.x);

		// wait 1.1 is 66 frames, which each finish in these tests waits before the completed panel
		// is used; level 2 disables Move and the player stays at 0.
		Play("touch Finish", "wait 1.1", "click Next", "press Move", "wait 0.5");
		Assert.False(Find("Move").GetComponent<Button>().interactable);
		Assert.Equal(0, Body("Player").velocity.x);
	}

	[Fact]
	public void FinishingSavesTheStarsAndGivesTheCoinsOnce() {
		// Two of the three stars: GoldStar1 and GoldStar2 show, GoldStar3 does not.
		Play("click Play", "click Level1", "touch Star1", "touch Star2");
		Assert.NotNull(Find("GoldStar2"));
		Assert.Null(Find("GoldStar3"));
		// The panel is not yet shown in the frame of the finish, but the player's body has already
		// turned Static.
		Play("touch Finish");
		Assert.Null(Find("LevelCompleted"));
		Assert.Equal(RigidbodyType2D.Static, Body("Player").bodyType);
		Play("wait 1.1");
		Assert.NotNull(Find("CompletedStar2"));
		Assert.Null(Find("CompletedStar3"));
		Assert.NotNull(Find("CoinCollected"));
		// Coins go from the starting 25 (see the shop test) to 50 after the first finish; the
		// level's best and the total are both 2.
		Assert.Equal(50, PlayerPrefs.GetInt("COINS"));
		Assert.Equal(2, PlayerPrefs.GetInt("LEVEL_STAR1"));
		Assert.Equal(2, PlayerPrefs.GetInt("ALL_STARS"));

		// A better run with 3 stars gives no coins this time and hides CoinCollected. The level's
		// best becomes 3, and so does the total: 3, not 2 + 3.
		Play("click Restart", "touch Star1", "touch Star2", "touch Star3", "touch Finish", "wait 1.1");
		Assert.Null(Find("CoinCollected"));
		Assert.Equal(50, PlayerPrefs.GetInt("COINS"));
		Assert.Equal(3, PlayerPrefs.GetInt("LEVEL_STAR1"));
		Assert.Equal(3, PlayerPrefs.GetInt("ALL_STARS"));
		Play("click Home");
		Assert.Equal("3 / 300", TextOf("Stars"));
		Assert.Equal("50", TextOf("Coins"));
	}

	[Fact]
	public void PanelButtonsLoadTheNextLevelRestartAndGoHome() {
		// Next replaces level 1 with a clone of the Level2 prefab and resets the gold stars and
		// the panel.
		Play("click Play", "click Level1", "touch Star1", "touch Star2", "touch Finish", "wait 1.1", "click Next");
		Assert.Equal("Level2(Clone)", GameUi._instance.currentLevelObj.name);
		Assert.Equal("2", TextOf("LevelText"));
		Assert.Null(Find("GoldStar1"));
		Assert.Null(Find("LevelCompleted"));

		Play("touch Star1", "touch Finish", "wait 1.1");
		var level = GameUi._instance.currentLevelObj;
		// Restart shows FailedEffect for less than a second, destroys the old clone (it tests
		// false) and makes a fresh Level2 clone with its stars back.
		Play("click Restart");
		Assert.NotNull(Find("FailedEffect"));
		Play("wait 1");
		Assert.Null(Find("FailedEffect"));
		Assert.False(level);
		Assert.NotNull(Find("Star1"));
		Assert.Equal("Level2(Clone)", GameUi._instance.currentLevelObj.name);
		Assert.Equal("2", TextOf("LevelText"));

		// Back home, each level button shows its saved best: 2 stars on level 1 and 1 star on
		// level 2.
		Play("touch Finish", "wait 1.1", "click Home");
		Assert.Null(Find("GameUI"));
		Assert.NotNull(Find("Level1Star2"));
		Assert.NotNull(Find("Level2Star1"));
		Assert.Null(Find("Level2Star2"));
	}

	[Fact]
	public void SpikesAndPitRestartTheLevel() {
		Play("click Play", "click Level1");
		foreach (var hazard in new[] { "Spikes", "Pit" }) {
			Play("touch Star1");
			var level = GameUi._instance.currentLevelObj;
			// The hazard restarts the level within the frame of the touch command: the old clone
			// is dead and the collected star is back.
			Play("touch " + hazard);
			Assert.False(level);
			Assert.NotNull(GameUi._instance.currentLevelObj);
			Assert.NotNull(Find("Star1"));
			Assert.Null(Find("GoldStar1"));
		}
	}

	[Fact]
	public void JumpPadSetsVelocityOnItsNonZeroAxesAndSquashes() {
		Play("click Play", "click Level1", "press Move", "wait 0.2", "release Move");
		var player = Body("Player");
		float speed = player.velocity.x;
		var pad = Find("JumpPad").transform;
		// The pad's modifier is (0, 12), so y becomes 12 while the x speed is kept. The pad
		// squashes, then after a second is back at scale 1 and y = -5.
		Play("touch JumpPad");
		Assert.Equal(speed, player.velocity.x);
		Assert.Equal(12, player.velocity.y);
		Assert.True(pad.localScale.y < 1);
		Play("wait 1");
		Assert.Equal(1, pad.localScale.y);
		Assert.Equal(-5, pad.localPosition.y);

		// The same pad on Box, which has no speed, leaves x at 0.
		Play("touch JumpPad Box");
		Assert.Equal(12, Body("Box").velocity.y);
		Assert.Equal(0, Body("Box").velocity.x);
	}

	[Fact]
	public void ShopSellsSelectsAndDressesThePlayer() {
		var skins = SkinManager._instance.skins;
		// Starting coins are 25 and Skin2 costs 30, so buying fails with a message and nothing
		// changes.
		Play("click Skin2");
		Assert.Equal("你没有足够的硬币 :(", MessageHandler._instance.messageText.text);
		Assert.Equal(25, CoinManager._instance.coins);
		Assert.Equal("30", skins[1].buttonText.text);

		// One finish brings coins to 50, and buying Skin2 leaves 20; a second click selects it,
		// and Skin1's label changes to the owned text.
		Play("click Play", "click Level1", "touch Star1", "touch Finish", "wait 1.1", "click Home", "click Skin2");
		Assert.Equal(20, CoinManager._instance.coins);
		Assert.Equal("以拥有", skins[1].buttonText.text);
		Play("click Skin2");
		Assert.Equal("当前选择", skins[1].buttonText.text);
		Assert.Equal("以拥有", skins[0].buttonText.text);

		// Starting a level dresses the player in the selected skin's sprite and its 0.1 upward
		// offset.
		Play("click Level1");
		var sprite = GameUi._instance.player.spriteRenderer;
		Assert.Same(skins[1].skinImage.sprite, sprite.sprite);
		Assert.Equal(skins[1].offset.y, sprite.transform.localPosition.y);
	}

	[Fact]
	public void CameraFitsTheScreensAspect() {
		Assert.Equal(8.15, Camera.main.orthographicSize, 3);
		Assert.Equal(0, Camera.main.transform.position.y, 3);
		Scene.Load(1024, 768);
		// The expected values scale the 16:9 size by (1920/1080)/(1024/768): 8.15 × 1.3333 =
		// 10.867. The camera also rises by the increase, 10.867 - 8.15 = 2.717.
		Assert.Equal(10.867, Camera.main.orthographicSize, 3);
		Assert.Equal(2.717, Camera.main.transform.position.y, 3);
	}

	[Fact]
	public void HoldingScrollRightMovesTheScrollbarToItsEnd() {
		var bar = LevelSelection._instance.scrollBar;
		// About a second held moves the scrollbar to roughly half, the value holds after release,
		// and two more seconds reach the clamp at 1.
		Play("click Play", "press ScrollRight", "wait 1", "release ScrollRight");
		float value = bar.value;
		Assert.InRange(value, 0.4f, 0.6f);
		Play("wait 1");
		Assert.Equal(value, bar.value);
		Play("press ScrollRight", "wait 2");
		Assert.Equal(1, bar.value);
	}

	[Fact]
	public void ClicksAndDragsActOnTheLevelsObjects() {
		Play("click Play", "click Level1", "click Crate", "click Block");
		Assert.Equal(RigidbodyType2D.Dynamic, Body("Crate").bodyType);
		Assert.Null(Find("Block"));
		// The effect clone appears at Block's world position, as the level clone sits at the
		// origin.
		Assert.Equal("(2.00, -4.00, 0.00)", Find("BlockEffect(Clone)").transform.position.ToString());

		var plank = Find("Plank").transform;
		var start = plank.position;
		Play("drag Plank 30 -20");
		// Ten steps of (3, -2) add up to the full drag, compared to 3 decimals because the float
		// sums round.
		Assert.Equal(start.x + 30, plank.position.x, 3);
		Assert.Equal(start.y - 20, plank.position.y, 3);
	}

	[Fact]
	public void PlayButtonShrinksToHalfAndGrowsBackOverAndOver() {
		var button = Find("Play").transform;
		var scales = new List<float>();
		// 300 one-frame waits, about 5 seconds, sampling the Play button's x scale each frame.
		for (int frame = 0; frame < 300; frame++) {
			Play("wait 0");
			scales.Add(button.localScale.x);
		}
		int half = scales.IndexOf(0.5f);
		// If 0.5 never occurs, half is -1 and the search starts at 0; the assertion below then
		// fails on half.
		int back = scales.IndexOf(1f, Math.Max(half, 0));
		Assert.Equal(0.5f, scales.Min());
		Assert.True(half >= 0 && back > half);
		Assert.Contains(scales.Skip(back), scale => scale < 1);
	}

	[Fact]
	public void AxisLabelsDrawInTheFirstFrameOnly() {
		var console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		// The reload runs its first frame while the output is captured; the later 30 frames must
		// print nothing more, and LogManager is gone by the end.
		Scene.Load(1920, 1080);
		Play("wait 0.5");
		Console.SetOut(console);
		Assert.Equal("0：Horizontal\n0：Vertical\n", output.ToString());
		Assert.Null(Find("LogManager"));
	}
}
