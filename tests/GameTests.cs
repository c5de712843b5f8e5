using System.Linq;
using Fram;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZALTANO;
using ZALTANO.Message;

public class GameTests
{
    [Fact]
    public void ThePlayerLoadsIntoTheGameScreenWithItsStalls() => Isolated.Run(() =>
    {
        using var world = Isolated.NewWorld();
        LogIn(world);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Game"));
        Assert.Equal("10", Text(world, "GameView/SpawnCharacterBtn/bg/num"));
        Assert.Equal("1", Text(world, "GameView/userData/exp/level"));
        Assert.Equal("100", Text(world, "GameView/userData/coin/coinTex"));
        var stalls = Enumerable.Range(0, 6).Select(GameController.Inst.gameStalls.GetStallItemIndex).ToList();
        Assert.Equal(new[] { 10001, 10002, 10003, 10004, 10005, 10006 }, stalls.Select(s => s.stallConfig.stallID));
        Assert.Equal(new[] { false, false, true, true, true, true }, stalls.Select(s => s.transform.Find("LOCK").gameObject.activeSelf));
    });

    /// <summary>
    /// A player registered on the server stand-in and saved on the phone (the WeChat sign-in is not joined yet) logs
    /// in through MainView as a returning player, with the tutorial skipped, and the game screen loads.
    /// </summary>
    static void LogIn(World world)
    {
        world.Start(config => config.NotGuide = true);
        Assert.True(Engine.RunUntil(() => world.IsShown("MainView")));
        bool registered = false;
        HttpManager.Inst.GetServerData(SAccount.postUserInfoRegister + "{\"openid\":\"o1\"}", args =>
        {
            var user = args.Json2TFirst<UserInfoSheet>();
            ClientUserAndToken.UserID = user.UserID;
            ClientUserAndToken.TokenID = user.TokenID;
            registered = true;
        });
        Assert.True(Engine.RunUntil(() => registered));
        MessageManager.Inst.DispatchMsg(EventMsgID.EVENT_GAME_LOGINBTN, false);
        Assert.True(Engine.RunUntil(() => world.IsShown("GameView") && Global.Inst.IsInitAnimals, 60));
    }

    static string Text(World world, string path) => world.Find(path).GetComponent<UnityEngine.UI.Text>().text;
}
