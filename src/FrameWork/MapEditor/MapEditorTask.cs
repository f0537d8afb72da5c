/*
 * Task conditions for a node. MapEditorTask_0 holds two predicate groups, and each MapEditorTask_1
 * group holds a list of items. Conversion goes through both groups and keeps only items whose
 * isActive is set. GetDefault fills both groups with empty item lists.
 */
using FrameWork.Data;
using System;
using System.Collections.Generic;
using System.Text;

namespace FrameWork.MapEditor
{
    [Serializable]
    public class MapEditorTask_0
    {
        public MapEditorTask_1[] predicate;

        public static MapEditorTask_0 GetDefault()
        {
            MapEditorTask_0 l_result = new MapEditorTask_0();

            // Creates exactly two groups, matching the two that Convert reads.
            l_result.predicate = new MapEditorTask_1[2];

            l_result.predicate[0] = MapEditorTask_1.GetDefault();
            l_result.predicate[1] = MapEditorTask_1.GetDefault();

            return l_result;
        }
        /// <summary>
        /// Always builds two predicates, whatever predicate.Length is. The first two entries must
        /// exist and be non-null, and any entries beyond index 1 are not converted.
        /// </summary>
        public GameTaskData Convert()
        {
            GameTaskData l_result = default(GameTaskData);

            l_result.predicate = new GameTaskData_1[2];
            for (int i = 0; i < l_result.predicate.Length; i++)
            {
                l_result.predicate[i] = this.predicate[i].Convert();
            }

            return l_result;
        }
    }
    [Serializable]
    public class MapEditorTask_1
    {
        public MapEditorTask_2[] item;

        public static MapEditorTask_1 GetDefault()
        {
            MapEditorTask_1 l_result = new MapEditorTask_1()
            {
                item = new MapEditorTask_2[] { }
            };
            return l_result;
        }

        /// <summary>
        /// Filters before sizing, as in MapEditorAI_0.Convert. For example, items [active,
        /// inactive, active] give a two-item result in the original order. item must be non-null.
        /// </summary>
        public GameTaskData_1 Convert()
        {
            GameTaskData_1 l_result = default(GameTaskData_1);
            List<MapEditorTask_2> l_dataListTemp = new List<MapEditorTask_2>();
            for (int i = 0; i < item.Length; i++)
            {
                if (item[i].isActive)
                    l_dataListTemp.Add(item[i]);
            }

            l_result.item = new GameTaskData_2[l_dataListTemp.Count];
            for (int i = 0; i < l_result.item.Length; i++)
            {
                l_result.item[i] = l_dataListTemp[i].Convert();
            }

            return l_result;
        }
    }
}
