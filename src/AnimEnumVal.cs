/*
 * Serializable, int-backed set of animation states, numbered explicitly from 0 to 26. Serialized
 * data stores the numbers, so changing a value changes what saved data means.
 */
using System;
[System.Serializable]
public enum AnimEnumVal : int
{    
    
    /// <summary>
    /// As 0, idle is the value any uninitialised field of this enum holds.
    /// </summary>
    idle = 0,
    
    Running = 1,
    
    RunningLeft = 2,
    
    RunningRight = 3,
    
    RunningBackward = 4,
    
    Jumping = 5,
    
    Landed = 6,
    
    Strafing = 7,
    
    StrafeRight = 8,
    
    StrafeLeft = 9,
    
    StrafeBackward = 10,
    
    Crouching = 11,
    
    CrouchForward = 12,
    
    CrouchLeft = 13,
    
    CrouchRight = 14,
    
    CrouchBackward = 15,
    
    StartRun = 16,
    
    Shooting = 17,
    
    Stabbing = 18,
    
    Floored = 19,
    
    Reloading = 20,
    
    PullBackArrow = 21,
    
    FrontCrawl = 22,
    
    ReleaseCrouch = 23,
    
    ReleaseShoot = 24,
    
    ReleaseFloored = 25,
    
    ReleaseStab = 26,
}
