/*
 * Lets touches drag this object across the screen and pinch-scale it, but only while a press that
 * began on its collider is held. OnMouseDown and OnMouseUp switch enableMoveFlag. Update then
 * treats two touches as a uniform pinch scale bounded by MinScale and MaxScale, and one touch as a
 * drag that keeps the object at its current camera depth. Nothing moves until a Camera is
 * assigned.
 */
using UnityEngine;

public class MouseMoveControl : MonoBehaviour {

    public Camera Camera;

    private Ray ray;
    private RaycastHit raycastHit;
    private bool enableMoveFlag = false;
    private int screenWidth;
    private int screenHeight;
    private Vector2 oldpostion1;
    private Vector2 oldpostion2;
    public float ScaleSpeed = 100f;
    public float MaxScale = 150;
    public float MinScale = 50;
	// Use this for initialization
	void Start () {
        // Screen size is read once, so the 80-pixel margin in Update uses the size the screen had
        // at start.
        screenWidth = Screen.width;
        screenHeight = Screen.height;
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount <= 0)
        {
            return;
        }
        if ((Camera != null) && enableMoveFlag)
        {
            if (Input.touchCount == 2)
            {
                // When the second finger lands, only the baseline positions are recorded. The
                // first pinch step then compares against real positions rather than leftovers from
                // an earlier pinch.
                if (Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    oldpostion1 = Input.GetTouch(0).position;
                    oldpostion2 = Input.GetTouch(1).position;
                    return;
                }

                if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    Vector2 newpostion1 = Input.GetTouch(0).position;
                    Vector2 newpostion2 = Input.GetTouch(1).position;
                    if (this.isEnlarge(oldpostion1, oldpostion2, newpostion1, newpostion2))
                    {
                        if (this.transform.localScale.x < MaxScale)
                        {
                            // All three axes step by deltaTime*ScaleSpeed*2, which is 0.02*100*2 =
                            // 4 units per frame at the defaults. The two lines below snap every
                            // axis to exactly MaxScale or MinScale once the x scale reaches either
                            // bound.
                            this.transform.localScale += new Vector3(Time.deltaTime * ScaleSpeed*2, Time.deltaTime * ScaleSpeed * 2, Time.deltaTime * ScaleSpeed * 2);
                        }
                    }
                    else if (this.transform.localScale.x > MinScale)
                    {
                        this.transform.localScale -= new Vector3(Time.deltaTime * ScaleSpeed * 2, Time.deltaTime * ScaleSpeed * 2, Time.deltaTime * ScaleSpeed * 2);
                    }
                    if (this.transform.localScale.x >= MaxScale) this.transform.localScale = new Vector3(MaxScale, MaxScale, MaxScale);
                    if (this.transform.localScale.x <= MinScale) this.transform.localScale = new Vector3(MinScale, MinScale, MinScale);
                    oldpostion1 = newpostion1;
                    oldpostion2 = newpostion2;
                }
            }
            else if (Input.touchCount == 1)
            {
                ray = Camera.ScreenPointToRay(Input.GetTouch(0).position);

                // The object follows the finger only when the ray hits this object's own collider
                // and the touch lies inside the margin: more than 80 pixels from the left and
                // bottom edges, and at least 80 from the right and top. On a 1920-wide screen, x
                // must run from just above 80 up to 1840.
                if (Physics.Raycast(ray, out raycastHit))
                {
                    bool positionFlag = Input.GetTouch(0).position.x > 80 && Input.GetTouch(0).position.x <= (screenWidth - 80)
                        && Input.GetTouch(0).position.y > 80 && Input.GetTouch(0).position.y <= (screenHeight - 80);

                    if (raycastHit.transform.gameObject == this.gameObject && positionFlag)
                    {
                        // The finger position is projected back into the world at the object's
                        // current screen depth, so a drag moves it in a plane facing the camera
                        // without changing its distance.
                        Vector3 currentPosition = Camera.WorldToScreenPoint(this.transform.position);
                        Vector3 newPosition = Camera.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, currentPosition.z));
                        this.transform.position = newPosition;
                    }
                }

            }
        }
	}

    void LateUpdate()
    {
       
    }

    /// <summary>
    /// Wraps the angle by one turn at most before clamping, so -400 becomes -40 and is then held
    /// within [min, max].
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
    /// A pinch counts as enlarging only when the finger distance strictly grew; an unchanged
    /// distance shrinks the object.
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

    void OnMouseDown()
    {
        enableMoveFlag = true;
    }

    void OnMouseUp()
    {
        enableMoveFlag = false;
    }
}
