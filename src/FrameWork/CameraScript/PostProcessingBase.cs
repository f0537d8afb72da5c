using UnityEngine;

namespace FrameWork.CameraScript
{
    /// <summary>
    /// A camera image effect. A new effect becomes the one CameraController runs until it stops.
    /// </summary>
    public abstract class PostProcessingBase
    {
        public Material material { get; private set; }

        public PostProcessingBase(PostProcessID name)
        {
            Shader shader = Resources.Load<Shader>(string.Format(ResourcePath.SHADER, name));
            if (shader != null)
            {
                material = new Material(shader);
            }
            Singleton<CameraController>.Instance.current = this;
        }

        public abstract bool isComplete { get; }
        public abstract void OnRenderImage(RenderTexture src, RenderTexture dest);
        public abstract void Play(params object[] args);
        public abstract void Stop();
    }
}
