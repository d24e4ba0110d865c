using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job (../shared/JOBS.md), each through the example's scenes as the program runs them.
public class JobTests
{
    /// <summary>
    /// Commands run one after another in the given order, so each one sees the state the earlier
    /// ones left.
    /// </summary>
    internal static void Run(params string[] commands)
    {
        foreach (string command in commands) Host.Do(command);
    }

    /// <summary>
    /// FindObjectsOfType goes through Engine.ActiveObjects, so only active objects that are not
    /// prefabs are seen, and First throws when none matches. A hidden object therefore cannot be
    /// found this way, which is why the EndScreen test reaches the hidden child of EndGameState
    /// through its parent.
    /// </summary>
    internal static GameObject Find(string name) => Object.FindObjectsOfType<GameObject>().First(go => go.name == name);
    /// <summary>
    /// Whichever player PlayerManager calls local, so in the second half of the Match test this is
    /// PlayerTwo.
    /// </summary>
    internal static GameObject Player => PlayerManager.Instance.Player;
    static string State => GameControl.Instance.GetCurrentState();

    // Online: connected, the other player beside us at x = -2.
    static void StartMatch()
    {
        Host.Start("Main");
        // Seeding right after the scene starts makes any later draw from UnityEngine.Random repeat
        // from run to run.
        Random.InitState(7);
        Run("wait 0.5", "remote join PlayerTwo -2 0", "wait 0.5");
    }

    // A projectile from far away is put onto the target, as a shot that arrives.
    static void Hit(GameObject target)
    {
        GameObject projectile = Object.Instantiate(Resources.Load<GameObject>("Projectile"), new Vector3(50, 20), Quaternion.identity);
        Engine.Frame();
        projectile.transform.position = target.transform.position;
        Engine.Frame();
    }

    // Runs until RandomDropper drops a crate.
    static GameObject NextCrate()
    {
        // 1200 frames at 1/60 s allow up to 20 seconds for a drop; Single then throws if there is
        // no crate or more than one.
        for (int i = 0; i < 1200 && Object.FindObjectsOfType<PickupScript>().Length == 0; i++) Engine.Frame();
        return Object.FindObjectsOfType<PickupScript>().Single().gameObject;
    }

    [Fact]
    public void Menu_OpensMainAndSinglePlayer()
    {
        Host.Start("Menu");
        Run("click MenuManager.OnClickFindMatch");
        Assert.Equal("Main", Engine.SceneName);
        Host.Start("Menu");
        Run("click MenuManager.OnClickSinglePlayer", "wait 0.1");
        Assert.Equal("Level1", Engine.SceneName);
    }

    [Fact]
    public void Connect_CreatesRoomAndSpawnsOwnPlayer()
    {
        Host.Start("Main");
        Run("wait 0.5");
        Assert.Equal("LobbyState", State);
        Assert.Equal("PlayerOne(Clone)", Player.name);
        Assert.Equal("LocalPlayer", Player.tag);
        Assert.True(Player.GetComponentInChildren<Camera>().enabled);
        Assert.Equal(1, Player.GetComponentInChildren<DirectionArrow>().transform.localScale.x);
        Assert.True(Player.GetComponent<PlayerMovement>().enabled);
        Assert.StartsWith("User connected: 1", Find("Log").GetComponent<Text>().text);
    }

    [Fact]
    public void Match_StartsTheGameAtEachPlayersSpawn()
    {
        StartMatch();
        Assert.Equal("GameState", State);
        // Joining first makes us PlayerOne, with our spawn at x = -5.
        Assert.Equal(-5, Player.transform.position.x, 2);
        Assert.Equal("EnemyPlayer", Find("PlayerTwo(Clone)").tag);

        Host.Start("Main");
        // Here the other side joined first, so we become PlayerTwo and spawn on the other side, at
        // x = 5.
        Run("remote join PlayerOne 0 0", "wait 0.5");
        Assert.Equal("PlayerTwo(Clone)", Player.name);
        Assert.Equal("GameState", State);
        Assert.Equal(5, Player.transform.position.x, 2);
    }

    [Fact]
    public void BotGame_StartsAfterThirtySecondsAloneAndEndsWhenTheBotIsGone()
    {
        Host.Start("Main");
        Random.InitState(3);
        // 30.1 s lands just past the thirty seconds of waiting alone.
        Run("wait 30.1");
        Assert.Equal("OfflineGameState", State);
        Assert.False(PhotonNetwork.room.IsOpen);
        GameObject bot = Find("Bot(Clone)");
        Text countdown = Find("Countdown").GetComponent<Text>();
        var xs = new HashSet<float>();
        var facings = new HashSet<float>();
        // 600 frames are ten seconds of bot play, sampled once a frame.
        for (int i = 0; i < 600; i++)
        {
            Engine.Frame();
            xs.Add(bot.transform.position.x);
            facings.Add(bot.transform.localScale.x);
        }
        Assert.Equal("6", countdown.text);
        // More than 100 distinct x positions show the bot kept moving; exactly two localScale.x
        // values show it faced both ways.
        Assert.True(xs.Count > 100);
        Assert.Equal(2, facings.Count);
        Assert.NotEmpty(Object.FindObjectsOfType<Projectile>());

        // Setting the bot's health straight to zero skips the need for a hit; 3.5 s then leaves
        // time for the end screen.
        bot.GetComponent<BotBehaviour>().BotHealth = 0;
        Run("wait 3.5");
        Assert.Equal("EndGameState", State);
        Assert.True(Find("Won").activeSelf);
    }

