// Stand-in for Unity's rendering, animation, audio and camera components, written for this project (plain data holders on .NET).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        private Material mat;
        [System.NonSerialized] private Material own;
        public bool enabled { get; set; } = true;

        // Like Unity, the getter hands out this renderer's own copy, so edits never reach an assigned/shared material.
        public Material material
        {
            get
            {
                if (!ReferenceEquals(own, mat) || own == null)
                {
                    Material m = new Material();
                    if ((object)mat != null)
                    {
                        // The copy keeps the plain name; Unity names its instanced material with
                        // an " (Instance)" suffix.
                        m.name = mat.name;
                        m.color = mat.color;
                        m.mainTextureOffset = mat.mainTextureOffset;
                    }
                    mat = own = m;
                }
                return mat;
            }
            set { mat = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        private List<Vector3> points = new List<Vector3>();

        public void SetPosition(int index, Vector3 position)
        {
            while (points.Count <= index)
            {
                points.Add(Vector3.zero);
            }
            points[index] = position;
        }
    }

    public class Sprite : Object { }

    public class Mesh : Object { }

    public class AudioClip : Object { }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Both do nothing here; Unity starts and stops emission.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Parameters are discarded here; Unity stores them on the controller and drives
        /// transitions from them.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { }
        public void SetBool(string name, bool value) { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Always projects orthographically; a Unity camera defaults to perspective.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = transform.InverseTransformPoint(position);
            return new Vector3(l.x / (2f * orthographicSize * aspect) + 0.5f, l.y / (2f * orthographicSize) + 0.5f, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float vx = position.x / Screen.width, vy = position.y / Screen.height;
            return transform.TransformPoint(new Vector3((vx - 0.5f) * 2f * orthographicSize * aspect, (vy - 0.5f) * 2f * orthographicSize, position.z));
        }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public static class RenderSettings
    {
        public static float fogEndDistance { get; set; } = 300f;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
