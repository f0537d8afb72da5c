/*
 * Adds a full-screen Post Processing Stack effect that runs after the stack. The settings expose
 * one Blend value in 0..1, which the renderer passes to a hidden shader's _Blend property before
 * drawing a full-screen triangle from source to destination.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
[Serializable]
[PostProcess(typeof(BlackMask), PostProcessEvent.AfterStack, "Effects/BlackMask", true)]
public class BlackMaskPost : PostProcessEffectSettings
{
    [Range(0f, 1f), Tooltip("Blend")]
    public FloatParameter Blend = new FloatParameter { value = 0.5f };
}

public sealed class BlackMask : PostProcessEffectRenderer<BlackMaskPost>
{
    public override void Render(PostProcessRenderContext context)
    {
        var sheet = context.propertySheets.Get(Shader.Find("Hidden/Custom/BlackMask"));
        sheet.properties.SetFloat("_Blend", settings.Blend);
        RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet, 0);
    }
}
