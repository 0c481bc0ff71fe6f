/*
 * Orbits this object around a target each frame using the Horizontal and Vertical axes and the
 * mouse wheel for zoom. Start seeds yaw and pitch from the target's rotation and caches the
 * transform. LateUpdate then accumulates the angles, clamps pitch and distance, and places the
 * camera behind the target, raised by targetHeight.
 */
using UnityEngine;
[System.Serializable]
public class OrbitCamera : MonoBehaviour
{
    public Transform target;
    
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
    float yaw;
    
    [System.NonSerialized]
    float pitch;
    
    Transform _transform;
    
    [System.NonSerialized]
    Quaternion rotation;
    
    [System.NonSerialized]
    Vector3 position;
    
    
    public virtual void Start()
    {
        // This sets a frame rate cap for the whole application, not just this camera.
        Application.targetFrameRate = 200;
        
        Vector3 angles = this.target.eulerAngles;
        this.yaw = -angles.y;
        this.pitch = angles.x;
        
        this._transform = this.transform;
    }
    
    /// <summary>
    /// Running in LateUpdate lets the camera follow where the target ended up after Update moved
    /// it.
    /// </summary>
    public virtual void LateUpdate()
    {
        this.yaw += Input.GetAxis("Horizontal") * this.yawSpeed * Time.deltaTime;
        this.pitch -= Input.GetAxis("Vertical") * this.pitchSpeed * Time.deltaTime;
        
        this.pitch = ClampAngle(this.pitch, this.pitchMinLimit, this.pitchMaxLimit);
        
        // The zoom step scales with the current distance, so zooming is faster when far out.
        this.distance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * this.zoomRate * Mathf.Abs(this.distance);
        
        this.distance = Mathf.Clamp(this.distance, this.minDistance, this.maxDistance);
        
        this.rotation = Quaternion.Euler(this.pitch, this.yaw, 0f);
        // With pitch 0, yaw 0, distance 5 and height 12, the camera sits at target + (0, 12, -5).
        this.position = this.target.position - (this.rotation * Vector3.forward * this.distance + new Vector3(0, -this.targetHeight, 0));
        
        this._transform.rotation = this.rotation;
        this._transform.position = this.position;
    }
    
    public static float ClampAngle(float angle, float min, float max)
    {
        // Only one full turn is unwound before clamping; with limits -20..80, an angle of 370
        // becomes 10.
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
}
