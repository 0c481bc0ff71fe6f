/*
 * Makes a thrown projectile stop on whatever it collides with and, on certain hits, deal damage
 * and award score. Awake sets the centre of mass, resets the timer and stores the forward
 * direction. A red-tagged projectile hitting layer 21, or a blue-tagged one hitting layer 19,
 * parents itself to the target, sends a LoseBlood RPC to all peers through the target root's
 * NetworkView, and starts AddScore on the sender set through Sender. Update counts the timer down
 * each frame, and DestroyArrow then removes the object over the network.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class KnifeScript : MonoBehaviour
{
    public float TheArrowPower;
    /// <summary>
    /// Decremented by one per frame rather than by elapsed time, so the lifetime depends on frame
    /// rate.
    /// </summary>
    public float timer = 100;
    public Transform theSender;
    public int score;
    public Vector3 forceDirection;
    public Transform getParent;

    public virtual void Awake()
    {
        rigidbody.centerOfMass = new Vector3(0, 1, 0.5f);
        timer = 100;
        forceDirection = transform.forward;
    }

    public virtual void Sender(Transform sender)
    {
        theSender = sender;
    }

    [RPC]
    public virtual void ArrowPower(float power)
    {
        TheArrowPower = power;
    }

    public virtual void OnCollisionEnter(Collision hit)
    {
        if (hit.gameObject.layer == 21 && transform.tag == "RedArrow")
        {
            transform.parent = hit.transform;
            rigidbody.useGravity = false;
            Destroy(rigidbody);
            Destroy(transform.collider);
            score = 100;
            getParent = hit.transform.root;
            // Overwrites any value set by the ArrowPower RPC, so damage and score here always use
            // 1000.
            TheArrowPower = 1000;
            getParent.GetComponent<NetworkView>().RPC("LoseBlood", RPCMode.All, TheArrowPower);

            if (theSender != null)
                theSender.GetComponent<maincharactercontrol>().StartCoroutine(
                    theSender.GetComponent<maincharactercontrol>().AddScore(score, TheArrowPower));
        }

        if (hit.gameObject.layer == 19 && transform.tag == "BlueArrow")
        {
            transform.parent = hit.transform;
            rigidbody.useGravity = false;
            Destroy(rigidbody);
            Destroy(transform.collider);
            score = 100;
            getParent = hit.transform.root;
            TheArrowPower = 1000;
            getParent.GetComponent<NetworkView>().RPC("LoseBlood", RPCMode.All, TheArrowPower);

            if (theSender != null)
                theSender.GetComponent<maincharactercontrol>().StartCoroutine(
                    theSender.GetComponent<maincharactercontrol>().AddScore(score, TheArrowPower));
        }
        // The boar check is separate from the team checks; any other hit takes the else branch, so
        // the projectile loses its physics on every collision.
        if (hit.gameObject.name == "RhineBoar")
        {
            transform.parent = hit.transform;
            transform.parent.SendMessage("Hit", theSender, SendMessageOptions.DontRequireReceiver);
            rigidbody.useGravity = false;
            Destroy(rigidbody);
            Destroy(transform.collider);
        }
        else
        {
            rigidbody.useGravity = false;
            Destroy(rigidbody);
            Destroy(transform.collider);
        }
    }

    public virtual void Update()
    {
        timer -= 1;
        // Resetting to 0 keeps each later frame below zero, so DestroyArrow is called every frame
        // until the object is gone.
        if (timer < 0)
        {
            timer = 0;
            DestroyArrow();
        }
    }

    public virtual void DestroyArrow()
    {
        // Only the peer that owns this network view calls Network.Destroy.
        if (networkView.isMine)
            Network.Destroy(gameObject);
    }

    public virtual void Main()
    {
    }
}
