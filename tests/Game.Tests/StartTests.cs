/*
 * Plays the whole start from the main menu into the match, then checks the loaded scene, the bot
 * tagged Player, the scores, the winner text, the barrier, a wrecking ball moving at -20 along x,
 * and an empty error log.
 */
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void S1_TheStartPlaysFromTheMainMenuToTheThrownWreckingBall()
    {
        Scenes.MatchScene match = Scenes.PlayFromMenu(_ => { });

        Assert.Equal("less-cube-filled-default", Engine.LoadedScene);
        Assert.Same(match.bot, GameObject.FindGameObjectWithTag("Player"));
        Assert.Equal("3", match.scores[1].text);
        Assert.Equal("Buggy Darwin", match.winnerText.text);
        Assert.True(match.playerControl.wreckingBarrier.activeSelf);
        Near(-20, GameObject.Find("WreckingBall(Clone)").GetComponent<Rigidbody>().velocity.x);
        Assert.Empty(Engine.Errors);
    }
}
