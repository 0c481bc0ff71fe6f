// Stand-in for NetworkRigidbody, Unity's networking sample script that applies a remote peer's rigidbody
// state. On the one-peer network there is no remote state to apply: RigidAssign only switches it on and off.
using UnityEngine;

public class NetworkRigidbody : MonoBehaviour { }
