/*
 * Settings for a full-screen effect tied to SingleFishEye and run after the stack. They hold a
 * distance factor and a distortion strength, both in 0..1 and defaulting to 0, plus a noise
 * texture and a mask texture.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

[Serializable]
[PostProcess(typeof(SingleFishEye), PostProcessEvent.AfterStack, "Effects/SingleFishEye", true)]
public class SingleFishEyePost : PostProcessEffectSettings
{
    [Range(0f, 1f), Tooltip("distanceFactor")]
    public FloatParameter Factor = new FloatParameter { value = 0.0f };
    [Range(0f, 1f), Tooltip("distortStrength")]
    public FloatParameter Strength = new FloatParameter { value = 0.0f };
    public TextureParameter NoiseTexturte = new TextureParameter();
    public TextureParameter MaskTexturte = new TextureParameter();
}
