/*
 * Drives the game's full loop through scene commands and checks the visible state at each step. It
 * covers gender choice and the runner preview, the arrows that step the runner index, selection,
 * the countdown, swipes, pickups, the gap jump, the roller ride, the finish kiss, win, loss,
 * continue, restart, the mapping of stages to levels, and saving across a quit. The static
 * properties look up the singletons on every access, so they follow whichever scene the last Start
 * built.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What the race does, through the example's scene and commands.</summary>
public class RaceTests
{
    private static UIManager Ui => UIManager.Instance;
    private static Level CurLevel => LevelManager.Instance.CurLevel;
    private static RunnersController Player => Core.Instance.PlayerGame;
    /// <summary>
    /// Rebuilt on each access in prefab order, so Males[i] is runner i and pairs with spawn point
    /// i.
    /// </summary>
    private static RunnersController[] Males => Core.Instance.PlayerMalePrefabs.Select(m => m.GetComponent<RunnersController>()).ToArray();

    [Fact]
    public void ChoosingAGenderShowsTheMenuAGrowingPreviewAndTheOppositePartner()
    {
        var scene = Play.Start();
        scene.Run("male");
        scene.Run("wait 1");

        Assert.False(Ui.SelectGenderPanel.gameObject.activeSelf);
        Assert.Equal("ADAM", Ui.InputName.text);
        Assert.True(Ui.MainMenuPanel.gameObject.activeSelf && Ui.ChangeNameAndCharacter.activeSelf && CurLevel.ArrowsChangePlayer.activeSelf);
        var preview = CurLevel.SpawnPointPlayer.GetChild(0);
        Assert.Equal("Adam(Clone)", preview.name);
        Assert.Equal(Vector3.one, preview.localScale);
        var tower = CurLevel.FinishTrigger.Animator.GetComponent<FinishKissTower>();
        // Choosing male shows the female partner on the finish tower and hides the male one.
        Assert.True(tower.Female.gameObject.activeSelf);
        Assert.False(tower.Male.gameObject.activeSelf);
    }

    [Fact]
    public void AnArrowStepsTheIndexAndSwapsThePreview()
    {
        var scene = Play.Start();
        scene.Run("male");
        scene.Run("wait 1");
        scene.Run("right");
        scene.Run("wait 0.2");
        Assert.Equal(1, Core.Instance.CurIndexPlayer);
        // After 0.2 s the index is already 1, but the old preview is still shrinking. After
        // another second only the new runner is left, at full scale.
        Assert.True(CurLevel.SpawnPointPlayer.GetChild(0).localScale.x < 1);

        scene.Run("wait 1");
        Assert.Equal(1, CurLevel.SpawnPointPlayer.childCount);
        Assert.Equal("Bruno(Clone)", CurLevel.SpawnPointPlayer.GetChild(0).name);
        Assert.Equal(Vector3.one, CurLevel.SpawnPointPlayer.GetChild(0).localScale);
    }

    [Fact]
    public void TheArrowsStopAtTheFirstAndTheLastCharacter()
    {
        var scene = Play.Start();
        scene.Run("male");
        scene.Run("left");
        Assert.Equal(0, Core.Instance.CurIndexPlayer);
        // Right is pressed once per male, one press more than reaching the last index needs, so
        // the last press checks the upper bound. The one-second waits let each preview change
        // finish.
        foreach (var _ in Males)
        {
            scene.Run("wait 1");
            scene.Run("right");
        }

        Assert.Equal(Males.Length - 1, Core.Instance.CurIndexPlayer);
    }

    [Fact]
    public void SelectingMakesTheChosenRunnerThePlayerAndPutsEveryRunnerOnItsSpawnPoint()
    {
        var scene = Play.Start();
        scene.Run("male");
        scene.Run("right");
        scene.Run("wait 1");
        // Renaming changes only the label; the runner object keeps the name Bruno.
        scene.Run("name Zed");
        scene.Run("select");

        var bruno = Males[1];
        Assert.Same(bruno, Player);
        Assert.True(bruno.IsPlayer);
        Assert.Equal("Zed", bruno.NameLabel.text);
        Assert.Equal("Bruno", bruno.name);
        Assert.Same(bruno.SwipeMove, Core.Instance.Controller.OurPlayer);
        Assert.True(bruno.SwipeMove.enabled);
        Assert.Same(bruno.transform, Ui.CompleteCameraController.Target);
        // Every runner, not only the player, has to stand on its own spawn point and aim at the
        // first level target.
        for (int i = 0; i < Males.Length; i++)
        {
            Assert.Equal(CurLevel.ListPlayerSpawnPoints[i].position, Males[i].transform.position);
            Assert.Same(CurLevel.LevelTargets.ListLevelTargets[0], Males[i]._target);
        }

        Assert.True(Ui.TapToRaceButton.activeSelf);
    }

    [Fact]
    public void TapToRaceCountsDownTwoOneZeroThenEveryRunnerRunsAndTheCameraFollowsFromBehind()
    {
        var scene = Play.Start();
        scene.Run("male");
        scene.Run("wait 1");
        scene.Run("select");
        // SetHeart runs before the race, and the Heart of 0 checked after race expects tapping to
        // race to reset it.
        Core.Instance.SetHeart();
        int starts = 0;
        void Started(Notification note) => starts++;
        GenericNotificationCenter<NotificationType, Notification>.AddListener(Started, NotificationType.GameStart);
        var shown = new System.Collections.Generic.List<string>();

        scene.Run("race");
        Assert.Equal(0, Core.Instance.PlayerData.Heart);
        Play.Until(() => starts > 0, () =>
        {
            // Each distinct countdown text is recorded while the timer shows. A number that stays
            // up for several frames is therefore stored once, and the order of the texts is kept.
            if (Ui.TimerGameStart.gameObject.activeSelf && !shown.Contains(Ui.TimerGameStart.text)) shown.Add(Ui.TimerGameStart.text);
        });
        scene.Run("wait 1");
        // The center is static and would outlive this scene, so the listener is removed before
        // later tests post.
        GenericNotificationCenter<NotificationType, Notification>.RemoveListener(Started, NotificationType.GameStart);

        Assert.Equal(new[] { "2", "1", "0" }, shown);
        Assert.Equal(1, starts);
        Assert.All(Males, m => Assert.True(m.transform.position.z > 5));
        var camera = Ui.CompleteCameraController;
        // The camera is expected behind the player by camera.distance along its forward axis and
        // raised by targetHeight.
        Play.Near(Player.transform.position - Player.transform.forward * camera.distance + Vector3.up * camera.targetHeight, camera.transform.position);
    }

    [Fact]
    public void ASwipeMovesThePlayerSideways()
    {
        var scene = Play.Start();
        scene.Run("male");
        scene.Run("wait 1");
        scene.Run("select");
        var before = Player.transform.position;

        scene.Run("swipe 200");

        // A 200-pixel swipe should move the player along its own right axis by 200 times
        // Sensitivity.
        Play.Near(before + Player.transform.right * 200 * Player.SwipeMove.Sensitivity, Player.transform.position);
    }

    [Fact]
    public void HeartsThePlayerTouchesVanishAndFillTheBarAndOtherPickupsVanish()
    {
        var scene = Play.Race();
        scene.Run("wait 7");

        // After seven seconds every pickup of every kind is expected gone, with three hearts
        // counted and the bar full.
        Assert.All(CurLevel.HearthList.Concat(CurLevel.BaloonsList).Concat(CurLevel.RocksList).Concat(CurLevel.CristalsList).Concat(CurLevel.CandysList),
            p => Assert.False(p.gameObject.activeSelf));
        Assert.Equal("3", Ui.CounterHearth.text);
        Assert.Equal(1f, Ui.BarHearthWays.fillAmount);
    }

    [Fact]
    public void ARunnerCrossesTheGapInAParabolaTwoUnitsHighAndRunsOn()
    {
        Play.Race();
        var runner = Males[1].transform;
        float peak = 0;

        Play.Until(() => runner.position.z > 32, () => peak = Mathf.Max(peak, runner.position.y));

        // The height is sampled once per frame, so the peak may fall just under 2. After the jump,
        // y must be back at exactly 0.
        Assert.InRange(peak, 1.99f, 2f);
        Assert.Equal(0, runner.position.y);
    }

    [Fact]
    public void ARollerCarriesTheHiddenRiderInItsMaterialAndDropsItAtASpawnPoint()
    {
        Play.Race();
        var drop = CurLevel.GetComponentInChildren<TriggerRollerDeactive>();
        var camera = Ui.CompleteCameraController;

        Play.Until(() => !Player.gameObject.activeSelf);
        // Single requires that exactly one roller carries this player.
        var roller = drop.ListRollers.Single(r => r.Player == Player.gameObject);
        Assert.Same(Player.GetComponentInChildren<Renderer>().material, roller.MeshPlayer.material);
        Assert.True(roller.MeshPlayer.gameObject.activeInHierarchy);
        Assert.Same(roller.TrCamera, camera.transform.parent);
        Assert.False(camera.enabled);

        Play.Until(() => Player.gameObject.activeSelf);
        // On reappearing, the player must hang under one of the drop's spawn points and aim at the
        // second target. The camera has to be unparented and enabled again, and ten frames later z
        // must have grown, so the player runs on.
        Assert.Contains(Player.transform.parent, drop.SpawnPointPlayer);
        Assert.Same(CurLevel.LevelTargets.ListLevelTargets[1], Player._target);
        Assert.Null(camera.transform.parent);
        Assert.True(camera.enabled);
        float dropped = Player.transform.position.z;
        GameScene.Frames(10);
        Assert.True(Player.transform.position.z > dropped);
    }

    [Fact]
    public void ThePlayerIsFlownUpForAKissOfOneSecondPerHeartThenWinsAndNoLateAiEndsTheRace()
    {
        Play.Race(Play.WinSeed);
        var tower = CurLevel.FinishTrigger.Animator.GetComponent<FinishKissTower>();
        var camera = Ui.CompleteCameraController;
        Play.Until(() => Core.Instance.IsGameMode == Core.StateModeGame.Kiss);
        Assert.Same(CurLevel.FinishTrigger.Pivot, Player.transform.parent);

        Play.Until(() => tower.Kiss);
        Assert.True(Player.transform.position.y > 9);
        float before = camera.distance, seconds = 0;
        Play.Until(() => !tower.Kiss, () => seconds += GameScene.FrameTime);

        // The time counted per frame while the kiss lasts should come to about three seconds. That
        // matches the three hearts the pickup test expects from the same seed and runner.
        Assert.InRange(seconds, 2.95f, 3.05f);
        Assert.True(Ui.BarHearthWays.fillAmount <= 0);
        // By the end of the kiss the camera distance must be closer to 4 than it was when the kiss
        // began.
        Assert.True(Mathf.Max(camera.distance - 4, 4 - camera.distance) < Mathf.Max(before - 4, 4 - before));
        Assert.True(Ui.GameWinPanel.gameObject.activeSelf);
        Assert.Equal("Level 1", Ui.LevelGameEnd.text);
        Assert.Equal(1, Core.Instance.PlayerData.Stage);
        // Waiting until every agent stops, with the game-over panel still hidden, checks that an
        // AI finishing later does not turn the win into a loss.
        Play.Until(() => Males.All(m => !m.Agent.enabled));
        Assert.False(Ui.GameOverPanel.gameObject.activeSelf);
    }

    [Fact]
    public void AKissWithNoHeartEndsAtOnceInAWin()
    {
        Play.Race(Play.WinSeed, runner: 1);
        var tower = CurLevel.FinishTrigger.Animator.GetComponent<FinishKissTower>();
        Play.Until(() => tower.Kiss);
        // Runner 1 under WinSeed reaches the kiss with no heart, so one frame later the kiss has
        // ended and the win is shown.
        Assert.Equal(0, Core.Instance.PlayerData.Heart);

        GameScene.Frames(1);

        Assert.False(tower.Kiss);
        Assert.True(Ui.GameWinPanel.gameObject.activeSelf);
    }

    [Fact]
    public void ContinueBringsBackTapToRaceOnTheNextStage()
    {
        var scene = Play.Race();
        Play.Win();

        scene.Run("continue");
        scene.Run("wait 0.5");

        Assert.True(Ui.TapToRaceButton.activeSelf && Ui.MainMenuPanel.gameObject.activeSelf);
        Assert.False(Ui.GameWinPanel.gameObject.activeSelf);
        // The label shows the stage plus one: winning stage 0 saves stage 1, so the label reads
        // "Level 2".
        Assert.Equal("Level 2", Ui.StageLabel.text);
        Assert.Equal(Core.StateModeGame.StartLevel, Core.Instance.IsGameMode);
        Assert.Equal("0", Ui.CounterHearth.text);
        // The heart counter and the player's position go back to the start of the next stage.
        Assert.Equal(CurLevel.ListPlayerSpawnPoints[0].position, Player.transform.position);
        Assert.True(Player.SwipeMove.enabled);
    }

    [Fact]
    public void StagesZeroToTwoPlayTheFirstLevelAndThreeToFiveTheSecond()
    {
        Play.Start(2);
        Assert.Same(LevelManager.Instance.ListLevels[0], CurLevel);
        Assert.Equal("Level 3", Ui.StageLabel.text);

        Play.Start(3);
        Assert.Same(LevelManager.Instance.ListLevels[1], CurLevel);
        // Stage 3 switches to the second level and hides the first.
        Assert.False(LevelManager.Instance.ListLevels[0].gameObject.activeSelf);
    }

    [Fact]
    public void AfterTheLastStageContinueAndTheNextStartShowTheGameEnd()
    {
        // Stage 5 is the last one, so after this win continue shows the game end. A restart
        // without a new save must show the game end again.
        var scene = Play.Race(savedStage: 5);
        Play.Win();

        scene.Run("continue");

        Assert.True(Ui.GameEndPanel.gameObject.activeSelf);
        Application.Quit();
        Play.Start(newSave: false);
        Assert.True(Ui.GameEndPanel.gameObject.activeSelf);
    }

    [Fact]
    public void AnAiRunnerFirstAtTheLastTargetEndsTheRaceAndRestartBringsBackTapToRace()
    {
        var scene = Play.Race(Play.LoseSeed, runner: 1);
        Play.Until(() => Ui.GameOverPanel.gameObject.activeSelf);
        Assert.All(Males, m => Assert.False(m.Agent.enabled));
        var stopped = Males.Select(m => m.transform.position).ToArray();
        scene.Run("wait 1");
        // Stopped runners must not move during the next second.
        Assert.Equal(stopped, Males.Select(m => m.transform.position));

        scene.Run("restart");
        scene.Run("wait 0.5");
        Assert.False(Ui.GameOverPanel.gameObject.activeSelf);
        Assert.True(Ui.TapToRaceButton.activeSelf && Ui.MainMenuPanel.gameObject.activeSelf);
        Assert.Equal("Level 1", Ui.StageLabel.text);
        Assert.Equal(0, Core.Instance.PlayerData.Heart);
        Assert.All(CurLevel.HearthList, h => Assert.True(h.gameObject.activeSelf));
        // Runner 1 was chosen, so the restart puts the player back on spawn point 1.
        Assert.Equal(CurLevel.ListPlayerSpawnPoints[1].position, Player.transform.position);

        scene.Run("race");
        scene.Run("wait 4");
        Assert.Equal(Core.StateModeGame.IsGameMode, Core.Instance.IsGameMode);
        Assert.True(Player.transform.position.z > 5);
    }

    [Fact]
    public void QuittingSavesTheStageAndTheNextStartOpensOnIt()
    {
        Play.Race(savedStage: 2);
        Play.Win();

        Application.Quit();
        // Winning saved stage 2 stores 3, so the restart opens on "Level 4" in the second level.
        Play.Start(newSave: false);

        Assert.Equal("Level 4", Ui.StageLabel.text);
        Assert.Same(LevelManager.Instance.ListLevels[1], CurLevel);
    }

    [Fact]
    public void TheProgressImagesFillForTheCurrentStage()
    {
        Play.Start(0);
        Assert.Equal(new[] { 0f, 0f }, Ui.ProgressLevelController.ListImagesLevelProgress.Select(i => i.fillAmount));

        Play.Start(3);
        // At stage 3 the first image is full and the second is still empty.
        Assert.Equal(new[] { 1f, 0f }, Ui.ProgressLevelController.ListImagesLevelProgress.Select(i => i.fillAmount));
    }
}
