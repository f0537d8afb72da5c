/*
 * Turns map-editor AI settings into runtime GameAIData values. MapEditorAI_0 holds a node's list
 * of AI entries, and its Convert passes only entries with isActive set to MapEditorAI_1.Convert.
 * That method copies the entry's scalar settings and parses killTime. It then converts, element by
 * element, the entry's registered events, its five point lists (each a MapEditorAIPoint with its
 * point functions) and its per-part goods. The GetDefault methods build the starting values for a
 * new editor entry, and MapEditorAI_1.GetDefault and the goods fallback in Convert produce the
 * same per-part layout.
 */
using FrameWork.Data;
using System;
using System.Collections.Generic;
using System.Text;

namespace FrameWork.MapEditor
{
    [Serializable]
    public class MapEditorAI_0
    {
        public MapEditorAI_1[] AiItem;

        /// <summary>
        /// Works in two passes. The first collects active entries in order, and the second sizes
        /// the result to that count and converts each one. For example, with three entries where
        /// the second is inactive, the result has two items: the first and third entries, at
        /// indices 0 and 1. AiItem must be non-null.
        /// </summary>
        public GameAIData Convert()
        {
            List<MapEditorAI_1> l_dataListTemp = new List<MapEditorAI_1>();
            for (int i = 0; i < AiItem.Length; i++)
            {
                if (AiItem[i].isActive)
                    l_dataListTemp.Add(AiItem[i]);
            }

            GameAIData l_result = default(GameAIData);
            l_result.AiItem = new GameAIData_1[l_dataListTemp.Count];

            for (int i = 0; i < l_dataListTemp.Count; i++)
            {
                l_result.AiItem[i] = l_dataListTemp[i].Convert();
            }

            return l_result;
        }

        /// <summary>
        /// An empty AiItem array lets Convert return a zero-length result instead of reading Length
        /// on null.
        /// </summary>
        public static MapEditorAI_0 GetDefault()
        {
            return new MapEditorAI_0()
            {
                AiItem = new MapEditorAI_1[] { }
            };
        }
    }
    /// <summary>
    /// One good per body part, with all three values held as strings and passed through unparsed.
    /// </summary>
    public class MapEditorAiGood
    {
        public string part;
        public string goodId;
        public string color;

        /// <summary>
        /// Copies the three strings field by field; note that goodId lands in the field spelled
        /// goodID.
        /// </summary>
        public GameAiGoodData Convert()
        {
            GameAiGoodData data = new GameAiGoodData();
            data.color = this.color;
            data.goodID = this.goodId;
            data.part = this.part;
            return data;
        }

    }
    /// <summary>
    /// One AI entry. It is kept as editor-friendly strings and arrays until Convert builds the
    /// runtime GameAIData_1.
    /// </summary>
    [Serializable]
    public class MapEditorAI_1
    {
        public int ID;

        /// <summary>
        /// 进入场景时状态
        /// </summary>
        public string inheritState;

        public string dataID;

        public string AiID;
        public string AiType;

        public string behaviorID;
        public string behaviorIndex;

        public bool isTimeControl;
        public double interval;

        public int maxCount;
        public bool isRandom;
        public double delay;

        /// <summary>
        /// Read only by MapEditorAI_0.Convert to skip the entry. Convert here does not copy it,
        /// because inactive entries never reach the runtime data.
        /// </summary>
        public bool isActive;

        public PropsEventData[] registerData;

        public MapEditorAIPoint[] creatPoints;//出生点
        public MapEditorAIPoint[] attackPoints;//攻击点
        public MapEditorAIPoint[] hidePoints;//隐藏点
        public MapEditorAIPoint[] retreatPoints;//撤退点
        public MapEditorAIPoint[] patrolPoints;//巡逻点
        public MapEditorAiGood[] goodData;

        /// <summary>
        /// Held as text and turned into a number by Util.ToFloat only at conversion time.
        /// </summary>
        public string killTime;

        public bool isDead;

        public string subType;

        public bool isHide;



