// Stand-in for the Unity engine: vectors, colours, maths and the built-in components.
using System;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Any index other than 0 or 1 gives z here, whereas Unity throws IndexOutOfRangeException
        /// outside 0 to 2.
        /// </summary>
        public float this[int index] => index == 0 ? x : index == 1 ? y : z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public float magnitude => Mathf.Sqrt(x * x + y * y);
    }

    public struct Quaternion {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b) {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1;
        }

        public override string ToString() => FormattableString.Invariant($"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})");
    }

    public static class Mathf {
        public const float PI = (float)Math.PI;

        public static float Atan(float f) => (float)Math.Atan(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Random {
        static System.Random random = new System.Random();

        public static Vector3 insideUnitSphere {
            get {
                Vector3 v;
                do {
                    v = new Vector3(Next(), Next(), Next());
                } while (v.x * v.x + v.y * v.y + v.z * v.z > 1);
                return v;
            }
        }

        static float Next() => (float)(random.NextDouble() * 2 - 1);
    }

    public class SpriteRenderer : Component {
        public Color color = new Color(1, 1, 1);
    }

    public class Rigidbody2D : Component {
        public Vector3 velocity;

        /// <summary>
        /// Only velocity moves the body here, with no gravity, drag or mass, whereas a Unity
        /// Rigidbody2D falls under gravity by default.
        /// </summary>
        internal override void Tick(float deltaTime) {
            transform.position += velocity * deltaTime;
        }
    }

    public class Collider2D : Component {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(Collider2D other) {
            Vector3 d = transform.position - other.transform.position;
            return Math.Abs(d.x) < (size.x + other.size.x) / 2 && Math.Abs(d.y) < (size.y + other.size.y) / 2;
        }
    }

    public class ParticleSystem : Component {
        public Color startColor;
    }

    public class AudioSource : Component {
        public float time;
        private bool bPlaying;

        public void Play() {
            bPlaying = true;
        }

        internal override void Tick(float deltaTime) {
            if (bPlaying) {
                time += deltaTime;
            }
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        public string text;
    }
}
