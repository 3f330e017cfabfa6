/*
 * Turns input into a camera zoom and an aim direction. Each Update eases the field of view toward
 * the zoomed or normal value and advances yaw yAxis and pitch zAxis from InputFilter.SmoothAxes.
 * It then raycasts from the camera to publish the crosshair point and builds Motor.FacingDirection
 * from the two angles. Zoom follows "startZoom" and "stopZoom" events and is counted, so
 * overlapping starts need as many stops.
 */
using System;
using UnityEngine;

public class PlayerAiming : MonoBehaviour
{
    public static float NormalFieldOfView = 60f;
    public static float ZoomedFieldOfView = 15f;
    public static float ZoomPercent
    {
        get
        {
            // This is 0 at the normal view and 1 when zoomed; a field of view of 37.5 gives 22.5 /
            // 45 = 0.5. It reads Camera.mainCamera, not the MainCamera field.
            return (PlayerAiming.NormalFieldOfView - Camera.mainCamera.fieldOfView)/ (NormalFieldOfView - ZoomedFieldOfView);
        }
    }
   
    public Camera MainCamera;
    public Transform MechTransform;
    public MovementMotor Motor;
    /// <summary>
    /// Degrees per second that close the 45-degree gap in TTZ seconds; as a field initializer, it
    /// reads GameEconomics.Instance when the component is created.
    /// </summary>
    public float ZoomSpeed = (NormalFieldOfView - ZoomedFieldOfView)/ GameEconomics.Instance.Cannon.TTZ;
    public bool Zoom;
    private float yAxis;
    private float zAxis;
    private int _zoomCounter;
    
    [HideInInspector] private float ZoomedHSensitivity = 60f;
    [HideInInspector] private float ZoomedVSensitivity = 30f;
    private float zoomedYAxis;
    private float zoomedZAxis;

    void OnDestroy()
    {
        EventDispatcher.Instance.RemoveEventHandler("startZoom", OnStartZoom);
        EventDispatcher.Instance.RemoveEventHandler("stopZoom", OnStopZoom);
    }

    private void OnStartZoom(EventArgs obj)
    {
        this.ZoomIn();
    }

    private void OnStopZoom(EventArgs obj)
    {
        this.ZoomOut();
    }

    public void ZoomOut()
    {
        _zoomCounter--;
        // Zoom stays on until the count drops to zero or below.
        if (_zoomCounter > 0)
            return;
        Zoom = false;
    }

    public void ZoomIn()
    {
        zoomedYAxis = yAxis - InputFilter.SmoothAxes.y * ZoomedHSensitivity;
        zoomedZAxis = zAxis - (InputFilter.SmoothAxes.z + 0.5f)* ZoomedVSensitivity;
        Zoom = true;
        _zoomCounter++;
    }


    void Update()
    {
        try
        {
            this.ProcessZooming();

            // Starts from the direction toward a point far out on +z, which is nearly +z wherever
            // the mech stands, then applies yaw about up.
            Motor.FacingDirection = new Vector3(0, 0, 10000) - MechTransform.position;
            Motor.FacingDirection = Quaternion.AngleAxis(-yAxis, Vector3.up)*Motor.FacingDirection;
            Motor.FacingDirection.Normalize();

            // Turning the facing 90 degrees about up and flattening it gives a horizontal side
            // axis; rotating about that axis applies pitch.
            Vector3 dir = Quaternion.AngleAxis(90, Vector3.up) * Motor.FacingDirection;
            dir.y = 0;
            dir.Normalize();
            Motor.FacingDirection = Quaternion.AngleAxis(-zAxis, dir) * Motor.FacingDirection;
            Motor.FacingDirection.Normalize();
        }
        catch (Exception ex)
        {
            Debug.LogError("PlayerAiming.cs exception: " + ex.Message);
        }
    }

    public void ProcessZooming()
    {
        float fieldOfView = Zoom ? ZoomedFieldOfView : NormalFieldOfView;
        float maxChange = ZoomSpeed*Time.deltaTime;
        MainCamera.fieldOfView = Mathf.MoveTowards(MainCamera.fieldOfView, fieldOfView, maxChange);
        // Zoomed aiming uses the fixed 60/30 sensitivities, otherwise InputFilter's. Yaw is
        // cumulative, stepping past its current value at up to 1500 degrees per second. Pitch
        // eases toward (z + 0.5) times sensitivity at up to 100 degrees per second, so z = -0.5 is
        // level and z = 0.5 with sensitivity 40 is 40 degrees.
        if (Zoom)
        {
            yAxis = Mathf.MoveTowards(yAxis, yAxis + InputFilter.SmoothAxes.y * ZoomedHSensitivity * InputFilter.InvertCoefficentX / 100f, Time.deltaTime * 1500);
            zAxis = Mathf.MoveTowards(zAxis, (InputFilter.SmoothAxes.z + 0.5f) * ZoomedVSensitivity * InputFilter.InvertCoefficentY, Time.deltaTime * 100);
        }
        else
        {
            yAxis = Mathf.MoveTowards(yAxis, yAxis + InputFilter.SmoothAxes.y * InputFilter.HorizontalSensitivity * InputFilter.InvertCoefficentX / 100f, Time.deltaTime * 1500);
            zAxis = Mathf.MoveTowards(zAxis, (InputFilter.SmoothAxes.z + 0.5f) * InputFilter.VerticalSensitivity * InputFilter.InvertCoefficentY, Time.deltaTime * 100);
        }

        FindCrosshairPoint();
    }

    private void FindCrosshairPoint()
    {
        RaycastHit hit;
        // The mask ~(1 << 2) skips layer 2, Unity's Ignore Raycast layer, within 100 units; a miss
        // publishes a zero point flagged false.
        if (Physics.Raycast(this.MainCamera.transform.position, this.MainCamera.transform.forward,out hit, 100, ~(1 << 2)))
        {
            EventDispatcher.Instance.Dispatch("crosshair3dpoint", new Crosshair3dPointEventArgs(hit.point, true));
        }
        else
        {
            EventDispatcher.Instance.Dispatch("crosshair3dpoint", new Crosshair3dPointEventArgs(Vector3.zero, false));
        }
    }

    void Start () {
        EventDispatcher.Instance.AddEventHandler("startZoom", OnStartZoom);
        EventDispatcher.Instance.AddEventHandler("stopZoom", OnStopZoom);
    }
}
