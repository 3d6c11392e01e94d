// Part of the stand-in for the Unity engine: camera, renderers, materials, sprites, lights and a parameter-keeping Animator.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }

        public static Camera main => Engine.SceneObjects()
            .Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);

        public Ray ScreenPointToRay(Vector3 pos)
        {
            // Assumes a fixed 1920 by 1080 screen and a 60 degree field of view, while Unity uses
            // the camera's own pixel size and fieldOfView.
            const float width = 1920, height = 1080, fieldOfView = 60;
            float t = MathF.Tan(fieldOfView * 0.017453292f / 2);
            Vector3 local = new Vector3((pos.x / width * 2 - 1) * t * width / height, (pos.y / height * 2 - 1) * t, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        /// <summary>
        /// This is kept apart from the names set by SetColor, while Unity ties color to the main
        /// colour property such as _Color.
        /// </summary>
        public Color color { get; set; } = Color.white;
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.black;
    }

    public class Renderer : Component
    {
        Material ownMaterial;
        public Material material { get => ownMaterial ??= new Material(); set => ownMaterial = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    // A sprite is art: here a blank placeholder that only has a name.
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1;
    }

    public class AnimationClip : Object { }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    // Keeps parameters and the state last played; no clips, motion or events.
    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        internal string state;
        internal float stateTime;
        public bool applyRootMotion { get; set; }

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0;
        public void SetInteger(string name, int value) => parameters[name] = value;

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0;
        }

        /// <summary>
        /// Ignores layerIndex and just reports stateTime, which Play resets to 0; Unity reads the
        /// running state of the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = stateTime };

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            state == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = new AnimationClip { name = state } } };
    }
}