    [Fact]
    public void Sync_SendsOwnStateAndAppliesTheOtherPlayersMessages()
    {
        StartMatch();
        Run("axis Horizontal 1", "wait 0.3");
        object[] sent = Player.GetComponent<PhotonView>().LastSent;
        // While walking right the first two values are 1 and 0, no shot is aimed (Vector2.zero),
        // the flag is false, and the last value is the full 100.
        Assert.Equal(new object[] { 1f, 0f, Vector2.zero, false, 100f }, sent);

        GameObject enemy = Find("PlayerTwo(Clone)");
        Run("axis Horizontal 0", "remote send 0.7 -1 -1 0.3 false 60");
        // The remote Speed of 0.7 reaches the enemy's animator unchanged.
        Assert.Equal(0.7f, enemy.GetComponent<Animator>().GetFloat("Speed"));
        Rigidbody2D shot = Assert.Single(Object.FindObjectsOfType<Projectile>()).GetComponent<Rigidbody2D>();
        // The remote message made a projectile that moves left faster than 9 units per second.
        Assert.True(shot.velocity.x < -9);
        Assert.Contains(Object.FindObjectsOfType<GameObject>(), go => go.name == "Hit(Clone)");

        Run("remote send 0 0 0 0 true 0", "wait 0.5", "remote send 0 0 0 0 true 0", "wait 0.6");
        Assert.Equal("EndGameState", State);
        Assert.True(Find("Won").activeSelf);
        // Only the first message ends the game: the second must not bring the end screen back.
        Run("remote leave", "wait 0.5");
        Assert.Equal("LobbyState", State);
    }

    [Fact]
    public void OtherPlayerLeaving_ReturnsToLoadingAndLeavesTheRoom()
    {
        StartMatch();
        Run("remote leave");
        Assert.Equal("LoadingState", State);
        Assert.Null(PhotonNetwork.room);
    }

    [Fact]
    public void EndScreen_ShowsTheLossThenDisconnectsToMenu()
    {
        StartMatch();
        Player.GetComponent<PlayerMovement>().PlayerHealth = 0;
        Run("wait 1.1");
        Assert.Equal("EndGameState", State);
        Assert.True(Find("Lost").activeSelf);
        Assert.False(Find("EndGameState").transform.GetChild(1).gameObject.activeSelf);
        Run("wait 10");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.Empty(PhotonNetwork.playerList);
    }

    [Fact]
    public void AimAndShoot_DragShowsTheArcAndTheShotHitsTheOtherPlayer()
    {
        StartMatch();
        // The drag runs 200 pixels left and 40 down; the expected velocity (10, 2) points the
        // opposite way in the same 5 : 1 ratio.
        Run("press 400 300", "move 200 260");
        RenderPath path = Player.GetComponentInChildren<RenderPath>();
        LineRenderer line = path.GetComponent<LineRenderer>();
        Assert.Equal(new Vector2(10, 2), path.InitialVelocity);
        // One line point per TimeResolution step over MaxTime, compared with no decimals.
        Assert.Equal(path.MaxTime / path.TimeResolution, line.positionCount, 0);
        Assert.True(line.GetPosition(line.positionCount - 1).x > 90);

        Run("release", "wait 0.1");
        Assert.Equal(0, line.positionCount);
        // The sent aim (1, 0.2) is the drawn velocity (10, 2) divided by ten.
        Assert.Equal(new Vector2(1, 0.2f), (Vector2)Player.GetComponent<PhotonView>().LastSent[2]);
        Run("wait 0.4");
        HealthScript health = Find("PlayerTwo(Clone)").GetComponentInChildren<HealthScript>();
        Assert.Equal(90, health.Health);
        // At 90 health out of 100 the bar's x scale is 0.9.
        Assert.Equal(0.9f, health.GetComponentInChildren<HealthContainer>().transform.localScale.x, 3);
        Assert.Contains(Object.FindObjectsOfType<GameObject>(), go => go.name == "Hit(Clone)");

        health.TakeDamage(90);
        Assert.Contains(Object.FindObjectsOfType<GameObject>(), go => go.name == "Explosion(Clone)");
        Run("wait 1.1");
        // A destroyed Object converts to false, so this checks that the health object is gone.
        Assert.False(health);
    }

