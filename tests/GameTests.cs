/*
 * Plays the game through a booted scene frame by frame, where scene.Run takes a frame count and
 * optionally a key or pad button held for those frames. Each test then checks the outcome through
 * the managers' SingleInstance objects, the HUD and the named containers in the scene. The helpers
 * above the tests build a started game, place enemies and divers straight through the managers and
 * carry a diver to the ladder, so each test reaches its situation without playing up to it. Every
 * test starts from GameScene.Boot, and the assembly attribute in PadTests keeps tests from running
 * in parallel over the shared static state.
 */
using System;
using System.Collections.Generic;
using Assets.Logic.Enums;
using Assets.Logic.GameObjects;
using Assets.Logic.InSceneSingletons;
using Assets.Logic.Managers;
using UnityEngine;
using Xunit;

// Each thing the game does, played through GameManager in the example's scene.
public class GameTests
{
    // Boots to the title, waits out the menu's first second, chooses Start, and waits until the
    // sub has spawned (about 1.8 s); the first wave of enemies comes about 6 s later.
    internal static GameScene NewGame()
    {
        GameScene scene = GameScene.Boot();
        scene.Run(62);
        scene.Run(1, "Return");
        scene.Run(120);
        return scene;
    }

    /// <summary>
    /// Vector2 is a struct, so each read copies the current position; a value saved from it, such
    /// as startX or position, stays put while the sub moves.
    /// </summary>
    internal static Vector2 Player
    {
        get { return PlayerManager.SingleInstance.PlayerPosition; }
    }

    internal static HUDManager Hud
    {
        get { return HUDManager.SingleInstance; }
    }

    /// <summary>
    /// Counts only children whose own activeSelf is set, so objects left inactive under a
    /// container, such as spent pool entries, are left out; the container is looked up by name on
    /// every call.
    /// </summary>
    internal static List<GameObject> ActiveChildren(string containerName)
    {
        List<GameObject> active = new List<GameObject>();
        foreach (Transform child in GameObject.Find(containerName).transform)
        {
            if (child.gameObject.activeSelf)
                active.Add(child.gameObject);
        }
        return active;
    }

    internal static EnemyObject Enemy(EnemyType type, EnemyStateType state, FacingType facing, Vector2 position, int lane = -1)
    {
        // CreateEnemy reports success as a bool, and the enemy is then found again in olEnemies by
        // type, state and exact position, so with two matching enemies at one spot the first in
        // the list comes back.
        Assert.True(EnemyManager.SingleInstance.CreateEnemy(type, state, facing, position, lane));
        return EnemyManager.SingleInstance.olEnemies.Find(enemy => enemy.eType == type && enemy.eState == state
            && enemy.v2Position.x == position.x && enemy.v2Position.y == position.y);
    }

    // A diver picked up where the sub is, then the sub goes under the ladder and up to it.
    internal static void RescueADiver(GameScene scene)
    {
        // Made at the sub's own position, the diver is picked up on the next frame.
        DiverManager.SingleInstance.CreateDiver(DiverStateType.SwimAcrossLeft, FacingType.left, Player);
        scene.Run(1);
        Assert.Equal(1, PlayerManager.SingleInstance.DiversOnBoard);
        Assert.Equal(LadderStateType.Descend, HelicopterManager.SingleInstance.LadderState);
        // The pickup starts the ladder down; after 90 more frames it must be waiting.
        scene.Run(90);
        Assert.Equal(LadderStateType.Waiting, HelicopterManager.SingleInstance.LadderState);

        float ladderX = GameObject.Find("LadderContainer").transform.position.x;
        // Steers along x until within 10 of the ladder, holding D while left of it and A while
        // right; from x -110 with the ladder at 20, D is held each frame until x passes 10.
        while (Math.Abs(Player.x - ladderX) > 10f)
            scene.Run(1, Player.x < ladderX ? "D" : "A");
        // Eight frames of W bring the sub up to the ladder, which takes the diver off.
        scene.Run(8, "W");
        Assert.Equal(0, PlayerManager.SingleInstance.DiversOnBoard);
    }

    [Fact]
    public void StartShowsTheTitleAndANewGameBeginsAtLevelOne()
    {
        GameScene scene = GameScene.Boot();
        Assert.Equal("title", scene.Screen);
        Assert.False(scene.MusicOn);

        scene.Run(62);
        scene.Run(1, "Return");

        Assert.Equal("gameplay", scene.Screen);
        Assert.Equal(1, LevelManager.SingleInstance.GetCurrentPlayLevel());
        // A new game has a full air supply of 100, no score, and one sub fewer in reserve than
        // playerTotalLives.
        Assert.Equal(100, Hud.AirSupply);
        Assert.Equal(0, Hud.DisplayedScore);
        Assert.Equal(scene.Config.playerTotalLives - 1, Hud.NumberOfReserveSubs);
        Assert.True(scene.MusicOn);
    }

