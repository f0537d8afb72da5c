/*
 * Registers its camera with CameraController under the GameObject's name when it wakes, and
 * removes that entry when destroyed. It starts disabled, and Unity calls OnRenderImage only on
 * enabled scripts, so frames are forwarded to the controller only while something enables it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FrameWork.CameraScript
{
    public class GameCamera : MonoBehaviour
    {
        public Camera camera { get; protected set; }
        protected virtual void Awake()
        {
            enabled = false;
            Singleton<CameraController>.Instance.cameraList.Add(gameObject.name, this);
            camera = GetComponent<Camera>();
        }

        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            Singleton<CameraController>.Instance.OnRenderImage(source, destination);
        }

        protected virtual void OnDestroy()
        {
            Singleton<CameraController>.Instance.cameraList.Remove(gameObject.name);
        }



    }
}
