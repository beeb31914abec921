// Stand-in for Unity's built-in components and assets (Camera, Animator, AudioSource, TextMesh,
// renderers, materials, textures, particles, Rigidbody, colliders): a plain replacement that keeps
// their state; there is no renderer, mixer or animation player behind them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.s_Objects)
                {
                    var camera = go.GetComponent<Camera>();
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy && camera && camera.enabled) return camera;
                }
                return null;
            }
        }

        // Orthographic: 100 pixels to a unit, the screen centre on the camera's position.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position + transform.right * ((position.x - Screen.width / 2) / 100f)
                           + transform.up * ((position.y - Screen.height / 2) / 100f), transform.forward);
        }

        internal Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 offset = point - transform.position;
            return new Vector3(Screen.width / 2 + Vector3.Dot(offset, transform.right) * 100,
                               Screen.height / 2 + Vector3.Dot(offset, transform.up) * 100, Vector3.Dot(offset, transform.forward));
        }
    }

    public struct AnimatorClipInfo { }

    public class Animator : Behaviour
    {
        internal string m_State;
        internal Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        public void Play(string stateName) { m_State = stateName; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public void SetBool(string name, bool value) { m_Parameters[name] = value; }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            // Gives one empty clip info once a state has been played; Unity returns the playing
            // state's clips, each with its clip and weight.
            return new AnimatorClipInfo[m_State == null ? 0 : 1];
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() { Sound(clip); }
        /// <summary>
        /// Stop has no effect in this stub; in Unity it stops the source's playing clip.
        /// </summary>
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { Sound(clip); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Sound(clip); }

        static void Sound(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        internal byte[] m_Data;
    }

    public class Material : Object
    {
        internal Color m_Color = Color.white;
        public Texture mainTexture;

        public void SetColor(string name, Color value)
        {
            // Only _Color is kept and any other property name is dropped; Unity's SetColor stores
            // the colour under whatever name is given.
            if (name == "_Color") m_Color = value;
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }

    public class Rigidbody : Component
    {
        internal Vector3 m_Force;
        public Vector3 velocity;
        public float mass = 1;

        // Taken as force over the next physics step.
        public void AddForce(Vector3 force) { m_Force += force; }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    // Always axis-aligned in the world: the object's rotation is not applied.
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 Center { get { return transform.TransformPoint(center); } }
        internal Vector3 Extents { get { Vector3 s = Vector3.Scale(transform.lossyScale, size) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
        internal Vector3 Min { get { return Center - Extents; } }
        internal Vector3 Max { get { return Center + Extents; } }
    }

    public class Collision
    {
        internal Collision(Collider other) { collider = other; gameObject = other.gameObject; }

        public Collider collider { get; private set; }
        public GameObject gameObject { get; private set; }
    }
}
