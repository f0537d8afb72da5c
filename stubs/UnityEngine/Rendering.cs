// Stand-in for UnityEngine.Camera, Renderer, MeshRenderer, SkinnedMeshRenderer, Material, Shader, Texture, RenderTexture,
// RenderTextureFormat, Graphics, Light and ParticleSystem (Unity engine, not available here): they keep what they are given and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // Perspective projection onto the fixed Screen size; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformDirection(position - transform.position);
            float f = (float)(1 / Math.Tan(fieldOfView * Math.PI / 360)) / (p.z == 0 ? 1e-6f : p.z);
            return new Vector3((p.x * f * Screen.height / Screen.width + 1) * 0.5f * Screen.width, (p.y * f + 1) * 0.5f * Screen.height, p.z);
        }
    }

    public class Renderer : Component
    {
        [NonSerialized] Material m_material;

        public bool enabled = true;

        public Material material => m_material ?? (m_material = new Material((Shader)null));

        public void UpdateGIMaterials() { }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (!s_shaders.TryGetValue(name, out Shader s))
                s_shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        public Shader shader { get; }

        public Material(Shader shader) => this.shader = shader;

        public void SetFloat(string name, float value) => m_values[name] = value;

        public float GetFloat(string name) => m_values.TryGetValue(name, out object v) ? (float)v : 0f;

        public void SetColor(string name, Color value) => m_values[name] = value;

        public void SetVector(string name, Vector4 value) => m_values[name] = value;

        public void SetTexture(string name, Texture value) => m_values[name] = value;
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public enum RenderTextureFormat { Default }

    public class RenderTexture : Texture
    {
        public RenderTextureFormat format { get; }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) => new RenderTexture(width, height, depthBuffer, format);

        public static void ReleaseTemporary(RenderTexture temp) => temp.m_destroyed = true;
    }

    public static class Graphics
    {
        // The material of the last Blit, kept for whoever wants to see what was drawn.
        public static Material lastMaterial;

        public static void Blit(Texture source, RenderTexture dest) => Blit(source, dest, null, -1);

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
            lastMaterial = mat;
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    // Plays for one second of scaled time (no looping) each time its GameObject becomes active (Unity's playOnAwake), then counts as
    // stopped. A Behaviour here so that the frame loop calls its OnEnable.
    public class ParticleSystem : Behaviour
    {
        [NonSerialized] double m_start = double.NegativeInfinity;

        public bool isStopped => Time.s_time >= m_start + 1;

        void OnEnable() => m_start = Time.s_time;
    }
}
