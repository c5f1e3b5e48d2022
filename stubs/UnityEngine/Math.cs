// Stand-in for the Unity engine (not Unity itself): the vector, rotation and colour types that the
// scripts use. The game is 2D, so a rotation is an angle about the z axis alone.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 right => new Vector2(1, 0);

        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        /// <summary>This vector turned counter-clockwise by the given degrees.</summary>
        internal Vector2 Turned(float degrees)
        {
            double r = degrees * Math.PI / 180;
            return new Vector2((float)(x * Math.Cos(r) - y * Math.Sin(r)), (float)(x * Math.Sin(r) + y * Math.Cos(r)));
        }
    }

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
    }

    public struct Quaternion
    {
        internal float angle;

        public Vector3 eulerAngles => new Vector3(0, 0, ((angle % 360) + 360) % 360);
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }
}
