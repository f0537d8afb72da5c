/*
 * Holds cameras in a dictionary keyed by name and passes each rendered frame through the current
 * image effect until that effect completes. After that, frames are copied through unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork.CameraScript
{
    /// <summary>
    /// Keeps the game cameras by name and runs the current image effect for them.
    /// </summary>
    public class CameraController : Singleton<CameraController>
    {
        public Dictionary<string, GameCamera> cameraList = new Dictionary<string, GameCamera>();
        public PostProcessingBase current;

        /// <summary>
        /// A completed effect stays in current but no longer touches the image.
        /// </summary>
        public void OnRenderImage(RenderTexture src, RenderTexture dst)
        {
            if (current != null && !current.isComplete)
            {
                current.OnRenderImage(src, dst);
            }
            else
            {
                Graphics.Blit(src, dst);
            }
        }

        public void Stop()
        {
            if (current != null)
            {
                // Stopped before it is dropped. After this, every frame is a plain Blit.
                current.Stop();
                current = null;
            }
        }
    }
}
