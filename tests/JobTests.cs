/*
 * Plays the game through Play's text commands, each test starting from a fresh Program.Start with
 * its own save folder and random seed 7, and checks what a user would see: the Screen listing, the
 * Saved file, Printed console output and the live game objects. Mission(n) opens a mission from
 * the title, waits out the countdown and freezes the enemies unless enemiesMove is set. The wait
 * lengths are chosen to land either inside an animation or safely after it. The tests share static
 * state such as GameManager.instance and the SoundManager volumes, and the assembly turns off
 * parallel runs.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>One short test for each job in shared/JOBS.md, played as a user would.</summary>
public class JobTests : Play
{
    [Fact]
    public void TitleMenuSwapsPanelsWithPopInsAndExitEnds()
    {
        var ui = All<UIManager>()[0];
        // Each tuple holds the button that opens a panel, the button that closes it and the panel
        // itself, so all three panels go through the same open, check and close cycle.
        foreach (var (open, back, panel) in new[] { ("Missions", "Missions Back", ui.missionSelectPanel), ("Options", "Options Back", ui.optionsPanel), ("Controls", "Controls Back", ui.controlsPanel) })
        {
            Do("click " + open, "wait 0.2");
            // At 0.2 s the pop-in is still overshooting, so the x scale is above 1.2; at 0.35 s it
            // must have settled at exactly one.
            Assert.True(panel.transform.localScale.x > 1.2f);
            Do("wait 0.15");
            Assert.Equal(Vector3.one, panel.transform.localScale);
            // The title's Exit button is left out of the Screen listing while a panel is open and
            // comes back once the panel closes.
            Assert.DoesNotContain("button Exit", Screen);
            // Waiting 0.35 s gives the closing animation time to finish before the panel is
            // expected to be inactive.
            Do("click " + back, "wait 0.35");
            Assert.False(panel.activeSelf);
            Assert.Contains("button Exit", Screen);
        }
        Do("click Exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MissionSelectNumbersButtonsGreysLockedOnesAndLoadsAnUnlockedOne()
    {
        Do("click Missions", "wait 0.35");
        // Screen writes a clickable button as "button Label [text]" followed directly by a
        // newline, and a locked one gets "can't be clicked" after its text, so the trailing
        // newline shows that Mission 1 is clickable.
        Assert.Contains("button Mission 1 [1]\n", Screen);
        Assert.Contains("button Mission 2 [2] can't be clicked", Screen);
        // Any locked button will do; the one whose LoadMission has sceneToLoad 11 must have its
        // label drawn at alpha 0.5.
        var locked = All<LoadMission>().Single(m => m.sceneToLoad == 11).GetComponentInChildren<TextMeshProUGUI>();
        Assert.Equal(0.5f, locked.color.a);
        Do("click Mission 1", "wait 0.3");
        // At 0.3 s after the click the Title level is still loaded because the transition is still
        // running; by 0.5 s Mission 1 has loaded.
        Assert.Equal("Title", Application.loadedLevelName);
        Do("wait 0.2");
        Assert.Equal("Mission 1", Application.loadedLevelName);
    }

    [Fact]
    public void VolumeSlidersStartAtTheLevelSetItSaveItAndComeBackOnTheNextStart()
    {
        Do("click Options", "wait 0.35");
        // Play's constructor sets both volumes to 1, as a new process would have them, so the
        // Music slider starts at 1.
        Assert.Contains("slider Music: 1\n", Screen);
        Do("slide Music 0.4");
        Assert.Equal(0.4f, SoundManager.GetVolumeMusic());
        Assert.Equal(1, SoundManager.GetVolumeSFX());
        // Moving one slider changes only its own volume, yet both keys are written to the save
        // file in the order shown.
        Assert.Equal("MusicVolume=0.4\nSFXVolume=1\n", Saved);
        Do("slide SFX 0.7");
        Assert.Equal(0.7f, SoundManager.GetVolumeSFX());
        Assert.Equal("MusicVolume=0.4\nSFXVolume=0.7\n", Saved);

        // Putting the in-memory volumes back to 1 before a second Program.Start shows that the 0.4
        // and 0.7 are read back from the save file and are not left over in static state.
        SoundManager.SetVolumeMusic(1);
        SoundManager.SetVolumeSFX(1);
        Program.Start();
        Assert.Equal(0.4f, SoundManager.GetVolumeMusic());
        Do("click Options", "wait 0.35");
        Assert.Contains("slider Music: 0.4\nslider SFX: 0.7\n", Screen);
    }

    [Fact]
    public void MissionStartsFrozenCountsDownThenRunsTheClock()
    {
        // At 2.3 s after the mission click the countdown is showing, and the player's canMove
        // stays false until it ends.
        Do("click Missions", "wait 0.4", "click Mission 1", "wait 2.3");
        Assert.False(Player.GetComponent<TankMain>().canMove);
        Assert.Contains("text Opening Message: You start with 20 seconds to clear the area!", Screen);
        Assert.Contains("image Countdown: 3", Screen);
        Do("wait 0.5");
        Assert.Contains("image Countdown: 2", Screen);
        Do("wait 0.5");
        Assert.Contains("image Countdown: 1", Screen);
        // The clock text is absent for the whole countdown.
        Assert.DoesNotContain("Time:", Screen);
        // One second after the "1" image the tank can move, the clock has started from 20 s and
        // already reads 19-something, and three buildings remain.
        Do("wait 1");
        Assert.True(Player.GetComponent<TankMain>().canMove);
        Assert.Contains("text Timer: Time: 00:19:", Screen);
        Assert.Contains("text Remaining: Remaining: 3", Screen);
    }

    [Fact]
    public void DrivingFollowsTheCameraTurnsTheBodyIsDampedAndDashCoolsDown()
    {
        Mission(1);
        var body = Player.GetComponent<Rigidbody>();
        // Holding Horizontal at 1 for 3 s drives the tank along +x while z stays within half a
        // unit of -20, with the body facing +x and the speed between 8 and 10.5.
        Do("axis Horizontal 1", "wait 3");
        Assert.True(Player.transform.position.x > 15);
        Assert.InRange(Player.transform.position.z, -20.5f, -19.5f);
        Assert.InRange(Player.transform.forward.x, 0.99f, 1.01f);
        Assert.InRange(body.velocity.magnitude, 8, 10.5f);

        // Four idle seconds let the tank come to rest, and the first Dash lifts its speed above 8.
        // A second Dash 1.1 s later is refused by the cooldown, so the tank has slowed below 4 by
        // then. A third Dash, 1.1 s after that, works again.
        Do("axis Horizontal 0", "wait 4", "press Dash", "wait 0.1");
        Assert.True(body.velocity.magnitude > 8);
        Do("wait 1", "press Dash", "wait 0.1");
        Assert.True(body.velocity.magnitude < 4);
        Do("wait 1", "press Dash", "wait 0.1");
        Assert.True(body.velocity.magnitude > 8);
    }

    [Fact]
    public void TheStickOrTheMouseAimsTheCannonAndTheReticleSpinsUnderTheMouse()
    {
        // The mission is opened by hand rather than through Mission(), so that useMouse is
        // switched off before the rest of the countdown runs.
        Do("click Missions", "wait 0.4", "click Mission 1", "wait 1");
        var main = Player.GetComponent<TankMain>();
        main.useMouse = false;
        Do("wait 3");
        HoldEnemies();
        // HorizontalAim at -1 turns the cannon to face -x within one second.
        Do("axis HorizontalAim -1", "wait 1");
        Assert.InRange(main.cannon.forward.x, -1.01f, -0.99f);

        main.useMouse = true;
        // Aim(20, -20) puts the mouse at (1277.04, 222.96) over world point (20, -20), and the
        // cannon then faces +x toward it.
        Do(Aim(20, -20), "wait 1");
        Assert.InRange(main.cannon.forward.x, 0.99f, 1.01f);
        var ring = All<ReticleRotation>().Single().transform;
        // The reticle ring sits within 0.2 of (20.3, 0.1, -20.3), close to the aimed point, and
        // its y angle changes from one sample to the next 0.05 s later.
        Assert.InRange((ring.position - new Vector3(20.3f, 0.1f, -20.3f)).magnitude, 0, 0.2f);
        float spin = ring.localEulerAngles.y;
        Do("wait 0.05");
        Assert.NotEqual(spin, ring.localEulerAngles.y);
    }

    [Fact]
    public void FireSpawnsAShellThatExplodesOnHitAndDespawnsAfterAMiss()
    {
        Mission(1);
        var enemy = Enemies[0];
        // The held enemy is placed at (4, 1, 15), just beside the line of fire toward (0, 20), so
        // the blast reaches it.
        Put(enemy, new Vector3(4, 1, 15));
        Do(Aim(0, 20), "wait 0.5", "press Fire", "wait 0.05");
        var shell = All<Shell>().Single();
        // Exactly one shell exists 0.05 s after Fire, moving along +z at just under 50.
        Assert.InRange(shell.GetComponent<Rigidbody>().velocity.z, 49.9f, 50);
        Assert.Contains(All<ParticleSystem>(), p => p.name == "Barrel Blast(Clone)");
        // A second Fire straight after the first spawns no new shell.
        Do("press Fire", "wait 0.05");
        Assert.Single(All<Shell>());

        // By 0.8 s the shell has exploded. Building 2 has dropped from 30 to 20, and the enemy has
        // dropped from 20 to 10, turned red and been pushed toward +x, away from the blast.
        Do("wait 0.75");
        Assert.Empty(All<Shell>());
        Assert.Equal(20, Building(2).health);
        Assert.Equal(10, enemy.GetComponent<TankHealth>().currentHealth);
        Assert.Equal(Color.red, enemy.GetComponent<MeshRenderer>().material.color);
        Assert.True(enemy.GetComponent<Rigidbody>().velocity.x > 0);
        Assert.Contains(All<ParticleSystem>(), p => p.name == "Explosion(Clone)");

        // Aimed at (0, -40) the shell hits nothing, so it still exists at 1.95 s and is gone by
        // 2.15 s.
        Do(Aim(0, -40), "wait 0.5", "press Fire", "wait 1.9");
        Assert.Single(All<Shell>());
        Do("wait 0.2");
        Assert.Empty(All<Shell>());
    }

    [Fact]
    public void AfterTheSpreadshotPickupFireSendsAFanThatDealsSpreadDamage()
    {
        Mission(1);
        // Driving +x for 1.5 s runs the tank over the spreadshot pickup, and the next 2 s let it
        // stop.
        Do("axis Horizontal 1", "wait 1.5", "axis Horizontal 0", "wait 2");
        Do(Aim(0, 20), "wait 0.5", "press Fire", "wait 0.05");
        var shells = All<Shell>();
        // Each spread fires three Spreadshot shells: one along the cannon and two about 15 degrees
        // off it.
        Assert.Equal(3, shells.Length);
        Assert.All(shells, s => Assert.Equal(Shell.shellType.Spreadshot, s.type));
        var cannon = Player.GetComponent<TankMain>().cannon.forward;
        var angles = shells.Select(s => Vector3.Angle(cannon, s.GetComponent<Rigidbody>().velocity)).OrderBy(a => a).ToArray();
        Assert.InRange(angles[0], 0, 0.5f);
        Assert.InRange(angles[1], 14.5f, 15.5f);
        Assert.InRange(angles[2], 14.5f, 15.5f);
        Do("wait 1");
        // The fan leaves building 2 at 25 of its 30.
        Assert.Equal(25, Building(2).health);
    }

    [Fact]
    public void HoldingFireAltSpendsEnergyUntilTheGunOverheatsFlashesThenCoolsDown()
    {
        Mission(1);
        // The enemy is placed on the line of fire so the first second of bullets hits it; moving
        // it to (-40, 1, 0) then clears the way to building 2.
        Put(Enemies[0], new Vector3(0, 1, 0));
        Do(Aim(0, 20), "wait 0.5", "hold FireAlt", "wait 1");
        Assert.NotEmpty(All<MachineGunBullet>());
        // One second of firing leaves the energy text starting with 9, that is, in the nineties
        // out of 100.
        Assert.Contains("bar Energy: 9", Screen);
        Assert.True(Enemies[0].GetComponent<TankHealth>().currentHealth < 20);
        Put(Enemies[0], new Vector3(-40, 1, 0));
        Do("wait 1");
        Assert.True(Building(2).health < 30);
        // Ten more seconds of holding empties the energy, and the gun overheats.
        Do("wait 10");
        Assert.Contains("text Overheated: Overheated!", Screen);
        var bar = All<UIManager>()[0].machineGunEnergyBar.GetComponent<EnergyBarToolkit.FilledRendererUGUI>();
        // Eight single frames sample the bar's colour while it flashes, and both red and white
        // must show up.
        var colours = Enumerable.Range(0, 8).Select(i => { Engine.Frame(); return bar.spriteBarColor; }).ToList();
        Assert.Contains(Color.red, colours);
        Assert.Contains(Color.white, colours);
        // Five seconds after release the overheat has cleared and the energy is full again.
        Do("release FireAlt", "wait 5");
        Assert.DoesNotContain("Overheated", Screen);
        Assert.Contains("bar Energy: 100/100", Screen);
    }

    [Fact]
    public void TouchingASpinningPickupAppliesItsTypeAndDelayPlaysItsEffectsAndRemovesIt()
    {
        Mission(1);
        var pickup = All<Pickup_Weapon>().Single(p => p.type == Pickup_Weapon.pickupType.Spreadshot);
        // Two angle samples 0.05 s apart must differ, because the pickup spins.
        float angle = pickup.transform.eulerAngles.y;
        Do("wait 0.05");
        Assert.NotEqual(angle, pickup.transform.eulerAngles.y);
        // The 1.5 s drive reaches the pickup, which sets Spreadshot with a 0.3 s main fire delay
        // and destroys the pickup, so Unity's bool test on it gives false. Two burst effects are
        // left behind.
        Do("axis Horizontal 1", "wait 1.5");
        var shooting = Player.GetComponent<TankShooting>();
        Assert.Equal(TankShooting.mainFireType.Spreadshot, shooting.fireType);
        Assert.Equal(0.3f, shooting.mainFireDelay);
        Assert.False(pickup);
        Assert.Equal(2, All<ParticleSystem>().Count(p => p.name == "Pickup Burst(Clone)"));
    }

    [Fact]
    public void BuildingsTakeDamageAndLeaveTheCountWhenDestroyed()
    {
        Mission(1);
        // Two shells 0.55 s apart bring building 2 from 30 to 10, and a third destroys it.
        Do(Aim(0, 20), "wait 0.5", "press Fire", "wait 0.55", "press Fire", "wait 0.8");
        Assert.Contains("building Building 2 health 10\n", Screen);
        Do("press Fire", "wait 0.8");
        Assert.Contains("building Building 2 health 0 destroyed", Screen);
        Assert.Contains("Remaining: 2", Screen);
        // A destroyed building keeps its object and its Building_Destructible component; only its
        // count in Remaining goes down.
        Assert.Contains(Building(2).gameObject, All<Building_Destructible>().Select(b => b.gameObject));
    }

    [Fact]
    public void ClearingTheLastBuildingCompletesTheMissionWithANewBestTime()
    {
        Mission(1);
        // DestroyBuildings aims three shells at each building in turn.
        DestroyBuildings();
        Do("wait 0.5");
        // Half a second after the last building falls, every tank, the player's too, is frozen,
        // and the unlock count has already been saved as 2.
        Assert.All(Enemies.Append(Player), t => Assert.False(t.GetComponent<TankMain>().canMove));
        Assert.Contains("MissionsUnlocked=2", Saved);
        Do("wait 1.8");
        Assert.Contains("image Mission Status: mission complete", Screen);
        Assert.Matches(@"text Mission Time: Mission Time: 00:\d\d:\d\d\d", Screen);
        Assert.Contains("text New Best Time: New best time!", Screen);
        // A new best plays the jingle at volume 1, pitch 1, and ducks the music to 0.3; 3.5 s
        // later the music is back at 1.
        Assert.Contains("sound jingle volume 1 pitch 1", Printed);
        Assert.Equal(0.3f, SoundManager.GetVolumeMusic(), 3);
        Do("wait 3.5");
        Assert.Equal(1, SoundManager.GetVolumeMusic());
        // The best time is stored under "BestMissionTime" plus the scene name, written in
        // invariant culture so the decimal point does not depend on locale.
        Assert.Contains("BestMissionTimeMission 1=" + GameManager.instance.missionTimer.ToString(System.Globalization.CultureInfo.InvariantCulture), Saved);
        Assert.Contains("button Next Mission [Next Mission]\nbutton Retry [Retry]\nbutton Title [Title]\n", Screen);
        Do("click Next Mission", "wait 0.5");
        Assert.Equal("Mission 2", Application.loadedLevelName);
    }

    [Fact]
    public void RunningOutOfTimeFailsTheMission()
    {
        Mission(1);
        // 21.5 s covers the 20 s limit with room to spare, and the clock stops at 0 instead of
        // going negative.
        Do("wait 21.5");
        Assert.Equal(0, GameManager.instance.sceneTimeLimit);
        Assert.Contains("image Mission Status: mission failed", Screen);
        Assert.Contains("button Retry [Retry]\nbutton Title [Title]\n", Screen);
        Assert.DoesNotContain("Next Mission", Screen);
    }

    [Fact]
    public void ThePlayersDeathExplodesTheTankAndFailsTheMission()
    {
        Mission(1);
        // 100 damage destroys the player's tagged object at once, in the same frame, with an
        // explosion sound and particles.
        Player.GetComponent<TankHealth>().TakeDamage(100, 0.3f, 1);
        Assert.Null(Player);
        Assert.Contains("sound explosion", Printed);
        Assert.Contains(All<ParticleSystem>(), p => p.name == "Explosion(Clone)");
        float clock = GameManager.instance.sceneTimeLimit;
        Do("wait 1.5");
        // Once the player is dead the clock stops, so sceneTimeLimit is unchanged 1.5 s later.
        Assert.Equal(clock, GameManager.instance.sceneTimeLimit);
        Assert.Contains("image Mission Status: mission failed", Screen);
        Assert.Contains("button Retry [Retry]\nbutton Title [Title]\n", Screen);
    }

    [Fact]
    public void RetryReloadsNextMissionAfterTheLastGoesToTheTitleAndTitleReturns()
    {
        Unlock(10);
        Mission(10);
        // Retry reloads Mission 10, so building 2 goes from 20 back to 30.
        Building(2).CallDamage(10);
        All<UIManager>()[0].Button_Retry();
        Do("wait 0.5");
        Assert.Equal("Mission 10", Application.loadedLevelName);
        Assert.Equal(30, Building(2).health);
        // From Mission 10, Next Mission loads Title rather than another mission.
        All<UIManager>()[0].Button_NextMission();
        Do("wait 0.5");
        Assert.Equal("Title", Application.loadedLevelName);
        Mission(1);
        All<UIManager>()[0].Button_Title();
        Do("wait 0.5");
        Assert.Equal("Title", Application.loadedLevelName);
    }

    [Fact]
    public void EscapeTogglesTheAbortPanelOnlyOnceTheMissionRunsAndAbortReturnsToTheTitle()
    {
        // Escape 2 s after the click falls inside the countdown and opens nothing.
        Do("click Missions", "wait 0.4", "click Mission 1", "wait 2", "press Escape", "wait 0.1");
        Assert.DoesNotContain("Abort", Screen);
        Do("wait 2", "press Escape", "wait 0.1");
        // Once the mission runs, Escape shows the Abort panel and the cursor, and a second Escape
        // hides both again.
        Assert.Contains("button Abort [Abort]\n", Screen);
        Assert.True(Cursor.visible);
        Do("press Escape", "wait 0.1");
        Assert.DoesNotContain("Abort", Screen);
        Assert.False(Cursor.visible);
        Do("press Escape", "wait 0.1", "click Abort", "wait 0.5");
        Assert.Equal("Title", Application.loadedLevelName);
    }

    [Fact]
    public void EnemiesPursueBackOffFireAndDieWithATimeBonus()
    {
        // Here the enemies are left free to drive.
        Mission(1, enemiesMove: true);
        var enemy = Enemies[0].transform;
        float start = Vector3.Distance(enemy.position, Player.transform.position);
        Do("wait 1");
        // Within one second the enemy closes in by more than 10.
        Assert.True(Vector3.Distance(enemy.position, Player.transform.position) < start - 10);
        Do("wait 2");
        // After two more seconds it has shot the player and holds a distance between 10 and 30,
        // and its health-bar canvas faces up.
        Assert.True(Player.GetComponent<TankHealth>().currentHealth < 100);
        Assert.InRange(Vector3.Distance(enemy.position, Player.transform.position), 10, 30);
        var bar = enemy.GetComponentInChildren<Canvas>().transform;
        Assert.True(bar.forward.y > 0.9f);

        // An enemy placed 8 to the player's -x side backs off past 15 within 1.1 s.
        enemy.position = Player.transform.position + new Vector3(-8, 0, 0);
        Do("wait 1.1");
        Assert.True(enemy.position.x < Player.transform.position.x - 15);

        float clock = GameManager.instance.sceneTimeLimit;
        // A lethal 20 adds 5 s to the clock at once, removes the enemy's tagged object and shows a
        // "+5" text.
        enemy.GetComponent<TankHealth>().TakeDamage(20, 0.3f, 1);
        Assert.Equal(clock + 5, GameManager.instance.sceneTimeLimit);
        Assert.DoesNotContain(Enemies, e => e.transform == enemy);
        Assert.Contains("text Text: +5", Screen);
    }

    [Fact]
    public void ArenaDressesTheTanksFightsPausesRestartsAndReturnsToTheTitle()
    {
        Unlock(11);
        Do("click Missions", "wait 0.4", "click Mission 11", "wait 0.5");
        Assert.Equal("Arena", Application.loadedLevelName);
        // Every mesh renderer in the Arena uses a material whose name starts with "Arena Tank".
        Assert.All(All<MeshRenderer>(), r => Assert.StartsWith("Arena Tank", r.sharedMaterial.name));
        var enemy = Enemies[0].transform;
        float start = Vector3.Distance(enemy.position, Player.transform.position);
        Do("wait 1");
        Assert.True(Vector3.Distance(enemy.position, Player.transform.position) < start - 10);

        Do("press Escape", "wait 0.1");
        // Pausing slows the game to a time scale of 0.01, and Restart or unpausing sets it back to
        // 1.
        Assert.Equal(0.01f, Time.timeScale);
        Assert.Contains("button Restart [Restart]\nbutton Title [Title]\n", Screen);
        Do("press Escape", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("Restart", Screen);
        Do("press Escape", "wait 0.1", "click Restart", "wait 0.5");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Arena", Application.loadedLevelName);
        Do("press Escape", "wait 0.1", "click Title", "wait 0.5");
        Assert.Equal("Title", Application.loadedLevelName);
    }

    [Fact]
    public void TheClockShowsMinutesSecondsAndMillisecondsDroppingHours()
    {
        Mission(1);
        GameManager.instance.gameStarted = false;
        // With gameStarted false the clock does not count down, so 0.05 s later it still holds
        // 3725.5 s, which is 1 h 2 min 5.5 s, shown as 02:05:500 with the hour dropped.
        GameManager.instance.sceneTimeLimit = 3725.5f;
        Do("wait 0.05");
        Assert.Contains("text Timer: Time: 02:05:500", Screen);
    }
}
