/*
 * Runs the scene that Program.BuildScene makes through Engine.Step frames with chosen keys held,
 * then checks game state, positions, labels and the scene list. xUnit makes a new instance for
 * each test, so each one gets a freshly reset scene, with Random seeded at 1 so speeds and spawn
 * times repeat. Keys are given per Run call and held for all its frames, so a key makes a fresh
 * press only when the frame before lacked it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using State = MainGameControllerBehaviour.GameState;

/// <summary>Each test runs the scene that the start builds, on frames and keys, from the main menu.</summary>
public class GameTests
{
	readonly MainGameControllerBehaviour game;
	PlayerController Player => game.Player01;

	public GameTests()
	{
		UnityEngine.Random.InitState(1);
		game = Program.BuildScene();
		Run(1);
	}

	static void Run(int frames, params KeyCode[] keys)
	{
		for (int i = 0; i < frames; i++) Engine.Step(keys);
	}

	/// <summary>
	/// Prefabs and inactive objects, such as the ship before a game starts, are never counted.
	/// </summary>
	static List<T> All<T>() where T : Component => Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();

	/// <summary>Starts a game and lets the ship's intro end; aliens come every tenth of a second if asked.</summary>
	void StartGame(bool quickAliens = false)
	{
		if (quickAliens)
		{
			game.enemyFactoryInstance.MinAlienRespawn = game.enemyFactoryInstance.MaxAlienRespawn = 0.1f;
			game.enemyFactoryInstance.ResetFactoryDefaults();
		}
		Run(1, KeyCode.Return);
		Run(80);
	}

	[Fact]
	public void ReturnStartsAGameAndTheShipFliesInToItsRestingHeight()
	{
		// Score added in the menu must be back to 0 once Return starts a game.
		ScoreManagerBehaviour.AddToScore(10);
		// Return is held for both frames, so only the first is a key-down.
		Run(2, KeyCode.Return);
		Assert.Equal(State.InGame, game.GetGameState());
		Assert.False(game.mainMenu.gameObject.activeSelf);
		Assert.Equal(0, ScoreManagerBehaviour.Score);
		Assert.True(Player.transform.position.y < game.mainCam.ScreenToWorldPoint(new Vector3(0, 0, 0)).y);
		Run(100);
		// 175 of the 600 screen pixels up: with the camera at the origin and orthographicSize 5,
		// that is (175/600 - 0.5) * 10, about -2.083.
		Assert.Equal(game.mainCam.ScreenToWorldPoint(new Vector3(0, 175, 0)).y, Player.transform.position.y, 3);
	}

	[Theory]
	[InlineData(KeyCode.Q)]
	[InlineData(KeyCode.Escape)]
	public void QuitKeysQuit(KeyCode key)
	{
		Run(1, key);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void ArrowsMoveTheShipAndTheSideWallStopsIt()
	{
		StartGame();
		Run(10, KeyCode.LeftArrow);
		// Expects the ship to start at x 0 and move 10 units a second: 10 frames of 10/60 is 1.667
		// to the left.
		Assert.Equal(-10 * 10 / 60f, Player.transform.position.x, 3);
		Run(80, KeyCode.RightArrow);
		// 80 frames of 10/60 would carry the ship 13.3 units, but the wall stops its 1-unit box
		// half a unit inside the screen's right edge.
		Assert.Equal(game.mainCam.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - 0.5f, Player.transform.position.x, 3);
	}

	[Fact]
	public void SpaceFiresOneBulletPerReloadThatIsRemovedAtTheTopWall()
	{
		StartGame();
		float shipY = Player.transform.position.y;
		Run(1, KeyCode.Space);
		Run(1);
		// A second press two frames after the first fires nothing, as the ship is still reloading.
		Run(1, KeyCode.Space);
		BulletController bullet = Assert.Single(All<BulletController>());
		// Expected start is 1.5 above the ship, plus three frames at 5 units a second, which is
		// 0.25.
		Assert.Equal(shipY + 1.5f + 3 * 5 / 60f, bullet.transform.position.y, 3);
		Run(20);
		Run(1, KeyCode.Space);
		Assert.Equal(2, All<BulletController>().Count);
		Run(100);
		Assert.Empty(All<BulletController>());
	}

	[Fact]
	public void ReturnPausesEverythingAndReturnAgainResumes()
	{
		Run(1, KeyCode.Return);
		Run(20);
		Run(1, KeyCode.Space);
		Run(5);
		Run(1, KeyCode.Return);
		Assert.Equal(State.Paused, game.GetGameState());
		Assert.True(game.pauseMenu.activeSelf);
		Assert.NotEmpty(All<AlienBehaviour>());
		List<Vector3> before = Engine.Objects.Select(o => o.transform.position).ToList();
		Run(30);
		// Every scene object's position, stars and planets included, is unchanged after 30 paused
		// frames.
		Assert.Equal(before, Engine.Objects.Select(o => o.transform.position).ToList());
		Run(1, KeyCode.Return);
		Assert.Equal(State.InGame, game.GetGameState());
		Assert.False(game.pauseMenu.activeSelf);
		Assert.NotEqual(before, Engine.Objects.Select(o => o.transform.position).ToList());
	}

	[Fact]
	public void AliensComeDownInsideTheSpawnZoneUpToTheAllowedNumber()
	{
		StartGame(true);
		List<AlienBehaviour> aliens = All<AlienBehaviour>();
		Assert.Equal(3, aliens.Count);
		List<float> heights = aliens.Select(a => a.transform.position.y).ToList();
		Run(30);
		Assert.Equal(3, All<AlienBehaviour>().Count);
		for (int i = 0; i < 3; i++)
		{
			Assert.InRange(aliens[i].transform.position.x, -6.5f, 6.5f);
			// Each alien, at speed 1 or more, must have fallen at least 30/60 = 0.5 units in 30
			// frames.
			Assert.InRange(aliens[i].transform.position.y, -5, heights[i] - 30 / 60f);
		}
	}

	[Fact]
	public void EveryFiveRemovedAliensRaiseTheDifficultyOnce()
	{
		// With both bounds at 1, Random.Range gives every alien speed 1, so the difficulty factor
		// can be read off directly.
		game.enemyFactoryInstance.MaxAlienSpeed = 1;
		StartGame(true);
		for (int i = 0; i < 5; i++)
		{
			game.enemyFactoryInstance.DestroyEnemy(All<AlienBehaviour>()[0]);
			Run(10);
		}
		Assert.Equal(4, All<AlienBehaviour>().Count);
		AlienBehaviour newest = All<AlienBehaviour>().Last();
		float y = newest.transform.position.y;
		Run(1);
		// Distance in one frame times 60 is the speed: 1 raised once gives 1.035.
		Assert.Equal(1.035f, (y - newest.transform.position.y) * 60, 3);
	}

	[Fact]
	public void ShootingAnAlienRemovesItAndScoresTen()
	{
		StartGame();
		AlienBehaviour alien = All<AlienBehaviour>()[0];
		alien.transform.position = Player.transform.position + new Vector3(0, 3, 0);
		Run(1, KeyCode.Space);
		Run(10);
		Assert.DoesNotContain(alien.gameObject, Engine.Objects);
		Assert.Equal(10, ScoreManagerBehaviour.Score);
	}

	[Fact]
	public void AliensReachingTheShipEndTheGameOnceThenTheMenuReturns()
	{
		StartGame(true);
		ScoreManagerBehaviour.AddToScore(30);
		foreach (AlienBehaviour alien in All<AlienBehaviour>().Take(2))
			alien.transform.position = Player.transform.position + new Vector3(0, 0.9f, 0);
		Run(3);
		Assert.False(Player.gameObject.activeSelf);
		Assert.Single(All<BigExplosionBehaviour>());
		Assert.Equal(State.GameOver, game.GetGameState());
		Assert.Contains("Final Score: 30", Engine.Labels);
		Run(25);
		Assert.Empty(All<BigExplosionBehaviour>());
		Run(300);
		Assert.Equal(State.MainMenu, game.GetGameState());
		Assert.True(game.mainMenu.gameObject.activeSelf);
		Run(1, KeyCode.Return);
		Assert.Equal(State.InGame, game.GetGameState());
		Assert.Equal(0, ScoreManagerBehaviour.Score);
	}

	[Fact]
	public void PlanetsDriftDownAreRemovedPastTheBottomWallAndUseEachSpriteOnce()
	{
		PlanetBehaviour planet = Assert.Single(All<PlanetBehaviour>());
		float wallY = game.bottomWall.transform.position.y;
		// Placed on the bottom wall; as a trigger it keeps falling instead of resting there.
		planet.transform.position = new Vector3(0, wallY, 0);
		Run(2);
		Assert.True(planet.transform.position.y < wallY);
		for (int i = 0; i < 3000 && All<PlanetBehaviour>().Count < 3; i++) Run(1);
		Assert.DoesNotContain(planet.gameObject, Engine.Objects);
		Assert.True(planet.transform.position.y < wallY - 0.5f);
		Assert.Equal(3, All<PlanetBehaviour>().Select(p => p.GetComponent<SpriteRenderer>().sprite).Distinct().Count());
	}

	[Fact]
	public void StarLayersScrollDownAndThePassedImageMovesAboveWithNoGap()
	{
		StarLayerBehaviour layer = game.starController.StarLayers[1];
		float y = layer.BottomImage.transform.position.y;
		Run(1);
		Assert.Equal(y - layer.Speed / 60, layer.BottomImage.transform.position.y, 3);
		for (int i = 0; i < 700; i++)
		{
			Run(1);
			Assert.Equal(16, Math.Abs(layer.TopImage.transform.position.y - layer.BottomImage.transform.position.y), 3);
		}
		// 700 frames at 1.5/60 is 17.5 units, more than one 16-unit image, so the bottom image has
		// been moved above the top one.
		Assert.True(layer.BottomImage.transform.position.y > layer.TopImage.transform.position.y);
	}
}
