using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in's state is global, as the engine's is: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scene and plays it through the example's commands.</summary>
public static class Play
{
    public static Scene scene;

    /// <summary>A new scene with a fresh Data folder (or the given one); no frame has run yet.</summary>
    public static Scene Load(string dataFolder = null)
    {
        dataFolder ??= Path.Combine(Path.GetTempPath(), "slingshot-tests", Guid.NewGuid().ToString("N"));
        return scene = Scene.Load(dataFolder);
    }

    public static void Do(string command) => Assert.True(Program.Do(scene, command), command);

    /// <summary>Frames, with real time for the time server's answer, until done holds (5 s at most).</summary>
    public static void Until(Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++)
        {
            Program.Run(1);
            Thread.Sleep(10);
        }
    }

    /// <summary>The first enemy on the field, moved to a place of the test's choosing.</summary>
    public static Item Enemy(float x, float y)
    {
        var enemy = scene.gm.Itemcos_enmy.GetChild(0).GetComponent<Item>();
        enemy.transform.position = new Vector3(x, y, 0);
        return enemy;
    }

    /// <summary>Level mode with one enemy out; then the budget of the given layer is used up and its last enemy reaches the wall.</summary>
    public static void EndLayer(int layer)
    {
        Do("level");
        Do("wait 5");
        scene.gm.gklayer = layer;
        scene.gm.enemynum = 0;
        Enemy(0, -5.1f);
        Do("wait 0.1");
    }

    public static Item Loaded => scene.gm.item.GetComponent<Item>();

    public static Item[] Enemies() => Program.Shown<Item>(scene.gm.Itemcos_enmy);
    public static Item[] Flying() => Program.Shown<Item>(scene.ts.itemcos).Where(p => p.gameObject != scene.gm.item).ToArray();
    public static Reward[] Cards() => Program.Shown<Reward>(scene.gm.Rewardcos);

    /// <summary>The upgrade levels by reward id: 1 stretch, 2 through, 3 branch, 4 split.</summary>
    public static int[] Upgrades() => new[] { 0, scene.gm.stretch, scene.gm.through, scene.gm.branch, scene.gm.split };
}
