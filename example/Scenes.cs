// The host's scenes and prefabs, what Unity's scene files and Inspector hold: each builder makes the
// objects in code and sets the fields the Inspector would set. No art.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
    /// <summary>
    /// Templates built once by Prefabs; the scene builders instantiate them or hand them to
    /// components, so Prefabs has to run before any scene is built.
    /// </summary>
    static GameObject _projectile, _explosion, _hit, _weapon, _heavyWeapon, _crate, _bot, _botTB, _playerTB, _preview;

    static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged", bool active = true)
    {
        // The parent is set before localPosition, so the position is relative to the parent, or
        // the world when the parent is null; objects made with active false start inactive.
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.transform.localPosition = position;
        go.SetActive(active);
        return go;
    }

    // Adds a component and sets its fields, private serialized ones too, as the Inspector would.
    static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        foreach (var (field, value) in fields)
        {
            FieldInfo info = null;
            // GetField does not return private fields declared in a base class, so each type up
            // the chain is searched in turn; a name found nowhere runs past object, where t
            // becomes null and the next GetField throws.
            for (Type t = typeof(T); info == null; t = t.BaseType)
                info = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info.SetValue(component, value);
        }
        return component;
    }

    static GameObject Scaled(GameObject go, float x, float y)
    {
        // Z scale stays 1; the object is returned so calls can be nested around Make.
        go.transform.localScale = new Vector3(x, y, 1);
        return go;
    }

    static GameObject Body(GameObject go, bool kinematic)
    {
        // A kinematic body is never pulled by gravity in Physics2D.Step, which is why the bot and
        // turn-based player are built kinematic and projectiles and crates are not.
        Add<Rigidbody2D>(go, ("isKinematic", kinematic));
        Add<BoxCollider2D>(go);
        return go;
    }

    static GameObject Weapon(string name, float bulletSpeed, Vector3 position, Transform parent = null)
    {
        GameObject go = Make(name, position, parent);
        // Fires the shared projectile template, so _projectile must exist before any weapon is
        // built.
        Add<Weapon>(go, ("BulletSpeed", bulletSpeed), ("Ammunition", _projectile.transform));
        Add<WeaponDrag>(go);
        return go;
    }

    static void Health(GameObject go)
    {
        Add<HealthScript>(go, ("Explosion", _explosion), ("OnHit", _hit));
        // The health bar is a child 0.8 above the object that carries the HealthScript.
        Add<HealthContainer>(Make("Bar", new Vector3(0, 0.8f), go.transform));
    }

    /// <summary>
    /// Ground is 200 wide and 1 tall around y = -1, so its top is at y = -0.5; having no body, it
    /// only collides with objects that have one.
    /// </summary>
    static void Ground() => Add<BoxCollider2D>(Scaled(Make("Ground", new Vector3(0, -1)), 200, 1));

    static void Platform(Vector3 position, (string, object) bounds1, (string, object) bounds2, bool upDown)
    {
        GameObject platform = Scaled(Make("Platform", position), 2, 0.3f);
        // The caller picks the bound fields: UpperBound and LowerBound with upDown true, LeftBound
        // and RightBound with it false.
        Add<MovingPlatform>(platform, ("UpDown", upDown), bounds1, bounds2, ("Speed", 0.02f));
    }

    /// <summary>
    /// Builds one networked player prefab with its camera, aiming arrow, weapon, health and path
    /// line as children, and registers it.
    /// </summary>
    static GameObject OnlinePlayer(string name)
    {
        GameObject player = Body(Make(name, Vector3.zero, null, "Player"), false);
        Add<PhotonView>(player);
        Add<PlayerNetwork>(player);
        // Movement and the camera below start disabled on the prefab.
        Add<PlayerMovement>(player, ("enabled", false));
        Add<OnAwakePhysicsSettings>(player);
        Add<Animator>(player);
        Add<Camera>(Make("Camera", new Vector3(0, 0, -10), player.transform), ("enabled", false));
        // The arrow starts at zero scale, so it has no size until something scales it.
        GameObject arrow = Scaled(Make("Arrow", new Vector3(0, 0.5f), player.transform), 0, 0);
        arrow.transform.rotation = Quaternion.Euler(0, 0, -45);
        Add<DirectionArrow>(arrow, ("_speed", 45f));
        // PlayerMovement was added above, so GetComponent finds it and receives the weapon child's
        // transform.
        player.GetComponent<PlayerMovement>().PlayerWeapon = Weapon("Weapon", 10, new Vector3(0.5f, 0.2f), player.transform).transform;
        Health(Make("Health", Vector3.zero, player.transform));
        GameObject path = Make("Path", Vector3.zero, player.transform);
        Add<LineRenderer>(path);
        Add<RenderPath>(path);
        return Resources.Register(player);
    }

    /// <summary>
    /// Order matters: explosion and hit come before Health uses them, and the projectile before any
    /// weapon.
    /// </summary>
    static void Prefabs()
    {
        _explosion = Make("Explosion", Vector3.zero);
        Add<ExplosionScript>(_explosion);
        _hit = Make("Hit", Vector3.zero);
        Add<ExplosionScript>(_hit);
        _projectile = Body(Scaled(Make("Projectile", Vector3.zero, null, "Projectiles"), 0.3f, 0.3f), false);
        Add<Projectile>(_projectile);
        _weapon = Weapon("Weapon", 10, Vector3.zero);
        _heavyWeapon = Weapon("Heavy Weapon", 14, Vector3.zero);
        _crate = Body(Scaled(Make("Crate", Vector3.zero), 0.8f, 0.8f), false);
        // The crate holds the WeaponDrag of both weapon prefabs.
        Add<PickupScript>(_crate, ("PickableWeapon", new[] { _weapon.GetComponent<WeaponDrag>(), _heavyWeapon.GetComponent<WeaponDrag>() }));
        _preview = Make("Preview", Vector3.zero);
        // The preview has a body but no collider, so physics moves it while it never starts a
        // contact.
        Add<Rigidbody2D>(_preview);

        // The bot patrols between x 0 and 8 and carries its own weapon child.
        _bot = Body(Make("Bot", Vector3.zero, null, "Enemy"), true);
        Add<BotBehaviour>(_bot, ("_minX", 0f), ("_maxX", 8f), ("Ammunition", _projectile.transform),
            ("Weapon", Weapon("Weapon", 10, new Vector3(0.5f, 0.2f), _bot.transform)));
        Health(Make("Health", Vector3.zero, _bot.transform));

        // No Rigidbody2D here, so overlaps with other bodyless colliders such as the ground are
        // never reported.
        _botTB = Make("Enemy", Vector3.zero, null, "EnemyTB");
        Add<BoxCollider2D>(_botTB);
        Add<SpriteRenderer>(_botTB);
        Add<BotTurnBasedBehaviour>(_botTB, ("_minX", 2f), ("_maxX", 8f), ("Ammunition", _projectile.transform),
            ("Weapon", Weapon("Weapon", 12, new Vector3(-0.5f, 0.2f), _botTB.transform)));
        // Health sits on the turn-based bot itself rather than a child; Projectile uses
        // GetComponentInChildren, which finds it either way.
        Health(_botTB);

        _playerTB = Body(Make("Player", Vector3.zero, null, "PlayerTB"), true);
        Health(_playerTB);
        Add<PathPredictor>(_playerTB, ("fakeProjectilePrefab", _preview), ("ProjectileSpeed", 5f), ("ProjectileVelocity", new Vector2(1, 0)));
        // The camera tagged MainCamera rides on the player, so once spawned it is the one
        // Camera.main returns, with the InputToEvent that WeaponDrag reads.
        GameObject camera = Make("Main Camera", new Vector3(0, 0, -10), _playerTB.transform, "MainCamera");
        Add<Camera>(camera);
        Add<InputToEvent>(camera);
        GameObject path = Make("Path", Vector3.zero, _playerTB.transform);
        Add<LineRenderer>(path);
        Add<RenderPath>(path);
        // Not stored in any field: WeaponDrag acts only while its weapon's parent is the player
        // object, so it must stay a direct child.
        Weapon("Weapon", 10, new Vector3(0.5f, 0.2f), _playerTB.transform);

        GameObject box = Body(Scaled(Make("Physics Box", Vector3.zero), 0.8f, 0.8f), false);
        Add<PhotonView>(box);
        Add<OnAwakePhysicsSettings>(box);
        Add<ClickAndDrag>(box);
        Add<OnDoubleclickDestroy>(box);

        // The online players register themselves in OnlinePlayer below.
        foreach (GameObject prefab in new[] { _explosion, _hit, _projectile, _weapon, _heavyWeapon, _crate, _preview, _bot, _botTB, _playerTB, box })
            Resources.Register(prefab);
        OnlinePlayer("PlayerOne");
        OnlinePlayer("PlayerTwo");
    }

    static void MainScene()
    {
        Transform spawnOne = Make("Spawn One", new Vector3(-5, 1)).transform, spawnTwo = Make("Spawn Two", new Vector3(5, 1)).transform;
        // Only LoadingState starts active; lobby, game, offline and end states start inactive and
        // are handed to GameControl as transforms.
        GameObject loading = Make("LoadingState", Vector3.zero), lobby = Make("LobbyState", Vector3.zero, null, "Untagged", false);
        GameObject game = Make("GameState", Vector3.zero, null, "Untagged", false), offline = Make("OfflineGameState", Vector3.zero, null, "Untagged", false);
        GameObject end = Make("EndGameState", Vector3.zero, null, "Untagged", false);

        GameObject controller = Make("Game Controller", Vector3.zero);
        Add<GameControl>(controller, ("_spawnpointOne", spawnOne), ("_spawnpointTwo", spawnTwo), ("_startScene", lobby.transform),
            ("_gameScene", game.transform), ("_offlineGameScene", offline.transform), ("_loadingScene", loading.transform), ("_endGameState", end.transform));
        Add<NetworkController>(controller, ("_spawnPositionOne", spawnOne), ("_spawnPositionTwo", spawnTwo));
        Add<PlayerManager>(controller);
        Add<NetworkDiscovery>(controller);
        Add<EnableDiscovery>(controller);
        Add<Demo2DJumpAndRun>(controller);
        GameObject log = Make("Log", Vector3.zero);
        Add<Text>(log);
        Add<Debugger>(log);
        GameObject camera = Make("Main Camera", new Vector3(0, 2, -10), null, "MainCamera");
        Add<Camera>(camera);
        Add<InputToEvent>(camera);
        Add<FollowPlayer>(camera);
        Ground();

        // Both the online and offline game states drop crates.
        Add<RandomDropper>(game, ("_pickupPrefab", _crate));
        Platform(new Vector3(0, 2), ("UpperBound", 4f), ("LowerBound", 1f), true);
        Add<OfflinePlayBehaviour>(offline, ("_enemyPrefab", _bot), ("_enemySpawnPosition", Make("Bot Spawn", new Vector3(5, 0)).transform));
        Add<RandomDropper>(offline, ("_pickupPrefab", _crate));
        GameObject countdown = Make("Countdown", Vector3.zero, offline.transform);
        Add<Text>(countdown);
        Add<CountdownBotGame>(countdown);
        // The lost and won images start inactive under the end state.
        Add<BackToMenu>(end, ("_gameOverTexture", Make("Lost", Vector3.zero, end.transform, "Untagged", false).transform),
            ("_gameWonTexture", Make("Won", Vector3.zero, end.transform, "Untagged", false).transform));
    }

    static void SinglePlayer()
    {
        GameObject manager = Make("Game Manager", Vector3.zero);
        Add<GameManager>(manager);
        Add<PlayerManager>(manager);
        GameObject ui = Make("UI", Vector3.zero);
        Add<GameUIManager>(ui, ("_scoreFloatTxt", Add<Text>(Make("Score", Vector3.zero, ui.transform))), ("_turnTime", Add<Text>(Make("Time", Vector3.zero, ui.transform))),
            ("_playerTurnCanvasState", Make("Player Turn", Vector3.zero, ui.transform).transform), ("_enemyTurnCanvasState", Make("Enemy Turn", Vector3.zero, ui.transform, "Untagged", false).transform));
    }

    static void Level(int number)
    {
        Add<PlayerSpawn>(Make("PlayerSpawn", new Vector3(-5, 0)), ("_playerPrefab", _playerTB));
        Add<LevelBehaviour>(Make("Level", Vector3.zero));
        Ground();
        // Each level gets a copy of the turn-based bot at (5, 0).
        var bot = Object.Instantiate(_botTB, new Vector3(5, 0), Quaternion.identity).GetComponent<BotTurnBasedBehaviour>();
        // From level 2 on the bot gets two shooting positions; level 1 keeps the prefab's.
        if (number > 1) bot.ShootingPositions = new List<Vector2> { new Vector2(-5, 3), new Vector2(-4, 4) };
        Platform(new Vector3(0, 3), ("LeftBound", -2f), ("RightBound", 2f), false);
    }

    /// <summary>
    /// Prefabs runs on every call, so Host.Start rebuilds all templates after Engine.Clear; the
    /// scenes are stored as builders run on load.
    /// </summary>
    public static void Register()
    {
        Prefabs();
        Engine.Scenes["Menu"] = () => Add<MenuManager>(Make("Menu", Vector3.zero));
        Engine.Scenes["Main"] = MainScene;
        Engine.Scenes["SinglePlayer"] = SinglePlayer;
        for (int i = 1; i <= 5; i++)
        {
            // A copy per pass: a for loop shares one variable, so capturing i would leave every
            // builder calling Level(6).
            int number = i;
            Engine.Scenes["Level" + number] = () => Level(number);
        }
        Engine.Scenes["GameOver"] = () => Add<GameOver>(Make("GameOver", Vector3.zero));
        // Victory uses the GameOver component too and differs only in the object name.
        Engine.Scenes["Victory"] = () => Add<GameOver>(Make("Victory", Vector3.zero));
    }
}
