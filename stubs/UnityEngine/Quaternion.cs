// Stand-in for the Unity engine's Quaternion: a rotation, made from Euler angles and blended by Lerp.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion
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
        public static Quaternion Euler(Vector3 euler)
        {
            Quaternion qx = new Quaternion(MathF.Sin(euler.x * Deg2Rad / 2f), 0f, 0f, MathF.Cos(euler.x * Deg2Rad / 2f));
            Quaternion qy = new Quaternion(0f, MathF.Sin(euler.y * Deg2Rad / 2f), 0f, MathF.Cos(euler.y * Deg2Rad / 2f));
            Quaternion qz = new Quaternion(0f, 0f, MathF.Sin(euler.z * Deg2Rad / 2f), MathF.Cos(euler.z * Deg2Rad / 2f));
            return qy * qx * qz;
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
    }
}
