/*
 * Exercises the UI layer inside isolated worlds whose clock is stepped by hand through Engine.Run
 * and Engine.RunUntil. Each test checks results through the world's view list, tips, log and
 * transforms, and its world is disposed when the test ends. The tests cover the login button, tip
 * formatting and expiry, reuse of a view after hide and show, slide-in positions, and opening
 * every view that has a layout.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using ZALTANO;
using ZALTANO.UI;

public class UITests
{
    [Fact]
    public void MainViewGetsTheLoginPayloadAndItsButtonTakesOneTap() => Isolated.Run(() =>
    {
        using var world = Isolated.NewWorld();
        world.Start();
        Assert.True(Engine.RunUntil(() => world.IsShown("MainView")));
        // A new player: the payload true shows the WeChat button and wires it.
        Assert.Equal(1f, world.Find("MainView/WeiXInLogin").GetComponent<CanvasGroup>().alpha);
        Assert.Contains("WeiXInLogin [button]", world.Views());
        // The first tap must reach an interactable button; the second lands on the disabled button
        // and must not write a second log entry.
        Assert.True(world.Tap("MainView/WeiXInLogin"));
        Assert.Contains("WeiXInLogin [button, not interactable]", world.Views());
        world.Tap("MainView/WeiXInLogin");
        Assert.Single(world.Log, l => l.Contains("DDS重新授权"));
    });

    [Fact]
    public void TipsShowTheirTextAndAViewIsBuiltOnce() => Isolated.Run(() =>
    {
        using var world = Isolated.NewWorld();
        world.Start();
        Assert.True(Engine.RunUntil(() => world.IsShown("MainView")));
        UIManager.Inst.ShowTip("当日{0}元的提现次数已用完", "1.00");
        Assert.Contains("tip: 当日1.00元的提现次数已用完", world.Views());
        // After three seconds of engine time the tip must be gone from the tip list.
        Engine.Run(3);
        Assert.Empty(world.Tips());

        UIManager.Inst.ShowView(UIPath.ABNORMALVIEW);
        var view = UIManager.Inst.GetViwePrefab(UIPath.ABNORMALVIEW);
        UIManager.Inst.HideView(UIPath.ABNORMALVIEW);
        Assert.False(world.IsShown("AbnormalView"));
        UIManager.Inst.ShowView(UIPath.ABNORMALVIEW);
        Assert.True(world.IsShown("AbnormalView"));
        // Hiding keeps the built view, so showing it again returns the same object and does not
        // build it a second time.
        Assert.Same(view, UIManager.Inst.GetViwePrefab(UIPath.ABNORMALVIEW));
        // InitChild adds the panel components: once.
        Assert.Single(view.Find("Warnningbg").GetComponents<AbnormalWarnningItem>());
    });

    [Fact]
    public void ASlideInStartsOffItsParentAndAReplayEndsAtItsRestPoint() => Isolated.Run(() =>
    {
        using var world = Isolated.NewWorld();
        var parent = (RectTransform)new GameObject("Parent").transform;
        parent.sizeDelta = new Vector2(1080, 1920);
        var panel = (RectTransform)new GameObject("Panel").transform;
        panel.SetParent(parent, false);
        panel.sizeDelta = new Vector2(400, 400);
        panel.localPosition = new Vector3(100, 0);
        var slide = panel.gameObject.AddComponent<UIAnimation>();
        slide.ChoseAnimationType = UIAnimation.AnimationType.LeftIn;
        slide.PlayAnimation();
        // The panel's right edge starts on its parent's left edge.
        Assert.Equal(-540f, panel.localPosition.x + 200, 1);
        Engine.Run(0.25f);
        // A replay in mid-slide must still end at the rest x of 100.
        slide.PlayAnimation();
        Engine.Run(1);
        Assert.Equal(100f, panel.localPosition.x, 1);
    });

    [Fact]
    public void EveryViewTheCodeOpensShowsWithoutAnError() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        // Paths come from the UIPath constants plus the layer keys, without the main and loading
        // views, and only those with a layout file are kept.
        var paths = typeof(UIPath).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => (string)f.GetValue(null))
            .Concat(UILayerConfig.Layers.Keys).Distinct().Except(new[] { UIPath.MAINVIEW, UIPath.GAMELOADINGVIEW })
            .Where(p => File.Exists(Path.Combine(Engine.ResourcesPath, p + ".layout"))).ToList();
        Assert.True(paths.Count > 20);
        foreach (var path in paths)
        {
            UIManager.Inst.ShowView(path);
            Engine.Run(0.5f);
            Assert.True(UIManager.Inst.IsShow(path), path);
        }
        Assert.DoesNotContain(world.Log, l => l.StartsWith("Exception") || l.StartsWith("Error: 无法按照路径"));
    });
}
