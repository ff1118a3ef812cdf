// Stand-in for the Unity engine's assets and effects (Sprite, Font, GUIStyle, ParticleSystem, AudioClip,
// AudioSource) and for Physics2D's box colliders and raycasts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class GUIStyle { }

    public class Font : Object
    {
        /// <summary>
        /// The font files of this machine, by file name.
        /// </summary>
        public static string[] GetOSInstalledFontNames()
        {
            // Only the usual Linux and Unix font folders are scanned, and font file names are
            // returned where Unity returns font names, so a file named unlike its font will not
            // match.
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return new[] { "/usr/share/fonts", "/usr/local/share/fonts", Path.Combine(home, ".fonts"), Path.Combine(home, ".local/share/fonts") }
                .Where(Directory.Exists)
                .SelectMany(_dir => Directory.GetFiles(_dir, "*.*", SearchOption.AllDirectories))
                .Where(_file => _file.EndsWith(".ttf") || _file.EndsWith(".otf") || _file.EndsWith(".ttc"))
                .Select(Path.GetFileNameWithoutExtension)
                .ToArray();
        }

        public static Font CreateDynamicFontFromOSFont(string _name, int _size)
        {
            // The size is ignored and the font holds only its name, unlike Unity, which builds a
            // dynamic font from the OS font.
            return new Font { name = _name };
        }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            /// <summary>
            /// Fixed at one second whatever the system's settings, unlike Unity, where the duration
            /// is set per system; a looping system here still stops playing after one second.
            /// </summary>
            public float duration { get { return 1f; } }
        }

        private float mStartTime = float.NegativeInfinity;

        public MainModule main { get { return new MainModule(); } }
        public bool isPlaying { get { return Time.time - mStartTime < main.duration; } }

        public void Play() { mStartTime = Time.time; }
        public void Stop() { mStartTime = float.NegativeInfinity; }
    }

    /// <summary>
    /// A blank clip placeholder; it plays for one second.
    /// </summary>
    public class AudioClip : Object
    {
        public float length { get { return 1f; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        private float mStartTime;
        private float mPausedAt = -1f;
        private bool bPlaying;

        public bool isPlaying
        {
            get { return bPlaying && mPausedAt < 0f && clip != null && (loop || Time.time - mStartTime < clip.length); }
        }

        public float time { get { return bPlaying && clip != null ? ((mPausedAt >= 0f ? mPausedAt : Time.time) - mStartTime) % clip.length : 0f; } }

        /// <summary>
        /// Nothing is heard: the clip's name is printed.
        /// </summary>
        public void Play()
        {
            Console.WriteLine("sound " + clip?.name);
            bPlaying = true;
            mPausedAt = -1f;
            mStartTime = Time.time;
        }

        public void Stop() { bPlaying = false; mPausedAt = -1f; }
        public void Pause() { if (isPlaying) mPausedAt = Time.time; }

        public void UnPause()
        {
            if (mPausedAt >= 0f)
            {
                mStartTime += Time.time - mPausedAt;
                mPausedAt = -1f;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Vector2 normal;
        public Vector2 point;

        public Transform transform { get { return collider == null ? null : collider.transform; } }

        public static implicit operator bool(RaycastHit2D _hit) { return _hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest active box on a layer of the mask that the ray meets within the distance. Boxes are
        /// axis-aligned in world space; a ray that starts inside a box hits it at distance 0.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 _origin, Vector2 _direction, float _distance, int _layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            Vector2 dir = _direction.normalized;
            // Only BoxCollider2D is tested, so circle, polygon and other 2D colliders are never
            // hit, unlike Unity's Raycast.
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if (!box.enabled || (_layerMask & (1 << box.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 scale = box.transform.lossyScale;
                Vector2 centre = (Vector2)box.transform.position + box.offset;
                Vector2 half = new Vector2(box.size.x * Math.Abs(scale.x), box.size.y * Math.Abs(scale.y)) / 2f;
                float enter = 0f;
                float leave = _distance;
                Vector2 normal = -dir;
                bool bHit = true;
                for (int axis = 0; axis < 2 && bHit; ++axis)
                {
                    float o = axis == 0 ? _origin.x : _origin.y;
                    float d = axis == 0 ? dir.x : dir.y;
                    float min = (axis == 0 ? centre.x - half.x : centre.y - half.y);
                    float max = (axis == 0 ? centre.x + half.x : centre.y + half.y);
                    if (Math.Abs(d) < 1E-08f)
                    {
                        bHit = o >= min && o <= max;
                        continue;
                    }
                    float t1 = (min - o) / d;
                    float t2 = (max - o) / d;
                    float sign = -1f;
                    if (t1 > t2)
                    {
                        float t = t1;
                        t1 = t2;
                        t2 = t;
                        sign = 1f;
                    }
                    if (t1 > enter)
                    {
                        enter = t1;
                        normal = axis == 0 ? new Vector2(sign, 0f) : new Vector2(0f, sign);
                    }
                    leave = Math.Min(leave, t2);
                    bHit = enter <= leave;
                }
                if (bHit && (best.collider == null || enter < best.distance))
                {
                    best = new RaycastHit2D { collider = box, distance = enter, normal = normal, point = _origin + dir * enter };
                }
            }
            return best;
        }
    }
}
