using System;
using System.IO;
using System.Linq;
using FrameWork;
using FrameWork.Battle;
using FrameWork.UI;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class AITests
    {
        readonly ITestOutputHelper m_out;
        public AITests(ITestOutputHelper o) { m_out = o; }

        [Fact]
        public void Explore()
        {
            var log = new StringWriter();
            var oldOut = Console.Out; var oldErr = Console.Error;
            Console.SetOut(log); Console.SetError(log);
            try
            {
                TestGame.Boot();
                UIController.Instance.Get(WinName.MainUI).GetEntityBase<MainUI>().btnStart.onClick.Invoke();
                for (int i = 0; i < 40; i++)
                {
                    Engine.Run(0.5f);
                    var ai = BattleController.Instance.ctrlProcedure?.GetCtrl<BattleAICtrl>()?.curNodeAI.Values.FirstOrDefault()?.ai;
                    log.WriteLine($"=== t={Time.time} cur={BattleController.Instance.ctrlProcedure?.eventCtrl?.currEvent?.ID} ai={ai != null} view={ai?.view?.transform.position} rot={ai?.view?.transform.eulerAngles} anim={ai?.AiCtrl?.AnimCtrl.currentAnim} role={Player.player.role?.transform.position}");
                    if (ai?.view != null) { var r = Player.player.role; bool hit = Physics.Raycast(new Ray(ai.view.HeadPoint.position, r.transform.position - ai.view.HeadPoint.position), out RaycastHit h, 1000, -1 - (1 << 12)); log.WriteLine($"   head={ai.view.HeadPoint.position} hit={hit} {h.collider?.name} tag={h.collider?.tag} roleActive={r.gameObject.activeInHierarchy} cc={r.GetComponent<CharacterController>()?.enabled} barrier={ai.HasBarrier(ai.view.HeadPoint, r.transform)} fwd={ai.view.transform.forward}"); }
                }
            }
            finally { Console.SetOut(oldOut); Console.SetError(oldErr); m_out.WriteLine(log.ToString()); File.WriteAllText("/tmp/ai/log.txt", log.ToString()); }
        }
    }
}
