/*
 * Checks the edge cases under the jobs: unlocks, best-time ties, energy refill, damage flashes,
 * repeated deaths, the Arena's missing time bonus, transition handlers and input blocking. Each
 * test sets up state directly through the save file, component fields or TakeDamage calls, then
 * confirms the result through Screen, Saved or Printed.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : Play
{
    /// <summary>
    /// Deals 30 damage to every building, which destroys a building at full health, then lets 0.1 s
    /// pass so the game can react.
    /// </summary>
    static void ClearBuildings()
    {
        foreach (var b in All<Building_Destructible>()) b.CallDamage(30);
        Do("wait 0.1");
    }

    [Fact]
    public void UnlocksOnlyGoUp()
    {
        Unlock(3);
        Mission(1);
        ClearBuildings();
        // Clearing Mission 1 with three missions unlocked leaves the count at 3, while clearing
        // Mission 3 raises it to 4.
        Assert.Contains("MissionsUnlocked=3", Saved);
        All<UIManager>()[0].Button_Title();
        Do("wait 0.5");
        Mission(3);
        ClearBuildings();
        Assert.Contains("MissionsUnlocked=4", Saved);
    }

    [Fact]
    public void MissionButtonsAboveTheUnlockedCountStayLocked()
    {
        Unlock(3);
        Do("click Missions", "wait 0.35");
        for (int i = 1; i <= 11; i++)
            Assert.Equal(i <= 3, All<LoadMission>()[i - 1].GetComponent<UnityEngine.UI.Button>().IsInteractable());
        // Do returns "can't be reached now" for a locked button instead of clicking it.
        Assert.Equal("Mission 4 can't be reached now\n", Do("click Mission 4"));
    }

    [Fact]
    public void ASlowerRunKeepsTheBestTimeWithoutAFanfare()
    {
        // A stored best of 0.1 s is faster than any real run, so the test checks that a slower run
        // leaves it as it is.
        ES2.Save(0.1f, "Destructanks.sav?tag=BestMissionTimeMission 1");
        Mission(1);
        ClearBuildings();
        Do("wait 4");
        Assert.Contains("text Best Time: Best Time: 00:00:100", Screen);
        Assert.DoesNotContain("New best", Screen);
        Assert.DoesNotContain("jingle", Printed);
        Assert.Contains("BestMissionTimeMission 1=0.1\n", Saved);
        Assert.Contains("button Next Mission", Screen);
    }

    [Fact]
    public void AnEqualTimeIsANewBestSavedUnderTheScenesName()
    {
        Unlock(2);
        Mission(2);
        ClearBuildings();
        // Setting the best equal to the run's own time checks the tie, which still counts as a new
        // best.
        GameManager.instance.bestTimeForMission = GameManager.instance.missionTimer;
        Do("wait 2");
        Assert.Contains("text New Best Time: New best time!", Screen);
        Do("wait 3");
        Assert.Matches(@"BestMissionTimeMission 2=\d", Saved);
        Assert.DoesNotContain("Mission 1=", Saved);
    }

    [Fact]
    public void EnergyRefillsOnlyAfterAPauseInFiring()
    {
        Mission(1);
        var gun = Player.GetComponent<TankShooting>();
        Do("hold FireAlt", "wait 3", "release FireAlt");
        int spent = gun.currentMachineGunEnergy;
        // Three seconds of firing leaves 60 to 80 energy; 1.5 s of rest adds nothing, and one
        // second more refills by more than 5.
        Assert.InRange(spent, 60, 80);
        Do("wait 1.5");
        Assert.Equal(spent, gun.currentMachineGunEnergy);
        Do("wait 1");
        Assert.True(gun.currentMachineGunEnergy > spent + 5);
        int refilled = gun.currentMachineGunEnergy;
        Do("hold FireAlt", "wait 1");
        Assert.True(gun.currentMachineGunEnergy < refilled);
    }

    [Fact]
    public void HitsDuringAFlashStillDamageButDoNotRestartIt()
    {
        Mission(1);
        var health = Player.GetComponent<TankHealth>();
        // The second hit, 0.1 s later and asking for a 3 s flash, still takes 10, but the colour
        // is white again by 0.8 s, so the first 0.3 s flash was not restarted.
        health.TakeDamage(10, 0.3f, 0);
        Do("wait 0.1");
        health.TakeDamage(10, 3f, 0);
        Assert.Equal(80, health.currentHealth);
        Do("wait 0.7");
        Assert.Equal(Color.white, Player.GetComponent<MeshRenderer>().material.color);
    }

    [Fact]
    public void AnEnemyDiesOnceHoweverManyHitsFollow()
    {
        Mission(1);
        var enemy = Enemies[0].GetComponent<TankHealth>();
        float clock = GameManager.instance.sceneTimeLimit;
        // Three lethal hits give the bonus once, one floating timer and one explosion sound.
        for (int i = 0; i < 3; i++) enemy.TakeDamage(20, 0.3f, 0);
        Assert.Equal(clock + 5, GameManager.instance.sceneTimeLimit);
        Assert.Single(All<UIWorldTimer>());
        Assert.Single(Regex.Matches(Printed, "sound explosion"));
    }

    [Fact]
    public void TheArenaGivesNoTimeBonus()
    {
        Unlock(11);
        Do("click Missions", "wait 0.4", "click Mission 11", "wait 0.5");
        float clock = GameManager.instance.sceneTimeLimit;
        // Killing an Arena enemy leaves the clock alone and shows no floating timer.
        Enemies[0].GetComponent<TankHealth>().TakeDamage(100, 0.3f, 0);
        Assert.Empty(All<UIWorldTimer>());
        Assert.Equal(clock, GameManager.instance.sceneTimeLimit);
    }

    [Fact]
    public void EachTransitionHandlerRunsOnce()
    {
        Mission(1);
        var ui = All<UIManager>()[0];
        // Title is pressed and then Retry 0.2 s later; after one second Mission 1 is loaded.
        ui.Button_Title();
        Do("wait 0.2");
        ui.Button_Retry();
        Do("wait 1");
        Assert.Equal("Mission 1", Application.loadedLevelName);
    }

    [Fact]
    public void ATitleSwapBlocksInputUntilItEnds()
    {
        Do("click Missions", "wait 0.25");
        // 0.25 s into the panel swap, Back can't be reached yet; by 0.35 s it is accepted and
        // returns empty output.
        Assert.Equal("Missions Back can't be reached now\n", Do("click Missions Back"));
        Do("wait 0.1");
        Assert.Equal("", Do("click Missions Back"));
    }

    [Fact]
    public void OnlyThePlayerTakesAPickup()
    {
        Mission(1);
        // The enemy is put on the pickup at (10, 1, -20), yet both pickups remain and its fire
        // type stays Standard.
        Put(Enemies[0], new Vector3(10, 1, -20));
        Do("wait 0.1");
        Assert.Equal(2, All<Pickup_Weapon>().Length);
        Assert.Equal(TankShooting.mainFireType.Standard, Enemies[0].GetComponent<TankShooting>().fireType);
    }
}
