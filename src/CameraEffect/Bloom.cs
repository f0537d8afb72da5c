/*
 * Adds a bloom post-process: OnRenderImage extracts bright areas into downsampled buffers, blurs
 * them vertically then horizontally and composites the blur over the source, while Play sets
 * parameters and tweens the bloom strength before calling the camera controller's Stop.
 */
using DG.Tweening;
using FrameWork;
using FrameWork.CameraScript;
using UnityEngine;
namespace CameraEffect{
    public class Bloom : PostProcessingBase{
        private bool m_complete = false;
        /// <summary>
        /// Right-shift amount for the buffer size: 1 halves each dimension, so a 1920x1080 source
        /// gives 960x540 buffers.
        /// </summary>
        private int downSample = 1;
        private int samplerScale = 1;
        private Color colorThreshold = Color.gray;
        private Color bloomColor = Color.white;
        private float bloomFactor = 0.5f;

        public Bloom(PostProcessID name) : base(name){}
        public override bool isComplete=>m_complete;
        public override void OnRenderImage(RenderTexture src, RenderTexture dest){
            if (material){
                // Both buffers share the downsampled size so blits can alternate between them.
                RenderTexture bn = RenderTexture.GetTemporary(src.width >> downSample,src.height >> downSample, 0 ,src.format);
                RenderTexture bn1 = RenderTexture.GetTemporary(src.width >> downSample,src.height >> downSample, 0 ,src.format);
                Graphics.Blit(src, bn);
                material.SetVector("_colorThreshold", colorThreshold);
                Graphics.Blit(bn, bn1, material, 0);
                
                // Pass 1 runs twice, vertical into bn then horizontal into bn1, leaving the blur
                // in bn1 for the composite pass.
                material.SetVector("_offsets", new Vector4(0, samplerScale, 0, 0));
                Graphics.Blit(bn1, bn, material, 1);
                material.SetVector("_offsets", new Vector4(samplerScale, 0, 0, 0));
                Graphics.Blit(bn, bn1, material, 1);

                material.SetTexture("_BlurTex",bn1);
                material.SetVector("_bloomColor",bloomColor);
                material.SetFloat("_bloomFactor",bloomFactor);
                Graphics.Blit(src, dest, material, 2);
                
                RenderTexture.ReleaseTemporary(bn);
                RenderTexture.ReleaseTemporary(bn1);
            }
        }
        //走自定义播放
        public override void Play(params object[] args){
            // Arguments, in order: fade time, starting bloom factor, threshold color, bloom color,
            // downsample shift, sampler scale; absent ones keep their values.
            m_complete = false;
            float fadetime = 0.3f;
            if (args.Length > 0){
                fadetime = Util.ToFloat(args[0]);
            }
            if (args.Length > 1){
                bloomFactor = Util.ToFloat(args[1]);
            }
            if (args.Length > 2){
                colorThreshold = (Color)args[2];
            }
            if (args.Length > 3){
                bloomColor = (Color)args[3];
            }
            if (args.Length > 4){
                downSample = Util.ToInt(args[4]);
            }
            if (args.Length > 5){
                samplerScale = Util.ToInt(args[5]);
            }

            // Tweens bloomFactor to 0.5 over the fade time regardless of time scale, then calls
            // the controller's Stop.
            DOTween.To(() => bloomFactor, m => bloomFactor = m, 0.5f, fadetime).OnComplete(CameraController.Instance.Stop).SetUpdate(true);
        }

        public override void Stop(){
            m_complete = true;
        }
    }
}
