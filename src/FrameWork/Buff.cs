namespace FrameWork
{
    /// <summary>
    /// A state held by the role. A buff already held follows its BuffType: Ignore drops the new
    /// one, Restart restarts its time, the Addition forms add a layer up to maxLayers and then
    /// ignore or restart. A time of 0 never runs out.
    /// </summary>
    public class Buff
    {
        public BuffID buffID { get; private set; }
        private int m_layer = 1;
        private Timer m_timer;

        public static Buff Add(Role role, BuffID id, float time, BuffType type, int maxLayers)
        {
            Buff buff = Get(role, id);
            bool addition = type == BuffType.AdditionIgnore || type == BuffType.AdditionRestart;
            if (buff == null)
            {
                buff = new Buff { buffID = id };
                role.buff.Add(buff);
            }
            else if (addition && buff.m_layer < maxLayers)
            {
                buff.m_layer++;
            }
            else if (type == BuffType.Ignore || type == BuffType.AdditionIgnore)
            {
                return null;
            }
            buff.StopTimer();
            if (time > 0)
            {
                buff.m_timer = new Timer(time);
                buff.m_timer.OnComplete += () => role.RemoveBuff(id);
                buff.m_timer.Start();
            }
            EventCenter.Dispatch<Buff>(ConstKey.Event_AddBuff, buff);
            return buff;
        }

        public static Buff Remove(Role role, BuffID id)
        {
            Buff buff = Get(role, id);
            if (buff != null)
            {
                role.buff.Remove(buff);
                buff.StopTimer();
                EventCenter.Dispatch<Buff>(ConstKey.Event_RemoveBuff, buff);
            }
            return buff;
        }

        public static Buff Get(Role role, BuffID id)
        {
            return role.buff.Find(b => b.buffID == id);
        }

        public static bool Contain(Role role, BuffID id)
        {
            return Get(role, id) != null;
        }

        private void StopTimer()
        {
            if (m_timer != null)
            {
                m_timer.Dispose();
                m_timer = null;
            }
        }
    }
}
