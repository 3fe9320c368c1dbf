/*
 * Tests for touch and mouse control of models. Input's touches, axes and mouse position are set
 * directly, and the engine loop is stepped, to check ModelFreeAction (rotate, move, pinch, reset
 * on enable), MouseMoveControl (press-gated drag and pinch limits), MouseDragMove (spin while
 * pressed) and AutoFocus.IsMouseOverUI. T builds a touch at a screen point, with Moved as the
 * default phase. Near compares vectors within 0.001, since rotations and scaled moves are not
 * exact.
 */
using UnityEngine;
using Xunit;

/// <summary>Touch and mouse control of a model (job 24), driven by the engine stand-in's Input.</summary>
public class ModelMotionTests : SceneTest
{
    static Touch T(float x, float y, TouchPhase phase = TouchPhase.Moved)
    {
        return new Touch { position = new Vector2(x, y), phase = phase };
    }

    static bool Near(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-3f;

    [Fact]
    public void FreeAction_OneFingerRotatesAndMovesTwoPinchAndEnableResets()
    {
        var model = new GameObject("Model");
        var free = model.AddComponent<ModelFreeAction>();
        // The limits clamp rotation to ±90 degrees on each axis, position to ±1, and x/y scale to
        // 0.5–2. The z position is held at ZAxis_Value.
        free.XAxis_RotationMin = -90; free.XAxis_RotationMax = 90;
        free.YAxis_RotationMin = -90; free.YAxis_RotationMax = 90;
        free.XAxis_MoveMin = -1; free.XAxis_MoveMax = 1;
        free.YAxis_MoveMin = -1; free.YAxis_MoveMax = 1;
        free.XAxis_ScaleMin = free.YAxis_ScaleMin = 0.5f;
        free.XAxis_ScaleMax = free.YAxis_ScaleMax = 2;
        free.Scale_Speed = 10;
        free.ZAxis_Value = 5;
        free.Position_ResetValue = new Vector3(0.5f, 0, 5);

        // One finger dragging right: 10 degrees and 1/3 unit a frame, up to the limits.
        Input.touches = new[] { T(500, 500) };
        Input.SetAxis("Mouse X", 50);
        EngineLoop.Step();
        // After one step x is 1/3. Ten more 0.02 s steps would reach 11/3 units and 110 degrees,
        // so both stop at their limits, 1 and 90. Forward becomes -x.
        Assert.True(Near(model.transform.position, new Vector3(1 / 3f, 0, 5)));
        EngineLoop.Run(0.2f);
        Assert.True(Near(model.transform.position, new Vector3(1, 0, 5)));
        Assert.True(Near(model.transform.forward, new Vector3(-1, 0, 0)));

        // Two fingers spreading, then closing: x and y scale grow to the max, then shrink to the min.
        for (int i = 0; i < 10; i++) { Input.touches = new[] { T(400 - i, 400), T(600 + i, 400, TouchPhase.Stationary) }; EngineLoop.Step(); }
        Assert.InRange(model.transform.localScale.x, 2f, 2.2f);
        Assert.InRange(model.transform.localScale.y, 2f, 2.2f);
        Assert.Equal(1f, model.transform.localScale.z);
        for (int i = 0; i < 20; i++) { Input.touches = new[] { T(400 + i, 400), T(600 - i, 400) }; EngineLoop.Step(); }
        Assert.InRange(model.transform.localScale.x, 0.3f, 0.5f);

        // Touches are cleared so the step after re-enabling applies no input on top of the reset.
        Input.touches = new Touch[0];
        model.SetActive(false);
        // Re-enabling restores a unit scale, the Position_ResetValue position and the original
        // facing.
        model.SetActive(true);
        EngineLoop.Step();
        Assert.True(model.transform.localScale == Vector3.one);
        Assert.True(Near(model.transform.position, new Vector3(0.5f, 0, 5)));
        Assert.True(Near(model.transform.forward, Vector3.forward));
    }

    [Fact]
    public void MouseMoveControl_DragsInsideTheBorderAndPinchesWithinLimits()
    {
        // The screen size and camera position fix how the touch points map onto the box's
        // movement.
        Screen.width = Screen.height = 200;
        var cam = new GameObject("Cam").AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        var box = new GameObject("Box");
        box.AddComponent<BoxCollider>();
        box.transform.localScale = new Vector3(100, 100, 100);
        var move = box.AddComponent<MouseMoveControl>();
        move.Camera = cam;
        EngineLoop.Step();

        // Not pressed on the object yet: no move.
        Input.touches = new[] { T(120, 110) };
        EngineLoop.Step();
        Assert.True(box.transform.position == Vector3.zero);

        box.SendMessage("OnMouseDown");
        // After the press, the touch at (70, 100) leaves the box in place, while (120, 110) moves
        // it to (20, 10, 0). The same (120, 110) did nothing before the press.
        Input.touches = new[] { T(70, 100) };
        EngineLoop.Step();
        Assert.True(box.transform.position == Vector3.zero);
        Input.touches = new[] { T(120, 110) };
        EngineLoop.Step();
        Assert.True(Near(box.transform.position, new Vector3(20, 10, 0)));

        // A second finger in the Began phase starts the pinch without scaling. The following moves
        // then scale the box between the limits 150 and 50 that this unconfigured control applies.
        Input.touches = new[] { T(100, 100), T(150, 100, TouchPhase.Began) };
        EngineLoop.Step();
        Assert.Equal(100f, box.transform.localScale.x);
        for (int i = 1; i <= 20; i++) { Input.touches = new[] { T(100, 100), T(150 + i, 100) }; EngineLoop.Step(); }
        Assert.True(box.transform.localScale == new Vector3(150, 150, 150));
        for (int i = 1; i <= 40; i++) { Input.touches = new[] { T(100, 100), T(170 - i, 100) }; EngineLoop.Step(); }
        Assert.True(box.transform.localScale == new Vector3(50, 50, 50));

        box.SendMessage("OnMouseUp");
        // After release, further touches no longer move the box.
        Input.touches = new[] { T(110, 110) };
        EngineLoop.Step();
        Assert.True(Near(box.transform.position, new Vector3(20, 10, 0)));
    }

    [Fact]
    public void MouseDragMove_SpinsWhilePressedAndEnableResets()
    {
        var wheel = new GameObject("Wheel");
        var other = new GameObject("Other");
        wheel.AddComponent<MouseDragMove>().Others = new[] { other };
        EngineLoop.Step();

        // The axis is set but the wheel is not pressed, so it does not turn.
        Input.SetAxis("Mouse X", 10);
        EngineLoop.Step();
        Assert.True(wheel.transform.rotation * Vector3.up == Vector3.up);

        // Pressed: 0.02 s * 100 * 10 = 20 degrees a frame about -z, for both.
        wheel.SendMessage("OnMouseDown");
        EngineLoop.Step();
        Vector3 turned = Quaternion.AngleAxis(20, Vector3.back) * Vector3.up;
        Assert.True(Near(wheel.transform.rotation * Vector3.up, turned));
        Assert.True(Near(other.transform.rotation * Vector3.up, turned));
        // Releasing stops the spin and keeps the angle reached.
        wheel.SendMessage("OnMouseUp");
        EngineLoop.Step();
        Assert.True(Near(wheel.transform.rotation * Vector3.up, turned));

        // Re-enabling resets both the wheel and the objects it turns along with it.
        wheel.SetActive(false);
        wheel.SetActive(true);
        Assert.True(Near(wheel.transform.rotation * Vector3.up, Vector3.up));
        Assert.True(Near(other.transform.rotation * Vector3.up, Vector3.up));
    }

    [Fact]
    public void IsMouseOverUI_TrueOnlyOverAnNGUICollider()
    {
        var ui = new GameObject("UICam");
        ui.AddComponent<Camera>();
        ui.AddComponent<UICamera>();
        var button = new GameObject("UIButton");
        button.AddComponent<BoxCollider>();
        button.transform.position = new Vector3(0, 0, 10);
        button.transform.localScale = new Vector3(100, 100, 1);

        // This point hits the UI collider through the NGUI camera. The hit object's name is
        // logged, and (10, 10) misses it.
        Input.mousePosition = new Vector3(540, 960, 0);
        Assert.True(AutoFocus.IsMouseOverUI);
        Assert.Contains("UIButton", Logs);
        Input.mousePosition = new Vector3(10, 10, 0);
        Assert.False(AutoFocus.IsMouseOverUI);
    }
}
