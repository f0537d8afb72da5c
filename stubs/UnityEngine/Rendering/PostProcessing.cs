// Stand-in for UnityEngine.Rendering.PostProcessing (effect settings, parameters, renderers, render context, property sheets, RuntimeUtilities), UnityEngine.Rendering CommandBuffer/RenderTargetIdentifier and UnityEngine.MaterialPropertyBlock (Unity engine, not available here): every value handed over is kept, nothing is drawn
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        public void SetFloat(string name, float value) => m_Floats[name] = value;
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetTexture(string name, Texture value) => m_Textures[name] = value;
        public Texture GetTexture(string name) => m_Textures.TryGetValue(name, out Texture v) ? v : null;
    }
}

namespace UnityEngine.Rendering
{
    public struct RenderTargetIdentifier
    {
        public readonly Texture texture;
        public RenderTargetIdentifier(Texture tex) { texture = tex; }
        public static implicit operator RenderTargetIdentifier(Texture tex) => new RenderTargetIdentifier(tex);
    }

    public class CommandBuffer
    {
        // What each fullscreen blit was given, in order (the stand-in's record, read by tests).
        public readonly List<(RenderTargetIdentifier source, RenderTargetIdentifier destination, PostProcessing.PropertySheet sheet, int pass)> blits
            = new List<(RenderTargetIdentifier, RenderTargetIdentifier, PostProcessing.PropertySheet, int)>();
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public enum PostProcessEvent { BeforeTransparent = 0, BeforeStack = 1, AfterStack = 2 }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class PostProcessAttribute : Attribute
    {
        /// <summary>
        /// The renderer type, event, menu item and scene view flag are dropped here; the package's
        /// attribute keeps them in public fields.
        /// </summary>
        public PostProcessAttribute(Type renderer, PostProcessEvent eventType, string menuItem, bool allowInSceneView = true)
        {
        }
    }

    [Serializable]
    public class ParameterOverride<T>
    {
        public T value;
        public static implicit operator T(ParameterOverride<T> prop) => prop.value;
    }

    [Serializable] public sealed class FloatParameter : ParameterOverride<float> { }
    [Serializable] public sealed class TextureParameter : ParameterOverride<Texture> { }

    [Serializable]
    public class PostProcessEffectSettings : ScriptableObject { }

    public sealed class PropertySheet
    {
        public MaterialPropertyBlock properties { get; } = new MaterialPropertyBlock();
    }

    public sealed class PropertySheetFactory
    {
        readonly Dictionary<Shader, PropertySheet> m_Sheets = new Dictionary<Shader, PropertySheet>();
        public PropertySheet Get(Shader shader)
        {
            if (!m_Sheets.TryGetValue(shader, out PropertySheet sheet))
                m_Sheets[shader] = sheet = new PropertySheet();
            return sheet;
        }
    }

    public sealed class PostProcessRenderContext
    {
        public CommandBuffer command { get; set; } = new CommandBuffer();
        public RenderTargetIdentifier source { get; set; }
        public RenderTargetIdentifier destination { get; set; }
        public PropertySheetFactory propertySheets { get; set; } = new PropertySheetFactory();
    }

    public abstract class PostProcessEffectRenderer<T> where T : PostProcessEffectSettings
    {
        public T settings { get; set; }
        public abstract void Render(PostProcessRenderContext context);
    }

    public static class RuntimeUtilities
    {
        public static void BlitFullscreenTriangle(this CommandBuffer cmd, RenderTargetIdentifier source, RenderTargetIdentifier destination, PropertySheet propertySheet, int pass)
            => cmd.blits.Add((source, destination, propertySheet, pass));
    }
}
