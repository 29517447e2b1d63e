// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>An axis-aligned 2D rectangle given by its minimum corner and size.</summary>
    public struct Rect : IEquatable<Rect>
    {
        private float xValue;
        private float yValue;
        private float widthValue;
        private float heightValue;

        public Rect(float x, float y, float width, float height)
        {
            xValue = x;
            yValue = y;
            widthValue = width;
            heightValue = height;
        }

        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y)
        {
        }

        public float x { get { return xValue; } set { xValue = value; } }
        public float y { get { return yValue; } set { yValue = value; } }
        public float width { get { return widthValue; } set { widthValue = value; } }
        public float height { get { return heightValue; } set { heightValue = value; } }

        /// <summary>The minimum corner.</summary>
        public Vector2 position
        {
            get { return new Vector2(xValue, yValue); }
            set { xValue = value.x; yValue = value.y; }
        }

        public Vector2 size
        {
            get { return new Vector2(widthValue, heightValue); }
            set { widthValue = value.x; heightValue = value.y; }
        }

        public Vector2 center
        {
            get { return new Vector2(xValue + widthValue / 2f, yValue + heightValue / 2f); }
        }

        /// <summary>
        /// xMin, xMax, yMin and yMax here always give the smaller and larger edge and have no
        /// setters, unlike Unity, where xMin returns x, xMax returns x + width and all four can be
        /// set; for x 10 and width -4 this stub gives xMin 6 and xMax 10 where Unity gives 10 and
        /// 6, so Contains here accepts x 8 while Unity's Contains(Vector2) accepts no point.
        /// </summary>
        public float xMin { get { return Math.Min(xValue, xValue + widthValue); } }
        public float xMax { get { return Math.Max(xValue, xValue + widthValue); } }
        public float yMin { get { return Math.Min(yValue, yValue + heightValue); } }
        public float yMax { get { return Math.Max(yValue, yValue + heightValue); } }

        /// <summary>True when the point is inside (min edges included, max edges excluded).</summary>
        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        /// <summary>True when the point's x and y are inside.</summary>
        public bool Contains(Vector3 point)
        {
            return Contains(new Vector2(point.x, point.y));
        }

        public static bool operator ==(Rect a, Rect b)
        {
            return a.xValue == b.xValue && a.yValue == b.yValue && a.widthValue == b.widthValue && a.heightValue == b.heightValue;
        }

        public static bool operator !=(Rect a, Rect b)
        {
            return !(a == b);
        }

        public bool Equals(Rect other)
        {
            return this == other;
        }

        public override bool Equals(object other)
        {
            return other is Rect r && this == r;
        }

        public override int GetHashCode()
        {
            return xValue.GetHashCode() ^ (widthValue.GetHashCode() << 2) ^ (yValue.GetHashCode() >> 2) ^ (heightValue.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", xValue, yValue, widthValue, heightValue);
        }
    }

    /// <summary>An axis-aligned box given by its centre and size.</summary>
    public struct Bounds : IEquatable<Bounds>
    {
        private Vector3 centerValue;
        private Vector3 extentsValue;

        public Bounds(Vector3 center, Vector3 size)
        {
            centerValue = center;
            extentsValue = size * 0.5f;
        }

        public Vector3 center
        {
            get { return centerValue; }
            set { centerValue = value; }
        }

        public Vector3 size
        {
            get { return extentsValue * 2f; }
            set { extentsValue = value * 0.5f; }
        }

        /// <summary>Half the size.</summary>
        public Vector3 extents
        {
            get { return extentsValue; }
            set { extentsValue = value; }
        }

        public Vector3 min
        {
            get { return centerValue - extentsValue; }
            set { SetMinMax(value, max); }
        }

        public Vector3 max
        {
            get { return centerValue + extentsValue; }
            set { SetMinMax(min, value); }
        }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            extentsValue = (max - min) * 0.5f;
            centerValue = min + extentsValue;
        }

        /// <summary>Grows the box to include the point.</summary>
        public void Encapsulate(Vector3 point)
        {
            SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        }

        /// <summary>Grows the box to include another box.</summary>
        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.min);
            Encapsulate(bounds.max);
        }

        /// <summary>True when the point is inside or on the box.</summary>
        public bool Contains(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        public static bool operator ==(Bounds a, Bounds b)
        {
            return a.centerValue == b.centerValue && a.extentsValue == b.extentsValue;
        }

        public static bool operator !=(Bounds a, Bounds b)
        {
            return !(a == b);
        }

        public bool Equals(Bounds other)
        {
            return centerValue.Equals(other.centerValue) && extentsValue.Equals(other.extentsValue);
        }

        public override bool Equals(object other)
        {
            return other is Bounds b && Equals(b);
        }

        public override int GetHashCode()
        {
            return centerValue.GetHashCode() ^ (extentsValue.GetHashCode() << 2);
        }

        public override string ToString()
        {
            return "Center: " + centerValue + ", Extents: " + extentsValue;
        }
    }

    /// <summary>A half-line from an origin along a (normalised) direction.</summary>
    public struct Ray
    {
        private Vector3 originValue;
        private Vector3 directionValue;

        public Ray(Vector3 origin, Vector3 direction)
        {
            originValue = origin;
            directionValue = direction.normalized;
        }

        public Vector3 origin
        {
            get { return originValue; }
            set { originValue = value; }
        }

        public Vector3 direction
        {
            get { return directionValue; }
            set { directionValue = value.normalized; }
        }

        /// <summary>The point at the given distance along the ray.</summary>
        public Vector3 GetPoint(float distance)
        {
            return originValue + directionValue * distance;
        }

        public override string ToString()
        {
            return "Origin: " + originValue + ", Dir: " + directionValue;
        }
    }

    /// <summary>An RGBA colour with float channels 0..1.</summary>
    public struct Color : IEquatable<Color>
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

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }

        public static bool operator ==(Color x, Color y)
        {
            // Colours compare channel by channel with exact float equality here, unlike Unity,
            // whose == treats colours as equal when their RGBA difference is within a small
            // epsilon; Equals is exact in both.
            return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        }

        public static bool operator !=(Color x, Color y)
        {
            return !(x == y);
        }

        public bool Equals(Color other)
        {
            return this == other;
        }

        public override bool Equals(object other)
        {
            return other is Color c && this == c;
        }

        public override int GetHashCode()
        {
            return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }
}
