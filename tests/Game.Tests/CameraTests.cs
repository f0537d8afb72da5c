/*
 * Exercises the camera effects and a checksum helper. The camera is built first because each
 * effect becomes CameraController.Instance.current as soon as it is constructed. Full-screen
 * effects either tween a shader float or write their fields to the material every frame, and
 * Graphics.lastMaterial shows which material is being drawn. Post-process renderers copy their
 * settings into a property sheet and blit once from source to destination. The Adler32 checksum is
 * reached through reflection.
 */
using System;
using System.Reflection;
using System.Text;
using CameraEffect;
using FrameWork;
using FrameWork.CameraScript;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

namespace Game.Tests
{
    public class CameraTests : LoggedTests
    {
        /// <summary>
        /// Resets the game, then adds a GameCamera, which registers itself in cameraList under its
        /// object's name.
        /// </summary>
        static void MakeCamera()
        {
            TestGame.Reset();
            GameObject go = new GameObject("MainCamera");
            go.AddComponent<Camera>();
            GameCamera cam = go.AddComponent<GameCamera>();
            Assert.Same(cam, CameraController.Instance.cameraList["MainCamera"]);
            cam.enabled = true;
        }

        [Fact]
        public void BloomAndGoisBulrTweenTheirValueAndTheControllerStopsThem()
        {
            MakeCamera();
            Bloom bloom = new Bloom(PostProcessID.Bloom);
            Assert.Same(bloom, CameraController.Instance.current);
            // After one frame the factor starts near its upper end, between 1.8 and 2.
            bloom.Play(1f, 2f, Color.gray, Color.red, 2, 1);
            Engine.Step();
            Assert.Same(bloom.material, Graphics.lastMaterial);
            Assert.InRange(bloom.material.GetFloat("_bloomFactor"), 1.8f, 2f);
            // Time scale stays zero to the end of the test, and the factor still moves over the
            // next runs. The tweens therefore do not follow scaled time.
            Time.timeScale = 0;
            Engine.Run(0.5f);
            Assert.InRange(bloom.material.GetFloat("_bloomFactor"), 0.51f, 1.2f);
            Engine.Run(0.6f);
            // By 1.1 seconds the tween has settled at 0.5. Once complete, the controller drops the
            // effect and Graphics has no material left to draw.
            Assert.Equal(0.5f, bloom.material.GetFloat("_bloomFactor"), 2);
            Assert.True(bloom.isComplete);
            Assert.Null(CameraController.Instance.current);
            Assert.Null(Graphics.lastMaterial);

            GoisBulr blur = new GoisBulr(PostProcessID.GoisBulr);
            blur.Play(0.8f, 1f, new Texture());
            Engine.Run(0.5f);
            Assert.Same(blur.material, Graphics.lastMaterial);
            // Halfway through its run the value sits between 0.3 and 0.7, then reaches 0.8 when
            // the run ends.
            Assert.InRange(blur.material.GetFloat("_Sentive"), 0.3f, 0.7f);
            Engine.Run(0.6f);
            Assert.Equal(0.8f, blur.material.GetFloat("_Sentive"), 2);
            Assert.True(blur.isComplete);
            Assert.Null(CameraController.Instance.current);
            Assert.Null(Graphics.lastMaterial);
        }

        [Fact]
        public void RadiaBlurAndWaterWaveSetTheirValuesEachFrame()
        {
            MakeCamera();
            RadiaBlur blur = new RadiaBlur(PostProcessID.RadiaBlur);
            blur.Play(0.02f, new Vector2(0.3f, 0.6f));
            Engine.Step();
            // RadiaBlur writes blurFactor to the material every frame, so a later change to the
            // field shows up on the next frames. It has no end of its own and stays current.
            Assert.Equal(0.02f, blur.material.GetFloat("_BlurFactor"));
            blur.blurFactor = 0.04f;
            Engine.Run(5);
            Assert.Equal(0.04f, blur.material.GetFloat("_BlurFactor"));
            Assert.Same(blur, CameraController.Instance.current);

            WaterWave wave = new WaterWave(PostProcessID.WaterWave);
            wave.Play();
            Engine.Step();
            // WaterWave played without arguments writes its defaults, 0.2 and 2.5.
            Assert.Equal(0.2f, wave.material.GetFloat("_waveWidth"));
            Assert.Equal(2.5f, wave.material.GetFloat("_totalFactor"));
            wave.waveWidth = 0.5f;
            Engine.Step();
            Assert.Equal(0.5f, wave.material.GetFloat("_waveWidth"));
            // Starting the wave leaves the blur's material as it was.
            Assert.Equal(0.04f, blur.material.GetFloat("_BlurFactor"));
            // Stop completes the running effect at once, but the material is only dropped on the
            // next frame.
            CameraController.Instance.Stop();
            Assert.True(wave.isComplete);
            Engine.Step();
            Assert.Null(Graphics.lastMaterial);
        }

