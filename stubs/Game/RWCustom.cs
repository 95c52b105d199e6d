// Stand-in for the game's RWCustom namespace: the Custom math/colour helpers and the IntVector2 tile struct.
using System;
using UnityEngine;

namespace RWCustom
{
    public static class Custom
    {
        /// <summary>The running game; the host sets it.</summary>
        public static RainWorld rainWorld;

        /// <summary>The fractional part: f - floor(f), always from 0 to 1.</summary>
        public static float Decimal(float f) => f - Mathf.Floor(f);

        /// <summary>Maps val from [fromA, fromB] onto [toA, toB], clamped to the ends.</summary>
        public static float LerpMap(float val, float fromA, float fromB, float toA, float toB)
        {
            return Mathf.Lerp(toA, toB, Mathf.InverseLerp(fromA, fromB, val));
        }

        /// <summary>As LerpMap, with the 0..1 position raised to exponent first.</summary>
        public static float LerpMap(float val, float fromA, float fromB, float toA, float toB, float exponent)
        {
            return Mathf.Lerp(toA, toB, Mathf.Pow(Mathf.InverseLerp(fromA, fromB, val), exponent));
        }

        /// <summary>Maps val from [min, max] to 0..1, raises it to exponent and maps it back to [min, max].</summary>
        public static float ExponentMap(float val, float min, float max, float exponent)
        {
            return Mathf.Lerp(min, max, Mathf.Pow(Mathf.InverseLerp(min, max, val), exponent));
        }

        /// <summary>Lerps from towards to by lerp, then steps it a further tick towards to (never past it).</summary>
        public static float LerpAndTick(float from, float to, float lerp, float tick)
        {
            from = Mathf.Lerp(from, to, lerp);
            if (from < to) return Mathf.Min(from + tick, to);
            return Mathf.Max(from - tick, to);
        }

        /// <summary>
        /// Pulls a value in -1..1 towards 1 (influence above 0) or -1 (below 0), by the size of the
        /// influence; the result stays in -1..1.
        /// </summary>
        public static float MinusOneToOneRangeFloatInfluence(float value, float influence)
        {
            if (influence > 0f) return value + (1f - value) * influence;
            return value + (value + 1f) * influence;
        }

        /// <summary>
        /// A random value around baseValue, at most maxDeviation away, clamped to 0..1. Small k
        /// keeps it close to baseValue (the spread is |r|^(1/k) for a uniform r in -1..1).
        /// </summary>
        public static float ClampedRandomVariation(float baseValue, float maxDeviation, float k)
        {
            float r = UnityEngine.Random.value * 2f - 1f;
            float spread = Mathf.Pow(Mathf.Abs(r), 1f / Mathf.Max(k, 1E-05f)) * Mathf.Sign(r);
            return Mathf.Clamp01(baseValue + spread * maxDeviation);
        }

        /// <summary>The unit vector at deg degrees: 0 points up (0, 1), 90 points right (1, 0).</summary>
        public static Vector2 DegToVec(float deg)
        {
            float rad = deg * Mathf.PI / 180f;
            return new Vector2(Mathf.Sin(rad), Mathf.Cos(rad));
        }

        /// <summary>The angle of v in DegToVec's convention, from -180 to 180.</summary>
        public static float VecToDeg(Vector2 v)
        {
            return (float)(Math.Atan2(v.x, v.y) * 180.0 / Math.PI);
        }

        /// <summary>The angle (VecToDeg convention) of the direction from a to b.</summary>
        public static float AimFromOneVectorToAnother(Vector2 a, Vector2 b) => VecToDeg(b - a);

        /// <summary>The unit vector from a towards b (zero when they coincide).</summary>
        public static Vector2 DirVec(Vector2 a, Vector2 b) => (b - a).normalized;

