/*
 * Drives scene "Main" from Program.Setup through Engine.RunFrame at 0.1 s a frame and checks
 * placement, aiming, power, kind choice, firing rate, readouts and the reload after a hit. Each
 * test calls Setup first; the scene builds on the first frame, so Program.launcher and placed
 * objects exist only after at least one Frames call. Find and Shots search Engine.objects, by name
 * and by Projectile component; Find uses SingleOrDefault, so it throws if two objects share a
 * name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's scene is static, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Holding the same keys on consecutive frames makes GetKeyDown true only on the first frame of
    /// the run, since Input.before then equals Input.held.
    /// </summary>
    internal static void Frames(int count, params KeyCode[] keys)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame(0.1f, keys);
        }
    }

    internal static GameObject Find(string name) => Engine.objects.SingleOrDefault(o => o.name == name);
    internal static GameObject[] Shots() => Engine.objects.Where(o => o.GetComponent<Projectile>() != null).ToArray();

    // A flat shot passes under the wall and strikes what is moved onto its path.
    internal static GameObject Shoot(string into)
    {
        Program.Setup();
        // Five frames of Q give power 0.5, the maximum, with the angle left at 0, so the shot
        // flies flat.
        Frames(5, KeyCode.Q);
        var box = Find(into).transform;
        // The chosen object is moved to x = -6, 2 units ahead of the launcher at x = -8, while the
        // wall, if untouched, stays up at y = 5.
        box.position = new Vector3(-6, 0, 0);
        box.localScale = new Vector3(1, 1, 1);
        Frames(1, KeyCode.Space);
        Frames(5);
        return Find("Target");
    }

    [Fact]
    public void PlacesTargetAndWallAtRandom()
    {
        Program.Setup();
        for (int i = 0; i < 10; i++)
        {
            SceneManager.LoadScene("Main");
            Frames(1);
            Transform target = Find("Target").transform, wall = Find("Wall").transform;
            // The expected placement: target on y = 0 with x from 0 to 8.5, wall at y = 5 between
            // 0 and the target's x, with height from 0.5 to 4 and width 0.5.
            Assert.Equal(0, target.position.y);
            Assert.InRange(target.position.x, 0, 8.5f);
            Assert.Equal(5, wall.position.y);
            Assert.InRange(wall.position.x, 0, target.position.x);
            Assert.InRange(wall.localScale.y, 0.5f, 4);
            Assert.Equal(0.5f, wall.localScale.x);
        }
    }

    [Fact]
    public void UpArrowAimsAt45DegreesPerSecond()
    {
        Program.Setup();
        Frames(10, KeyCode.UpArrow);
        // Ten frames are 1 s, so 45 degrees, whose cosine and sine are both 0.7071.
        Assert.Equal(0.7071, Program.launcher.transform.right.x, 3);
        Assert.Equal(0.7071, Program.launcher.transform.right.y, 3);
    }

    [Fact]
    public void QRaisesPower()
    {
        Program.Setup();
        Frames(3, KeyCode.Q);
        Assert.Equal(0.3, Program.launcher.launchSpeed, 4);
    }

    [Fact]
    public void RightArrowStepsFromTheSmallestKind()
    {
        Program.Setup();
        // Pebble, size 0.5, comes first although it is listed second in Program's kinds; Ball,
        // size 1, is next.
        Frames(1);
        Assert.Equal("Pebble", Program.launcher.projectileNameText.text);
        Frames(1, KeyCode.RightArrow);
        Assert.Equal("Ball", Program.launcher.projectileNameText.text);
    }

    [Fact]
    public void SpaceFiresOncePerTwoSeconds()
    {
        Program.Setup();
        Frames(5, KeyCode.UpArrow, KeyCode.Q);
        Frames(1, KeyCode.Space);
        var shot = Assert.Single(Shots());
        Assert.Equal("Pebble", shot.name);
        // Expects the shot at the launcher's x and scaled by the Pebble's size of 0.5, though its
        // prefab has width 1.
        Assert.Equal(-8, shot.transform.position.x);
        Assert.Equal(0.5f, shot.transform.localScale.x);
        // 22.5 degrees at power 0.5 and weight 20.
        Assert.Equal(9.239, shot.GetComponent<Projectile>()._velocity.x, 3);
        Assert.Equal(3.827, shot.GetComponent<Projectile>()._velocity.y, 3);
        // Space again at 1.1 s after the shot fires nothing; at 2.2 s it fires a second shot.
        Frames(10);
        Frames(1, KeyCode.Space);
        Assert.Single(Shots());
        Frames(10);
        Frames(1, KeyCode.Space);
        Assert.Equal(2, Shots().Length);
    }

    [Fact]
    public void HitOnTargetReloadsTheSceneASecondLater()
    {
        var target = Shoot("Target");
        // The target survives 0.6 s more and is gone after 0.8 s, replaced by a new placement,
        // with every shot cleared by the reload.
        Frames(6);
        Assert.Same(target, Find("Target"));
        Frames(2);
        Assert.NotSame(target, Find("Target"));
        Assert.Empty(Shots());
        Assert.InRange(Find("Target").transform.position.x, 0, 8.5f);
    }

    [Fact]
    public void ReadoutsShowAngleAndPowerAndKind()
    {
        Program.Setup();
        Frames(2, KeyCode.UpArrow, KeyCode.Q);
        var launcher = Program.launcher;
        // After 0.2 s the angle is 9 degrees, 0.1 of 90 on its slider, and launchSpeed is 0.2, 0.4
        // of the 0.5 maximum on its slider.
        Assert.Equal("Angle: 9.0°", launcher.angleText.text);
        Assert.Equal("Power: 20.0", launcher.powerText.text);
        Assert.Equal(0.1, launcher.angleSlider.value, 4);
        Assert.Equal(0.4, launcher.powerSlider.value, 4);
        Assert.Equal("Pebble", launcher.projectileNameText.text);
    }
}
