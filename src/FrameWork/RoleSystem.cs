/*
 * Builds one RoleInfo per RoleData row and makes the first one current. Each RoleInfo keeps the
 * row's role ID and requests the DefaultRole prefab from ResMgr, storing it when the load callback
 * fires.
 */
using System.Collections.Generic;
using FrameWork.Data;
using UnityEngine.Events;

namespace FrameWork
{
    [System.Serializable]
    public class RoleInfo
    {
        public int roleID { get; private set; }
        public Role prefab { get; private set; }

        public RoleInfo(RoleData data)
        {
            roleID = data.roleID;
           
            // Every role requests the same path; prefab stays null until OnLoadGameObject runs.
            Singleton<ResMgr>.Instance.PreloadPrefab<Role>($"Role/{"DefaultRole"}",OnLoadGameObject, System.Array.Empty<object>());
        }

        private void OnLoadGameObject(Role obj,object[] args)
        {
            prefab = obj;
        }
    }


    public class RoleSystem
    {
        public RoleInfo currentRole { get; private set; }
        public List<RoleInfo> roleList { get; private set; } = new List<RoleInfo>();

        public RoleSystem()
        {

            List<RoleData> roleDatas = DataMgr.Instance.GetSqlService<RoleData>().WhereList(null);
            for (int i = 0; i < roleDatas.Count; i++)
            {
                RoleInfo info = new RoleInfo(roleDatas[i]);
                roleList.Add(info);

            }
            DataMgr.Instance.ClearData<RoleData>();
            // Requires at least one row; indexing an empty list throws.
            currentRole = roleList[0];
        }
    }

}
