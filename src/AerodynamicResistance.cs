/*
 * Applies quadratic air drag to this object's rigidbody at every physics step. The drag is
 * computed separately along each local axis and then converted back to world space.
 */
using UnityEngine;

public class AerodynamicResistance : MonoBehaviour
{
    public Vector3 coefficients = new Vector3(3f, 4f, 0.5f);

    private void FixedUpdate()
    {
        Vector3 localVelocity = base.transform.InverseTransformDirection(base.rigidbody.velocity);
        Vector3 absVelocity = new Vector3(Mathf.Abs(localVelocity.x), Mathf.Abs(localVelocity.y), Mathf.Abs(localVelocity.z));
        // Each axis gets -2 * coefficient * v * |v|. For example, a local z speed of 10 with
        // coefficient 0.5 gives -100, which opposes the motion whatever its sign.
        Vector3 dragForce = Vector3.Scale(Vector3.Scale(localVelocity, absVelocity), -2f * this.coefficients);
        base.rigidbody.AddForce(base.transform.TransformDirection(dragForce));
    }
}
