/*
 * Moves a 2D rigidbody along an arc around a center point by rotating its offset from that center,
 * then turns the body by the same angle.
 */
using UnityEngine;

namespace Assets.Classes.Foundation.Extensions
{
    public static class Rigidbody2DExtensions
    {
        public static void RotateAround(this Rigidbody2D rb, Vector3 center, Vector3 axis, float angle)
        {
            Quaternion rot = Quaternion.AngleAxis(angle, axis);
            Vector3 dir = rb.transform.position - center;
            rb.MovePosition(rot * dir + center);
            rb.MoveRotation((rb.transform.rotation * rot).eulerAngles.z);
        }
    }
}
