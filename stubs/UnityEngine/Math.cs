// Stands in for Unity: Vector3, Quaternion and Mathf, on System.Numerics.
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public float magnitude { get { return ((Numerics.Vector3)this).Length(); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return Numerics.Vector3.Lerp(a, b, System.Math.Clamp(t, 0f, 1f));
        }

        public static implicit operator Numerics.Vector3(Vector3 v) { return new Numerics.Vector3(v.x, v.y, v.z); }
        public static implicit operator Vector3(Numerics.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
    }

    public struct Quaternion
    {
        Numerics.Quaternion q;

        Quaternion(Numerics.Quaternion q)
        {
            this.q = q;
        }

        public static Quaternion identity { get { return new Quaternion(Numerics.Quaternion.Identity); } }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        /// <summary>
        /// A zero forward, or one parallel to upwards, makes this stub normalize a zero vector and
        /// return a rotation with NaN parts; Unity instead logs a message and returns the identity
        /// rotation for a zero forward.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Numerics.Vector3 z = Numerics.Vector3.Normalize(forward);
            Numerics.Vector3 x = Numerics.Vector3.Normalize(Numerics.Vector3.Cross(upwards, z));
            Numerics.Vector3 y = Numerics.Vector3.Cross(z, x);
            return new Quaternion(Numerics.Quaternion.CreateFromRotationMatrix(new Numerics.Matrix4x4(x.X, x.Y, x.Z, 0f, y.X, y.Y, y.Z, 0f, z.X, z.Y, z.Z, 0f, 0f, 0f, 0f, 1f)));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return new Quaternion(Numerics.Quaternion.Slerp(a.q, b.q, System.Math.Clamp(t, 0f, 1f)));
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            const float radians = (float)System.Math.PI / 180f;
            return new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y * radians, x * radians, z * radians));
        }

        internal static Quaternion Inverse(Quaternion rotation)
        {
            return new Quaternion(Numerics.Quaternion.Inverse(rotation.q));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.q * b.q); }
        public static Vector3 operator *(Quaternion rotation, Vector3 v) { return Numerics.Vector3.Transform(v, rotation.q); }
    }

    public static class Mathf
    {
        public static float Max(float a, float b)
        {
            return System.Math.Max(a, b);
        }
    }
}
