/*
 * Makes its Rigidbody fall under a GravityAttractor instead of Unity gravity, with physics
 * rotation frozen so the attractor alone sets orientation. The body joins the shared static list
 * on enable, creating the list the first time, and leaves it on disable and on destroy.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class GravityBody : MonoBehaviour
{
    GravityAttractor planet;
    Rigidbody rigidbody;
    GameObject player;
    public bool ground;
    float distance;


    private void Awake()
    { 
        rigidbody = GetComponent<Rigidbody>();
        rigidbody.useGravity = false;
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation;

    }
    void FixedUpdate()
    {
    }

    public Rigidbody GetRigidBody() {
        return GetComponent<Rigidbody>();
    }

    private void OnEnable()
    {
        if (GravityAttractor.gravity_bodies == null) {
            GravityAttractor.gravity_bodies = new List<GravityBody>();
        }

        GravityAttractor.gravity_bodies.Add(this);
    }

    private void OnDisable()
    {
        GravityAttractor.gravity_bodies.Remove(this);
    }

    private void OnDestroy()
    {
        GravityAttractor.gravity_bodies.Remove(this);
    }
}
