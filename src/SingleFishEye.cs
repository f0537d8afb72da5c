/*
 * Each frame, copies the effect's factor, strength, noise and mask settings onto the shader's
 * property sheet. It then draws the source into the destination with pass 0 as one fullscreen
 * triangle.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public sealed class SingleFishEye : PostProcessEffectRenderer<SingleFishEyePost>
{
    public override void Render(PostProcessRenderContext context)
    {
        var sheet = context.propertySheets.Get(Shader.Find("Hidden/Custom/SingleFishEye"));
        sheet.properties.SetFloat("_Factor", settings.Factor);
        sheet.properties.SetFloat("_Strength", settings.Strength);
        sheet.properties.SetTexture("_NoiseTex", settings.NoiseTexturte);
        sheet.properties.SetTexture("_MaskTex", settings.MaskTexturte);
        RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet, 0);
    }
}
