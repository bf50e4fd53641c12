/*
 * Pushes any body that collides with this collider along that body's own up axis, using a force
 * that grows with the body's mass.
 */
using UnityEngine;

public class TerrainValidator : MonoBehaviour
{
    Collider underground_collider;

    // Start is called before the first frame update
    void Start()
    {
        underground_collider = GetComponent<Collider>();
    }

    private void OnCollisionEnter(Collision other)
    {
        Vector3 jumpDirection = other.transform.up;
        // Every colliding object needs a Rigidbody.
        Rigidbody rigidbody = other.gameObject.GetComponent<Rigidbody>();

        rigidbody.AddForce(CalculateJumpSpeed(70.0f, 9.8f, rigidbody.mass) * jumpDirection);
    }

    float CalculateJumpSpeed(float jumpHeight, float gravity, float mass) {
        // e.g. mass 2 gives 70 × 9.8 × 2 = 1372, applied as a single AddForce.
        return jumpHeight * Mathf.Abs(gravity) * mass;
    }

}
