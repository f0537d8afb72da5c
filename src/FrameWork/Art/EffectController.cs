using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork.Art
{
    /// <summary>
    /// Plays effects from the prefabs Effect/&lt;name&gt;, one pool per name.
    /// </summary>
    public class EffectController : Singleton<EffectController>
    {
        private Dictionary<EffectName, ObjectPool<EffectBase>> m_pools = new Dictionary<EffectName, ObjectPool<EffectBase>>();
        /// <summary>
        /// Every effect made, with the name of its pool.
        /// </summary>
        private Dictionary<EffectBase, EffectName> m_effects = new Dictionary<EffectBase, EffectName>();

        public EffectPlay Play(EffectName name, Transform parent)
        {
            EffectBase effect = GetEffect(name, parent);
            effect.gameObject.SetActive(true);
            StartCoroutine(WaitComplete(effect));
            return effect.Play();
        }

        public void PreLoad(EffectName name, Transform parent)
        {
            Recover(GetEffect(name, parent));
        }

        private EffectBase GetEffect(EffectName name, Transform parent)
        {
            ObjectPool<EffectBase> pool;
            if (!m_pools.TryGetValue(name, out pool))
            {
                pool = new ObjectPool<EffectBase>(Resources.Load<EffectBase>(string.Format(ResourcePath.EFFECT_PATH, name)));
                m_pools.Add(name, pool);
            }
            EffectBase effect = pool.GetObject(parent);
            m_effects[effect] = name;
            return effect;
        }

        /// <summary>
        /// Waits at least one frame, then until the effect completes or was recovered or destroyed.
        /// </summary>
        private IEnumerator WaitComplete(EffectBase effect)
        {
            do
            {
                yield return null;
            }
            while (effect != null && effect.gameObject.activeSelf && !effect.isComplete);
            if (effect != null)
            {
                Recover(effect);
            }
        }

        public void Recover(EffectBase effect)
        {
            effect.Stop();
            m_pools[m_effects[effect]].ReturnObject(effect);
        }

        /// <summary>
        /// Destroys every effect made so far and drops the pools.
        /// </summary>
        public void ClearEffectPool()
        {
            foreach (EffectBase effect in m_effects.Keys)
            {
                if (effect != null)
                {
                    Object.Destroy(effect.gameObject);
                }
            }
            m_effects.Clear();
            m_pools.Clear();
        }
    }
}
