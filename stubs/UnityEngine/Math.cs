// Stand-in for the Unity engine's value types: vectors, rotations, colours, Mathf, Rect and Random.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float _x, float _y) { x = _x; y = _y; }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 one { get { return new Vector2(1f, 1f); } }

        public float sqrMagnitude { get { return x * x + y * y; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
        public Vector2 normalized { get { float m = magnitude; return m > 1E-05f ? this / m : zero; } }

        public static Vector2 Lerp(Vector2 _a, Vector2 _b, float _t)
        {
            _t = Mathf.Clamp01(_t);
            return new Vector2(_a.x + (_b.x - _a.x) * _t, _a.y + (_b.y - _a.y) * _t);
        }


        public static Vector2 operator +(Vector2 _a, Vector2 _b) { return new Vector2(_a.x + _b.x, _a.y + _b.y); }
        public static Vector2 operator -(Vector2 _a, Vector2 _b) { return new Vector2(_a.x - _b.x, _a.y - _b.y); }
        public static Vector2 operator -(Vector2 _a) { return new Vector2(-_a.x, -_a.y); }
        public static Vector2 operator *(Vector2 _a, float _d) { return new Vector2(_a.x * _d, _a.y * _d); }
        public static Vector2 operator *(float _d, Vector2 _a) { return _a * _d; }
        public static Vector2 operator /(Vector2 _a, float _d) { return new Vector2(_a.x / _d, _a.y / _d); }
        public static bool operator ==(Vector2 _a, Vector2 _b) { return (_a - _b).sqrMagnitude < 1E-10f; }
        public static bool operator !=(Vector2 _a, Vector2 _b) { return !(_a == _b); }
        public static implicit operator Vector3(Vector2 _v) { return new Vector3(_v.x, _v.y, 0f); }
        public static implicit operator Vector2(Vector3 _v) { return new Vector2(_v.x, _v.y); }

        public override bool Equals(object _other) { return _other is Vector2 && this == (Vector2)_other; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
        public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }
        public Vector3(float _x, float _y) { x = _x; y = _y; z = 0f; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1E-05f ? this / m : zero; } }

        public static float Dot(Vector3 _a, Vector3 _b) { return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z; }
        public static Vector3 Scale(Vector3 _a, Vector3 _b) { return new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z); }

        public static Vector3 Reflect(Vector3 _dir, Vector3 _normal)
        {
            return _dir - 2f * Dot(_dir, _normal) * _normal;
        }

        public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
        public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
        public static Vector3 operator -(Vector3 _a) { return new Vector3(-_a.x, -_a.y, -_a.z); }
        public static Vector3 operator *(Vector3 _a, float _d) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
        public static Vector3 operator *(float _d, Vector3 _a) { return _a * _d; }
        public static Vector3 operator /(Vector3 _a, float _d) { return new Vector3(_a.x / _d, _a.y / _d, _a.z / _d); }
        public static bool operator ==(Vector3 _a, Vector3 _b) { return (_a - _b).sqrMagnitude < 1E-10f; }
        public static bool operator !=(Vector3 _a, Vector3 _b) { return !(_a == _b); }

        public override bool Equals(object _other) { return _other is Vector3 && this == (Vector3)_other; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
        public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    /// <summary>
    /// Rotations about the z axis only, kept as an angle in degrees: all the game turns is 2D.
    /// </summary>
    public struct Quaternion
    {
        private float mDegree;

        public static Quaternion identity { get { return new Quaternion(); } }

        public static Quaternion Inverse(Quaternion _q) { return new Quaternion { mDegree = -_q.mDegree }; }

        /// <summary>
        /// The x and y angles are ignored here, so only a turn about z is kept, unlike Unity, whose
        /// Euler rotates about all three axes.
        /// </summary>
        public static Quaternion Euler(float _x, float _y, float _z) { return new Quaternion { mDegree = _z }; }
        public static Quaternion Euler(Vector3 _euler) { return Euler(_euler.x, _euler.y, _euler.z); }

        public static Quaternion operator *(Quaternion _a, Quaternion _b) { return Euler(0f, 0f, _a.mDegree + _b.mDegree); }

        public static Vector3 operator *(Quaternion _q, Vector3 _v)
        {
            float r = _q.mDegree * Mathf.Deg2Rad;
            float c = Mathf.Cos(r);
            float s = Mathf.Sin(r);
            return new Vector3(_v.x * c - _v.y * s, _v.x * s + _v.y * c, _v.z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }
        public Color(float _r, float _g, float _b) : this(_r, _g, _b, 1f) { }

        public static Color white { get { return new Color(1f, 1f, 1f); } }

        /// <summary>
        /// Each channel is compared on its own with Approximately here, unlike Unity, which
        /// compares two colours as four-component vectors by their squared distance.
        /// </summary>
        public static bool operator ==(Color _a, Color _b)
        {
            return Mathf.Approximately(_a.r, _b.r) && Mathf.Approximately(_a.g, _b.g) && Mathf.Approximately(_a.b, _b.b) && Mathf.Approximately(_a.a, _b.a);
        }
        public static bool operator !=(Color _a, Color _b) { return !(_a == _b); }

        public override bool Equals(object _other) { return _other is Color && this == (Color)_other; }
        public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte _r, byte _g, byte _b, byte _a) { r = _r; g = _g; b = _b; a = _a; }

        public static implicit operator Color(Color32 _c) { return new Color(_c.r / 255f, _c.g / 255f, _c.b / 255f, _c.a / 255f); }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float _x, float _y, float _width, float _height) { x = _x; y = _y; width = _width; height = _height; }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Sin(float _f) { return (float)Math.Sin(_f); }
        public static float Cos(float _f) { return (float)Math.Cos(_f); }
        public static float Atan2(float _y, float _x) { return (float)Math.Atan2(_y, _x); }
        public static float Abs(float _f) { return Math.Abs(_f); }
        public static int Abs(int _n) { return Math.Abs(_n); }
        public static float Min(float _a, float _b) { return Math.Min(_a, _b); }
        public static int Min(int _a, int _b) { return Math.Min(_a, _b); }
        public static float Max(float _a, float _b) { return Math.Max(_a, _b); }
        public static int Max(int _a, int _b) { return Math.Max(_a, _b); }
        public static float Clamp(float _f, float _min, float _max) { return _f < _min ? _min : (_f > _max ? _max : _f); }
        public static int Clamp(int _n, int _min, int _max) { return _n < _min ? _min : (_n > _max ? _max : _n); }
        public static float Clamp01(float _f) { return Clamp(_f, 0f, 1f); }
        public static float Lerp(float _a, float _b, float _t) { return _a + (_b - _a) * Clamp01(_t); }
        public static int RoundToInt(float _f) { return (int)Math.Round(_f, MidpointRounding.ToEven); }
        /// <summary>
        /// The tolerance here never drops below 1E-06, so 1E-07 and 5E-07 count as equal, unlike
        /// Unity, whose tolerance is relative to the larger magnitude with a floor of a few float
        /// epsilons.
        /// </summary>
        public static bool Approximately(float _a, float _b) { return Math.Abs(_a - _b) < 1E-06f * Math.Max(1f, Math.Max(Math.Abs(_a), Math.Abs(_b))); }
    }

    public static class Random
    {
        private static System.Random mRandom = new System.Random();

        /// <summary>
        /// The int upper bound is exclusive, the float one inclusive, as in the engine.
        /// </summary>
        public static int Range(int _min, int _max) { return _max <= _min ? _min : mRandom.Next(_min, _max); }
        /// <summary>
        /// NextDouble stays below 1, so the result never reaches _max here, unlike Unity's float
        /// Range, which can return max.
        /// </summary>
        public static float Range(float _min, float _max) { return _min + (float)mRandom.NextDouble() * (_max - _min); }
    }
}
