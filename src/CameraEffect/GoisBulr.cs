/*
 * Drives a single-pass shader effect whose strength, the value field, is tweened by Play and
 * pushed to the material every frame; when the tween finishes the camera controller's Stop is
 * called, and this class's Stop zeroes the strength and reports completion.
 */
using DG.Tweening;
using FrameWork;
using FrameWork.CameraScript;
using UnityEngine;
namespace CameraEffect{
	public class GoisBulr : PostProcessingBase{
		private bool m_complete = false;
		private float value;
		private AnimationCurve curve;
        public override bool isComplete => m_complete;
        public GoisBulr(PostProcessID name) : base(name){ }
        public override void OnRenderImage(RenderTexture src, RenderTexture dest){
            material.SetFloat("_Sentive", value);
            Graphics.Blit(src, dest, material);
        }
        //走自定义播放
        public override void Play(params  object[] args){
            m_complete = false;
            // With no arguments the target is the current value and the duration 0, so the tween
            // finishes at once and triggers Stop.
            float targetValue = value;
            if (args.Length > 0)
            {
                targetValue = Util.ToFloat(args[0]);
            }
            float keepTime = 0;
            if (args.Length > 1)
            {
                keepTime = Util.ToFloat(args[1]);
            }
            if (args.Length > 2)
            {
                material.SetTexture("_MaskTexure", (Texture)args[2]);
            }
            DOTween.To(() => value, m => value = m, targetValue, keepTime).OnComplete(CameraController.Instance.Stop).SetUpdate(true);
            
        }

        public override void Stop(){
            value = 0.0f;
            m_complete = true;
        }
    }
}
