/*
 * Checks the pool service and its two factory kinds. Start boots the game and steps one frame so
 * IPoolManager can be fetched; named prefab pools are then created, found, destroyed and cleaned
 * through it. Each PoolPrefab decides whether pushed objects are kept, culled above a limit or
 * destroyed. The factories take an asset path and a pool name from their overrides, load through
 * the asset table, answer PopAsync callbacks after a step and reuse pushed models on later
 * requests. Destroyed Unity objects are checked with ==, which compares them equal to null after
 * the destroying step.
 */
using System.Collections.Generic;
using Spine.Unity;
using TinaX.VFSKit.Internal;
using UnityEngine;
using Xunit;

public class PoolTests
{
    /// <summary>
    /// Every cup request, whatever its name, goes to the one "cups" pool, with its path built by
    /// GetMissile.
    /// </summary>
    class CupFactory : PoolFactoryGameObject
    {
        protected override string GetFullPath(string _name) => Constant.Path.GetMissile(_name);
        protected override string GetPoolName(string _name) => "cups";
    }

    class HeroFactory : PoolFactorySpine
    {
        protected override string GetFullPath(string _name) => "Assets/App/Spine/" + _name;
        protected override string GetPoolName(string _name) => "heroes";
    }

    static IPoolManager Start()
    {
        Game.Boot();
        EngineLoop.Step();
        return Game.Service<IPoolManager>();
    }

    [Fact]
    public void ManagerCreatesOncePerNameFindsDestroysAndCleans()
    {
        IPoolManager pools = Start();
        // A second create under the same name returns the first pool and ignores the new prefab.
        PoolPrefab cups = pools.CreatePrefabPool("cups", new GameObject("Cup"));
        Assert.Same(cups, pools.CreatePrefabPool("cups", new GameObject("Other")));
        Assert.Same(cups, pools.FindPrefabPool("cups"));
        Assert.Equal("Cup", cups.Pop().name);

        pools.DestroyPrefabPool(cups);
        EngineLoop.Step();
        Assert.Null(pools.FindPrefabPool("cups"));
        Assert.True(cups == null);

        PoolPrefab fans = pools.CreatePrefabPool("fans", new GameObject("Fan"));
        // Culling keeps the preloaded instances idle in the pool, so CleanAllPrefabPool must
        // destroy those too, not only the pool.
        fans.StartCull(10, 5);
        fans.Preload(2);
        GameObject idle = fans.m_instanceList[0];
        pools.CleanAllPrefabPool();
        EngineLoop.Step();
        Assert.Null(pools.FindPrefabPool("fans"));
        Assert.True(idle == null);
    }

    [Fact]
    public void PrefabPoolKeepsPushedObjectsOnlyWhileCullingAndCullsAboveItsLimit()
    {
        PoolPrefab pool = Start().CreatePrefabPool("cups", new GameObject("Cup"));
        GameObject first = pool.Pop();
        Assert.True(first.activeSelf);
        // Without culling started, a pushed object is destroyed rather than kept.
        pool.Push(first);
        EngineLoop.Step();
        Assert.True(first == null);

        // A limit of 1 with a 0.5 second period trims the three preloaded idle instances to one
        // within 0.6 seconds.
        pool.StartCull(1, 0.5f);
        pool.Preload(3);
        Assert.Equal(3, pool.m_instanceList.Count);
        Assert.False(pool.m_instanceList[0].activeSelf);
        EngineLoop.Run(0.6f);
        Assert.Single(pool.m_instanceList);

        GameObject kept = pool.m_instanceList[0];
        Assert.Same(kept, pool.Pop());
        Assert.True(kept.activeSelf);
        Assert.Empty(pool.m_instanceList);
        // With the idle list empty, Pop builds a new instance, and false leaves it inactive.
        Assert.False(pool.Pop(false).activeSelf);
    }

    [Fact]
    public void GameObjectFactoryPopsByNameThroughOneLoadAndDestroysStrangers()
    {
        Start();
        var factory = new CupFactory();
        var got = new List<PoolModel>();
        // A failed load answers nothing, and the next request loads again.
        AssetTable.Put(Constant.Path.GetMissile("Cup"), new TextAsset("not a cup"));
        factory.PopAsync("Cup", got.Add);
        EngineLoop.Step();
        Assert.Empty(got);
        // Both requests wait for the next step and are then answered, each with its own instance.
        AssetTable.Put(Constant.Path.GetMissile("Cup"), new GameObject("Cup"));
        factory.PopAsync("Cup", got.Add);
        factory.PopAsync("Cup", got.Add);
        Assert.Empty(got);
        EngineLoop.Step();
        Assert.Equal(2, got.Count);
        Assert.NotSame(got[0].ModelGO, got[1].ModelGO);
        Assert.Equal("cups", got[0].PoolName);

        factory.Push(got[0]);
        Assert.False(got[0].ModelGO.activeSelf);
        PoolModel again = null;
        // A pushed model is handed back at once, without a step, since nothing needs loading.
        factory.PopAsync("Cup", m => again = m);
        Assert.Same(got[0].ModelGO, again.ModelGO);

        // A model whose pool name this factory does not use is destroyed instead of kept.
        var stranger = new PoolModel("nowhere", new GameObject("Stranger"));
        factory.Push(stranger);
        EngineLoop.Step();
        Assert.True(stranger.ModelGO == null);
    }

    [Fact]
    public void SpineFactoryBuildsTheSkeletonFromItsThreeAssets()
    {
        Start();
        var json = new TextAsset("{}");
        // The factory reads the atlas text, material and json under the given name with the
        // suffixes shown and builds a SkeletonAnimation from them.
        AssetTable.Put("Assets/App/Spine/hero.atlas.txt", new TextAsset("hero.png"));
        AssetTable.Put("Assets/App/Spine/hero_Material.mat", new Material(Shader.Find("Spine/Skeleton")));
        AssetTable.Put("Assets/App/Spine/hero.json", json);
        PoolModel got = null;
        new HeroFactory().PopAsync("hero", m => got = m);
        EngineLoop.Step();

        Assert.True(got.ModelGO.activeSelf);
        Assert.Same(json, got.ModelGO.GetComponent<SkeletonAnimation>().skeletonDataAsset.skeletonJSON);
    }

    [Fact]
    public void SpineFactoryAnswersNothingWhenAnAssetFailsToLoadAndLoadsAgainNextTime()
    {
        Start();
        // Only the material is wrong; no answer may come even after half a second, and the later
        // request must load again rather than reuse the failed result.
        AssetTable.Put("Assets/App/Spine/hero_Material.mat", new TextAsset("not a material"));
        bool answered = false;
        var factory = new HeroFactory();
        factory.PopAsync("hero", m => answered = true);
        EngineLoop.Run(0.5f);
        Assert.False(answered);

        AssetTable.Put("Assets/App/Spine/hero_Material.mat", new Material(Shader.Find("Spine/Skeleton")));
        PoolModel got = null;
        factory.PopAsync("hero", m => got = m);
        EngineLoop.Step();
        Assert.NotNull(got?.ModelGO);
    }
}
