// Stand-in for the Unity engine's Quaternion: a rotation, made from Euler angles and read back as them.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        private const float Deg2Rad = MathF.PI / 180f;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        // Z, then X, then Y, as the engine applies Euler angles.
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion qx = new Quaternion(MathF.Sin(x * Deg2Rad / 2f), 0f, 0f, MathF.Cos(x * Deg2Rad / 2f));
            Quaternion qy = new Quaternion(0f, MathF.Sin(y * Deg2Rad / 2f), 0f, MathF.Cos(y * Deg2Rad / 2f));
            Quaternion qz = new Quaternion(0f, 0f, MathF.Sin(z * Deg2Rad / 2f), MathF.Cos(z * Deg2Rad / 2f));
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        public Vector3 eulerAngles
        {
            get
            {
                float sinX = Mathf.Clamp(2f * (w * x - y * z), -1f, 1f);
                float ex = MathF.Asin(sinX);
                float ey = MathF.Atan2(2f * (w * y + x * z), 1f - 2f * (x * x + y * y));
                float ez = MathF.Atan2(2f * (w * z + x * y), 1f - 2f * (x * x + z * z));
                return new Vector3(Wrap(ex / Deg2Rad), Wrap(ey / Deg2Rad), Wrap(ez / Deg2Rad));
            }
        }

        private static float Wrap(float degrees)
        {
            float wrapped = degrees % 360f;
            return wrapped < 0f ? wrapped + 360f : wrapped;
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
            var q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t,
                a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
            float length = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static bool operator ==(Quaternion a, Quaternion b) => MathF.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w) > 0.999999f;

        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

        public bool Equals(Quaternion other) => this == other;

        public override bool Equals(object other) => other is Quaternion q && this == q;

        public override int GetHashCode() => HashCode.Combine(x, y, z, w);
    }
}
