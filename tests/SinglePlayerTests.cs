/*
 * Plays the single-player game through scripted input and waits, checking turn order, bot aim and
 * movement, scoring and level flow, game over, the preview shot, weapon reload and the trajectory
 * formula. Each scene test starts through StartLevel, which seeds Random so the bot's choices
 * repeat from run to run. NextShot polls frames until a Projectile exists and returns its body for
 * velocity checks. Run, Find and Player come from JobTests through the static import.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using static JobTests;

public class SinglePlayerTests
{
    static GameManager.TurnState State => GameManager.Instance.CurrentState;

    static void StartLevel(int level)
    {
        Host.Start("SinglePlayer");
        // A fixed seed makes the bot's random angle and movement the same on every run.
        Random.InitState(5);
        Run("wait 0.1");
        // Level 1 needs no change because starting the host already loads it; the second wait lets
        // the new level settle.
        if (level > 1) GameManager.Instance.ChangeLevel(level);
        Run("wait 0.5");
    }

    static GameObject Bot => GameObject.FindGameObjectWithTag("EnemyTB");

    static Rigidbody2D NextShot()
    {
        // Polls for up to 1500 frames and stops as soon as any projectile exists, so the bot's
        // turn can come first.
        for (int i = 0; i < 1500 && Object.FindObjectsOfType<Projectile>().Length == 0; i++) Engine.Frame();
        return Object.FindObjectsOfType<Projectile>().First().GetComponent<Rigidbody2D>();
    }

    [Fact]
    public void TurnCycle_PlayerWaitingEnemyWaitingAndAgain()
    {
        StartLevel(1);
        Assert.Equal(GameManager.TurnState.PLAYER_TURN, State);
        Assert.Equal("10", Find("Time").GetComponent<Text>().text);
        Assert.True(Camera.main.orthographicSize > 6);
        Assert.True(Player.GetComponentInChildren<LineRenderer>().enabled);
        Assert.True(Find("Player Turn").activeSelf);

        // 0.1 + 0.5 in StartLevel plus 9.6 gives 10.2 seconds, just past the 10-second turn timer
        // shown above.
        Run("wait 9.6");
        Assert.Equal(GameManager.TurnState.ENEMY_TURN, State);
        Assert.False(Player.GetComponentInChildren<LineRenderer>().enabled);
        Assert.True(Find("Enemy Turn").activeSelf);
        float zoom = Camera.main.orthographicSize;
        Run("wait 2");
        Assert.True(Camera.main.orthographicSize < zoom);
        Assert.NotEmpty(Object.FindObjectsOfType<Projectile>());

        Run("wait 8");
        Assert.Equal(GameManager.TurnState.WAITING_FOR_PROJECTILES, State);
        Run("wait 3");
        Assert.Equal(GameManager.TurnState.PLAYER_TURN, State);
    }

    [Fact]
    public void Bot_MovesAndShootsAtARandomAngleOrAtAShootingPosition()
    {
        StartLevel(1);
        float x = Bot.transform.position.x;
        Rigidbody2D shot = NextShot();
        Assert.NotEqual(x, Bot.transform.position.x);
        Assert.True(shot.velocity.x < 0 && shot.velocity.y > 0);
        // A speed split with -vx + vy = 12, for example vx = -6 and vy = 6, passes when rounded to
        // whole units.
        Assert.Equal(12, -shot.velocity.x + shot.velocity.y, 0);

        // A bot placed above the ground reaches its first point, turns and goes on.
        GameObject high = Object.Instantiate(Resources.Load<GameObject>("Enemy"), new Vector3(1, 2), Quaternion.identity);
        Run("wait 0.1");
        Assert.False(high.GetComponent<SpriteRenderer>().flipX);
        Run("wait 1");
        Assert.True(high.transform.position.x > 1);
        Assert.True(high.GetComponent<SpriteRenderer>().flipX);

        // The level's platform moves left and right between its bounds.
        Transform platform = Object.FindObjectsOfType<MovingPlatform>().Single().transform;
        var xs = new List<float>();
        // The loop records the position before each call to Engine.Frame, so 400 samples cover
        // both ends of the platform's path.
        for (int i = 0; i < 400; i++, Engine.Frame()) xs.Add(platform.position.x);
        Assert.InRange(xs.Min(), -2.05f, -1.95f);
        Assert.InRange(xs.Max(), 1.95f, 2.05f);

        StartLevel(2);
        BotTurnBasedBehaviour bot = Bot.GetComponent<BotTurnBasedBehaviour>();
        shot = NextShot();
        // Dividing by 12 gives the unit direction, assuming the same launch speed checked in level
        // 1.
        Vector2 direction = shot.velocity / 12, from = shot.transform.position;
        // Passes if the normalized offset from the spawn point to some shooting position matches
        // the shot direction within 0.05.
        Assert.Contains(bot.ShootingPositions, p => ((p - from).normalized - direction).magnitude < 0.05f);
    }

    [Fact]
    public void LevelWon_HitsScoreTheNextLevelLoadsAndAfterTheLastVictory()
    {
        StartLevel(1);
        Run("press 400 300", "move 300 200", "release");
        Assert.Single(Object.FindObjectsOfType<Projectile>());
        GameObject bot = Bot;
        Object.FindObjectsOfType<Projectile>()[0].transform.position = bot.transform.position;
        Run("wait 0.1");
        Assert.Equal("10", Find("Score").GetComponent<Text>().text);
        // One hit takes the bot from 100 to 90 health, and HealthScript and BotTurnBasedBehaviour
        // must agree.
        Assert.Equal(90, bot.GetComponent<HealthScript>().Health);
        Assert.Equal(90, bot.GetComponent<BotTurnBasedBehaviour>().BotHealth);

        // Setting health to zero directly is enough to win the level, so no second shot is needed.
        bot.GetComponent<BotTurnBasedBehaviour>().BotHealth = 0;
        Run("wait 0.1");
        Assert.Equal("Level2", Engine.SceneName);
        // Level 5 is treated as the last one, so winning it loads Victory instead of another
        // level.
        GameManager.Instance.ChangeLevel(5);
        Run("wait 0.5");
        Bot.GetComponent<BotTurnBasedBehaviour>().BotHealth = 0;
        Run("wait 0.1");
        Assert.Equal("Victory", Engine.SceneName);
    }

    [Fact]
    public void GameOver_TryAgainReloadsTheLevelAndBackToMenuClearsAll()
    {
        StartLevel(3);
        Player.GetComponent<HealthScript>().TakeDamage(100);
        Run("wait 0.1");
        Assert.Equal("GameOver", Engine.SceneName);
        Run("click GameOver.OnTryAgainClick", "wait 0.5");
        Assert.Equal("Level3", Engine.SceneName);
        Assert.Equal(100, Player.GetComponent<HealthScript>().Health);

        Player.GetComponent<HealthScript>().TakeDamage(100);
        Run("wait 0.1", "click GameOver.OnBackToMenuClick");
        Assert.Equal("Menu", Engine.SceneName);
        // Only the object named Menu may remain, so no object from the game survives the return to
        // the menu.
        Assert.Equal(new[] { "Menu" }, Object.FindObjectsOfType<GameObject>().Select(go => go.name));
    }

    [Fact]
    public void PreviewShot_FliesStraightAndVanishesAfterTwoSeconds()
    {
        StartLevel(1);
        Run("click PathPredictor.Shoot");
        GameObject preview = Find("Preview(Clone)");
        Vector3 start = preview.transform.position;
        Run("wait 1");
        // Moving 15 units in one second with no change in y shows the preview ignores gravity.
        Assert.Equal(15, preview.transform.position.x - start.x, 1);
        Assert.Equal(start.y, preview.transform.position.y, 3);
        Run("wait 1");
        // Unity's bool conversion of a destroyed object is false, so this checks it was removed.
        Assert.False(preview);
    }

    [Fact]
    public void Weapon_ReloadsForASecondAndAimsAtAWorldPosition()
    {
        StartLevel(1);
        Weapon weapon = Player.GetComponentInChildren<Weapon>();
        weapon.Shoot(new Vector2(1, 1), false);
        // Fired inside the one-second reload, this second call adds no projectile.
        weapon.Shoot(new Vector2(1, 1), false);
        Assert.Single(Object.FindObjectsOfType<Projectile>());
        Run("wait 1.1");
        Vector2 target = (Vector2)weapon.transform.position + new Vector2(3, 4);
        weapon.Shoot(target, true);
        // The offset (3, 4) has length 5, so the stored direction is normalized to (0.6, 0.8).
        Assert.Equal(new Vector2(0.6f, 0.8f), weapon.DirectionVectorProjectile);
        Assert.Equal(2, Object.FindObjectsOfType<Projectile>().Length);
    }

    [Fact]
    public void PlotTrajectory_FollowsTheProjectileFormula()
    {
        BotBehaviour bot = new GameObject().AddComponent<BotBehaviour>();
        // With y = vt - gt²/2, 10·1 - 0.5·9.81·1² gives 5.095.
        Assert.Equal(5.095f, bot.PlotTrajectoryAtTime(Vector2.zero, new Vector2(0, 10), 1).y, 3);
        bot.PlotTrajectory(Vector2.zero, new Vector2(1, 10), 0.1f, 5);
    }
}
