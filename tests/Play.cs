using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as README's start command does, with a save folder of its own, and plays it
/// through example's commands. An exception printed on the console fails the test.
/// </summary>
public abstract class Play : IDisposable
{
    readonly StringWriter console = new StringWriter();
    readonly TextWriter standardOutput = Console.Out;
    protected readonly string saves = Directory.CreateTempSubdirectory().FullName;

    protected Play()
    {
        Console.SetOut(console);
        Application.persistentDataPath = saves;
        UnityEngine.Random.InitState(7);
        SoundManager.SetVolumeMusic(1);   // as a new process has them
        SoundManager.SetVolumeSFX(1);
        Program.Start();
    }

    public void Dispose()
    {
        Console.SetOut(standardOutput);
        Assert.DoesNotContain("Exception", console.ToString());
    }

    protected string Printed { get { return console.ToString(); } }
    protected string Saved { get { return File.ReadAllText(Path.Combine(saves, "Destructanks.sav")); } }
    protected static string Screen { get { return Program.Show(); } }
    protected static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
    protected static GameObject[] Enemies { get { return GameObject.FindGameObjectsWithTag("Enemy"); } }
    protected static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }
    protected static Building_Destructible Building(int n) { return All<Building_Destructible>()[n - 1]; }

    protected static string Do(params string[] commands) { return string.Concat(commands.Select(Program.Run)); }

    /// <summary>The mouse over a point of the plane y = 1, under the top-down camera.</summary>
    protected static string Aim(float x, float z)
    {
        return string.Format(CultureInfo.InvariantCulture, "mouse {0} {1}", 960 + x * 15.852f, 540 + z * 15.852f);
    }

    /// <summary>Opens a mission from the title and waits out the countdown; the enemies stay still unless asked.</summary>
    protected static void Mission(int n, bool enemiesMove = false)
    {
        Do("click Missions", "wait 0.4", "click Mission " + n, "wait 4");
        if (!enemiesMove) HoldEnemies();
    }

    protected static void HoldEnemies()
    {
        foreach (var enemy in Enemies)
        {
            enemy.GetComponent<TankMain>().canMove = false;
            Put(enemy, enemy.transform.position);
        }
    }

    /// <summary>Moves an enemy and leaves its nav agent there.</summary>
    protected static void Put(GameObject enemy, Vector3 position)
    {
        enemy.transform.position = position;
        enemy.GetComponent<NavMeshAgent>().SetDestination(position);
    }

    protected static void Unlock(int missions)
    {
        ES2.Save(missions, "Destructanks.sav?tag=MissionsUnlocked");
        Program.Start();
    }

    /// <summary>Fires three shells at each building, as a player would.</summary>
    protected static void DestroyBuildings()
    {
        foreach (var b in All<Building_Destructible>())
        {
            Do(Aim(b.transform.position.x, b.transform.position.z), "wait 0.3");
            for (int i = 0; i < 3; i++) Do("press Fire", "wait 0.55");
        }
    }
}
