using System;
[System.Serializable]
public class OrbitCamera : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform target = default(UnityEngine.Transform);
    
    public float targetHeight = 12f;
    
    public float distance = 5.0f;
    
    public float maxDistance = 20f;
    
    public float minDistance = 2.5f;
    
    public float yawSpeed = 250f;
    
    public float pitchSpeed = 120f;
    
    public float pitchMinLimit = -20f;
    
    public float pitchMaxLimit = 80;
    
    public float zoomRate = 20;
    
    
    [System.NonSerialized]
    float yaw = default(float);
    
    [System.NonSerialized]
    float pitch = default(float);
    
    UnityEngine.Transform _transform = default(UnityEngine.Transform);
    
    [System.NonSerialized]
    UnityEngine.Quaternion rotation = default(UnityEngine.Quaternion);
    
    [System.NonSerialized]
    UnityEngine.Vector3 position = default(UnityEngine.Vector3);
    
    
    public virtual void Start()
    {
        int framerate = 200;
        UnityEngine.Application.targetFrameRate = ((int) (framerate));
        
        UnityEngine.Vector3 angles = this.target.eulerAngles;
        // Yaw starts as the negated target yaw, so the camera does not start at the target's own
        // heading.
        this.yaw = -angles.y;
        this.pitch = angles.x;
        
        this._transform = this.transform;
    }
    
    /// <summary>
    /// Runs in LateUpdate so the camera follows the target after it has moved this frame.
    /// </summary>
    public virtual void LateUpdate()
    {
        this.yaw += ((UnityEngine.Input.GetAxis("Horizontal") * this.yawSpeed) * UnityEngine.Time.deltaTime);
        this.pitch -= ((UnityEngine.Input.GetAxis("Vertical") * this.pitchSpeed) * UnityEngine.Time.deltaTime);
        
        this.pitch = ClampAngle(this.pitch, this.pitchMinLimit, this.pitchMaxLimit);
        
        // Zoom scales with the current distance, so each scroll step moves by a fixed fraction: at
        // distance 10, axis 0.1, deltaTime 0.02 and zoomRate 20, the camera moves in by 0.4.
        this.distance -= ((((UnityEngine.Input.GetAxis("Mouse ScrollWheel") * UnityEngine.Time.deltaTime) * this.zoomRate) * UnityEngine.Mathf.Abs(this.distance)));
        
        this.distance = UnityEngine.Mathf.Clamp(this.distance, this.minDistance, this.maxDistance);
        
        this.rotation = UnityEngine.Quaternion.Euler(this.pitch, this.yaw, 0f);
        // The camera sits distance units behind the target along its facing, raised by
        // targetHeight; a target 10 units high with targetHeight 12 puts the camera at height 22
        // before the pitch offset.
        this.position = (((UnityEngine.Component) (this.target)).transform.position - ((this.rotation * UnityEngine.Vector3.forward * this.distance) + new UnityEngine.Vector3(0, -this.targetHeight, 0)));
        
        this._transform.rotation = this.rotation;
        this._transform.position = this.position;
    }
    
    /// <summary>
    /// Folds the angle back by only one turn at either end before clamping: -370 becomes -10, while
    /// -800 stays below -360 and is clamped straight to min.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if ((angle < -360))
        {
            angle += 360;
        }
        
        if ((angle > 360))
        {
            angle -= 360;
        }
        
        return UnityEngine.Mathf.Clamp(angle, min, max);
    }
}
