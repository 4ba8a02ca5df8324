// Stand-in for the Unity engine (namespace UnityEngine), not the engine: the vector, rotation,
// colour and random-number types that the game's scripts call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0, 0); } }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 operator *(Vector3 v, float d) { return new Vector3(v.x * d, v.y * d, v.z * d); }

        // Moves current toward target by at most maxDistanceDelta, never past it.
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
            float d = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
            if (d <= maxDistanceDelta || d == 0)
                return target;
            float k = maxDistanceDelta / d;
            return new Vector3(current.x + dx * k, current.y + dy * k, current.z + dz * k);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        internal static Quaternion mul(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        // Degrees about z, then x, then y, as the engine applies Euler angles.
        internal static Quaternion euler(Vector3 e)
        {
            return mul(mul(axis(0, 1, 0, e.y), axis(1, 0, 0, e.x)), axis(0, 0, 1, e.z));
        }

        static Quaternion axis(float x, float y, float z, float degrees)
        {
            double h = degrees * Math.PI / 360;
            float s = (float)Math.Sin(h);
            return new Quaternion(x * s, y * s, z * s, (float)Math.Cos(h));
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static bool operator ==(Color p, Color q) { return p.r == q.r && p.g == q.g && p.b == q.b && p.a == q.a; }
        public static bool operator !=(Color p, Color q) { return !(p == q); }
        public override bool Equals(object o) { return o is Color c && this == c; }
        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public static class Random
    {
        // The generator's whole state, a value: putting a kept one back gives the same rolls again.
        public struct State { internal ulong s; }

        public static State state = new State { s = (ulong)System.Random.Shared.NextInt64() };

        // Reseeding gives the same rolls again.
        public static int seed { set { state.s = (ulong)value; } }

        // max is excluded; min comes back when the range is empty. A splitmix64 step.
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            ulong z = state.s += 0x9E3779B97F4A7C15UL;
            z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
            z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
            return min + (int)((z ^ (z >> 31)) % (ulong)((long)max - min));
        }
    }
}
