using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// What the AI knows of its target (where it was lost, where a sound came from, whether it saw
    /// the player hide or come out) and the threaten cooldown. KillTarget kills the player.
    /// </summary>
    public class FightingController
    {
        private const float ThreatenCDTime = 10f;

        private AIBase m_owner;
        private Timer m_threatenTimer;

        public Role Target { get; set; }
        public Vector3 MissTargetPosition { get; set; }
        public Vector3 ExceptionPosition { get; set; }
        public bool IsSeePlayerHiding { get; private set; }
        public bool IsSeePlayerOut { get; private set; }
        public bool canThreaten { get; private set; } = true;

        public FightingController(AIBase owner)
        {
            m_owner = owner;
            m_threatenTimer = new Timer(ThreatenCDTime);
            m_threatenTimer.OnComplete += () => canThreaten = true;
            EventCenter.GetEvent<GameEvent<Buff>>(ConstKey.Event_AddBuff).Register(OnPlayerAddBuff);
            EventCenter.GetEvent<GameEvent<Buff>>(ConstKey.Event_RemoveBuff).Register(OnPlayerRemoveBuff);
        }

        private bool SeePlayer()
        {
            return !m_owner.HasBarrier(m_owner.view.HeadPoint, Player.player.role.transform);
        }

        private void OnPlayerAddBuff(Buff buff)
        {
            if (buff.buffID == BuffID.Hide)
            {
                IsSeePlayerHiding = SeePlayer();
                IsSeePlayerOut = false;
            }
        }

        private void OnPlayerRemoveBuff(Buff buff)
        {
            if (buff.buffID == BuffID.Hide)
            {
                IsSeePlayerOut = SeePlayer();
                IsSeePlayerHiding = false;
            }
        }

        public void ThreatenCD()
        {
            canThreaten = false;
            m_threatenTimer.Restart();
        }

        public void KillTarget()
        {
            Player.player.role.Die(m_owner);
        }

        public void Pause(bool isPause)
        {
            if (isPause)
            {
                m_threatenTimer.Pause();
            }
            else if (!canThreaten)
            {
                m_threatenTimer.Start();
            }
        }

        public void Reset()
        {
            m_threatenTimer.Pause();
            canThreaten = true;
            Target = null;
            IsSeePlayerHiding = false;
            IsSeePlayerOut = false;
        }

        public void Clear()
        {
            m_threatenTimer.Dispose();
            EventCenter.GetEvent<GameEvent<Buff>>(ConstKey.Event_AddBuff).Unregister(OnPlayerAddBuff);
            EventCenter.GetEvent<GameEvent<Buff>>(ConstKey.Event_RemoveBuff).Unregister(OnPlayerRemoveBuff);
        }
    }
}
