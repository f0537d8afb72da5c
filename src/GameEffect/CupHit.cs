/*
 * Particle hit effect whose completion is read from its ParticleSystem's isStopped. Play only
 * wraps the effect in a new EffectPlay, and the other overrides do nothing.
 */
using FrameWork.Art;
using UnityEngine;

namespace GameEffect
{
    public class CupHit : EffectBase
    {
        public ParticleSystem particle;

        public override bool isComplete
        {
            get
            {
                // Needs particle assigned in the inspector; with no system set, this read fails.
                return particle.isStopped;
            }
        }

        public override void Pause()
        {
        }

        public override EffectPlay Play()
        {
            return new EffectPlay(this);
        }

        public override void Restart()
        {
        }

        public override void Simulate(float time)
        {
        }

        public override void Stop()
        {
        }
    }
}
