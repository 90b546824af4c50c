/*
 * Checks the board's view layer on boards built by the TestLevel base. It covers render creation
 * and shared materials, picking items by casting a ray from a screen point, the slide-in and
 * fly-away motions, and whether the conveyor runs. Positions are set on the item progress,
 * Grid.Init builds renders from them, and the helpers below turn a render into a screen point and
 * a screen point back into a render.
 */
using System.Linq;
using DataBaseLib;
using GameLogic;
using UnityEngine;
using Xunit;

public class ViewTests : TestLevel
{
    /// <summary>
    /// A render's position is local to HogCenter, so it goes through that transform to world space
    /// and then to the camera's screen space.
    /// </summary>
    Vector3 ScreenPoint(ItemProgressRender render)
    {
        return Scene.Camera.WorldToScreenPoint(Scene.HogCenter.transform.TransformPoint(render.Position.Vector3));
    }

    ItemProgressRender ItemAt(Vector3 screenPoint)
    {
        // Hits are sorted nearest first within 2000 units on the item layer. The first whose
        // render accepts the hit texture point is returned, so transparent parts of a nearer item
        // let lower ones through.
        foreach (var hit in Physics.RaycastAll(Scene.Camera.ScreenPointToRay(screenPoint), 2000f, HogHelper.HogItemMask).OrderBy(h => h.distance))
        {
            var render = Grid.GetItem(hit.collider.gameObject);
            if (render.IsJust && render.Value.CheckClick(hit.textureCoord, hit.collider.gameObject))
                return render.Value;
        }
        return null;
    }

    [Fact]
    public void InitMakesOneRenderPerItemSharingOneMaterialPerAtlas()
    {
        StartBoard(3);
        Grid.Init();
        Assert.Equal(Progress.ItemProgressList.Count, Grid.GetCount());
        Assert.Equal(Progress.ItemProgressList, Grid.Traverse().Select(r => r.ItemProgress));
        // Materials are shared per atlas, and the boolean argument does not split them.
        Assert.Same(Grid.GetSharedMaterial("00_atlas_01", true), Grid.GetSharedMaterial("00_atlas_01", false));
        Assert.NotSame(Grid.GetSharedMaterial("00_atlas_01", false), Grid.GetSharedMaterial("00_atlas_02", false));
        Assert.Equal("Atlas/00_atlas_02", Grid.GetSharedMaterial("00_atlas_02", false).GetTexture("_MainTex").name);
        var items = Scene.HogCenter.ChildNames();
        Assert.Equal(Progress.ItemProgressList.Count, Progress.ItemProgressList.Select(i => string.Format("HogItem_{0}_{1}", i.Layer, i.Index)).Intersect(items).Count());

        // A second Init replaces the renders instead of adding more, both in the grid and among
        // HogCenter's children.
        Grid.Init();
        Assert.Equal(Progress.ItemProgressList.Count, Grid.GetCount());
        Assert.Equal(Progress.ItemProgressList.Count, Scene.HogCenter.ChildNames().Count(n => n.StartsWith("HogItem_")));
    }

    [Fact]
    public void ARayFindsTheNearestItemUnderItsScreenPoint()
    {
        StartBoard(1);
        var lower = Progress.ItemProgressList.First(i => i.Layer == 0);
        var upper = Progress.ItemProgressList.First(i => i.Layer == 1);
        // Two items on layers 0 and 1 share one spot, and all others are moved away so no other
        // item is hit there.
        lower.Position = new Vector3(-900f, -300f, 0f);
        upper.Position = lower.Position;
        foreach (var other in Progress.ItemProgressList.Except(new[] { lower, upper }))
            other.Position = new Vector3(600f, 200f, 0f);
        Grid.Init();
        var lowerRender = Grid.GetItem(lower);
        var upperRender = Grid.GetItem(upper);
        // Where both items overlap, the layer-1 item is hit first.
        Assert.Same(upperRender, ItemAt(ScreenPoint(lowerRender)));
        upperRender.Hide();
        Assert.Same(lowerRender, ItemAt(ScreenPoint(lowerRender)));
        Assert.Null(ItemAt(new Vector3(5f, 5f, 0f)));
        // A non-item object yields no render.
        Assert.False(Grid.GetItem(Scene.HogCenter).IsJust);
        // A matched item is no longer picked.
        lowerRender.Match(1f);
        Assert.Null(ItemAt(ScreenPoint(lowerRender)));
    }

    [Fact]
    public void ShowAtStartSlidesInFromTwiceTheDistanceAndFlyAwayLeavesToThreeTimes()
    {
        StartBoard(1);
        Grid.Init();
        var render = Grid.Traverse().First();
        var position = render.ItemProgress.Position;
        Grid.ShowAtStart(0);
        // The slide starts at twice the item's position and reaches it after 0.3 s.
        Assert.Equal(position.x * 2f, render.Position.X, 2);
        Grid.OnUpdate(0.3f);
        Assert.Equal(position.x, render.Position.X, 2);
        Assert.Equal(position.y, render.Position.Y, 2);
        // Depth follows the layer: layer 0 sits at −0.1 and each higher layer 0.1 further
        // negative.
        Assert.Equal((render.ItemProgress.Layer + 1) * -0.1f, render.Position.Z, 4);

        Grid.FlyAway(0);
        Grid.OnUpdate(0.1f);
        // Mid-flight the item is strictly between one and three times its position, and it ends at
        // three times it.
        Assert.InRange(render.Position.X / position.x, 1.01f, 2.99f);
        Grid.OnUpdate(0.2f);
        Assert.Equal(position.x * 3f, render.Position.X, 2);
        Assert.Equal(position.y * 3f, render.Position.Y, 2);
    }

    [Fact]
    public void TheConveyorRunsOnlyInGameplay()
    {
        StartBoard(1, GameplayMode.Expert);
        Assert.True(Grid.PipelineGameobject.Active);
        var pipeline = new PipelineController(Progress, Grid.PipelineGameobject);
        var belt = Grid.PipelineGameobject.Conveyer.transform.Find("conveyer_01").GetComponent<Animator>();
        var gear = Grid.PipelineGameobject.Gears.transform.Find("GameObject9/conveyer_gear_01").GetComponent<Animator>();
        // While the instruction is shown the belt and gear stand still, and once it is hidden they
        // run at 1.08.
        pipeline.OnUpdate();
        Assert.Equal(0f, belt.speed);
        Progress.HideInstruction();
        pipeline.OnUpdate();
        Assert.Equal(1.08f, belt.speed, 4);
        Assert.Equal(1.08f, gear.speed, 4);
        Progress.ShowInstruction();
        pipeline.OnUpdate();
        Assert.Equal(0f, gear.speed);

        // The default Normal mode leaves the pipeline inactive.
        StartBoard(1);
        Assert.False(Grid.PipelineGameobject.Active);
    }
}

static class SceneTestExtensions
{
    /// <summary>
    /// Names of the direct children only, in transform order.
    /// </summary>
    public static string[] ChildNames(this GameObject gameObject)
    {
        return Enumerable.Range(0, gameObject.transform.childCount).Select(i => gameObject.transform.GetChild(i).gameObject.name).ToArray();
    }
}
