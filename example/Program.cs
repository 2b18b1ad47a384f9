// The start: does the engine's remaining part. It builds in code the objects that the game's scene
// holds, sets their fields as the inspector would, and runs frames on keys read from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>Empties the engine's scene, builds the game's, and returns its controller.</summary>
	public static MainGameControllerBehaviour BuildScene()
	{
		// Reset clears the scene list, labels, contacts, frame count, held keys and the quit flag,
		// so BuildScene can run again, as each test's constructor does.
		Engine.Reset();
		MainGameControllerBehaviour game = new GameObject("MainGameController").AddComponent<MainGameControllerBehaviour>();
		game.mainCam = new GameObject("Main Camera").AddComponent<Camera>();
		// Each wall's tag is its name, which is how AlienBehaviour tells the bottom wall from a
		// bullet or the ship.
		game.topWall = Wall("TopWall");
		game.bottomWall = Wall("BottomWall");
		game.leftWall = Wall("LeftWall");
		game.rightWall = Wall("RightWall");
		game.quitGame = KeyCode.Escape;
		new GameObject("ExplosionSound").AddComponent<AudioSource>();

		// The ship waits off the scene until a game's intro shows it.
		PlayerController player = game.Player01 = Body("Player", 1, 1, false, "Player").AddComponent<PlayerController>();
		// An inactive object gets no Start, Update, physics or OnGUI from Engine.Step, and Main
		// leaves it out of the printed screen.
		player.gameObject.SetActive(false);
		player.MainController = game;
		player.moveLeft = KeyCode.LeftArrow;
		player.moveRight = KeyCode.RightArrow;
		player.shootButton = KeyCode.Space;
		player.pauseGame = KeyCode.Return;
		player.flameChild = WithSprite("Flame", 0.4f, 0.6f);
		// Parenting makes the flame's world position the ship's plus 0.8 down, and hides it
		// whenever the ship is inactive, since activeInHierarchy follows the parent.
		player.flameChild.transform.parent = player.transform;
		player.flameChild.transform.localPosition = new Vector3(0, -0.8f, 0);
		player.ShootSound = new GameObject("ShootSound").AddComponent<AudioSource>();
		// A prefab object stays out of Engine.Objects: it never runs or prints, and only its
		// Instantiate copies join the scene.
		player.bigExplosionPrefab = WithSprite("BigExplosion", 2, 2, true).GetComponent<SpriteRenderer>();
		player.bigExplosionPrefab.gameObject.AddComponent<BigExplosionBehaviour>();

		BulletFactory bullets = player.BulletFactoryInstance = game.bulletFactoryInstance = new GameObject("BulletFactory").AddComponent<BulletFactory>();
		// The "Bullet" tag is what AlienBehaviour checks before adding ten to the score.
		bullets.bulletPrefab = Body("Bullet", 0.2f, 0.5f, true, "Bullet").AddComponent<BulletController>();

		EnemyFactory enemies = game.enemyFactoryInstance = new GameObject("EnemyFactory").AddComponent<EnemyFactory>();
		enemies.Player = player;
		enemies.mainCam = game.mainCam;
		enemies.AlienPrefab = Body("Alien", 1, 1, true).AddComponent<AlienBehaviour>();
		enemies.StartingEnemyCount = 3;
		enemies.MinAlienRespawn = 1;
		enemies.MaxAlienRespawn = 2;
		enemies.MinAlienSpeed = 1;
		enemies.MaxAlienSpeed = 2;

		PlanetFactory planets = game.planetFactoryInstance = new GameObject("PlanetFactory").AddComponent<PlanetFactory>();
		planets.MainController = game;
		planets.PlanetPrefab = Body("Planet", 2, 2, true).AddComponent<PlanetBehaviour>();
		// The physics step never pushes a trigger out of a wall, so the planet can drift past the
		// bottom wall.
		planets.PlanetPrefab.GetComponent<BoxCollider2D>().isTrigger = true;

		game.starController = new GameObject("StarScrolling").AddComponent<StarScrollingController>();
		game.starController.StarLayers = new[] { Layer("FarStars", 0.5f), Layer("NearStars", 1.5f) };

		game.mainMenu = WithSprite("MainMenu", 6, 4).AddComponent<MainMenuBehaviour>();
		game.mainMenu.startButton = KeyCode.Return;
		game.mainMenu.quitButton = KeyCode.Q;
		game.mainMenu.MainController = game;
		game.pauseMenu = WithSprite("PauseMenu", 6, 4);
		game.pauseMenu.SetActive(false);
		game.gameOverScreen = WithSprite("GameOver", 6, 4).AddComponent<GameOverBehaviour>();
		// Only the renderer is disabled: the object stays active, so its behaviour still gets
		// Update and OnGUI each frame while Main omits it from the screen.
		game.gameOverScreen.GetComponent<SpriteRenderer>().enabled = false;
		game.gameOverScreen.MainController = game;
		game.gameOverScreen.FinalScoreSkin = new GUISkin();
		ScoreManagerBehaviour score = new GameObject("Score").AddComponent<ScoreManagerBehaviour>();
		score.MainController = game;
		score.ScoreSkin = new GUISkin();
		return game;
	}

	static BoxCollider2D Wall(string name)
	{
		// A wall has a collider but no Rigidbody2D, so bodies overlapping it are pushed out, while
		// two walls are never tested against each other.
		return new GameObject(name) { tag = name }.AddComponent<BoxCollider2D>();
	}

	static GameObject WithSprite(string name, float width, float height, bool prefab = false)
	{
		GameObject sprite = new GameObject(name, prefab);
		sprite.AddComponent<SpriteRenderer>().sprite = new Sprite(name, width, height);
		return sprite;
	}

	static GameObject Body(string name, float width, float height, bool prefab, string tag = "Untagged")
	{
		GameObject body = WithSprite(name, width, height, prefab);
		body.tag = tag;
		body.AddComponent<Rigidbody2D>();
		// The box matches the sprite's size, so what is drawn is what collides.
		body.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return body;
	}

	/// <summary>Two 16 unit images, the bottom one covering the view from the bottom wall up.</summary>
	static StarLayerBehaviour Layer(string name, float speed)
	{
		StarLayerBehaviour layer = new GameObject(name).AddComponent<StarLayerBehaviour>();
		layer.Speed = speed;
		layer.TopImage = WithSprite(name + "Top", 16, 16);
		// A body with no collider: physics can move the image by its velocity, but it takes part
		// in no overlap test.
		layer.TopImage.AddComponent<Rigidbody2D>();
		layer.BottomImage = WithSprite(name + "Bottom", 16, 16);
		layer.BottomImage.AddComponent<Rigidbody2D>();
		layer.BottomImage.transform.position = new Vector3(0, 0.5f, 0);
		return layer;
	}

	/// <summary>Each line, "FRAMES [KEY ...]", holds those keys for that many frames, then prints the screen.</summary>
	public static void Main()
	{
		MainGameControllerBehaviour game = BuildScene();
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			// Runs of spaces split cleanly, and a blank line is skipped without a frame or a
			// print.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			// Key names must match KeyCode exactly, as in "LeftArrow"; Enum.Parse throws on any
			// other.
			KeyCode[] keys = words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray();
			// Every frame of a line holds the same keys, so "30 Space" gives one key-down in its
			// first frame and 29 frames of Space merely held; a count of 0 runs no frame but still
			// prints.
			for (int i = int.Parse(words[0]); i > 0 && !Application.quitRequested; i--) Engine.Step(keys);
			// Only active objects with an enabled renderer and a sprite are listed, with positions
			// to one decimal.
			var shown = Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<SpriteRenderer>() is SpriteRenderer s && s.enabled && s.sprite != null)
				.Select(o => string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.0},{2:0.0})", o.name, o.transform.position.x, o.transform.position.y));
			// Newlines in labels become spaces so each input line prints one output line.
			Console.WriteLine("frame " + Engine.Frame + " " + game.GetGameState() + " | " + string.Join(" | ", Engine.Labels).Replace('\n', ' ') + " | " + string.Join(" ", shown));
		}
		if (Application.quitRequested) Console.WriteLine("quit");
	}
}
