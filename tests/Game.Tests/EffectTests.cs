/*
 * Checks that pooled effects return to the pool on time or on request, and that unlocking a shaft
 * shows its effect and shakes the camera. The first test calls poolPrefab directly and reads the
 * spawned transforms through dynamic. Run advances game time, so a timed effect can be seen going
 * back to the pool. The second test clicks the gold unlock and compares the camera position with
 * its rest position frame by frame. Find resolves scene paths through the engine's static
 * FindByPath and is used by both tests.
 */
using System;
using Xunit;

/// <summary>The object pool; camera anchor, effect close and camera shake.</summary>
public class EffectTests
{
    [Fact]
    public void PoolHandsOutAnEffectAndTakesItBackByTimeOrByCall()
    {
        var game = new GameSession();
        dynamic pool = game.Game("PoolManager", "instance").poolPrefab;
        dynamic parent = Find(game, "UIRoot/MainView/GroupMine").transform;
        // The vector type lives in the session's own load context and cannot be named here, so pos
        // is built from the runtime type of localPosition; (5, 7, 0) gives the x = 5 asserted
        // below.
        dynamic pos = Activator.CreateInstance(((object)parent.localPosition).GetType(), 5f, 7f, 0f);

        // A lifetime of 1f makes this effect due back after one second, while the 0f one below
        // stays out until DoDeSpawn is called.
        dynamic timed = pool.DoSpawnEffect("EF_Test", parent, pos, 1f);
        dynamic kept = pool.DoSpawnEffect("EF_Test", parent, pos, 0f);
        Assert.NotSame((object)timed, (object)kept);
        Assert.Same((object)parent, (object)timed.parent);
        Assert.Equal("EF_Test", (string)timed.name);
        Assert.Equal(5f, (float)timed.localPosition.x);

        // 1.1 s is past the 1 s lifetime, so the timed effect must be inactive and moved back
        // under the pool root, while the untimed one is still active.
        game.Run("wait 1.1");
        Assert.False((bool)timed.gameObject.activeSelf);
        Assert.Equal("PoolRoot(PoolPrefab)", (string)timed.parent.name);
        Assert.True((bool)kept.gameObject.activeSelf);

        // The idle one is handed out again; a call returns one at once, and twice does no harm.
        Assert.Same((object)timed, (object)pool.DoSpawnEffect("EF_Test", parent, pos, 0f));
        Assert.True((bool)timed.gameObject.activeSelf);
        // Despawning the same effect twice must leave exactly one entry in the EF_Test list, which
        // Assert.Single checks.
        pool.DoDeSpawn(kept);
        pool.DoDeSpawn(kept);
        Assert.False((bool)kept.gameObject.activeSelf);
        Assert.Single((System.Collections.IList)pool.dicPool["EF_Test"]);

        // Items come from the item folder: the finger's described prefab carries its tween.
        var spawnItem = ((object)pool).GetType().GetMethod("DoSpawnItem").MakeGenericMethod(game.Game("GuideManager", "instance").GetType().Assembly.GetType("TweenPosition"));
        Assert.NotNull(spawnItem.Invoke(pool, new object[] { "GuideFinger", parent, pos, 0f }));
    }

    [Fact]
    public void UnlockingAShaftShowsItsEffectForASecondAndShakesTheCamera()
    {
        var game = new GameSession();
        dynamic cam = Find(game, "Main Camera").transform;
        object rest = cam.localPosition;
        // At the start the camera sits exactly on its center child's world position, which serves
        // as the rest position for the shake checks.
        Assert.True(((object)Find(game, "Main Camera/center").transform.position).Equals(rest));

        game.Run("click btnGoldUnlock");
        // After one frame the unlock effect exists and the camera has moved away from rest.
        game.Run("frames 1");
        Assert.Contains("objObsEffect", game.Tree("UIRoot/MainView/GroupMine"));
        Assert.False(((object)cam.localPosition).Equals(rest));

        // Half a second later the shake is over but the effect remains; after 0.6 s more, 1.1 s in
        // total, the effect is gone.
        game.Run("wait 0.5");
        Assert.True(((object)cam.localPosition).Equals(rest));
        Assert.Contains("objObsEffect", game.Tree("UIRoot/MainView/GroupMine"));
        game.Run("wait 0.6");
        Assert.DoesNotContain("objObsEffect", game.Tree("UIRoot/MainView/GroupMine"));
    }

    private static dynamic Find(GameSession game, string path)
    {
        return game.Static("UnityEngine", "UnityEngine.Engine", "FindByPath", path);
    }
}
