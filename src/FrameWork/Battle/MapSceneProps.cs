using System.Collections.Generic;

namespace FrameWork.Battle
{
    /// <summary>
    /// Props that belong to the loaded map scene; emptied when the game goes back to the menu.
    /// </summary>
    public static class MapSceneProps
    {
        public static List<PropsView> propsList = new List<PropsView>();
    }
}
