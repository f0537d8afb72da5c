/*
 * Feeds a wave shader its factors, width, current wave distance and start position on every
 * rendered frame; Play and Stop only toggle the completion flag reported through isComplete.
 */
using FrameWork;
using FrameWork.CameraScript;
using UnityEngine;
using DG.Tweening;
namespace CameraEffect{
    public class WaterWave : PostProcessingBase{
        public float distanceFactor = 2.0f;
        public float timeFactor = 1.0f;
        public float totalFactor = 2.5f;
        public float waveWidth = 0.2f;
        private float waveDistance;
        /// <summary>
        /// Sent to the shader as a Vector4; only x and y carry values, both 0.5.
        /// </summary>
        private Vector4 startPos = new Vector4(0.5f, 0.5f, 0.0f, 0.0f);
        private bool m_isComplete;
        public WaterWave(PostProcessID name) : base(name){}
        public override bool isComplete=>m_isComplete;
        public override void OnRenderImage(RenderTexture src, RenderTexture dest){
            
            // All values are set before every blit, so changes to the public fields take effect on
            // the next frame.
            material.SetFloat("_distanceFactor",distanceFactor);
            material.SetFloat("_timeFactor",timeFactor);
            material.SetFloat("_totalFactor",totalFactor);
            material.SetFloat("_waveWidth",waveWidth);
            material.SetFloat("_curWaveDis",waveDistance);
            material.SetVector("_startPos",startPos);

            Graphics.Blit(src,dest, material);
        }
        //走自定义播放
        public override void Play(params  object[] args){
            m_isComplete = false;
        }

        public override void Stop(){
            m_isComplete = true;
        }
    }
}
