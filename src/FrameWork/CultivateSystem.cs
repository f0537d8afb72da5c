/*
 * Singleton whose Init creates the RoleSystem, which loads role data, and then marks the given
 * AsyncLoadProcess complete before returning it.
 */
using FrameWork.Data;
using UnityEngine;

namespace FrameWork
{
    public class CultivateSystem : Singleton<CultivateSystem>
    {
        public RoleSystem roleSystem { get; private set; }
        public CultivateSystem()
        {
            
        }


        public AsyncLoadProcess Init(AsyncLoadProcess process)
        {
            process.IsDone = false;
            roleSystem = new RoleSystem();
            process.SetComplete();
            return process;
        }
    }
}
