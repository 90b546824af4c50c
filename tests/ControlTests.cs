/*
 * Tests HogDragController by sending it simulated mouse frames. The test class is its own
 * listener. Each callback adds its name to Calls, and OnDragProcess keeps the last reported
 * position. The fields Under, Only, Draggable and Enabled set what the listener answers when the
 * controller asks. StartDrag builds a level, aims at the first item on screen and sends one frame
 * with the button up. Frame then sets the mouse, advances input and updates the controller once at
 * 1/30 s. The last test instead drives the whole StateMachine through SendMessage and reads the
 * scene's GUI texts.
 */
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using GameLogic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ControlTests : TestLevel, HogDragController.IListener
{
    readonly List<string> Calls = new List<string>();
    XVector3<HogCenterLinearSpace3> LastPosition;
    Maybe<ItemProgressRender> Under;
    bool Only;
    bool Draggable = true;
    bool Enabled = true;

    /// <summary>
    /// The position kept here is what OnDragEnd compares against.
    /// AMovePastTheThresholdDragsInsideTheField reads it for its bound checks.
    /// </summary>
    void HogDragController.IListener.OnDragProcess(ItemProgressRender render, XVector3<HogCenterLinearSpace3> position) { Calls.Add("drag"); LastPosition = position; }
    /// <summary>
    /// The end callback must report the same X as the last drag update. So a release may not move
    /// the item by itself.
    /// </summary>
    void HogDragController.IListener.OnDragEnd(ItemProgressRender render, XVector3<HogCenterLinearSpace3> position) { Calls.Add("end"); Assert.Equal(LastPosition.X, position.X); }
    void HogDragController.IListener.OnClick(ItemProgressRender render) { Calls.Add("click"); }
    void HogDragController.IListener.OnClickUndragable(ItemProgressRender render) { Calls.Add("undraggable"); }
    Maybe<ItemProgressRender> HogDragController.IListener.GetItemProgressRender(XVector2<RealScreenSpace> mousePosition) { return Under; }
    bool HogDragController.IListener.CanDragAndClick(ItemProgressRender render) { return Draggable; }
    bool HogDragController.IListener.OnlyClick(ItemProgressRender render) { return Only; }
    bool HogDragController.IListener.EnableDrag() { return Enabled; }

    HogDragController Drag;
    Vector3 ItemPoint;

    /// <summary>
    /// Calls is never cleared here. A test that calls this twice keeps adding to the same list,
    /// which is why the first test expects "click" twice. ItemPoint maps the item's local position
    /// through HogCenter's transform and then through the camera into screen pixels.
    /// </summary>
    void StartDrag(bool enableDrag)
    {
        StartBoard(1);
        Grid.Init();
        var render = Grid.Traverse().First();
        Under = render.ToMaybe();
        ItemPoint = Scene.Camera.WorldToScreenPoint(Scene.HogCenter.transform.TransformPoint(render.Position.Vector3));
        Drag = new HogDragController(Scene, RestrictionHogMode.HogNoRestriction) { EnableDrag = enableDrag };
        Drag.SetListener(this);
        // This first frame has the button up, so the test's next pressed frame starts a new press.
        Frame(ItemPoint, false);
    }

    /// <summary>
    /// One simulated frame. The mouse position and button are set before input advances, and then
    /// the controller is updated with a fixed step.
    /// </summary>
    void Frame(Vector3 point, bool pressed)
    {
        Input.SetMousePosition(point);
        Input.SetMouseButton(pressed);
        Input.NextFrame();
        Drag.OnUpdate(1 / 30f);
    }

    /// <summary>
    /// A 3-pixel wobble while pressed raises no callback, and the release reports a click. When the
    /// controller is built with EnableDrag false, the press alone clicks. When the listener's
    /// EnableDrag returns false, a new press records nothing, so the count stays at 2.
    /// </summary>
    [Fact]
    public void APressAndReleaseIsAClick()
    {
        StartDrag(true);
        Frame(ItemPoint, true);
        Frame(ItemPoint + new Vector3(3f, 3f), true);
        Assert.Empty(Calls);
        Frame(ItemPoint, false);
        Assert.Equal(new[] { "click" }, Calls);

        StartDrag(false);
        Frame(ItemPoint, true);
        Assert.Equal(new[] { "click", "click" }, Calls);
        Enabled = false;
        Frame(ItemPoint, false);
        Frame(ItemPoint, true);
        Assert.Equal(2, Calls.Count);
    }

    /// <summary>
    /// A 20-pixel move records nothing on its own frame. The drag is reported only on the next
    /// pressed frame. A drag to the far screen corner reports exactly the field's right and top
    /// bounds, and a release at (0, 0) reports the left and bottom bounds and ends with "end".
    /// </summary>
    [Fact]
    public void AMovePastTheThresholdDragsInsideTheField()
    {
        StartDrag(true);
        Frame(ItemPoint, true);
        Frame(ItemPoint + new Vector3(20f, 0f), true);
        Assert.Empty(Calls);
        Frame(ItemPoint + new Vector3(20f, 0f), true);
        Assert.Equal(new[] { "drag" }, Calls);
        Frame(new Vector3(1919f, 1079f), true);
        Assert.Equal((HogHelper.HogRightNoRestriction, HogHelper.HogTop), (LastPosition.X, LastPosition.Y));
        Frame(new Vector3(0f, 0f), false);
        Assert.Equal((HogHelper.HogLeft, HogHelper.HogBottom), (LastPosition.X, LastPosition.Y));
        Assert.Equal("end", Calls.Last());
    }

    /// <summary>
    /// With OnlyClick answering true, a press and release gives one click. With CanDragAndClick
    /// answering false, a press gives "undraggable" instead.
    /// </summary>
    [Fact]
    public void OnlyClickItemsClickAtOnceAndOthersAreUndraggable()
    {
        StartDrag(true);
        Only = true;
        Frame(ItemPoint, true);
        Frame(ItemPoint, false);
        Only = false;
        Draggable = false;
        Frame(ItemPoint, true);
        Assert.Equal(new[] { "click", "undraggable" }, Calls);
    }

    /// <summary>
    /// Sets a fixed 1/30 s delta time. Each loop advances input, then sends Update and OnGUI to the
    /// component, as one frame of the running game.
    /// </summary>
    static void Frames(Component stateMachine, int count)
    {
        Time.SetDeltaTime(1 / 30f);
        while (count-- > 0)
        {
            Input.NextFrame();
            stateMachine.SendMessage("Update");
            stateMachine.SendMessage("OnGUI");
        }
    }

    /// <summary>
    /// Starts from empty PlayerPrefs with the button up. The first 10 frames show the instruction,
    /// and invoking OK hides it by the next 10. The level shows 15 HogItem objects. Pressing for
    /// one frame on one of them and then waiting 60 frames must give a score of 100 and a counter
    /// of 1.
    /// </summary>
    [Fact]
    public void TheStateMachineStartsTheFirstLevelAndAClickPicksAnItem()
    {
        PlayerPrefs.DeleteAll();
        Input.SetMouseButton(false);
        var stateMachine = new GameObject("StateMachine").AddComponent<StateMachine>();
        stateMachine.SendMessage("Start");
        Frames(stateMachine, 10);
        var instruction = GameObject.Find("InstructionWindowPanelGui");
        Assert.True(instruction.activeSelf);
        Assert.Equal("Find the items.", instruction.transform.Find("TaskText").GetComponent<Text>().text);
        instruction.transform.Find("OkButton").GetComponent<Button>().onClick.Invoke();
        Frames(stateMachine, 10);
        Assert.False(instruction.activeSelf);

        var camera = GameObject.Find("Camera").GetComponent<Camera>();
        var hogCenter = GameObject.Find("HogCenter").transform;
        var items = Enumerable.Range(0, hogCenter.childCount).Select(hogCenter.GetChild).Where(t => t.gameObject.name.StartsWith("HogItem_")).ToList();
        Assert.Equal(15, items.Count);
        // Item names follow the pattern HogItem_{layer}_{index}, so field 2 is the index. A point
        // is kept only if the nearest raycast hit at it is also an item with index below 5. This
        // way the click lands on such an item and not on one lying over it.
        var point = items.Where(t => int.Parse(t.gameObject.name.Split('_')[2]) < 5)
            .Select(t => camera.WorldToScreenPoint(t.position))
            .First(p => Physics.RaycastAll(camera.ScreenPointToRay(p), 2000f, HogHelper.HogItemMask).OrderBy(h => h.distance).First().collider.gameObject.name.Split('_')[2] is var index && int.Parse(index) < 5);
        Input.SetMousePosition(point);
        Input.SetMouseButton(true);
        Frames(stateMachine, 1);
        Input.SetMouseButton(false);
        Frames(stateMachine, 60);
        Assert.Equal("100", GameObject.Find("ScorePanelGui/ScoreText").GetComponent<Text>().text);
        Assert.Equal("1", GameObject.Find("CounterPanelGui/CounterText").GetComponent<Text>().text);
    }
}
