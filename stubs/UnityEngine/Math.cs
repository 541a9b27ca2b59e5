// Stand-in for Unity's engine: vectors, rotations, colours and the other values that the scripts compute with.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float _x, float _y)
        {
            x = _x;
            y = _y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 left => new Vector2(-1, 0);

        public static Vector2 operator +(Vector2 _a, Vector2 _b) => new Vector2(_a.x + _b.x, _a.y + _b.y);
        public static Vector2 operator *(Vector2 _a, float _d) => new Vector2(_a.x * _d, _a.y * _d);
        public static implicit operator Vector2(Vector3 _v) => new Vector2(_v.x, _v.y);
        public static implicit operator Vector3(Vector2 _v) => new Vector3(_v.x, _v.y);
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float _x, float _y, float _z = 0)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public static Vector3 zero => new Vector3(0, 0);
        public static Vector3 right => new Vector3(1, 0);
        public static Vector3 left => new Vector3(-1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 _a, Vector3 _b) => new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
        public static Vector3 operator -(Vector3 _a, Vector3 _b) => new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
        public static Vector3 operator *(Vector3 _a, float _d) => new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);
        // Equal when closer than 1e-5, as Unity compares them
        public static bool operator ==(Vector3 _a, Vector3 _b) => (_a - _b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 _a, Vector3 _b) => !(_a == _b);
        /// <summary>
        /// Equals uses the tolerant == here and every vector hashes to 0, whereas Unity's Equals
        /// compares components exactly and its hash is built from them.
        /// </summary>
        public override bool Equals(object _other) => _other is Vector3 other && this == other;
        public override int GetHashCode() => 0;
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";

        public static Vector3 Scale(Vector3 _a, Vector3 _b) => new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z);
        public static Vector3 Cross(Vector3 _a, Vector3 _b) => new Vector3(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x);

        public static Vector3 MoveTowards(Vector3 _current, Vector3 _target, float _maxDistanceDelta)
        {
            Vector3 difference = _target - _current;
            float distance = difference.magnitude;
            return distance <= _maxDistanceDelta || distance == 0 ? _target : _current + difference * (_maxDistanceDelta / distance);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float _x, float _y, float _z, float _w)
        {
            x = _x;
            y = _y;
            z = _z;
            w = _w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Unity's order: about z, then x, then y.
        public static Quaternion Euler(float _x, float _y, float _z) => Axis(new Vector3(0, 1), _y) * Axis(new Vector3(1, 0), _x) * Axis(new Vector3(0, 0, 1), _z);
        public static Quaternion Euler(Vector3 _euler) => Euler(_euler.x, _euler.y, _euler.z);

        public Vector3 eulerAngles
        {
            get
            {
                float angleX = (float)Math.Asin(Mathf.Clamp(-2 * (y * z - w * x), -1, 1));
                float angleY = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                float angleZ = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(angleX), Degrees(angleY), Degrees(angleZ));
            }
        }

        public static Quaternion operator *(Quaternion _a, Quaternion _b)
        {
            return new Quaternion(_a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y, _a.w * _b.y - _a.x * _b.z + _a.y * _b.w + _a.z * _b.x,
                _a.w * _b.z + _a.x * _b.y - _a.y * _b.x + _a.z * _b.w, _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
        }

        public static Vector3 operator *(Quaternion _rotation, Vector3 _point)
        {
            Vector3 axis = new Vector3(_rotation.x, _rotation.y, _rotation.z);
            Vector3 twice = Vector3.Cross(axis, _point) * 2;
            return _point + twice * _rotation.w + Vector3.Cross(axis, twice);
        }

        public static bool operator ==(Quaternion _a, Quaternion _b) => Dot(_a, _b) > 1 - 1e-6f;
        public static bool operator !=(Quaternion _a, Quaternion _b) => !(_a == _b);
        /// <summary>
        /// Equals is the tolerant == here, while Unity's Quaternion.Equals compares components
        /// exactly.
        /// </summary>
        public override bool Equals(object _other) => _other is Quaternion other && this == other;
        public override int GetHashCode() => 0;

        public static Quaternion Inverse(Quaternion _rotation) => new Quaternion(-_rotation.x, -_rotation.y, -_rotation.z, _rotation.w);

        public static Quaternion Slerp(Quaternion _a, Quaternion _b, float _t)
        {
            _t = Mathf.Clamp(_t, 0, 1);
            float dot = Dot(_a, _b), sign = dot < 0 ? -1 : 1;
            float angle = (float)Math.Acos(Math.Min(dot * sign, 1));
            float from = 1 - _t, to = _t;
            if (angle > 1e-4f)
            {
                from = (float)(Math.Sin((1 - _t) * angle) / Math.Sin(angle));
                to = (float)(Math.Sin(_t * angle) / Math.Sin(angle));
            }
            to *= sign;
            return new Quaternion(from * _a.x + to * _b.x, from * _a.y + to * _b.y, from * _a.z + to * _b.z, from * _a.w + to * _b.w);
        }

        public static Quaternion RotateTowards(Quaternion _from, Quaternion _to, float _maxDegreesDelta)
        {
            float angle = (float)Math.Acos(Math.Min(Math.Abs(Dot(_from, _to)), 1)) * 2 * Mathf.Rad2Deg;
            // A negative step is clamped to no turn by Slerp here, where Unity's RotateTowards
            // turns away from the target.
            return angle < 1e-3f || _maxDegreesDelta >= angle ? _to : Slerp(_from, _to, _maxDegreesDelta / angle);
        }

        private static float Dot(Quaternion _a, Quaternion _b) => _a.x * _b.x + _a.y * _b.y + _a.z * _b.z + _a.w * _b.w;
        private static float Degrees(float _radians) => (_radians * Mathf.Rad2Deg % 360 + 360) % 360;

        private static Quaternion Axis(Vector3 _axis, float _degrees)
        {
            float half = _degrees * Mathf.Deg2Rad / 2, sine = (float)Math.Sin(half);
            return new Quaternion(_axis.x * sine, _axis.y * sine, _axis.z * sine, (float)Math.Cos(half));
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float _r, float _g, float _b, float _a = 1)
        {
            r = _r;
            g = _g;
            b = _b;
            a = _a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public override string ToString() => $"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})";
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float _x, float _y, float _width, float _height)
        {
            x = _x;
            y = _y;
            width = _width;
            height = _height;
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask _mask) => _mask.value;
        public static implicit operator LayerMask(int _value) => new LayerMask { value = _value };
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI), Deg2Rad = (float)(Math.PI / 180);

        /// <summary>
        /// Agrees with Unity while min is at most max. With the bounds reversed it always gives
        /// min, so Clamp(5, 2, 1) is 2 here but 1 in Unity.
        /// </summary>
        public static float Clamp(float _value, float _min, float _max) => Math.Max(_min, Math.Min(_max, _value));
        public static float Min(float _a, float _b) => Math.Min(_a, _b);
        public static float Max(float _a, float _b) => Math.Max(_a, _b);
        public static float Atan2(float _y, float _x) => (float)Math.Atan2(_y, _x);
    }

    public static class Random
    {
        internal static System.Random generator;

        // Max excluded for whole numbers, included for floats, as Unity's.
        public static int Range(int _min, int _max) => generator.Next(_min, _max);
        public static float Range(float _min, float _max) => _min + (float)generator.NextDouble() * (_max - _min);
    }
}

namespace Unity.Mathematics
{
#pragma warning disable CS8981
    public struct quaternion
    {
        private UnityEngine.Quaternion value;

        public static quaternion identity => new quaternion { value = UnityEngine.Quaternion.identity };

        public static implicit operator UnityEngine.Quaternion(quaternion _rotation) => _rotation.value;
    }
}
