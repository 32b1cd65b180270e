/*
 * Switches a character between animation-driven and physics-driven limbs. Start puts every listed
 * capsule, box and sphere collider into trigger mode with a kinematic Rigidbody, so the Animator
 * moves them. Defeated reverses that, locks the root Rigidbody, turns the main collider into a
 * trigger and disables the Animator so the limbs fall under physics.
 */
using System.Collections.Generic;
using UnityEngine;

public class RagDoll : MonoBehaviour
{
    [SerializeField] private List<CapsuleCollider> ragDollsCapsule;
    [SerializeField] private List<BoxCollider> ragDollsBox;
    [SerializeField] private List<SphereCollider> ragDollsSphere;

    [SerializeField] private CapsuleCollider mainCollider;
    [SerializeField] private Animator ragDoll;

    private void Start()
    {
        foreach (CapsuleCollider capsule in ragDollsCapsule)
        {
            capsule.isTrigger = true;
            // Each listed collider needs a Rigidbody on the same GameObject; without one
            // GetComponent returns null and this line throws.
            capsule.GetComponent<Rigidbody>().isKinematic = true;
        }

        foreach (BoxCollider box in ragDollsBox)
        {
            box.isTrigger = true;
            box.GetComponent<Rigidbody>().isKinematic = true;
        }       
        
        foreach (SphereCollider sphere in ragDollsSphere)
        {
            sphere.isTrigger = true;
            sphere.GetComponent<Rigidbody>().isKinematic = true;
        }
    }

    public void Defeated()
    {
        foreach (CapsuleCollider capsule in ragDollsCapsule)
        {
            capsule.isTrigger = false;
            capsule.GetComponent<Rigidbody>().isKinematic = false;
        }

        foreach (BoxCollider box in ragDollsBox)
        {
            box.isTrigger = false;
            box.GetComponent<Rigidbody>().isKinematic = false;
        }

        foreach (SphereCollider sphere in ragDollsSphere)
        {
            sphere.isTrigger = false;
            sphere.GetComponent<Rigidbody>().isKinematic = false;
        }

        this.GetComponent<Rigidbody>().isKinematic = true;
        mainCollider.isTrigger = true;
        ragDoll.enabled = false;
    }
}
