using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// The player: holds the role of the running level.
    /// </summary>
    public class Player
    {
        public static Player player = new Player();

        public Role role;

        /// <summary>
        /// Makes the current role from its prefab under parent, in place of the role of an earlier entry.
        /// </summary>
        public void LoadRole(Transform parent)
        {
            if (role != null)
            {
                Object.Destroy(role.gameObject);
            }
            RoleInfo info = CultivateSystem.Instance.roleSystem.currentRole;
            role = Object.Instantiate(info.prefab, parent);
            role.Init(info);
        }
    }
}
