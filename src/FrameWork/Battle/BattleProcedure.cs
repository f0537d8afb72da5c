using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace FrameWork.Battle
{
    /// <summary>
    /// Orders a controller's hook before the others (lower first); hooks without it count as 0.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class SortMethodAttribute : Attribute
    {
        public int sort;

        public SortMethodAttribute(int sort)
        {
            this.sort = sort;
        }
    }

    /// <summary>
    /// The controllers of one level entry and its node graph.
    /// </summary>
    public class BattleProcedure
    {
        private List<IBattleCtrl> m_ctrls = new List<IBattleCtrl>();

        public BattleEventCtrl eventCtrl { get; private set; } = new BattleEventCtrl();

        public void Append(IBattleCtrl ctrl)
        {
            m_ctrls.Add(ctrl);
        }

        /// <summary>
        /// Calls the IBattleCtrl hook of that name on every controller, in append order re-sorted
        /// by the SortMethod of each controller's override.
        /// </summary>
        public void RunMethod(string name, params object[] args)
        {
            MethodInfo method = typeof(IBattleCtrl).GetMethod(name);
            Type[] types = Array.ConvertAll(method.GetParameters(), p => p.ParameterType);
            List<IBattleCtrl> ctrls = m_ctrls.OrderBy(ctrl =>
            {
                SortMethodAttribute sort = ctrl.GetType().GetMethod(name, types).GetCustomAttribute<SortMethodAttribute>();
                return sort == null ? 0 : sort.sort;
            }).ToList();
            for (int i = 0; i < ctrls.Count; i++)
            {
                method.Invoke(ctrls[i], BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }

        /// <summary>
        /// Builds the node graph of the level and sets its first node, before the controllers'
        /// OnRestart.
        /// </summary>
        public void OnRestart(GameLevelInfo levelData)
        {
            eventCtrl.OnRestart(levelData);
        }

        public T GetCtrl<T>() where T : IBattleCtrl
        {
            return m_ctrls.Find(ctrl => ctrl is T) as T;
        }
    }
}
