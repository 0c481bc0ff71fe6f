/*
 * Serializable, int-backed boar states, numbered explicitly from 0 to 4.
 */
using System;
[System.Serializable]
public enum BoarEnumVal : int
{    
    
    idle = 0,
    
    Running = 1,
    
    Walking = 2,
    
    Eating = 3,
    
    Attacking = 4,
}
