// Stand-in for the Unity engine, not Unity itself: the built-in components that the game's
// scripts call (2D colliders, animator, audio, renderers, camera), written from those calls.
// Nothing is rendered or heard; each keeps the state that the scripts set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 Size
        {
            get { return new Vector2(0, 0); }
        }

        internal Rect WorldBox()
        {
            Vector3 scale = this.transform.lossyScale;
            Vector3 center = this.transform.position + Vector3.Scale(scale, this.offset);
            float hx = Math.Abs(this.Size.x * scale.x) / 2, hy = Math.Abs(this.Size.y * scale.y) / 2;
            return new Rect { xMin = center.x - hx, xMax = center.x + hx, yMin = center.y - hy, yMax = center.y + hy };
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Size
        {
            get { return this.size; }
        }
    }

    /// <summary>
    /// Keeps its parameters. The host may name an animation event: a message sent to the
    /// object's scripts some time after a bool parameter turns true, as a clip's event would.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        [SerializeField]
        private List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(string boolParameter, float delay, string message)
        {
            this.events.Add(new AnimationEvent { parameter = boolParameter, delay = delay, message = message });
        }

        public void SetBool(string name, bool value)
        {
            this.parameters[name] = value;
            foreach (var e in this.events)
            {
                if (value && e.parameter == name)
                    Engine.Schedule(this.gameObject, null, e.message, e.delay);
            }
        }

        [Serializable]
        private class AnimationEvent
        {
            public string parameter;
            public float delay;
            public string message;
        }

        public bool GetBool(string name) => this.parameters.TryGetValue(name, out var v) && (bool)v;

        public void SetFloat(string name, float value) => this.parameters[name] = value;

        public float GetFloat(string name) => this.parameters.TryGetValue(name, out var v) ? (float)v : 0;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            this.isPlaying = true;
            if (!AudioListener.pause)
                Debug.Log("[Audio] " + this.name + " plays");
        }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public class Material
    {
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Vector2 GetTextureScale(string name) => new Vector2(1, 1);

        public Vector2 GetTextureOffset(string name) => this.offsets.TryGetValue(name, out var v) ? v : new Vector2(0, 0);

        public void SetTextureOffset(string name, Vector2 value) => this.offsets[name] = value;
    }

    public class Renderer : Component
    {
        private Material instance;

        /// <summary>
        /// This renderer's own material.
        /// </summary>
        public Material material
        {
            get { return this.instance ?? (this.instance = new Material()); }
            set { this.instance = value; }
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }
}
