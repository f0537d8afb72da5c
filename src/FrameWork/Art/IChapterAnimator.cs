/*
 * Contract for a chapter animation identified by a settable ID, with Play, Pause and Stop
 * controls, per-frame Update and FixUpdate hooks, and an event for each transition.
 */
using System;
namespace FrameWork.Art
{
    public interface IChapterAnimator
    {
        string ID { get; set; }

        bool isPlaying { get; }

        event Action OnStop;

        event Action OnPlay;

        event Action OnPause;

        event Action OnComplete;

        void Play(object[] args);

        void Pause();

        void Stop();

        void Update();

        void FixUpdate();
    }
}
