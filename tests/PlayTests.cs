/*
 * Plays the training levels from the group menu through GameRun and checks the ball's position,
 * state and orientation, the objects in the scene, the HUD, and the targets, scores and
 * achievements that follow. Movement is counted in frames: forward() is one UpArrow and 14 frames,
 * after which the ball is at rest, and positions are compared to within 0.01 by GameRun.near.
 * Saves such as level#Training3 unlocked and hintLevel#3 1 let a test open a level directly and
 * skip its hint. Tests run one at a time, since every run shares the game's singletons and the
 * current folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing the training levels from the start: the ball, the items, winning, losing, pausing and
/// observing.
/// </summary>
public sealed class PlayTests
{
    [Fact]
    public void aLevelIsBuiltFromItsFileWithItsHintOnceAndTheHud()
    {
        GameRun game = new GameRun("level#Training2 unlocked");
        // On the first play Training2 opens with its hint dialog; its file gives 9 blocks and 2
        // portals, and the ball rests at (0, 0.75, 0).
        game.run("click m_ButtonPlay", "click m_TextureLevels[1]", "frames 1");
        Assert.True(GameRun.isState(GameState.Dialog));
        Assert.Contains(game.screen(), name => name.StartsWith("Coins give stars"));
        Assert.Equal(9, GameObject.FindGameObjectsWithTag("Block").Length);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Portal").Length);
        GameRun.near(new Vector3(0, 0.75f, 0), game.position);

        // Closing the hint shows the HUD: keys 0 of 1, time 59 and coins 0.
        game.run("click m_ButtonOK", "frames 1");
        Assert.Contains("0/1 m_IconKeys", game.screen());
        Assert.Contains("59 m_IconTime", game.screen());
        Assert.Contains("0 m_IconCoins", game.screen());

        // Restart from the pause menu begins the level again straight in Playing, without the hint
        // a second time.
        game.run("key Escape", "click m_ButtonRestart", "frames 1");
        Assert.True(GameRun.isState(GameState.Playing));
    }

    [Fact]
    public void ballRollsTurnsAndJumpsWithItsShadowAndCamera()
    {
        GameRun game = new GameRun();
        game.playTraining(1);
        // One step moves the ball one unit along +z and brings it to rest; the shadow is drawn at
        // y 0.51 below it, and the camera follows 1.5 up and 3 behind.
        game.forward();
        GameRun.near(new Vector3(0, 0.75f, 1), game.position);
        Assert.Equal(PlayerState.Rest, game.player.getState());
        Transform shadow = GameObject.FindGameObjectWithTag("Shadow").transform;
        Assert.True(shadow.gameObject.renderer.enabled);
        GameRun.near(new Vector3(0, 0.51f, 1), shadow.position);
        GameRun.near(game.position + new Vector3(0, 1.5f, -3), Camera.main.transform.position);

        // LeftArrow turns the ball to face -x within 30 frames, the camera swings round to +3 on x
        // to stay behind it, and the Sun faces the way the camera does.
        game.run("key LeftArrow", "frames 30");
        GameRun.near(Vector3.left, game.player.transform.forward);
        GameRun.near(game.position + new Vector3(3, 1.5f, 0), Camera.main.transform.position);
        GameRun.near(Camera.main.transform.forward, GameObject.Find("Sun").transform.forward);
        game.run("key RightArrow", "frames 30");
        GameRun.near(Vector3.forward, game.player.transform.forward);

        // Space starts a jump: 5 frames in the ball is falling, and after 40 more it rests two
        // units further, at z 3, with the landing sound and effect.
        game.run("key Space", "frames 5");
        Assert.True(game.player.isFalling());
        game.run("frames 40");
        GameRun.near(new Vector3(0, 0.75f, 3), game.position);
        Assert.Equal(PlayerState.Rest, game.player.getState());
        Assert.Contains("AudioSource.PlayClipAtPoint: m_Landed", game.log);
        Assert.NotNull(GameObject.FindGameObjectWithTag("FXLanding"));
    }

    [Fact]
    public void ballClimbsAWallAndRollsOverItsTopEdge()
    {
        GameRun game = new GameRun("level#Training3 unlocked", "hintLevel#3 1");
        game.playTraining(3);
        // Three steps bring the ball to a wall; the next climbs it, so its up turns to -z and
        // gravity points along +z at 9.
        game.forward(3);
        game.run("key UpArrow", "frames 30");
        GameRun.near(new Vector3(0, 1, 3.25f), game.position);
        GameRun.near(Vector3.back, game.player.transform.up);
        GameRun.near(new Vector3(0, 0, 9), Physics.gravity);

        // One more step rolls it over the top edge to (0, 1.75, 4), restoring up and downward
        // gravity and counting one for GravityLord.
        game.run("key UpArrow", "frames 30");
        GameRun.near(new Vector3(0, 1.75f, 4), game.position);
        GameRun.near(Vector3.up, game.player.transform.up);
        GameRun.near(new Vector3(0, -9, 0), Physics.gravity);
        Assert.Equal(1, Singleton<AchievementsManager>.Instance.getValue(AchievementName.GravityLord));
    }

    [Fact]
    public void itemsAreCollectedAndPortalAndBoosterMoveTheBall()
    {
        GameRun game = new GameRun("level#Training2 unlocked", "hintLevel#2 1");
        game.playTraining(2);
        // The first step takes the coin and removes it from the scene.
        game.forward();
        Assert.Equal(1, Singleton<TargetsManager>.Instance.getCountCoinsCollected());
        Assert.Null(GameObject.FindGameObjectWithTag("Coin"));

        // The second step adds between 9 and 10 to the time left, so the check takes a range, not
        // one value.
        int timeLeft = Singleton<TargetsManager>.Instance.getTimeLeft().Value;
        game.forward();
        Assert.InRange(Singleton<TargetsManager>.Instance.getTimeLeft().Value, timeLeft + 9, timeLeft + 10);

        // The third step ends at (5, 0.75, 0) and at rest; the fourth, given 40 more frames,
        // carries the ball on to (5, 0.75, 4).
        game.forward();
        game.run("frames 5");
        GameRun.near(new Vector3(5, 0.75f, 0), game.position);
        Assert.Equal(PlayerState.Rest, game.player.getState());

        game.forward();
        game.run("frames 40");
        GameRun.near(new Vector3(5, 0.75f, 4), game.position);

        // The finish rays are hidden until the fifth step collects the level's key.
        Assert.False(GameObject.FindGameObjectWithTag("FinishRays").renderer.enabled);
        game.forward();
        Assert.True(GameObject.FindGameObjectWithTag("FinishRays").renderer.enabled);
        Assert.Equal(1, Singleton<TargetsManager>.Instance.getCountKeysCollected());
    }

    [Fact]
    public void aBrokenBlockBreaksOnceTheBallLeavesIt()
    {
        GameRun game = new GameRun("level#Training3 unlocked", "hintLevel#3 1");
        game.playTraining(3);
        // The broken block at (0, 0, 1) holds while the ball is on it and goes when the ball steps
        // off, leaving 8 blocks and an explosion effect in its place.
        game.forward();
        Assert.True(Singleton<DataManager>.Instance.getLocation().hasBlock(new Vector3(0, 0, 1)));
        game.forward();
        Assert.False(Singleton<DataManager>.Instance.getLocation().hasBlock(new Vector3(0, 0, 1)));
        Assert.Equal(8, GameObject.FindGameObjectsWithTag("Block").Length);
        GameRun.near(new Vector3(0, 0, 1), GameObject.FindGameObjectWithTag("FXExplode").transform.position);
    }

    [Fact]
    public void theOpenFinishCompletesTheLevelAndSavesItsStars()
    {
        GameRun game = new GameRun();
        game.playTraining(1);
        game.forward(3);
        Assert.True(GameRun.isState(GameState.Playing));
        // The fourth step reaches the finish: 100%, three stars drawn, a saved score of 3 and
        // Training2 unlocked.
        game.forward();
        Assert.True(GameRun.isState(GameState.Completed));
        Assert.Contains("Level completed", game.screen());
        Assert.Contains("100%", game.screen());
        Assert.Equal(3, game.screen().FindAll(name => name == "m_TextureStar").Count);
        Assert.Equal(3, Singleton<PreferencesManager>.Instance.getLevelScore(LevelGroupName.Training, 1));
        Assert.True(Singleton<PreferencesManager>.Instance.isLevelUnlocked(LevelGroupName.Training, 2));

        // Next opens Training2, whose hint OK closes before Escape and Return lead to the Menu
        // scene.
        game.run("click m_ButtonNext", "frames 1");
        Assert.Equal("Training2", Singleton<DataManager>.Instance.getLevelName());
        game.run("click m_ButtonOK", "key Escape", "click m_ButtonReturn", "frames 1");
        Assert.Equal("Menu", PlayerLoop.sceneName);
    }

    [Fact]
    public void fewerStarsNeverLowerTheBestAndAMissedCoinGivesOneStar()
    {
        GameRun game = new GameRun("score#Training1 3");
        string level = Path.Combine(game.m_Folder, "Assets/Resources/levels/Training1.txt");
        // A Coin at (3, 1, 0), which the four steps never reach, is added to the level's objects,
        // so finishing gives 0% and one star while the saved best of 3 stays.
        File.WriteAllText(level, File.ReadAllText(level).Replace("\"objects\": [", "\"objects\": [{\"position\": [3, 1, 0], \"normal\": [0, 1, 0], \"type\": \"Coin\"},"));
        game.playTraining(1);
        game.forward(4);
        Assert.True(GameRun.isState(GameState.Completed));
        Assert.Contains("0%", game.screen());
        Assert.Single(game.screen().FindAll(name => name == "m_TextureStar"));
        Assert.Equal(3, Singleton<PreferencesManager>.Instance.getLevelScore(LevelGroupName.Training, 1));

        // Restart replays Training1 with its key count back at zero.
        game.run("click m_ButtonRestart", "frames 1");
        Assert.Equal("Training1", Singleton<DataManager>.Instance.getLevelName());
        Assert.Equal(0, Singleton<TargetsManager>.Instance.getCountKeysCollected());
    }

    [Fact]
    public void winningTheLastLevelOfAGroupUnlocksTheNextGroupWithNoHint()
    {
        // With Training9 unlocked and selected, five steps finish it, and the win unlocks Iceland.
        GameRun game = new GameRun("level#Training9 unlocked", "selectedLevel 9");
        game.playTraining(9);
        game.forward(5);
        Assert.True(GameRun.isState(GameState.Completed));
        Assert.True(Singleton<PreferencesManager>.Instance.isGroupUnlocked(LevelGroupName.Iceland));

        // Next crosses into Iceland1, which starts in Playing with no hint shown and no Help
        // button in its pause menu.
        game.run("click m_ButtonNext", "frames 1");
        Assert.Equal("Iceland1", Singleton<DataManager>.Instance.getLevelName());
        Assert.True(GameRun.isState(GameState.Playing));
        Assert.False(Singleton<PreferencesManager>.Instance.isHintWasShown(1));
        game.run("key Escape", "frames 1");
        Assert.DoesNotContain("m_ButtonHelp", game.screen());
    }

    [Fact]
    public void timeOutAndTrapsFailTheLevelWithTheirReason()
    {
        GameRun game = new GameRun("level#Training2 unlocked", "hintLevel#2 1");
        game.playTraining(2);
        // 3000 frames outlast Training2's time, so the level fails and shows Time out.
        game.run("frames 3000");
        Assert.True(GameRun.isState(GameState.Failed));
        Assert.Contains("Level failed", game.screen());
        Assert.Contains("Time out", game.screen());

        GameRun trap = new GameRun("level#Training3 unlocked", "hintLevel#3 1");
        trap.playTraining(3);
        // In Training3, a turn right and one step end on the spikes; Restart plays again and
        // Return leads to the Menu scene.
        trap.run("key RightArrow", "frames 30");
        trap.forward();
        Assert.True(GameRun.isState(GameState.Failed));
        Assert.Contains("Spikes", trap.screen());
        trap.run("click m_ButtonRestart", "frames 1");
        Assert.True(GameRun.isState(GameState.Playing));
        trap.run("key Escape", "click m_ButtonReturn", "frames 1");
        Assert.Equal("Menu", PlayerLoop.sceneName);
    }

    [Fact]
    public void pauseStopsPlayAndOffersPlayObserveAndHelp()
    {
        GameRun game = new GameRun();
        game.playTraining(1);
        // Pausing also pauses the theme, and a step while paused leaves the ball where it started.
        game.run("click m_ButtonPause");
        Assert.True(GameRun.isState(GameState.Paused));
        Assert.Contains("AudioSource.Pause: MainTheme", game.log);
        game.forward();
        GameRun.near(new Vector3(0, 0.75f, 0), game.position);

        // Help shows the level's hint again, and OK goes straight back to Playing.
        game.run("click m_ButtonHelp", "frames 1");
        Assert.Contains(game.screen(), name => name.StartsWith("Roll forward"));
        game.run("click m_ButtonOK");
        Assert.True(GameRun.isState(GameState.Playing));

        // Play in the pause menu resumes as well, and steps move the ball again.
        game.run("key Escape", "click m_ButtonPlay");
        Assert.True(GameRun.isState(GameState.Playing));
        game.forward();
        GameRun.near(new Vector3(0, 0.75f, 1), game.position);
    }

    [Fact]
    public void observingTurnsAndZoomsTheObserverCamera()
    {
        GameRun game = new GameRun();
        game.playTraining(1);
        // Observing enables a separate camera, which starts 20 behind the Root object.
        game.run("key Escape", "click m_ButtonObserv");
        Assert.True(GameRun.isState(GameState.Observing));
        Camera observer = Singleton<CameraManager>.Instance.getObserver();
        Assert.True(observer.enabled);
        Vector3 root = GameObject.FindGameObjectWithTag("Root").transform.position;

        // A 50-pixel horizontal drag turns the camera 10 degrees about the vertical axis, keeping
        // its distance.
        game.run("touch 400 300 450 300");
        GameRun.near(root + Quaternion.Euler(0, 10, 0) * new Vector3(0, 0, -20), observer.transform.position);

        // The first pinch brings it to 10 from the root, and the second to 3, checked to three
        // decimals.
        game.run("pinch 100 200");
        GameRun.near(root + Quaternion.Euler(0, 10, 0) * new Vector3(0, 0, -10), observer.transform.position);
        game.run("pinch 10 400");
        Assert.Equal(3, Vector3.Distance(root, observer.transform.position), 3);

        // Back returns to Playing and disables the observer camera.
        game.run("click m_ButtonBack");
        Assert.True(GameRun.isState(GameState.Playing));
        Assert.False(observer.enabled);
    }

    [Fact]
    public void achievementsCountUpAndUnlockAtTheirThreshold()
    {
        // Jumper starts from a saved 9, and one jump makes it 10 and unlocks it; Runner and
        // Steward count 1 from this run, and Runner is not unlocked.
        GameRun game = new GameRun("statistics#Jumper 9");
        game.playTraining(1);
        game.forward();
        game.run("key Space", "frames 45");
        Assert.Equal(10, Singleton<AchievementsManager>.Instance.getValue(AchievementName.Jumper));
        Assert.Equal(1, Singleton<AchievementsManager>.Instance.getValue(AchievementName.Runner));
        Assert.Equal(1, Singleton<AchievementsManager>.Instance.getValue(AchievementName.Steward));
        Assert.Contains("PlayGameServices.unlockAchievement: ACHIEVEMENT_JUMPER_ID_PLACEHOLDER True", game.log);
        Assert.DoesNotContain("PlayGameServices.unlockAchievement: ACHIEVEMENT_RUNNER_ID_PLACEHOLDER True", game.log);
    }
}
