/*
 * Applies a radial blur around a screen-space center, with Play only storing the blur factor and
 * center that OnRenderImage passes to the shader each frame.
 */
using DG.Tweening;
using FrameWork;
using FrameWork.CameraScript;
using UnityEngine;

namespace CameraEffect{
	public class RadiaBlur : PostProcessingBase{
		private bool m_complete = false;

		[Range(0.0f, 0.05f)]
		public float blurFactor = 1.0f;
		public Vector2 blurCenter = new Vector2(0.5f, 0.5f);

        public RadiaBlur(PostProcessID name) : base(name){ }

        public override bool isComplete => m_complete;

        public override void OnRenderImage(RenderTexture src, RenderTexture dest){
	        if (material){
		        material.SetFloat("_BlurFactor", blurFactor);
		        material.SetVector("_BlurCenter", blurCenter);
		        Graphics.Blit(src, dest, material);
            }
	        else{
                // Without a material the frame is copied unchanged so the camera still outputs an
                // image.
                Graphics.Blit(src, dest);
            }
        }
        //走自定义播放
        public override void Play(params  object[] args){
            m_complete = false;
            // Optional arguments: blur factor, then center as a Vector2; Play starts no tween.
            if (args.Length > 0){
                blurFactor = Util.ToFloat(args[0]);
            }
            if (args.Length > 1){
                blurCenter = (Vector2) args[1];
            }

        }

        public override void Stop(){
            m_complete = true;
        }
    }
}
