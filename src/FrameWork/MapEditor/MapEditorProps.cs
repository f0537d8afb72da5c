/*
 * Serializable map-editor records for tasks and props, each with a GetDefault factory and a
 * Convert that copies its fields into the matching runtime GameTaskData_2 or GamePropsData types.
 * Conversion runs top-down: MapEditorProps keeps only active entries, each MapEditorProps_0
 * converts its dispatch and register event arrays, and each PropsEventData converts its event
 * arguments. Convert reads the Length of every nested array, so those arrays must not be null.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork.Data;
using FrameWork.Battle;

namespace FrameWork.MapEditor
{
    [System.Serializable]
    public class MapEditorTask_2
    {
        public int ID;
        public bool isActive;
        public string taskID;
        public string arg1;
        public string arg2;
        public string description;
        public string tips;

        /// <summary>
        /// A new task starts active, with the PlayerDead task id and empty strings rather than
        /// nulls in its text fields.
        /// </summary>
        public static MapEditorTask_2 GetDefault()
        {
            var data = new MapEditorTask_2
            {
                ID = 0,
                isActive = true,
                taskID = TaskID.PlayerDead.ToString(),
                arg1 = string.Empty,
                arg2 = string.Empty,
                description = string.Empty,
                tips = string.Empty,
            };

            return data;
        }

        /// <summary>
        /// isActive is not copied; the runtime task data carries only the id, the task id, the
        /// arguments and the texts.
        /// </summary>
        public GameTaskData_2 Convert()
        {
            var data = new GameTaskData_2();
            data.ID = this.ID;
            data.taskID = this.taskID;
            data.arg1 = this.arg1;
            data.arg2 = this.arg2;
            data.description = this.description;
            data.tips = tips;

            return data;
        }
    }

    [System.Serializable]
    public class MapEditorProps
    {
        public MapEditorProps_0[] Props;

        public static MapEditorProps GetDefault()
        {
            // Props starts as an empty array rather than null, so Convert can loop over it right
            // away.
            var data = new MapEditorProps
            {
                Props = new MapEditorProps_0[0],
            };

            return data;
        }

        public GamePropsData Convert()
        {
            List<GamePropsData_1> list = new List<GamePropsData_1>();
            GamePropsData data = new GamePropsData();

            // Inactive props are dropped here, so the runtime array can be shorter than Props:
            // three props with the second inactive yield a two-element propsData.
            for (int i = 0; i < Props.Length; i++)
            {
                if (Props[i].isActive)
                {
                    list.Add(Props[i].Convert());
                }
            }

            data.propsData = list.ToArray();
            return data;
        }
    }

    [System.Serializable]
    public class MapEditorProps_0
    {
        public int ID;
        public bool isActive;
        public string propName;
        public PropsCreatState creatState;
        public string creatParentID;
        public string pos;
        public string dir;
        public string inheritState;
        public string arg1;
        public string arg2;
        public string arg3;
        public string groupID;
        public bool isHide;
        public PropsEventData[] dispitchData;
        public PropsEventData[] registerData;

        public static MapEditorProps_0 GetDefault(int id)
        {
            // Position and direction are stored as underscore-separated text and default to zero
            // in all three parts. The event arrays start empty so Convert can read their lengths.
            var data = new MapEditorProps_0
            {
                ID = id,
                isActive = true,
                pos = "0_0_0",
                dir = "0_0_0",
                inheritState = "Stay",
                dispitchData = new PropsEventData[0],
                registerData = new PropsEventData[0],
            };

            return data;
        }

        public GamePropsData_1 Convert()
        {
            GamePropsData_1 data = new GamePropsData_1();
            data.ID = this.ID;
            data.propName = this.propName;
            data.pos = this.pos;
            data.dir = this.dir;
            data.inheritState = this.inheritState;
            data.arg1 = this.arg1;
            data.arg2 = this.arg2;
            data.arg3 = this.arg3;
            data.groupID = this.groupID;
            data.creatParentID = this.creatParentID;
            data.creatState = this.creatState;
            data.isHide = isHide;
            // The output arrays are sized from the source arrays, so dispitchData maps one to one
            // onto dispatchProps and registerData onto registerProps, in the same order.
            data.dispatchProps = new GamePropsData_2[dispitchData.Length];
            data.registerProps = new GamePropsData_2[registerData.Length];

            for (int i = 0; i < data.dispatchProps.Length; i++)
            {
                data.dispatchProps[i] = dispitchData[i].Convert();
            }

            for (int i = 0; i < data.registerProps.Length; i++)
            {
                data.registerProps[i] = registerData[i].Convert();
            }

            return data;
        }
    }

    [System.Serializable]
    public class PropsEventData
    {
        public string ID;
        /// <summary>
        /// The count is kept as text and defaults to "1" for events created without one.
        /// </summary>
        public string count = "1";
        public string arg1;
        public string arg2;

        public PropsEventArgsData[] eventArgs;

        public GamePropsData_2 Convert()
        {
            var data = new GamePropsData_2();
            data.ID = this.ID;
            data.count= this.count;
            data.arg1 = this.arg1;
            data.arg2 = this.arg2;
            // eventArgs has no default in this class, so it must be assigned before Convert reads
            // its Length.
            data.eventArgs = new GamePropsData_3[eventArgs.Length];
            for(int i = 0; i < data.eventArgs.Length; i++)
            {
                data.eventArgs[i] = eventArgs[i].Convert();
            }

            return data;
        }
    }

    [System.Serializable]
    public class PropsEventArgsData
    {
        public string ID;
        public string rate;
        public string count;
        public string arg1;
        public string arg2;

        /// <summary>
        /// This is a flat field copy; rate and count stay strings and are not parsed.
        /// </summary>
        public GamePropsData_3 Convert()
        {
            var data = new GamePropsData_3();
            data.ID = this.ID;
            data.rate = this.rate;
            data.count = this.count;
            data.arg1 = this.arg1;
            data.arg2 = this.arg2;

            return data;
        }
    }
}
