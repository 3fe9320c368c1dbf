/*
 * Turns touch input into a clamped rotation, position and scale for this object. Update adds
 * one-finger drags to two rotation angles and two move offsets, and applies two-finger pinches
 * straight to the local x and y scale. LateUpdate then clamps the accumulated values and writes
 * rotation and world position every frame. When AutoReset is set, OnEnable restores position,
 * scale and the accumulators, so each re-enable starts from the reset pose.
 */
using UnityEngine;


public class ModelFreeAction : MonoBehaviour {

    public float XAxis_RotationMin;
    public float XAxis_RotationMax;
    public float YAxis_RotationMin;
    public float YAxis_RotationMax;
    public float XAxis_MoveMin;
    public float XAxis_MoveMax;
    public float YAxis_MoveMin;
    public float YAxis_MoveMax;
    public float XAxis_ScaleMin = 1;
    public float XAxis_ScaleMax = 1;
    public float YAxis_ScaleMin = 1;
    public float YAxis_ScaleMax = 1;
    public float ZAxis_ScaleMin = 1;
    public float ZAxis_ScaleMax = 1;
    public float ZAxis_Value = 0;

    public double Rotate_Speed=10.0f;
    public double Move_Speed=10.0f;
    public double Scale_Speed=1.0f;

    public bool AutoReset = true;
    public Vector3 Position_ResetValue = new Vector3();
    public Vector3 Scale_ResetValue = new Vector3(1, 1, 1);

    public double X_Axis_ResetValue;
    public double Y_Axis_ResetValue;

    /// <summary>
    /// Finger positions from the previous two-finger frame; isEnlarge compares them with the
    /// current ones to decide the pinch direction.
    /// </summary>
    private Vector2 oldpostion1;
    private Vector2 oldpostion2;
    /// <summary>
    /// Accumulated drag state, kept in double and cast to float when it is clamped and applied in
    /// LateUpdate.
    /// </summary>
    private double xAxisRotation;
    private double yAxisRotation;
    private double xAxisMove;
    private double yAxisMove;


    void OnEnable()
    {
        if (AutoReset)
        {
            this.transform.localPosition = Position_ResetValue;
            this.transform.localScale = Scale_ResetValue;
            // The X_Axis reset value seeds yAxisRotation, which LateUpdate uses as the Euler x
            // angle, and the Y_Axis value seeds xAxisRotation, which is used for the y angle.
            yAxisRotation = X_Axis_ResetValue;
            xAxisRotation = Y_Axis_ResetValue;
            // LateUpdate rebuilds the position from the moves, so they are reset too.
            xAxisMove = Position_ResetValue.x;
            yAxisMove = Position_ResetValue.y;
        }
    }

    // Use this for initialization
	void Start () {
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // The same Mouse X and Mouse Y deltas drive both rotation and movement, but
                // movement is divided by 30. With speeds of 10, a delta of 3 and deltaTime 0.02,
                // the angle changes by 0.6 degrees while the object moves 0.02 units.
                xAxisRotation += Input.GetAxis("Mouse X") * Rotate_Speed * Time.deltaTime;

                yAxisRotation += Input.GetAxis("Mouse Y") * Rotate_Speed * Time.deltaTime;

                xAxisMove += Input.GetAxis("Mouse X") * Move_Speed * Time.deltaTime / 30;

                yAxisMove += Input.GetAxis("Mouse Y") * Move_Speed * Time.deltaTime / 30;
            }
        }

        if (Input.touchCount >1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                Vector2 newpostion1 = Input.GetTouch(0).position;
                Vector2 newpostion2 = Input.GetTouch(1).position;



                // A growing finger distance enlarges and any other case shrinks. x and y each step
                // by deltaTime*Scale_Speed while below their max or above their min, so the scale
                // can pass a limit by up to one step; z is left alone.
                if (this.isEnlarge(oldpostion1, oldpostion2, newpostion1, newpostion2))
                {

                    if (this.transform.localScale.x < XAxis_ScaleMax)
                    {
                     
                        this.transform.localScale += new Vector3(Time.deltaTime * (float)Scale_Speed, 0,0);
                    }
                    if (this.transform.localScale.y < YAxis_ScaleMax)
                    {
                        this.transform.localScale += new Vector3(0, Time.deltaTime * (float)Scale_Speed, 0);
                    }
                }
                else
                {
                    if (this.transform.localScale.x > XAxis_ScaleMin)
                    {
                    
                        this.transform.localScale -= new Vector3(Time.deltaTime * (float)Scale_Speed,0,0);
                    }
                    if (this.transform.localScale.y > YAxis_ScaleMin)
                    {
                        this.transform.localScale -= new Vector3(0,  Time.deltaTime  * (float)Scale_Speed, 0);
                    }
                }
                // Stored only on frames where a finger moved, so the next comparison uses the last
                // frame that had movement.
                oldpostion1 = newpostion1;
                oldpostion2 = newpostion2;
            }  
        }
    }

    void LateUpdate()
    {
        // The clamped values are written back into the accumulators, so dragging past a limit
        // builds up no reserve that would have to be undone before the object moves again.
        yAxisRotation = ClampAngle((float)yAxisRotation, YAxis_RotationMin, YAxis_RotationMax);
        xAxisRotation = ClampAngle((float)xAxisRotation, XAxis_RotationMin, XAxis_RotationMax);


        // xAxisRotation turns the object about y with its sign flipped, so a rightward drag
        // (positive Mouse X) gives a negative y angle.
        Quaternion newRotation = Quaternion.Euler((float)yAxisRotation, -(float)xAxisRotation, 0);

        xAxisMove = Mathf.Clamp((float)xAxisMove, XAxis_MoveMin, XAxis_MoveMax);
        yAxisMove = Mathf.Clamp((float)yAxisMove, YAxis_MoveMin, YAxis_MoveMax);

        // Sets the world position rather than localPosition, and uses the fixed ZAxis_Value for
        // depth.
        Vector3 newPosition = new Vector3((float)xAxisMove, (float)yAxisMove, ZAxis_Value);
        this.transform.rotation = newRotation;
        this.transform.position = newPosition;
    }

    /// <summary>
    /// Adds or subtracts 360 once before clamping, so -400 becomes -40 and is then held within
    /// [min, max].
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
        {
            angle += 360;
        }
        if (angle > 360)
        {
            angle -= 360;
        }
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// Compares the Euclidean distance between the two old points with the distance between the two
    /// new points. Equal distances return false, so a pinch that holds still counts as shrinking.
    /// </summary>
    bool isEnlarge(Vector2 old1, Vector2 old2, Vector2 new1, Vector2 new2)
    {
        float v1 = Mathf.Sqrt((old1.x - old2.x) * (old1.x - old2.x) + (old1.y - old2.y) * (old1.y - old2.y));
        float v2 = Mathf.Sqrt((new1.x - new2.x) * (new1.x - new2.x) + (new1.y - new2.y) * (new1.y - new2.y));
        if (v1 < v2)
        {
            return true;
        }
        return false;
    }
}
