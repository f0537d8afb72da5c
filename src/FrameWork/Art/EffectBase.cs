using UnityEngine;

namespace FrameWork.Art
{
    /// <summary>
    /// A pooled visual effect; EffectController returns it to its pool once isComplete.
    /// </summary>
    public abstract class EffectBase : MonoBehaviour, IPoolObject
    {
        public abstract bool isComplete { get; }

        public abstract void Pause();

        public abstract EffectPlay Play();

        public abstract void Restart();

        public abstract void Simulate(float time);

        public abstract void Stop();
    }

    public class EffectPlay
    {
        public EffectBase effect;

        public EffectPlay(EffectBase effect)
        {
            this.effect = effect;
        }
    }
}
