/*
 * Covers the path examples and prototype scripts through the shared scene: following a path and
 * its end behaviours, placing objects along a new path, looping on a generated closed path, the
 * walker's run to the finish, and dragging with the mouse. Each test starts a fresh scene and
 * compares positions with values worked out from the path itself.
 */
using System.Linq;
using PathCreation;
using PathCreation.Examples;
using UnityEngine;
using Xunit;

/// <summary>The path examples and the prototype scripts, through the example's scene and commands.</summary>
public class PrototypeTests
{
    [Fact]
    public void AFollowerMovesAlongThePathAndGoesOnFromTheClosestPointWhenItChanges()
    {
        var scene = Play.Start();
        var follower = GameScene.Find("Follower").GetComponent<PathFollower>();
        // The test expects "wait 1" to advance 51 frames, so the follower should be
        // speed*FrameTime*51 along the path, both in position and in facing.
        float travelled = follower.speed * GameScene.FrameTime * 51;
        scene.Run("wait 1");
        Play.Near(scene.Path.path.GetPointAtDistance(travelled), follower.transform.position);
        Play.Near(scene.Path.path.GetRotationAtDistance(travelled) * Vector3.forward, follower.transform.forward);

        scene.Run("path 20 -60 40 -40");
        // The closest distance is taken before the frame runs, so the follower should go on one
        // frame's step past it rather than restart from the path's beginning.
        float closest = scene.Path.path.GetClosestDistanceAlongPath(follower.transform.position);
        GameScene.Frames(1);

        Play.Near(scene.Path.path.GetPointAtDistance(closest + follower.speed * GameScene.FrameTime), follower.transform.position);
    }

    [Fact]
    public void AtThePathsEndAFollowerLoopsReversesOrStopsAsSet()
    {
        foreach (var instruction in new[] { EndOfPathInstruction.Loop, EndOfPathInstruction.Reverse, EndOfPathInstruction.Stop })
        {
            var scene = Play.Start();
            var follower = GameScene.Find("Follower").GetComponent<PathFollower>();
            follower.endOfPathInstruction = instruction;
            float length = scene.Path.path.length, past = follower.speed * GameScene.FrameTime;
            // The expected distances assume the follower has already covered past, one frame at
            // its original speed, before this frame. At length/FrameTime one more frame then
            // carries it to length+past, which gives past when looping, length-past when
            // reversing, and length when stopping.
            follower.speed = length / GameScene.FrameTime;

            GameScene.Frames(1);

            float expected = instruction == EndOfPathInstruction.Loop ? past : instruction == EndOfPathInstruction.Reverse ? length - past : length;
            Play.Near(scene.Path.path.GetPointAtDistance(expected, EndOfPathInstruction.Stop), follower.transform.position);
        }
    }

    [Fact]
    public void APlacerReplacesItsObjectsEverySpacingAlongTheNewPath()
    {
        var scene = Play.Start();
        Assert.True(scene.Placer.holder.transform.childCount > 0);

        scene.Run("path 20 -60 50 -60");

        var placed = scene.Placer.holder.transform;
        Assert.Equal(10, placed.childCount);
        // The new path runs 30 units along x, from (20,-60) to (50,-60), and ten objects are
        // expected at x = 20, 23 … 47, so the spacing is 3.
        for (int i = 0; i < placed.childCount; i++) Play.Near(new Vector3(20 + 3 * i, 0, -60), placed.GetChild(i).position, 0.05f);
    }

    [Fact]
    public void AGeneratedPathIsClosedThroughTheWaypointsAndTheObjectLoopsAlongIt()
    {
        Play.Start();
        var generator = GameScene.Find("Generator").GetComponent<GeneratePathExample>();
        var first = generator.waypoints[0].position;
        // The lap time is the length of the closed Bézier path through the waypoints, sampled at
        // 0.3, divided by the speed. The loop runs to 1.2 laps so a full circuit fits inside it.
        float lap = new VertexPath(new BezierPath(generator.waypoints, true, PathSpace.xyz), 0.3f).length / generator.speed;
        float closestToFirst = float.MaxValue, closestToSecond = float.MaxValue, time = GameScene.FrameTime;

        Play.Until(() => time > lap * 1.2f, () =>
        {
            time += GameScene.FrameTime;
            var at = generator.transform.position;
            closestToSecond = System.Math.Min(closestToSecond, Vector3.Distance(at, generator.waypoints[1].position));
            // Closeness to the first waypoint only counts after half a lap, so the starting
            // position cannot pass the check on its own. The object has to come back around.
            if (time > lap / 2) closestToFirst = System.Math.Min(closestToFirst, Vector3.Distance(at, first));
        });

        Assert.True(closestToSecond < 0.2f);
        Assert.True(closestToFirst < 0.2f);
    }

    [Fact]
    public void TheWalkerReportsItsStepsAndAtTheCoolDownFliesToTheFinishPointWhereThePrincessKisses()
    {
        var scene = Play.Start();
        var part = GameScene.Find("LastPart").GetComponent<LevelPart>();
        var walker = GameScene.Find("Walker").transform;
        scene.Run("wait 1");
        Assert.True(walker.position.z > 4);

        scene.Run("wait 5");

        // After the extra five seconds the walker must sit exactly on camFinish, and the
        // princess's Kiss trigger must have been set.
        Assert.Equal(part.camFinish.position, walker.position);
        Assert.True(part.princessAnimator.GetTrigger("Kiss"));
    }

    [Fact]
    public void ADraggedObjectFollowsTheMouseAtItsOwnDepth()
    {
        var scene = Play.Start();
        var crate = GameScene.Find("Crate").transform;
        float depth = Camera.main.WorldToScreenPoint(crate.position).z;

        scene.Run("drag Crate 600 700");

        // The crate's screen depth is kept from before the drag, so only its screen x and y should
        // follow the mouse.
        Play.Near(new Vector3(600, 700, depth), Camera.main.WorldToScreenPoint(crate.position));
    }
}
