/*
 * Checks the game from the outside, as a player would. Each test rebuilds the game with Fresh or
 * Enter, types commands through Game.Command, and calls Engine.Step when it needs single frames.
 * Progress lives in PlayerHandler's static fields, so Fresh sets them back before Game.Launch, and
 * tests set them directly to skip levels. Assertions read the active scene, positions, velocities
 * and those statics. Live returns only active objects, so hidden doors count as absent. Every
 * command except wait runs one frame of 0.02 s, and the expected numbers include those frames.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The scripts keep their progress in static fields, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // A fresh game at the character select, with the first levels complete.
    static void Fresh(int levelsComplete = 0)
    {
        // Reset removes the kept prefabs too, so Launch can make them again without duplicates,
        // and it clears input left by the last test.
        Engine.Reset();
        // Reset has removed the previous handler, so the static reference to it is cleared.
        PlayerHandler.instance = null;
        PlayerHandler.level1Complete = levelsComplete >= 1;
        PlayerHandler.level2Complete = levelsComplete >= 2;
        PlayerHandler.level3Complete = levelsComplete >= 3;
        PlayerHandler.level4Complete = false;
        PlayerHandler.level3Enemies = 9;
        PlayerHandler.bossHealth = 50;
        PlayerHandler.prevDoorLocation = new Vector3(0f, 0f, 0f);
        // Launch ends with one Step, so PlayerSelect is loaded and its scripts have started before
        // the first command.
        Game.Launch();
    }

    static void Do(params string[] commands)
    {
        foreach (var command in commands) Game.Command(command);
    }

    static void Enter(string scene, int levelsComplete = 0)
    {
        Fresh(levelsComplete);
        Do("click 0");
        // Loading straight from the hub skips the doors; the Step performs the load at the end of
        // its frame.
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    static GameObject[] Live(string nameOrTag) => Game.Live(nameOrTag);

    static GameObject Player() => GameObject.FindGameObjectWithTag("Player");

    static string Scene() => SceneManager.GetActiveScene().name;

    static float[] EnemySpeeds() => Live("Enemy").Select(e => e.GetComponent<Enemy>().speed).ToArray();

    [Fact]
    public void ChosenCharacterAppearsInEverySceneButTheSelect()
    {
        Fresh();
        Assert.Empty(Live("Player"));
        Do("click 1");
        Assert.Equal("MainScene", Scene());
        // Instantiate names a copy after its prefab plus (Clone).
        Assert.Equal("Player1(Clone)", Player().name);
        var hubPlayer = Player();
        Do("touch Player DoorTR");
        Assert.Equal("Player1(Clone)", Assert.Single(Live("Player")).name);
        // The level holds a different copy of the same character, not the hub's object.
        Assert.NotSame(hubPlayer, Player());

        // The select loaded again makes a second handler, which removes itself.
        SceneManager.LoadScene("PlayerSelect");
        Engine.Step();
        Assert.Single(Live("PlayerHandler"));
        Do("click 0");
        Assert.Equal("Player0(Clone)", Assert.Single(Live("Player")).name);
    }

    [Fact]
    public void PlayerWalksFacingItsWayAndJumps()
    {
        Fresh();
        Do("click 0", "axis -1", "wait 1");
        // One frame from the axis command and 50 from wait 1, at speed 10, give 51 × 0.02 × 10 =
        // 10.2 units to the left.
        Assert.Equal(-10.2f, Player().transform.position.x, 3);
        Assert.True(Player().GetComponent<Animator>().GetBool("Walk"));
        Assert.True(Player().GetComponent<SpriteRenderer>().flipX);
        // Each axis command runs its own frame, so the turn to the right is seen before the axis
        // returns to zero.
        Do("axis 1", "axis 0");
        Assert.False(Player().GetComponent<Animator>().GetBool("Walk"));
        Assert.False(Player().GetComponent<SpriteRenderer>().flipX);

        Do("press Jump", "wait 0.5");
        // The expected 6 is 25 frames of wait 0.5 at the jump velocity of 12, so 25 × 0.02 × 12 =
        // 6; the engine has no gravity to slow the rise.
        Assert.Equal(6f, Player().transform.position.y, 3);
        // The ground is solid, so the touch zeroes the player's vertical velocity and sends
        // OnCollisionEnter2D.
        Do("press Jump", "touch Player Ground");
        Assert.False(Player().GetComponent<Animator>().GetBool("Jump"));
    }

    [Theory]
    [InlineData(0, 12f)]
    [InlineData(1, 24f)]
    public void SecondJumpOnlyAfterLevel1AndOncePerTimeInTheAir(int levelsComplete, float afterThreePresses)
    {
        Fresh(levelsComplete);
        Do("click 0", "press Jump", "press Jump", "press Jump");
        // AddForce adds each impulse to the velocity, so 12 means one press took effect and 24
        // means two; the third adds nothing in either case.
        Assert.Equal(afterThreePresses, Player().GetComponent<Rigidbody2D>().velocity.y);
        Do("touch Player Ground", "press Jump");
        // The touch has zeroed the velocity, so one press gives exactly 12.
        Assert.Equal(12f, Player().GetComponent<Rigidbody2D>().velocity.y);
    }

    [Theory]
    [InlineData(0, "DoorTR", "TopRightScene", -2f)]
    [InlineData(1, "DoorBL", "BottomLeftScene", 2f)]
    [InlineData(2, "DoorTL", "TopLeftScene", 2f)]
    [InlineData(3, "DoorBR", "BottomRightScene", -2f)]
    public void HubShowsTheNextDoorWhichStoresAReturnSpotAndOpensItsLevel(int levelsComplete, string door, string level, float returnOffset)
    {
        Fresh(levelsComplete);
        Do("click 0");
        // Live skips inactive objects, so only the door the hub shows is listed.
        Assert.Equal(new[] { door }, Live("Door").Select(d => d.name));
        var doorPosition = Live(door)[0].transform.position;
        Do("touch Player " + door);
        Assert.Equal(level, Scene());
        // The return spot is the door's position moved 2 units in x: to the left for the
        // right-hand doors, to the right for the left-hand ones.
        Assert.Equal(doorPosition + new Vector3(returnOffset, 0f, 0f), PlayerHandler.prevDoorLocation);
    }

    [Fact]
    public void ExitDoorsMarkLevels1And2AndReturnToTheHubSpotButTheBossDoorEndsTheGame()
    {
        Fresh(1);
        Do("click 0", "touch Player DoorBL", "touch Player ExitDoor");
        Assert.Equal("MainScene", Scene());
        Assert.True(PlayerHandler.level2Complete);
        // DoorBL at (-20, -10) plus the 2-unit offset gives (-18, -10).
        Assert.Equal(new Vector3(-18f, -10f, 0f), Player().transform.position);

        Do("touch Player DoorTL");
        // Setting the flag directly skips playing level 3; one frame passes before the exit is
        // touched.
        PlayerHandler.level3Complete = true;
        Do("wait 0.02", "touch Player ExitDoor");
        Assert.Equal("MainScene", Scene());
        Assert.False(PlayerHandler.level4Complete);

        Do("touch Player DoorBR");
        PlayerHandler.level4Complete = true;
        Do("wait 0.02", "touch Player ExitDoor");
        Assert.Equal("EndScene", Scene());
    }

    [Fact]
    public void TouchingAnEnemyOrTheBossRestartsTheScene()
    {
        Enter("TopRightScene");
        // Seven seconds let the spawner make enemies while the player walks right; the axis goes
        // back to zero before the touch.
        Do("axis 1", "wait 7", "axis 0");
        Assert.NotEmpty(Live("Enemy"));
        Do("touch Player Enemy");
        Assert.Equal("TopRightScene", Scene());
        // The restart puts the player back at x 0, clears the enemies and resets the timer text.
        Assert.Equal(0f, Player().transform.position.x);
        Assert.Empty(Live("Enemy"));
        Assert.Equal("10", Live("Timer")[0].GetComponent<Text>().text);

        Enter("BottomRightScene");
        PlayerHandler.bossHealth = 3;
        Do("touch Player Boss");
        Assert.Equal("BottomRightScene", Scene());
        // The restart also puts the boss's health back to 50.
        Assert.Equal(50, PlayerHandler.bossHealth);
    }

    [Fact]
    public void LowerBandRestartsForThePlayerAndRemovesAnythingElse()
    {
        Enter("TopLeftScene", 2);
        Do("wait 7");
        var enemy = Live("Enemy")[0];
        Do("touch Enemy LowerBand");
        // A destroyed object converts to false through Object's implicit bool, though the
        // reference is not null.
        Assert.False(enemy);
        PlayerHandler.level3Enemies = 4;
        Do("touch Player LowerBand");
        Assert.Equal("TopLeftScene", Scene());
        // The player restarts at (0, -65), and the kill count goes back to 9.
        Assert.Equal(new Vector3(0f, -65f, 0f), Player().transform.position);
        Assert.Equal(9, PlayerHandler.level3Enemies);
    }

    [Fact]
    public void CameraFollowsXAndYAndKeepsOneAudioListener()
    {
        Fresh();
        Do("click 0");
        // An extra listener and a second CameraFollow are added to check that only one
        // AudioListener stays active.
        new GameObject("Listener").AddComponent<AudioListener>();
        new GameObject("Camera2").AddComponent<CameraFollow>();
        Do("axis 1", "press Jump", "wait 0.5");
        // X is 27 frames at speed 10 (the axis frame, the press frame and 25 of waiting), which
        // gives 5.4. Strings are compared so that both sides round to two decimals.
        Assert.Equal(new Vector3(5.4f, 6f, -10f).ToString(), Live("Main Camera")[0].transform.position.ToString());
        Assert.Single(Object.FindObjectsOfType<AudioListener>());
    }

    [Fact]
    public void Level1CountsDownThenShowsTheDoorAndStopsEnemies()
    {
        Enter("TopRightScene");
        var timer = Live("Timer")[0].GetComponent<Text>();
        Do("wait 1");
        // Fifty frames make one second, taking the countdown from 10 to 9.
        Assert.Equal("9", timer.text);
        Assert.Empty(Live("ExitDoor"));
        Do("wait 9");
        Assert.Equal("0", timer.text);
        Assert.Single(Live("ExitDoor"));
        int enemies = Live("Enemy").Length;
        // Once the door shows, ten more seconds add no enemies.
        Do("wait 10");
        Assert.Equal(enemies, Live("Enemy").Length);
    }

    [Theory]
    [InlineData(0, 5f, 6)]
    [InlineData(1, 6f, 5)]
    [InlineData(2, 7f, 4)]
    [InlineData(3, 8f, 3)]
    public void EnemiesComeFasterAndMoreOftenWithProgress(int levelsComplete, float minSpeed, int longestWait)
    {
        Enter("TopLeftScene", levelsComplete);
        Do("wait 60");
        // One spawn per longestWait seconds at worst gives at least 60 / longestWait enemies in 60
        // seconds, for example 10 when no level is complete.
        Assert.True(Live("Enemy").Length >= 60 / longestWait);
        // Enemies walking left have negative speed, so only its size is checked.
        Assert.All(EnemySpeeds(), speed => Assert.InRange(Math.Abs(speed), minSpeed, 9f));
    }

    [Fact]
    public void EnemiesComeFromTheSideAwayFromThePlayerAndFromTheRightWalkLeftMirrored()
    {
        Enter("TopLeftScene");
        // With the player near the left spawn point at -15, enemies are expected from the right
        // one at 15, walking left with speed below 0 and x scale -1.
        Player().transform.position = new Vector3(-12f, -65f, 0f);
        Do("wait 90");
        Assert.NotEmpty(Live("Enemy"));
        Assert.All(Live("Enemy"), e => Assert.True(e.GetComponent<Enemy>().speed < 0f && e.transform.localScale.x == -1f));
        Assert.True(Live("Enemy")[0].transform.position.x < 15f);
        Player().transform.position = new Vector3(12f, -65f, 0f);
        int fromRight = Live("Enemy").Length;
        Do("wait 60");
        // Live keeps creation order, so skipping the earlier count leaves only the enemies made
        // after the player moved right.
        Assert.All(Live("Enemy").Skip(fromRight), e => Assert.True(e.GetComponent<Enemy>().speed > 0f && e.transform.localScale.x == 1f));
    }

    [Fact]
    public void SnowballFliesTheWayThePlayerFacesUntilItsRangeOrATrigger()
    {
        Fresh(1);
        Do("click 0", "release f");
        Assert.Empty(Live("Snowball(Clone)"));

        Fresh(2);
        Do("click 0", "axis -1", "axis 0", "release f");
        var ball = Assert.Single(Live("Snowball(Clone)"));
        // The player has moved one frame at speed 10, to x -0.2, and faces left, so the ball
        // starts 2 units further left, at -2.2.
        Assert.Equal(-2.2f, ball.transform.position.x, 3);
        Do("wait 0.2");
        Assert.True(ball.transform.position.x < -2.2f);
        Do("wait 0.9");
        // After 1.1 more seconds the ball has been destroyed.
        Assert.False(ball);

        // A ball touching a door is removed, and the door does not change the scene.
        Do("release f", "touch Snowball(Clone) DoorTL");
        Assert.Empty(Live("Snowball(Clone)"));
        Assert.Equal("MainScene", Scene());
    }

    [Fact]
    public void NineKillsCompleteLevel3AndShowItsDoor()
    {
        Enter("TopLeftScene", 2);
        Do("wait 7", "release f");
        var enemy = Live("Enemy")[0];
        Do("touch Snowball(Clone) Enemy");
        Assert.False(enemy);
        Assert.Equal(8, PlayerHandler.level3Enemies);
        // Setting the count to 1 makes the next kill the ninth.
        PlayerHandler.level3Enemies = 1;
        Do("wait 7", "release f", "touch Snowball(Clone) Enemy");
        Assert.True(PlayerHandler.level3Complete);
        Assert.Single(Live("ExitDoor"));

        Enter("TopRightScene", 2);
        Do("wait 7", "release f", "touch Snowball(Clone) Enemy");
        // Kills outside the level 3 scene leave the count at 9.
        Assert.Equal(9, PlayerHandler.level3Enemies);
    }

    [Fact]
    public void SnowballsWearTheBossDownAndItsDoorShowsAtZero()
    {
        Fresh(3);
        Do("click 0", "touch Player DoorBR", "release f", "touch Snowball(Clone) Boss");
        Assert.Equal(49, PlayerHandler.bossHealth);
        Assert.Empty(Live("ExitDoor"));
        // At 1, the next hit brings health to zero, which removes the boss, marks level 4 and
        // shows its door.
        PlayerHandler.bossHealth = 1;
        Do("release f", "touch Snowball(Clone) Boss");
        Assert.Empty(Live("Boss"));
        Assert.True(PlayerHandler.level4Complete);
        Assert.Single(Live("ExitDoor"));
    }

    [Fact]
    public void BossCirclesAtRadius30Turning9DegreesASecondAtFullHealth()
    {
        Enter("BottomRightScene");
        for (int second = 1; second <= 45; second++)
        {
            Do("wait 1");
            var boss = Live("Boss")[0].transform.position;
            Assert.Equal(30f, Vector3.Distance(new Vector3(0f, 0f, 0f), boss), 2);
            double degrees = (Math.Atan2(boss.y, boss.x) * 180 / Math.PI + 360) % 360;
            // The angle grows 9 degrees a second, less 0.18, which is 9 × 0.02, one frame's turn;
            // the modulo wraps past 360, so second 45 expects 44.82.
            Assert.Equal((9.0 * second - 0.18) % 360, degrees, 0.1);
        }
    }

    [Fact]
    public void GhostsComeFromTheBossMoreOftenAsItWeakensAndFlyToTheCentre()
    {
        Enter("BottomRightScene");
        Do("wait 4");
        var ghost = Assert.Single(Live("Ghost(Clone)"));
        float distance = Vector3.Distance(new Vector3(0f, 0f, 0f), ghost.transform.position);
        // The ghost appears within about 3 units inside the boss's circle of radius 30.
        Assert.InRange(distance, 26.9f, 30.01f);
        Do("wait 1");
        // Each second the ghost comes 3 units nearer the centre.
        Assert.Equal(distance - 3f, Vector3.Distance(new Vector3(0f, 0f, 0f), ghost.transform.position), 0.01);

        // Each step down in health shortens the waits, to 1 or 2 seconds below 10.
        foreach (int health in new[] { 35, 25, 15, 5 })
        {
            PlayerHandler.bossHealth = health;
            Do("wait 5");
        }
        int ghosts = Live("Ghost(Clone)").Length;
        Do("wait 60");
        // At the fastest rate, 60 seconds are expected to bring at least 33 new ghosts.
        Assert.True(Live("Ghost(Clone)").Length - ghosts >= 33);
    }

    [Fact]
    public void MovingGroundsSwingWidthEachWayAndToggledGroundsSwap()
    {
        Enter("BottomLeftScene", 1);
        Do("wait 0.5");
        // After 0.5 s each ground has moved 2.5 units outward, a rate of 5 a second.
        Assert.Equal(12.5f, Live("RightGround")[0].transform.position.x, 3);
        Assert.Equal(-12.5f, Live("LeftGround")[0].transform.position.x, 3);
        float low = 10f, high = 10f;
        string shown = Live("Ground").Single(g => g.name.StartsWith("Toggle")).name;
        int swaps = 0;
        // 1200 frames are 24 seconds; the right ground must reach both 5 and 15, and the shown
        // toggle ground must swap 6 to 8 times.
        for (int frame = 0; frame < 1200; frame++)
        {
            Engine.Step();
            float x = Live("RightGround")[0].transform.position.x;
            (low, high) = (Math.Min(low, x), Math.Max(high, x));
            string now = Live("Ground").Single(g => g.name.StartsWith("Toggle")).name;
            if (now != shown) (shown, swaps) = (now, swaps + 1);
        }
        Assert.Equal((5f, 15f), (low, high));
        Assert.InRange(swaps, 6, 8);
    }

    [Fact]
    public void SideWallsRemoveEnemiesOnly()
    {
        Enter("TopLeftScene", 2);
        Do("wait 7");
        var enemy = Live("Enemy")[0];
        Do("touch Enemy LeftWall", "touch Player RightWall");
        Assert.False(enemy);
        // The wall removes the enemy but leaves the player.
        Assert.NotNull(Player());
    }
}
