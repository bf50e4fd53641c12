/*
 * Each physics step, pulls every registered GravityBody toward this object's position and turns it
 * so its up axis points away from that centre. The static gravity_bodies list is filled by
 * GravityBody. A non-player body that touches this collider is put to sleep and taken off the
 * list, and it is added back when contact ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class GravityAttractor : MonoBehaviour
{
    public float gravity = -9.8f;

    public static List<GravityBody> gravity_bodies;
    public void Attract(Rigidbody body)
    {
        Vector3 gravityUp = (body.position - transform.position).normalized;
        Vector3 localUp = body.transform.up;

        // gravity is negative, so the force points inward; multiplying by mass gives every body
        // the same acceleration.
        body.AddForce(gravityUp * gravity * body.mass);
        body.rotation = Quaternion.FromToRotation(localUp, gravityUp) * body.rotation;
    }

    private void OnCollisionEnter(Collision other)
    {
        if ( other.gameObject.GetComponent<GravityBody>() && other.gameObject.tag != "Player")
        {
            other.rigidbody.Sleep();
            gravity_bodies.Remove(other.gameObject.GetComponent<GravityBody>());
        }
    }

    private void OnCollisionExit(Collision other)
    {
        if ( other.gameObject.GetComponent<GravityBody>() && other.gameObject.tag != "Player" )
        {
            gravity_bodies.Add(other.gameObject.GetComponent<GravityBody>());
        }
    }

    void FixedUpdate()
    {
        foreach (GravityBody gb in gravity_bodies) {
            Attract(gb.GetRigidBody());
        }
        
    }
}