    [Fact]
    public void TitleMenuMovesAndWrapsTheCursorOpensLearnAndCreditsAndQuits()
    {
        GameScene scene = GameScene.Boot();
        scene.Run(62);
        scene.Run(1, "DPadDown");
        scene.Run(1, "Return");
        Assert.Equal("learn", scene.Screen);
        scene.Run(30);
        scene.Run(1, "X");
        Assert.Equal("title", scene.Screen);

        // Back at the title the cursor must still be on Learn, so one S lands on Credits.
        scene.Run(1, "S");
        scene.Run(30);
        scene.Run(1, "Return");
        Assert.Equal("credits", scene.Screen);
        scene.Run(30);
        scene.Run(1, "Action1");
        Assert.Equal("title", scene.Screen);

        // From Credits, the three up moves (arrow, W, pad) pass Learn and Start and wrap round to
        // the last item, which Space chooses to quit.
        scene.Run(1, "UpArrow");
        scene.Run(1);
        scene.Run(1, "W");
        scene.Run(1);
        scene.Run(1, "DPadUp");
        scene.Run(30);
        Assert.False(Engine.HasQuit);
        scene.Run(1, "Space");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void KeysAndPadSteerTheSubWithinThePlayfield()
    {
        GameScene scene = NewGame();
        float startX = Player.x;
        scene.Run(2, "D");
        Assert.True(Player.x > startX);
        // Forty frames of D run into the right edge: x is held in -114..114 and y in -40..48,
        // whether keys or pad move the sub.
        scene.Run(40, "D");
        Assert.Equal(114f, Player.x);
        scene.Run(40, "DPadLeft");
        Assert.Equal(-114f, Player.x);
        scene.Run(20, "W");
        Assert.Equal(48f, Player.y);
        scene.Run(20, "S");
        Assert.Equal(-40f, Player.y);
        scene.Run(20, "DPadUp");
        Assert.Equal(48f, Player.y);
        scene.Run(20, "DPadDown");
        Assert.Equal(-40f, Player.y);
    }

    [Fact]
    public void ThreeTorpedoesDestroyAnEnemySubForItsScore()
    {
        GameScene scene = NewGame();
        // The sub is put in lane 1, 6 above the player's line; each shot gets 20 frames to travel
        // and hit.
        EnemyObject sub = Enemy(EnemyType.sub1, EnemyStateType.MoveLeft, FacingType.left, new Vector2(0f, Player.y + 6f), 1);

        for (int hit = 1; hit <= 2; hit++)
        {
            scene.Run(1, "X");
            scene.Run(20);
            // Health starts at 3 and falls by one per torpedo; the sub keeps moving until the
            // third.
            Assert.Equal(3 - hit, sub.health);
            Assert.Equal(EnemyStateType.MoveLeft, sub.eState);
        }
        scene.Run(1, "X");
        scene.Run(20);

        Assert.Equal(EnemyStateType.Inactive, sub.eState);
        Assert.NotEmpty(ActiveChildren("ExplosionParticles"));
        // The HUD counts the score up, so 60 frames pass before the full 1500 shows.
        scene.Run(60);
        Assert.Equal(1500, Hud.DisplayedScore);

        // The fast sub from the surface takes no lane, though its pooled object held one.
        Assert.True(EnemyManager.SingleInstance.CreateEnemy(EnemyType.sub1, EnemyStateType.MoveLeft, FacingType.left,
            new Vector2(184f, 50f), -1, true));
        // The checks are made on sub, so CreateEnemy reused that inactive object for the fast one
        // and set its lane to -1.
        Assert.True(sub.isExtraFast);
        Assert.Equal(-1, sub.laneID);
    }

    [Fact]
    public void OneTorpedoKillsAJellyfishAndTwoBurstASharkIntoParts()
    {
        GameScene scene = NewGame();
        // A jellyfish needs one torpedo and leaves no shark parts; the shark below needs two and
        // does leave parts.
        EnemyObject jellyfish = Enemy(EnemyType.jellyfish, EnemyStateType.MoveLeft, FacingType.left, new Vector2(0f, Player.y));
        scene.Run(1, "X");
        scene.Run(20);
        Assert.Equal(EnemyStateType.Inactive, jellyfish.eState);
        Assert.Empty(ActiveChildren("SharkParts"));

        Enemy(EnemyType.shark, EnemyStateType.MoveLeft, FacingType.left, new Vector2(0f, Player.y));
        scene.Run(1, "X");
        scene.Run(20);
        scene.Run(1, "X");
        scene.Run(20);
        Assert.NotEmpty(ActiveChildren("SharkParts"));
    }

    [Fact]
    public void EnemyWavesComeOnTheirTimer()
    {
        GameScene scene = NewGame();
        // Counting from the end of NewGame: no enemy after 300 frames, some by 420.
        Assert.Empty(ActiveChildren("EnemiesContainer"));
        scene.Run(60 * 5);
        Assert.Empty(ActiveChildren("EnemiesContainer"));
        scene.Run(60 * 2);
        Assert.NotEmpty(ActiveChildren("EnemiesContainer"));
    }

    [Fact]
    public void AnEnemySubInLineFiresAndItsShotCostsAReserveSub()
    {
        GameScene scene = NewGame();
        // A sub on the player's own line at x 60 fires within one frame; 120 frames let the shot
        // reach the player.
        Enemy(EnemyType.sub1, EnemyStateType.MoveLeft, FacingType.left, new Vector2(60f, Player.y));
        scene.Run(1);
        Assert.NotEmpty(ActiveChildren("EnemyProjectilesContainer"));
        scene.Run(120);
        // The 2 expected here and in later tests is one below a starting reserve of 3, which the
        // extra-sub test's 4 after one bonus implies.
        Assert.Equal(2, Hud.NumberOfReserveSubs);
    }

    [Fact]
    public void ACollisionDestroysBothAndTheSubRespawns()
    {
        GameScene scene = NewGame();
        // Placed on the sub itself, the shark collides in the first frame: it goes inactive, a
        // reserve sub is spent and the sub comes back at (-110, 2).
        EnemyObject shark = Enemy(EnemyType.shark, EnemyStateType.MoveLeft, FacingType.left, Player);
        scene.Run(1);
        Assert.Equal(EnemyStateType.Inactive, shark.eState);
        Assert.Equal(2, Hud.NumberOfReserveSubs);
        Assert.Equal(new Vector2(-110f, 2f), Player);
    }

    [Fact]
    public void RunningOutOfAirWithNoReserveShowsTheLostScreenThenTheTitle()
    {
        GameScene scene = NewGame();
        // 1000 points give the lost screen a known score, shown as the six digits 001000.
        Hud.AddScore(1000);
        scene.Run(60);
        // Leaving 1 air, the supply runs out within 30 frames; with reserves left a sub is spent
        // and air refills to 100.
        Hud.RemoveAir(Hud.AirSupply - 1);
        scene.Run(30);
        Assert.Equal(2, Hud.NumberOfReserveSubs);
        Assert.Equal(100, Hud.AirSupply);

        scene.Run(110);
        // With no reserve left, running out of air again ends the game.
        Hud.SetReserveSubs(0);
        Hud.RemoveAir(Hud.AirSupply - 1);
        scene.Run(30);
        Assert.Equal("lost", scene.Screen);
        Assert.Equal("001000", scene.LostDigitsShown);
        scene.Run(30);
        scene.Run(1, "X");
        Assert.Equal("lost", scene.Screen);
        scene.Run(30);
        scene.Run(1, "X");
        Assert.Equal("title", scene.Screen);
    }

    [Fact]
    public void AirDrainsWithAnAlarmRefillsAtTheSurfaceAndTooLongThereBringsAFastSub()
    {
        GameScene scene = NewGame();
        int air = Hud.AirSupply;
        scene.Run(60);
        Assert.True(Hud.AirSupply < air);

        // From 30, frames run one at a time until air is at 25 or less, where the alarm must be
        // playing.
        Hud.RemoveAir(Hud.AirSupply - 30);
        while (Hud.AirSupply > 25)
            scene.Run(1);
        Assert.True(scene.Playing(SoundType.Gameplay_AirAlarm));

        // Eight frames of W reach the surface, where air refills; no fast sub comes at once, but
        // after 480 more frames there one is out on the surface row, y 50, the row the torpedo
        // test also uses for a fast sub.
        scene.Run(8, "W");
        scene.Run(60);
        Assert.True(Hud.AirSupply > 30);
        Assert.DoesNotContain(EnemyManager.SingleInstance.olEnemies, enemy => enemy.isExtraFast);
        scene.Run(60 * 8);
        Assert.Contains(EnemyManager.SingleInstance.olEnemies,
            enemy => enemy.isExtraFast && enemy.eState != EnemyStateType.Inactive && enemy.v2Position.y == 50f);
    }

    [Fact]
    public void ADiverSwimsRestsAndFleesAnEnemyComingAtIt()
    {
        GameScene scene = NewGame();
        // The diver starts at (-40, -30) swimming right and must be resting 180 frames in.
        DiverManager.SingleInstance.CreateDiver(DiverStateType.SwimAcrossRight, FacingType.right, new Vector2(-40f, -30f));
        DiverObject diver = DiverManager.SingleInstance.olDivers[0];
        scene.Run(60);
        Assert.Equal(DiverStateType.SwimAcrossRight, diver.eState);
        Assert.True(diver.v2Position.x > -30f);
        scene.Run(120);
        Assert.Equal(DiverStateType.RestGoingRight, diver.eState);

        // An enemy moving away is no danger, nor is its end.
        EnemyObject leaving = Enemy(EnemyType.shark, EnemyStateType.MoveLeft, FacingType.left, diver.v2Position + new Vector2(-16f, 0f));
        // The shark sits 16 to the diver's left heading left, away from it; damaging it by 2 must
        // not disturb the resting diver either.
        scene.Run(1);
        EnemyManager.SingleInstance.DamageEnemy(leaving.TransformID, 2, false);
        Assert.Equal(DiverStateType.RestGoingRight, diver.eState);

        // A shark 16 to the right, heading left toward the diver, makes it flee left within a
        // frame.
        Enemy(EnemyType.shark, EnemyStateType.MoveLeft, FacingType.left, diver.v2Position + new Vector2(16f, 0f));
        scene.Run(1);
        Assert.Equal(DiverStateType.AvoidDangerGoLeft, diver.eState);
        float x = diver.v2Position.x;
        scene.Run(10);
        Assert.True(diver.v2Position.x < x);
    }

    [Fact]
    public void ADiverBroughtToTheLadderIsRescued()
    {
        GameScene scene = NewGame();
        // Level 1 starts with 3 divers to rescue, which the next test relies on: two decrements
        // plus this rescue finish it. The 5000 score shows once the HUD has counted it up.
        RescueADiver(scene);
        Assert.Equal(2, LevelManager.SingleInstance.DiversLeftToRescue);
        scene.Run(200);
        Assert.Equal(5000, Hud.DisplayedScore);
    }

    [Fact]
    public void RescuingTheLastDiverOfALevelStartsTheNext()
    {
        GameScene scene = NewGame();
        LevelManager.SingleInstance.DecrementDiversToBeSavedCount();
        LevelManager.SingleInstance.DecrementDiversToBeSavedCount();
        RescueADiver(scene);
        Assert.Equal(2, LevelManager.SingleInstance.GetCurrentPlayLevel());
        // LevelTotalDiversPer is indexed from 0, so index 1 holds level 2's count.
        Assert.Equal(scene.Config.LevelTotalDiversPer[1], LevelManager.SingleInstance.DiversLeftToRescue);
    }

    [Fact]
    public void ClearingLevelTwelveWinsAndTheNextGameStartsAtLevelOne()
    {
        GameScene scene = NewGame();
        // A decrement that empties a level's count moves to the next level, so this loop walks the
        // levels up to 12, which needs 6 rescues and shows 6 icons.
        while (LevelManager.SingleInstance.GetCurrentPlayLevel() < 12)
            LevelManager.SingleInstance.DecrementDiversToBeSavedCount();
        Assert.Equal(6, LevelManager.SingleInstance.DiversLeftToRescue);
        Assert.Equal(6, ActiveChildren("DiversRemainingContainer").Count);
        while (LevelManager.SingleInstance.DiversLeftToRescue > 1)
            LevelManager.SingleInstance.DecrementDiversToBeSavedCount();
        RescueADiver(scene);
        // One more frame after the rescue is needed before the won screen shows.
        scene.Run(1);
        Assert.Equal("won", scene.Screen);
        scene.Run(60);
        scene.Run(1, "Return");
        Assert.Equal("title", scene.Screen);

        scene.Run(62);
        scene.Run(1, "Return");
        scene.Run(60);
        Assert.Equal("gameplay", scene.Screen);
        Assert.Equal(1, LevelManager.SingleInstance.GetCurrentPlayLevel());
    }

    [Fact]
    public void TheHudCountsTheScoreUpAndGivesAnExtraSubAt100000()
    {
        GameScene scene = NewGame();
        Hud.AddScore(1000);
        // The shown score climbs by 25 a frame: 25 after one frame, so 1000 after 40, within the
        // 51 frames run.
        scene.Run(1);
        Assert.Equal(25, Hud.DisplayedScore);
        scene.Run(50);
        Assert.Equal(1000, Hud.DisplayedScore);

        // Reaching 100000 in total adds a reserve sub at once, with no frame run: 3 become 4, with
        // 4 icons.
        Hud.AddScore(99000);
        Assert.Equal(4, Hud.NumberOfReserveSubs);
        Assert.Equal(4, ActiveChildren("ReserveSubsContainer").Count);
    }

    [Fact]
    public void PauseStopsPlayMusicTogglesAndEscapeReturnsToTheTitle()
    {
        GameScene scene = NewGame();
        scene.Run(1, "P");
        Assert.Equal("paused", scene.Screen);
        Vector2 position = Player;
        int air = Hud.AirSupply;
        // While paused, 40 frames of D move nothing and use no air.
        scene.Run(40, "D");
        Assert.Equal(position, Player);
        Assert.Equal(air, Hud.AirSupply);
        scene.Run(1, "P");
        Assert.Equal("gameplay", scene.Screen);

        // M toggles the music off and, 30 frames later, on again; Escape then goes to the title
        // and stops it.
        scene.Run(1, "M");
        Assert.False(scene.MusicOn);
        scene.Run(30);
        scene.Run(1, "M");
        Assert.True(scene.MusicOn);

        scene.Run(1, "Escape");
        Assert.Equal("title", scene.Screen);
        Assert.False(scene.MusicOn);
    }

    [Fact]
    public void WithNoDiverInPlayForTenSecondsOneIsSentOut()
    {
        GameScene scene = NewGame();
        // 90 frames in, one diver is out; after Reset clears it none appears for 590 frames and
        // one does by 610, which puts the wait between those counts.
        scene.Run(90);
        Assert.Equal(1, DiverManager.SingleInstance.ActiveDiversCount);
        DiverManager.SingleInstance.Reset();
        scene.Run(60 * 9 + 50);
        Assert.Equal(0, DiverManager.SingleInstance.ActiveDiversCount);
        scene.Run(20);
        Assert.Equal(1, DiverManager.SingleInstance.ActiveDiversCount);
    }

    [Fact]
    public void PlantsStandApartOnTheSeaFloorAndBubblesRiseFromIt()
    {
        GameScene scene = NewGame();
        // Eight plants stand on the floor at y -41, each at least 10 apart in x from every other.
        List<GameObject> plants = ActiveChildren("PlantsContainer");
        Assert.Equal(8, plants.Count);
        foreach (GameObject plant in plants)
        {
            Assert.Equal(-41f, plant.transform.position.y);
            foreach (GameObject other in plants)
                Assert.True(plant == other || Math.Abs(plant.transform.position.x - other.transform.position.x) >= 10f);
        }

        float lowest = float.MaxValue, highest = float.MinValue;
        // Over 360 frames the lowest and highest bubble heights are collected: some bubble must be
        // at -45 or below and some must rise to 0 or above.
        for (int frame = 0; frame < 60 * 6; frame++)
        {
            scene.Run(1);
            foreach (GameObject bubble in ActiveChildren("BubblesContainer"))
            {
                lowest = Math.Min(lowest, bubble.transform.position.y);
                highest = Math.Max(highest, bubble.transform.position.y);
            }
        }
        Assert.True(lowest <= -45f);
        Assert.True(highest >= 0f);
    }

    [Fact]
    public void ASixthHighPrioritySoundWhileFivePlayGoesToALowPrioritySource()
    {
        GameScene scene = GameScene.Boot();
        SoundType[] sounds = { SoundType.Gameplay_PlayerShoot, SoundType.Gameplay_EnemyShoot, SoundType.Gameplay_AirAlarm,
            SoundType.Gameplay_RefillAir, SoundType.Gameplay_rescueDiver, SoundType.Gameplay_PlayerWon };
        foreach (SoundType sound in sounds)
            scene.Audio.PlayHighPrioritySound(sound);

        // The indexes assume GetComponentsInChildren's order: sources 4 to 8 hold the five
        // high-priority sounds in the order played, and the sixth, with all five busy, goes to
        // source 0. SoundsList is indexed by each SoundType's value.
        AudioSource[] sources = scene.Audio.gameObject.GetComponentsInChildren<AudioSource>(true);
        for (int i = 0; i < 5; i++)
            Assert.Same(scene.Audio.SoundsList[(int)sounds[i]], sources[4 + i].clip);
        Assert.Same(scene.Audio.SoundsList[(int)SoundType.Gameplay_PlayerWon], sources[0].clip);
        Assert.True(sources[0].isPlaying);
    }
}
