/*
 * Spins this object and the Others objects about the z axis while a press or drag over it is held,
 * and puts their starting rotations back when the component is re-enabled.
 */
using UnityEngine;

public class MouseDragMove : MonoBehaviour {

    public float RotationSpeed=100.000f ;
    public bool AxisReverse = false;
    public bool RotateSelf = true;
    public GameObject[] Others;

    private bool enableRotateFlag;
    private Quaternion oldRotation;
    private Quaternion[] otherRotatios;
    private bool revertFlag;

	// Use this for initialization
	void Start () {
        // Start runs after the first OnEnable. On that first enable revertFlag is still false and
        // otherRotatios is null, so the restore there is skipped.
        oldRotation = this.transform.rotation;
        if (Others != null)
        {
            if (otherRotatios == null)
            {
                otherRotatios = new Quaternion[Others.Length];
            }
            for (int i = 0; i < Others.Length; i++)
            {
                otherRotatios[i] = Others[i].transform.rotation;
            }
        }
        revertFlag = true;
	}
	
	// Update is called once per frame
	void Update () {
	    if(enableRotateFlag)
        {
            if (RotateSelf)
            {
                // The angle in degrees is deltaTime*RotationSpeed*Mouse X. At the default of 100,
                // 0.02 s and a Mouse X of 0.5, that is 1 degree, clockwise unless AxisReverse is
                // set.
                this.transform.Rotate(AxisReverse?Vector3.forward:Vector3.back, Time.deltaTime * RotationSpeed * Input.GetAxis("Mouse X"));//绕z轴顺时针旋转
            }
            if (Others != null)
            {
                foreach (var other in Others)
                {
                    other.transform.Rotate(AxisReverse ? Vector3.forward : Vector3.back, Time.deltaTime * RotationSpeed * Input.GetAxis("Mouse X"));
                }
            }
        }
	}


    void OnMouseDown()
    {
        enableRotateFlag = true;
    }

    void OnMouseUp()
    {
        enableRotateFlag = false;
    }


    /// <summary>
    /// Drag-over and drag-out reuse the press handlers, so both routes toggle the same flag.
    /// </summary>
    void OnDragOver()
    {
        OnMouseDown();
    }

    void OnDragOut()
    {
        OnMouseUp();
    }

    void OnEnable()
    {
        if (Others != null&&otherRotatios!=null)
        {
            for (int i = 0; i < Others.Length; i++)
            {
                Others[i].transform.rotation = otherRotatios[i];
            }
        }
        if (revertFlag)
        {
            this.transform.rotation = oldRotation;
        }
    }
}
