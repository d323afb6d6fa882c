// Drives the game as the example joins it: the example's levels and typed commands, with the score server
// stand-in on loopback behind the proxy setting, and PlayerPrefs in a file of the test run's own.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    static readonly WebProxy proxy = new WebProxy();

    static Game()
    {
        HttpClient.DefaultProxy = proxy;
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        Levels.Register();
        Server();
    }

    // A score server of the test's own, holding these scores (days old, name, score); the game's requests go to it.
    public static ScoreServer Server(params (double days, string user, int score)[] scores)
    {
        var file = Path.GetTempFileName();
        foreach (var s in scores) File.AppendAllText(file, DateTime.UtcNow.AddDays(-s.days).Ticks + "\t" + s.user + "\t" + s.score + "\n");
        var server = new ScoreServer(0, file);
        proxy.Address = new Uri("http://127.0.0.1:" + server.Port);
        return server;
    }

    public static string Screen => string.Join("\n", GUI.drawn);

    public static void Run(params string[] commands)
    {
        foreach (var command in commands) Play.Command(command);
    }

    // A fresh level, as a new run of the game would have it.
    public static void Load(int level)
    {
        Time.timeScale = 1;
        store.storeActive = false;
        wavecontroller.inWave = true;
        leaderboardtest.showInput = leaderboardtest.showScores = false;
        scoring.shotsFired = scoring.shotsHit = 0;
        Application.LoadLevel(level);
        Engine.Frame();
    }

    // Level 1 through the name entry and the store guide, into the store.
    public static store Shop(string name = "Tester")
    {
        Load(1);
        Run("type " + name, "click Submit", "click I'm Ready");
        return Get<store>("ScoreCounter");
    }

    // Out of the store: play begins, and the first wave 8 s later.
    public static void Begin()
    {
        Shop();
        Run("click Done");
    }

    public static T Get<T>(string tag) where T : Component => (T)GameObject.FindWithTag(tag).GetComponent(typeof(T));
    public static T Get<T>(GameObject g) where T : Component => (T)g.GetComponent(typeof(T));
    public static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
    public static wave Wave(int spawner, int number) => ((wavespawn)UnityEngine.Object.FindObjectsOfType(typeof(wavespawn))[spawner]).waves[number];

    public static GameObject Spawn(GameObject prefab, float x, float z, float yaw = 0) =>
        (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.Euler(0, yaw, 0));

    public static void Damage(GameObject g, float damage) => g.SendMessage("ApplyDamage", damage);
    public static int Count(string name) => UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Count(g => g.name == name);

    // Play with no spawners: only the test's own enemies.
    public static void Quiet()
    {
        Begin();
        Get<wavecontroller>("ScoreCounter").spawners = new GameObject[0];
    }
}
