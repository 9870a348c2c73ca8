// The host's part of the "InGame" scene: the run's world, the hero and what lies on the way, as the scene
// file holds them, with blank placeholders for art.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The hero a costume plays with: a falling box body with the character controller and its parts.
	static GameObject Hero(string name, Transform prefabs)
	{
		TG_CharacterController hero = Placeholder.Prefab<TG_CharacterController>("Hero " + name, prefabs);
		hero.gameObject.tag = "Player";
		hero.gameObject.layer = LayerMask.NameToLayer("Player");
		hero.rigidBody = hero.gameObject.AddComponent<Rigidbody>();
		hero.rigidBody.useGravity = true;
		BoxCollider body = hero.gameObject.AddComponent<BoxCollider>();
		body.size = new Vector3(1, 2, 1);
		hero.hSpeed = 20;
		hero.hSpeedMax = 40;
		hero.hAccelerateSpeed = 1;
		hero.vSpeed = 25;
		hero.groundDetectRadius = 0.5f;
		hero.groundMask = (1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("Roof"));
		hero.animator = hero.gameObject.AddComponent<Animator>();
		hero.audioSource = hero.gameObject.AddComponent<AudioSource>();
		hero.healthObj = new GameObject[0];
		hero.spriteFlickers = hero.gameObject.AddComponent<TG_SpriteFlickers>();
		Placeholder.Fill(hero, "whoToFollow", "whoToFollowController", "costume", "theme");
		hero.theme = theme;
		hero.groundDetector.transform.localPosition = new Vector3(0, -1, 0);
		Placeholder.Fill(hero.spriteFlickers);
		hero.spriteFlickers.spriteRenderer.sprite = Placeholder.BlankSprite();
		hero.triggerCollider.AddComponent<BoxCollider>().isTrigger = true;
		hero.triggerCollider.AddComponent<TG_TriggerPreciseBody>();
		return hero.gameObject;
	}

	// ---- the themes: blank pieces ----

	static TG_Theme theme;

	static TG_Theme Theme(Transform prefabs)
	{
		int ground = LayerMask.NameToLayer("Ground");
		GameObject Piece(string name, bool solid, string tag)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(prefabs, false);
			go.AddComponent<MeshRenderer>();
			if (solid) { go.AddComponent<BoxCollider>(); go.layer = ground; }
			if (tag != null) go.tag = tag;
			return go;
		}
		GameObject Art(string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(prefabs, false);
			go.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(200, 100), new Rect(0, 0, 200, 100), new Vector2(0.5f, 0.5f));
			return go;
		}
		var pieces = new TG_GroundPrefabs
		{
			roof = Piece("roof", true, null),
			frontTop = Piece("frontTop", false, null),
			frontMid = Piece("frontMid", false, null),
			frontLeft = Piece("frontLeft", false, null),
			sideTopLeft = Piece("sideTopLeft", true, "Ground"),
			sideTopRight = Piece("sideTopRight", true, "Ground"),
			sideLeft = Piece("sideLeft", true, "Ground"),
			sideRight = Piece("sideRight", true, "Ground"),
			insideWalls = new List<GameObject> { Piece("insideWall", false, null) },
		};
		pieces.insideWalls[0].transform.localScale = new Vector3(4, 4, 1);
		return new TG_Theme
		{
			id = "city",
			groundPrefabs = new List<TG_GroundPrefabs> { pieces },
			obstaclePrefabs = new List<GameObject>(),
			cloudPrefabs = new List<GameObject> { Art("cloud") },
			foregroundPrefabs = new List<GameObject> { Art("foreground") },
			building0ParallaxPrefab = new List<GameObject> { Art("building0") },
			building1ParallaxPrefab = new List<GameObject> { Art("building1") },
			building2ParallaxPrefab = new List<GameObject> { Art("building2") },
		};
	}

	// The run's world: managers, the ground builder and its settings, the prefabs of what lies on the way.
	static void Run(TG_StaticVars vars, Transform prefabs)
	{
		TG_ObjectPooler pooler = Placeholder.Make<TG_ObjectPooler>("ObjectPooler");
		Placeholder.Fill(pooler);
		Placeholder.Make<TG_Updater>("Updater");
		TG_ThemeManager themes = Placeholder.Make<TG_ThemeManager>("ThemeManager");
		themes.currentTheme = theme;
		Placeholder.Fill(themes, "currentTheme");
		TG_EnemyManager enemies = Placeholder.Make<TG_EnemyManager>("EnemyManager");
		enemies.minEnemy = 1;
		enemies.maxEnemy = 3;
		enemies.enemyPrefabs = new List<GameObject>();
		enemies.enemyBarrelPrefabs = new List<GameObject>();
		TG_ObstacleManager obstacles = Placeholder.Make<TG_ObstacleManager>("ObstacleManager");
		obstacles.minTotal = 0;
		obstacles.maxTotal = 1;
		Placeholder.Fill(obstacles);
		Placeholder.Fill(Placeholder.Make<TG_MissileManager>("MissileManager"));

		GameObject groundParent = new GameObject("GroundParent");
		groundParent.SetActive(false);
		groundParent.AddComponent<TG_CreateGrounds>();
		groundParent.AddComponent<TG_EnemyCreator>();
		groundParent.AddComponent<TG_ObstacleCreator>();
		vars.GroundParent = groundParent;
		vars.groundInitYViewPort = 0.3f;
		vars.groundDistanceMin = 30; vars.groundDistanceMax = 60;
		vars.groundGapRangeMin = 3; vars.groundGapRangeMax = 8;
		vars.groundHeightDiffMin = 0; vars.groundHeightDiffMax = 4;
		vars.insideBuildingAppearsEveryMin = 3; vars.insideBuildingAppearsEveryMax = 5;
		vars.diffGroundGapMax = 10; vars.diffGroundGapRangeMax = 5; vars.diffHeightDiffMax = 5; vars.diffHeightDiffRangeMax = 3;
		vars.diffGroundDistMin = 20; vars.diffGroundDistRangeMax = 10; vars.diffInsideBuildingAppearsMin = 2; vars.diffInsideBuildingAppearsRangeMax = 2;
		vars.layerMaskGround = (1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("Roof"));
		vars.layerFloor = 1 << LayerMask.NameToLayer("Ground");
		vars.textsCollect = new List<string> { "HERO" };
		vars.createTextEvery = 40;
		vars.textChanceAppears = 100;
		vars.startSpawningEnemyBarrelAfterDist = 50;
		vars.coinPrefab = Coin(prefabs);
		foreach (Component c in new Component[] { groundParent.GetComponent<TG_CreateGrounds>(), groundParent.GetComponent<TG_EnemyCreator>(), groundParent.GetComponent<TG_ObstacleCreator>() })
			Placeholder.Fill(c, "player");
		Placeholder.Keep(groundParent);
	}

	static GameObject Coin(Transform prefabs)
	{
		TG_Coin coin = Placeholder.Prefab<TG_Coin>("Coin", prefabs);
		coin.gameObject.tag = "Coin";
		coin.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
		coin.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		Placeholder.Fill(coin);
		return coin.gameObject;
	}
}
