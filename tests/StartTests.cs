/*
 * Starts a fresh world and checks how the config request steers start-up: a value set on the
 * server reaches Global.Inst.gameConfig, an error reply stops start-up with the no-network tip,
 * and an emulator's model makes the game quit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartReachesTheConfigReplyAndKeepsItsValues() => Isolated.Run(() =>
    {
        using var world = Isolated.NewWorld();
        world.Server.Settings.GameConfig.cFeedMax = 77;
        world.Start();
        Assert.True(Engine.RunUntil(() => world.IsShown("MainView")));
        Assert.Equal(77, Fram.Global.Inst.gameConfig.cFeedMax);
    });

    [Fact]
    public void AnErrorReplyStopsStartUpAtTheConfigWithTheNoNetworkTip() => Isolated.Run(() =>
    {
        using var world = Isolated.NewWorld();
        // Pointing the game at a path the server lacks makes the config request get an error
        // reply; "time" is still logged, but MainView is never created.
        world.Start(config => config.ServerUrl = world.Server.Url + "missing/");
        Engine.Run(5);
        Assert.True(world.Logged("time"));
        Assert.False(ZALTANO.UIManager.Inst.HasView("UI/BASE_UI/MainView"));
        Assert.True(world.IsShown("MainViewTipNoNet"));
    });

    [Fact]
    public void AnEmulatorModelQuitsBeforeGameInit() => Isolated.Run(() =>
    {
        using var world = Isolated.NewWorld();
        // Set before Start, so the model check runs before the DDS_MSG object would be created.
        AndroidDevice.Model = SimulatorNameClass.SimulatorName;
        world.Start();
        Engine.Run(1);
        Assert.True(Engine.HasQuit);
        Assert.Null(GameObject.Find("DDS_MSG"));
    });
}
