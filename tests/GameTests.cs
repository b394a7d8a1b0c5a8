// The game played through the scripts in the start's scene. One class:
// xunit runs its tests one at a time, as the scripts' statics need.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    // The scene is built anew and its first frame, with each script's Start, is run.
    public GameTests()
    {
        Game.Build();
        Hold(null, 1);
    }

    // Holds a key (or none) that many frames; returns the fade's alpha as shown each frame.
    static List<float> Hold(KeyCode? key, int frames)
    {
        var alphas = new List<float>();
        for (int i = 0; i < frames && SceneManager.loaded == null; i++)
        {
            Game.Hold(key, 1);
            alphas.Add(Math.Clamp(Game.Fade.color.a, 0, 1));
        }
        return alphas;
    }

    // Each fade rises with no jump to its darkest (or whitest) and falls with no jump.
    static void AssertSmooth(List<float> alphas)
    {
        Assert.True(alphas.Max() >= 254 / 255f);
        Assert.All(alphas.Zip(alphas.Skip(1)), p => Assert.InRange(p.Second - p.First, -2.01f / 255, 2.01f / 255));
    }

    static void AssertRoom(int room)
    {
        Assert.Equal(room, player.roomNumber);
        Assert.Equal(new[] { room }, Enumerable.Range(0, 9).Where(i => Game.Player.Exit[i].activeSelf));
    }

    static int[] Flipped() => Enumerable.Range(1, 9).Where(i => Game.Picture(i).GetComponent<SpriteRenderer>().flipX).ToArray();

    // Walks to the end and on a while (it must fire once), then waits out the fade.
    static List<float> GoOn() => Hold(KeyCode.D, 210).Concat(Hold(null, 330)).ToList();

    static List<float> TurnBack() => Hold(KeyCode.D, 40).Concat(Hold(KeyCode.A, 40)).Concat(Hold(null, 330)).ToList();

    // Plays rooms 0 to 8 rightly.
    static List<float> ReachGoalRoom()
    {
        var alphas = new List<float>();
        while (player.roomNumber < 9)
        {
            alphas = AVgazou.rmd == 0 ? GoOn() : TurnBack();
        }
        return alphas;
    }

    [Fact]
    public void StartsInRoomZero()
    {
        AssertRoom(0);
        Assert.Equal(0, AVgazou.rmd);
        Assert.False(Game.Player.goalExit.activeSelf || Game.Player.goalBG.activeSelf);
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Fact]
    public void WalksWhileAKeyIsHeld()
    {
        var anim = Game.Player.GetComponent<Animator>();
        Hold(KeyCode.D, 10);
        Assert.True(anim.GetBool("Move") && !Game.Player.GetComponent<SpriteRenderer>().flipX);
        Hold(KeyCode.A, 4);
        Assert.True(Game.Player.GetComponent<SpriteRenderer>().flipX);
        Hold(null, 1);
        Assert.False(anim.GetBool("Move"));
        Assert.Equal(-2, Game.Player.transform.position.x);
    }

    [Fact]
    public void FlipsOnlyThePictureOfRmd()
    {
        AVgazou.rmd = 4;
        Hold(null, 1);
        Assert.Equal(new[] { 4 }, Flipped());
        AVgazou.rmd = 0;
        Hold(null, 1);
        Assert.Empty(Flipped());
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(3, 0)]
    public void GoingOnIsRightWithNothingFlipped(int rmd, int room)
    {
        AVgazou.rmd = rmd;
        AssertSmooth(GoOn());
        AssertRoom(room);
        Assert.Equal(new Vector3(-5, -0.75f), Game.Player.transform.position);
        Assert.InRange(AVgazou.rmd, 0, room == 0 ? 0 : 9);
    }

    [Theory]
    [InlineData(3, 1)]
    [InlineData(0, 0)]
    public void TurningBackIsRightWithAPictureFlipped(int rmd, int room)
    {
        Hold(KeyCode.A, 1);
        AssertRoom(0);
        AVgazou.rmd = rmd;
        TurnBack();
        AssertRoom(room);
        Assert.False(Game.Player.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void GoalRoomShowsTheGoal()
    {
        AssertSmooth(ReachGoalRoom());
        Hold(null, 60);
        Assert.Equal(9, player.roomNumber);
        Assert.DoesNotContain(Game.Player.Exit, e => e.activeSelf);
        Assert.True(Game.Player.goalExit.activeSelf && Game.Player.goalBG.activeSelf && !Game.Picture(1).activeSelf);
        // Leaving but by the goal exit starts a new run, with no goal and with the pictures.
        AVgazou.rmd = 0;
        TurnBack();
        AssertRoom(0);
        Assert.True(!Game.Player.goalExit.activeSelf && !Game.Player.goalBG.activeSelf && Game.Picture(1).activeSelf);
    }

    [Fact]
    public void GoalExitLoadsGoalScene()
    {
        ReachGoalRoom();
        Hold(KeyCode.D, 109);
        AssertSmooth(Hold(null, 200));
        Assert.Equal("GoalScene", SceneManager.loaded);
        Assert.True(Game.Fade.color.r > 0);
    }
}
