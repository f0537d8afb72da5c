using System;
using System.IO;
using System.Linq;
using FrameWork;
using FrameWork.Battle;
using FrameWork.UI;
using PropsGameObj;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class PropsTests
    {
        readonly ITestOutputHelper m_out;
        public PropsTests(ITestOutputHelper o) { m_out = o; }

        static BattleController Battle => BattleController.Instance;
        static Role Role => Player.player.role;
        static GameUI Hud => UIController.Instance.Get(WinName.GameUI).GetEntityBase<GameUI>();
        static PropsView View(int id) => Battle.GetCtrl<BattlePropsCtrl>().GetProps(id).view;

        static void EnterLevel()
        {
            TestGame.Boot();
            UIController.Instance.Get(WinName.MainUI).GetEntityBase<MainUI>().btnStart.onClick.Invoke();
            Assert.True(Engine.RunUntil(() => Battle.gameStation == GameStation.Battle && UIController.Instance.currentUI?.winName == WinName.GameUI, 20));
        }

        [Fact]
        public void Explore()
        {
            var log = new StringWriter();
            var oldOut = Console.Out; var oldErr = Console.Error;
            Console.SetOut(log); Console.SetError(log);
            try
            {
                EnterLevel();
                Engine.Run(1);
                log.WriteLine("=== entered; role " + Role.transform.position + " fwd " + Role.transform.forward + " cam " + Role.roleCamera.transform.position);
                foreach (var m in Battle.GetCtrl<BattlePropsCtrl>().propsList)
                    log.WriteLine("=== prop " + m.ID + " " + m.view?.GetType().Name + " " + m.view?.transform.position + " lock " + m.view?.isLock + " unlock " + m.view?.unlockProp.Count);
                log.WriteLine("=== markers " + InteractionUICtrl.Instance.refreshList.Count);
                Role.ChangeTrans(new Vector3(0, 0, 2f), Vector3.zero);
                Engine.Run(0.5f);
                var item = InteractionUICtrl.Instance.refreshList.Single();
                log.WriteLine("=== markers " + item.prop.name + " hand " + item.hand.gameObject.activeSelf + " " + item.trans.anchoredPosition + " text " + item.text.text);
                item.hand.GetComponent<UIBtnBase>().onClick.Invoke();
                Engine.Run(0.5f);
                var look = UIController.Instance.Get(WinName.LookUpUI);
                log.WriteLine("=== lookup " + look.isActive + " cur " + UIController.Instance.currentUI.winName + " take " + look.GetEntityBase<LookUpUI>().tackBtn.gameObject.activeSelf + " desc " + look.GetEntityBase<LookUpUI>().describeText.text + " buff " + string.Join(",", Role.buff.Select(b => b.buffID)));
                look.GetEntityBase<LookUpUI>().tackBtn.onClick.Invoke();
                Engine.Run(0.5f);
                var bp = Battle.GetCtrl<BattleBackpackCtrl>();
                log.WriteLine("=== bp " + string.Join(",", bp.propsViews.Select(p => p.propsView.name + "x" + p.count)) + " cur " + UIController.Instance.currentUI.winName + " buff " + string.Join(",", Role.buff.Select(b => b.buffID)) + " markers " + InteractionUICtrl.Instance.refreshList.Count);
                Role.ChangeTrans(new Vector3(3, 0, 2f), Vector3.zero);
                Engine.Run(0.5f);
                item = InteractionUICtrl.Instance.refreshList.Single();
                log.WriteLine("=== markers " + item.prop.name + " hand " + item.hand.gameObject.activeSelf + " text " + item.text.text);
                item.hand.GetComponent<UIBtnBase>().onClick.Invoke();
                Engine.Run(0.5f);
                var ks = UIController.Instance.Get(WinName.KnapsackUI);
                var k = ks.GetEntityBase<KnapsackUI>();
                log.WriteLine("=== knap " + ks.isActive + " cur " + UIController.Instance.currentUI.winName + " use " + k.useButton.gameObject.activeSelf + " item0 " + k.items[0].prop?.name);
                k.useButton.onClick.Invoke();
                Engine.Run(1f);
                var door = (DoorProp)View(2);
                log.WriteLine("=== door lock " + door.isLock + " open " + door.isOpen + " rot " + door.transform.localEulerAngles + " cur " + UIController.Instance.currentUI.winName + " node " + Battle.ctrlProcedure.eventCtrl.currEvent.ID + " bp " + bp.propsViews.Count);
            }
            finally { Console.SetOut(oldOut); Console.SetError(oldErr); m_out.WriteLine(log.ToString()); File.WriteAllText("/tmp/props/log.txt", log.ToString()); }
        }
    }
}
