/*
 * Checks edge rules with the JobTests helpers: a missing first prefab, the bounds of angle and
 * power, kinds that wrap, and a shot into the wall that reloads nothing.
 */
using UnityEngine;
using Xunit;
using static JobTests;

public class RuleTests
{
    [Fact]
    public void WithoutFirstPrefabOnlyTheWallIsPlaced()
    {
        Program.Setup();
        Program.target = null;
        Frames(1);
        Assert.Null(Find("Target"));
        Assert.Equal(5, Find("Wall").transform.position.y);
        Assert.InRange(Find("Wall").transform.position.x, 0, 6.5f);
    }

    [Fact]
    public void AngleAndPowerStayInBoundsAndKindsWrap()
    {
        Program.Setup();
        Frames(1);
        launcher launcher = Program.launcher;
        Frames(2, KeyCode.DownArrow);
        Frames(2, KeyCode.S);
        Assert.Equal("Angle: 0.0°", launcher.angleText.text);
        // 2.5 s of W would pass 90 degrees, so the angle stops at 90.
        Frames(25, KeyCode.W);
        Assert.Equal("Angle: 90.0°", launcher.angleText.text);
        Frames(2, KeyCode.A);
        Assert.Equal(0, launcher.launchSpeed);
        Frames(8, KeyCode.Q);
        Assert.Equal(0.5f, launcher.launchSpeed);
        // Stepping left from Pebble, the smallest kind, wraps to Boulder, the largest.
        Frames(1, KeyCode.LeftArrow);
        Assert.Equal("Boulder", launcher.projectileNameText.text);
    }

    [Fact]
    public void ShotIntoTheWallReloadsNothing()
    {
        var target = Shoot("Wall");
        Frames(15);
        Assert.Same(target, Find("Target"));
        // The shot stays where it struck the wall, at x = -6.
        Assert.Equal(-6, Assert.Single(Shots()).transform.position.x, 3);
    }
}