    [Fact]
    public void Pickup_SwapsTheWeaponOfThePlayerThatTouchedIt()
    {
        StartMatch();
        GameObject crate = NextCrate();
        GameObject enemy = Find("PlayerTwo(Clone)");
        Transform enemyWeapon = enemy.GetComponent<PlayerMovement>().PlayerWeapon;
        Transform ownWeapon = Player.GetComponent<PlayerMovement>().PlayerWeapon;
        // Moving the crate onto the enemy stands in for the enemy walking into it.
        crate.transform.position = enemy.transform.position;
        Run("wait 0.1");
        Assert.False(crate);
        // The old weapon was destroyed; the new one hangs from the enemy and fires the Projectile
        // prefab.
        Assert.False(enemyWeapon);
        Transform newWeapon = enemy.GetComponent<PlayerMovement>().PlayerWeapon;
        Assert.Same(enemy.transform, newWeapon.parent);
        Assert.Same(Resources.Load<GameObject>("Projectile").transform, newWeapon.GetComponent<Weapon>().Ammunition);
        // Our own weapon is untouched: the same live object.
        Assert.Same(ownWeapon, Player.GetComponent<PlayerMovement>().PlayerWeapon);
        Assert.True(ownWeapon);
    }

    [Fact]
    public void Pickup_ByTheBotTriplesTheSpeedOfItsCopyOnly()
    {
        Host.Start("Main");
        Run("wait 30.1");
        GameObject crate = NextCrate();
        BotBehaviour bot = Find("Bot(Clone)").GetComponent<BotBehaviour>();
        crate.transform.position = bot.transform.position;
        Run("wait 0.1");
        Weapon weapon = bot.Weapon.GetComponent<Weapon>();
        Assert.Same(bot.transform, weapon.transform.parent);
        // 30 or 42 is three times the prefab's 10 or 14, depending on which weapon the crate gave.
        Assert.Contains(weapon.BulletSpeed, new[] { 30f, 42f });
        PickupScript prefab = Resources.Load<GameObject>("Crate").GetComponent<PickupScript>();
        // The prefab keeps 10 and 14, so only the bot's copy was sped up.
        Assert.Equal(new[] { 10f, 14f }, prefab.PickableWeapon.Select(w => w.GetComponent<Weapon>().BulletSpeed));
    }

    [Fact]
    public void Walking_MovesThePlayerTheCameraFollowsTheArrowSwingsThePlatformMoves()
    {
        StartMatch();
        float x = Player.transform.position.x;
        Run("axis Horizontal 1", "wait 1");
        // One second of full right input moves the player about 5 units.
        Assert.Equal(x + 5, Player.transform.position.x, 1);
        Assert.Equal(1, Player.GetComponent<Animator>().GetFloat("Speed"));
        Run("axis Horizontal 0", "wait 0.1");
        Assert.Equal(Player.transform.position.x, Camera.main.transform.position.x, 3);

        DirectionArrow arrow = Player.GetComponentInChildren<DirectionArrow>();
        Run("press 400 300", "wait 0.5");
        Assert.InRange(arrow.VectorRotation.z, -70, -60);
        Run("release", "wait 0.5");
        // The arrow keeps its angle after release, still between -70 and -60 degrees.
        Assert.InRange(arrow.VectorRotation.z, -70, -60);

        Transform platform = Object.FindObjectsOfType<MovingPlatform>().Single().transform;
        var ys = new List<float>();
        // Frame runs after each sample, so 400 frames, about 6.7 s, give 400 heights, which must
        // reach both y = 1 and y = 4.
        for (int i = 0; i < 400; i++, Engine.Frame()) ys.Add(platform.position.y);
        Assert.InRange(ys.Min(), 0.95f, 1.05f);
        Assert.InRange(ys.Max(), 3.95f, 4.05f);
    }

    [Fact]
    public void PhysicsBoxes_OwnOnesFollowADragAndGoOnADoubleClick()
    {
        Host.Start("Main");
        Run("wait 0.5", "remote join Physics Box 3 0", "wait 2");
        ClickAndDrag[] boxes = Object.FindObjectsOfType<ClickAndDrag>();
        Assert.Equal(7, boxes.Length);
        // Own boxes are moved by physics and the one remote box is kinematic; exactly one is not
        // ours.
        Assert.All(boxes, box => Assert.Equal(!box.photonView.isMine, box.GetComponent<Rigidbody2D>().isKinematic));
        Assert.Single(boxes, box => !box.photonView.isMine);

        Vector3 camera = Camera.main.transform.position, target = boxes[0].transform.position;
        // The test takes screen (400, 300) as the camera centre and 60 pixels per world unit,
        // aiming 0.3 units right of the box's centre.
        string point = $"{400 + (target.x + 0.3f - camera.x) * 60} {300 + (target.y - camera.y) * 60}";
        // Two press and release pairs in a row make the double click that removes the box.
        Run("press " + point, "release", "press " + point, "release");
        Assert.False(boxes[0]);

        float boxX = boxes[1].transform.position.x;
        Run("press 400 300", "move 500 300", "wait 0.5");
        Assert.True(boxes[1].transform.position.x > boxX + 1);
        // FindObjectsOfType keeps creation order, so boxes[6] is the newest box, and it stays at x
        // = 3 while the drag moves boxes[1].
        Assert.Equal(3, boxes[6].transform.position.x, 3);
    }
}
