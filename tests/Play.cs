using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does and drives it with the example's commands.</summary>
static class Play
{
    public static EncryptManager Codes => EncryptManager.getInstance();

    public static void Begin()
    {
        Engine.Reset();
        GameContex.numScore = 0;
        GameContex.numLifes = 6;
        GameContex.numCoin = 0;
        GameContex.curLevel = 1;
        GameContex.nextLevel = 2;
        GameContex.isSupperMario = GameContex.isShooting = GameContex.isShield = false;
        GameContex.admodShowReadyScene = true;
        Commands.Start();
    }

    public static void BeginMain()
    {
        Begin();
        Do("tap HomeButton.ButtonPlay", "tap ReadyScene.ButtonPlay");
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines) Assert.True(Commands.Run(line), line);
        // A script that throws, or a coroutine started by a name that no method has, is logged.
        Assert.DoesNotContain(Engine.Log, log => log.Contains("Exception") || log.Contains("couldn't be started"));
    }

    /// <summary>An object of the scene by name, shown or hidden.</summary>
    public static GameObject Find(string name) => Engine.Objects(true).FirstOrDefault(go => go.name == name) ?? Engine.Objects(false).FirstOrDefault(go => go.name == name);

    public static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();

    public static bool Shown(string name) => Engine.Objects(true).Any(go => go.name == name);

    public static int Count(string name) => Engine.Objects(true).Count(go => go.name == name);

    public static void Place(string name, float x, float y) => Find(name).transform.position = new Vector3(x, y);

    public static Vector3 At(string name) => Find(name).transform.position;

    public static string Label(string name) => Get<UILabel>(name).text;

    public static string Scene => Engine.Objects(true).Select(go => go.GetComponent("HomeScene") ?? go.GetComponent("ReadyScene") ?? go.GetComponent("MainScene")).First(c => c != null).GetType().Name;
}
