/*
 * Adds a full-screen color effect after the Post Processing Stack. Brightness, saturation and
 * contrast each range from 0 to 2 and default to 1. Each frame the renderer copies all three into
 * the hidden shader's properties and blits source to destination with pass 0.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

[Serializable]
[PostProcess(typeof(ColorAdjust), PostProcessEvent.AfterStack, "Effects/ColorAdjust", true)]
public class ColorAdjustPost : PostProcessEffectSettings
{
    [Range(0f, 2f), Tooltip("亮度")]
    public FloatParameter Brightness = new FloatParameter { value = 1f };
    [Range(0f, 2f), Tooltip("饱和度")]
    public FloatParameter Saturation = new FloatParameter { value = 1f };
    [Range(0f, 2f), Tooltip("对比度")]
    public FloatParameter Contrast = new FloatParameter { value = 1f };
}

public sealed class ColorAdjust : PostProcessEffectRenderer<ColorAdjustPost>
{
    public override void Render(PostProcessRenderContext context)
    {
        // The shader is looked up on every Render call and then used as the key to fetch the
        // cached property sheet.
        Shader shader = Shader.Find("Hidden/Custom/ColorAdjustEffect");
        var sheet = context.propertySheets.Get(shader);
        sheet.properties.SetFloat("_Brightness", settings.Brightness);
        sheet.properties.SetFloat("_Saturation", settings.Saturation);
        sheet.properties.SetFloat("_Contrast", settings.Contrast);
        RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet, 0);
    }
}
