// A plain stand-in for the Unity engine's value, 2D physics, sound and sprite types; it is not Unity's
// code. Physics types are plain data: nothing is simulated. Sounds and particles play one second
// (blank placeholder clips) unless they loop.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        static double Dot(Vector3 a, Vector3 b) => (double)a.x * b.x + (double)a.y * b.y + (double)a.z * b.z;

        /// <summary>In degrees, 0 to 180; 0 when either vector is zero.</summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            double lengths = Math.Sqrt(Dot(from, from) * Dot(to, to));
            return lengths == 0 ? 0 : (float)(Math.Acos(Math.Clamp(Dot(from, to) / lengths, -1, 1)) * 180 / Math.PI);
        }

        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The upper bound is exclusive.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public Vector2 velocity;

        public void AddForce(Vector2 force)
        {
            // The force is added to velocity whole, while Unity's AddForce in its default mode
            // applies the force over the physics step and divides it by the body's mass.
            velocity += force;
        }
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D { }

    public class BoxCollider2D : Collider2D { }

    /// <summary>Seen from the object that receives it: otherCollider is its own collider.</summary>
    public class Collision2D
    {
        public Collider2D collider;
        public Collider2D otherCollider;
        public Transform transform => collider.transform;
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }

    public class WheelJoint2D : Behaviour
    {
        public bool useMotor;
        public JointMotor2D motor;
    }

    /// <summary>Play does nothing while the source is disabled or its object or a parent inactive.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool loop;
        float end;

        public bool isPlaying => Time.unscaledTime < end && enabled && gameObject.activeInHierarchy;

        public void Play()
        {
            if (enabled && gameObject.activeInHierarchy)
            {
                end = loop ? float.MaxValue : Time.unscaledTime + 1;
            }
        }

        public void Stop()
        {
            end = 0;
        }
    }

    public class ParticleSystem : Component
    {
        float end;

        public bool isPlaying => Time.unscaledTime < end;

        public void Play()
        {
            end = Time.unscaledTime + 1;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color32 color;
    }

    public class Sprite : Object { }
}