        /// <summary>The unit vector a quarter turn from v: (-v.y, v.x), normalised.</summary>
        public static Vector2 PerpendicularVector(Vector2 v) => new Vector2(-v.y, v.x).normalized;

        /// <summary>The unit vector a quarter turn from the direction a to b.</summary>
        public static Vector2 PerpendicularVector(Vector2 a, Vector2 b) => PerpendicularVector(DirVec(a, b));

        /// <summary>A random unit vector (uses one UnityEngine.Random.value).</summary>
        public static Vector2 RNV() => DegToVec(UnityEngine.Random.value * 360f);

        public static float Dist(Vector2 a, Vector2 b) => Vector2.Distance(a, b);

        /// <summary>HSL (each 0..1; the hue wraps) to an opaque RGB colour.</summary>
        public static Color HSL2RGB(float h, float s, float l) => HSL2RGB(h, s, l, 1f);

        public static Color HSL2RGB(float h, float s, float l, float a)
        {
            h = Decimal(h);
            if (s <= 0f) return new Color(l, l, l, a);
            float q = l < 0.5f ? l * (1f + s) : l + s - l * s;
            float p = 2f * l - q;
            return new Color(HueToChannel(p, q, h + 1f / 3f), HueToChannel(p, q, h), HueToChannel(p, q, h - 1f / 3f), a);
        }

        private static float HueToChannel(float p, float q, float t)
        {
            t = Decimal(t);
            if (t < 1f / 6f) return p + (q - p) * 6f * t;
            if (t < 0.5f) return q;
            if (t < 2f / 3f) return p + (q - p) * (2f / 3f - t) * 6f;
            return p;
        }

        /// <summary>An RGB colour to (hue, saturation, lightness), each 0..1; alpha is ignored.</summary>
        public static Vector3 RGB2HSL(Color color)
        {
            float r = color.r;
            float g = color.g;
            float b = color.b;
            float max = Math.Max(r, Math.Max(g, b));
            float min = Math.Min(r, Math.Min(g, b));
            float l = (max + min) / 2f;
            if (max == min) return new Vector3(0f, 0f, l);
            float d = max - min;
            float s = l > 0.5f ? d / (2f - max - min) : d / (max + min);
            float h;
            if (max == r) h = (g - b) / d + (g < b ? 6f : 0f);
            else if (max == g) h = (b - r) / d + 2f;
            else h = (r - g) / d + 4f;
            return new Vector3(h / 6f, s, l);
        }
    }

    /// <summary>Extension helpers of the game's RWCustom namespace (the mod imports it with using static).</summary>
    public static class RWCustomExtensions
    {
        /// <summary>The index of the first element equal to item, or -1.</summary>
        public static int IndexfOf<T>(this T[] array, T item) => Array.IndexOf(array, item);
    }

    /// <summary>A whole-number 2D position, used for room tiles and throw directions.</summary>
    public struct IntVector2 : IEquatable<IntVector2>
    {
        public int x;
        public int y;

        public IntVector2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public Vector2 ToVector2() => new Vector2(x, y);

        /// <summary>The straight-line distance to other.</summary>
        public float FloatDist(IntVector2 other) => (ToVector2() - other.ToVector2()).magnitude;

        public static IntVector2 operator +(IntVector2 a, IntVector2 b) => new IntVector2(a.x + b.x, a.y + b.y);
        public static IntVector2 operator -(IntVector2 a, IntVector2 b) => new IntVector2(a.x - b.x, a.y - b.y);
        public static IntVector2 operator *(IntVector2 a, int f) => new IntVector2(a.x * f, a.y * f);
        public static bool operator ==(IntVector2 a, IntVector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(IntVector2 a, IntVector2 b) => !(a == b);

        public bool Equals(IntVector2 other) => this == other;
        public override bool Equals(object obj) => obj is IntVector2 other && this == other;
        public override int GetHashCode() => x * 7919 + y;
        public override string ToString() => "(" + x + ", " + y + ")";
    }
}