        /// <summary>
        /// Copies scalars directly, then converts every collection one-to-one while keeping element
        /// order. Point lists keep their role by landing in the matching result field.
        /// </summary>
        public GameAIData_1 Convert()
        {
            GameAIData_1 l_result = default(GameAIData_1);
            l_result.inheritState = inheritState;
            l_result.ID = ID;
            l_result.dataID = dataID;
            l_result.AiID = AiID;
            l_result.AiType = AiType;
            l_result.behaviorID = behaviorID;
            l_result.behaviorIndex = behaviorIndex;
            l_result.isTimeControl = isTimeControl;
            l_result.interval = interval;
            l_result.maxCount = maxCount;
            l_result.isRandom = isRandom;
            l_result.delay = delay;
            l_result.killTime = Util.ToFloat(killTime);
            l_result.isDead = isDead;
            l_result.isHide = isHide;
            l_result.subType = subType;

            // The null checks assign empty arrays back onto this editor object, not just onto the
            // result. After the first Convert, the entry holds empty arrays instead of null, and
            // the runtime arrays come out zero-length.
            if (registerData == null)
                registerData = new PropsEventData[] { };
            if (creatPoints == null)
                creatPoints = new MapEditorAIPoint[] { };
            if (attackPoints == null)
                attackPoints = new MapEditorAIPoint[] { };
            if (hidePoints == null)
                hidePoints = new MapEditorAIPoint[] { };
            if (retreatPoints == null)
                retreatPoints = new MapEditorAIPoint[] { };
            if (patrolPoints == null)
                patrolPoints = new MapEditorAIPoint[] { };

            l_result.registerEvent = new GamePropsData_2[registerData.Length];
            for (int i = 0; i < l_result.registerEvent.Length; i++)
            {
                l_result.registerEvent[i] = registerData[i].Convert();
            }


            l_result.creatPoints = new GameAIData_2[creatPoints.Length];
            for (int i = 0; i < creatPoints.Length; i++)
            {
                l_result.creatPoints[i] = creatPoints[i].Convert();
            }

            l_result.attackPoints = new GameAIData_2[attackPoints.Length];
            for (int i = 0; i < attackPoints.Length; i++)
            {
                l_result.attackPoints[i] = attackPoints[i].Convert();
            }

            l_result.hidePoints = new GameAIData_2[hidePoints.Length];
            for (int i = 0; i < hidePoints.Length; i++)
            {
                l_result.hidePoints[i] = hidePoints[i].Convert();
            }

            l_result.retreatPoints = new GameAIData_2[retreatPoints.Length];
            for (int i = 0; i < retreatPoints.Length; i++)
            {
                l_result.retreatPoints[i] = retreatPoints[i].Convert();
            }

            l_result.patrolPoints = new GameAIData_2[patrolPoints.Length];
            for (int i = 0; i < patrolPoints.Length; i++)
            {
                l_result.patrolPoints[i] = patrolPoints[i].Convert();
            }

            // When goodData has entries, each is converted one-to-one. Otherwise the else branch
            // fills in the same part, "None" and "1_1_1_1" values that GetDefault writes.
            if (!Util.IsNullOrEmpty<MapEditorAiGood>(goodData))
            {
                l_result.goodData = new FrameWork.Data.GameAiGoodData[goodData.Length];
                for (int i = 0; i < goodData.Length; i++)
                {
                    l_result.goodData[i] = goodData[i].Convert();
                }
            }
            else
            {
                // Size is one less than the number of PartType names, and parts are the enum
                // values cast from 1 upward, so integer 0 is never cast. For example, with five
                // names this gives four entries, for (PartType)1 through (PartType)4.
                l_result.goodData = new FrameWork.Data.GameAiGoodData[Enum.GetNames(typeof(PartType)).Length - 1];
                for (int i = 0; i < l_result.goodData.Length; i++)
                {
                    l_result.goodData[i] = new GameAiGoodData();
                    l_result.goodData[i].part = ((PartType)(i + 1)).ToString();
                    l_result.goodData[i].goodID = "None";
                    l_result.goodData[i].color = "1_1_1_1";
                }
            }



            return l_result;
        }

        /// <summary>
        /// The caller supplies the id. The new entry is active, so it survives
        /// MapEditorAI_0.Convert. It is an Enemy with a single spawn, random placement and no time
        /// control. registerData is left null, which Convert turns into an empty array.
        /// </summary>
        public static MapEditorAI_1 GetDefault(int id)
        {

            MapEditorAI_1 l_result = new MapEditorAI_1();

            l_result.ID = id;
            l_result.inheritState = "Stay";
            l_result.dataID = "1";
            l_result.isActive = true;
            l_result.AiID = AIModelID.MWife.ToString();
            l_result.AiType = AIType.Enemy.ToString();
            l_result.behaviorID = BehaviorName.None.ToString();
            l_result.behaviorIndex = "1";
            l_result.isTimeControl = false;
            l_result.interval = 0;
            l_result.maxCount = 1;
            l_result.isRandom = true;
            l_result.delay = 0;

            l_result.creatPoints = new MapEditorAIPoint[] { };
            l_result.attackPoints = new MapEditorAIPoint[] { };
            l_result.hidePoints = new MapEditorAIPoint[] { };
            l_result.retreatPoints = new MapEditorAIPoint[] { };
            l_result.patrolPoints = new MapEditorAIPoint[] { };

            // Uses the same layout as the fallback in Convert, so an untouched default entry
            // converts to identical goods whether or not goodData is kept.
            l_result.goodData = new MapEditorAiGood[Enum.GetNames(typeof(PartType)).Length - 1];
            for (int i = 0; i < l_result.goodData.Length; i++)
            {
                l_result.goodData[i] = new MapEditorAiGood();
                l_result.goodData[i].color = "1_1_1_1";
                l_result.goodData[i].goodId = "None";
                l_result.goodData[i].part = ((PartType)(i + 1)).ToString();
            }
            l_result.isDead= false;

            return l_result;
        }



    }

    /// <summary>
    /// A single AI point: a position string plus the point functions attached to it.
    /// </summary>
    [Serializable]
    public class MapEditorAIPoint
    {
        public string pointVector;
        public MapEditorAiPointFunction[] functions;

        /// <summary>
        /// pointVector is copied as an unparsed string. functions must be non-null, since no
        /// empty-array substitution happens here. Each function's name and two arguments are copied
        /// into a fresh GameAIDate_3 in the same order.
        /// </summary>
        public GameAIData_2 Convert()
        {
            GameAIData_2 l_result=default(GameAIData_2);
            l_result.pointVector = pointVector;
            l_result.functions = new GameAIDate_3[functions.Length];
            for (int i = 0; i < functions.Length; i++)
            {
                l_result.functions[i] = default(GameAIDate_3);
                l_result.functions[i].functionName = functions[i].functionName;
                l_result.functions[i].functionArg1 = functions[i].functionArg1;
                l_result.functions[i].functionArg2 = functions[i].functionArg2;
            }

            return l_result;
        }
    }
    /// <summary>
    /// A named function with two string arguments, carried unchanged into GameAIDate_3 by
    /// MapEditorAIPoint.Convert.
    /// </summary>
    [Serializable]
    public class MapEditorAiPointFunction
    {
        public string functionName;
        public string functionArg1;
        public string functionArg2;
    }

}