        /// <summary>
        /// Gives the renderer fresh settings of type T, lets the caller fill them, and renders from
        /// one 8x8 texture to another. It asserts exactly one blit, landing on the destination, and
        /// returns the context so the caller can read the property sheet for the shader.
        /// </summary>
        static PostProcessRenderContext Render<T>(PostProcessEffectRenderer<T> renderer, Action<T> set) where T : PostProcessEffectSettings
        {
            renderer.settings = ScriptableObject.CreateInstance<T>();
            set(renderer.settings);
            PostProcessRenderContext context = new PostProcessRenderContext { source = new RenderTexture(8, 8, 0), destination = new RenderTexture(8, 8, 0) };
            renderer.Render(context);
            Assert.Single(context.command.blits);
            Assert.Same(context.destination.texture, context.command.blits[0].destination.texture);
            return context;
        }

        [Fact]
        public void PostProcessRenderersHandTheirSettingsToTheSheet()
        {
            PostProcessRenderContext c = Render(new ColorAdjust(), s => { s.Brightness.value = 1.5f; s.Saturation.value = 0.2f; s.Contrast.value = 2f; });
            MaterialPropertyBlock p = c.propertySheets.Get(Shader.Find("Hidden/Custom/ColorAdjustEffect")).properties;
            Assert.Equal(new[] { 1.5f, 0.2f, 2f }, new[] { p.GetFloat("_Brightness"), p.GetFloat("_Saturation"), p.GetFloat("_Contrast") });
            // The blit uses the same property block the values were written to.
            Assert.Same(c.command.blits[0].sheet.properties, p);

            c = Render(new BlackMask(), s => s.Blend.value = 0.8f);
            Assert.Equal(0.8f, c.propertySheets.Get(Shader.Find("Hidden/Custom/BlackMask")).properties.GetFloat("_Blend"));

            Texture noise = new Texture();
            c = Render(new SingleFishEye(), s => { s.Factor.value = 0.3f; s.Strength.value = 0.7f; s.NoiseTexturte.value = noise; });
            p = c.propertySheets.Get(Shader.Find("Hidden/Custom/SingleFishEye")).properties;
            Assert.Equal(new[] { 0.3f, 0.7f }, new[] { p.GetFloat("_Factor"), p.GetFloat("_Strength") });
            // A texture setting is handed over as the same object, not a copy.
            Assert.Same(noise, p.GetTexture("_NoiseTex"));
        }

        [Fact]
        public void Adler32RunsOnInBlocksOfNmax()
        {
            // The checksum type is not public, so it is looked up by name in the game's assembly
            // and its instance method is invoked by reflection.
            Type t = typeof(GamePlay).Assembly.GetType("ComponentAce.Compression.Libs.zlib.Adler32");
            object a = Activator.CreateInstance(t, true);
            MethodInfo m = t.GetMethod("adler32", BindingFlags.Instance | BindingFlags.NonPublic);
            Func<long, byte[], int, int, long> adler = (v, b, i, n) => (long)m.Invoke(a, new object[] { v, b, i, n });
            // Worked case for "a" (byte 97): s1 = 1 + 97 = 98 and s2 = 0 + 98 = 98, so the result
            // is (98 << 16) | 98 = 0x00620062.
            Assert.Equal(0x00620062L, adler(1, Encoding.ASCII.GetBytes("a"), 0, 1));
            // A null buffer returns 1 whatever the incoming value is.
            Assert.Equal(1L, adler(7, null, 0, 0));
            byte[] data = new byte[6000];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = 255;
            }
            long whole = adler(1, data, 0, 6000);
            // 5552 + 448 = 6000. Checksumming the first part and then resuming from its result
            // must match one pass over everything. The all-255 bytes push the running sums as high
            // as they can go.
            Assert.Equal(whole, adler(adler(1, data, 0, 5552), data, 5552, 448));
            // Reference computation with both sums reduced modulo 65521 after every byte.
            long s1 = 1, s2 = 0;
            foreach (byte x in data)
            {
                s1 = (s1 + x) % 65521;
                s2 = (s2 + s1) % 65521;
            }
            Assert.Equal((s2 << 16) | s1, whole);
        }
    }
}
