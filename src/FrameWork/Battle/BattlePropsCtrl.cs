/*
 * Keeps one PropsModel per prop ID used anywhere in the level and updates them as nodes change.
 * OnRestart builds the list from every node, and OnNextEvent applies the new node's prop info to
 * the matching models. OnRestartCurrentEvent reapplies that info only to props the player has
 * taken. The send, take and create methods turn prop activity into EventCenter events, and
 * BattlePlayerCtrl listens to the first of these.
 */
using System.Collections.Generic;

namespace FrameWork.Battle
{
    //游戏道具管理系统
    public class BattlePropsCtrl : IBattleCtrl
    {
        public List<PropsModel> propsList = new List<PropsModel>();

        public override void OnRestart(GameLevelInfo levelData, RunTimeSequence preAction, RunTimeSequence finishAction)
        {
            propsList.Clear();
            int i = 0;
            while (i < levelData.nodes.Length) {
                int j = 0;
                while(j < levelData.nodes[i].propsInfo.propsList.Count) {
                    // Duplicates are skipped, so nodes holding IDs 5, 7 and 7, 9 give models 5, 7,
                    // 9 in first-seen order.
                    if (propsList.Find(propsModel => propsModel.ID == levelData.nodes[i].propsInfo.propsList[j].ID) == null) {
                        PropsModel propsModel = new PropsModel(levelData.nodes[i].propsInfo.propsList[j].ID);
                        propsList.Add(propsModel);
                    }
                    j++;
                }
                i++;
            }
        }

        public override void OnRestartCurrentEvent(GameNodeEvent events, RunTimeSequence preAction, RunTimeSequence finishAction)
        {
            for(int i = 0; i < propsList.Count; i++)
            {
                // Only props the player carries are rebuilt from the current node's info. A prop
                // whose ID is missing from that node is logged and left as it is, and an active
                // view is unloaded before ChangeInfo places the prop again.
                if (propsList[i].playerTake)
                {
                    PropsInfoItem item = events.propsInfo.propsList.Find(m_item=> m_item.ID == propsList[i].ID);
                    if(item == null)
                    {
                        GameDebug.LogError(string.Format("节点{0}没有找到ID是{1}的投掷物品", events.ID, propsList[i].ID));
                        continue;
                    }
                    if (propsList[i].isActive)
                    {
                        propsList[i].UnloadView();
                    }
                    propsList[i].ChangeInfo(item, BattleController.Instance.propsTransform);
                }
            }
        }

        public override void OnNextEvent(GameNodeEvent lastEvent, GameNodeEvent events, RunTimeSequence preAction, RunTimeSequence finishAction,SkipType skipType)
        {
            for(int i = 0; i < events.propsInfo.propsList.Count; i++)
            {
                PropsInfoItem info = events.propsInfo.propsList[i];
                // GetProps finds the model built in OnRestart, which covers every prop ID of every
                // node in the level.
                PropsModel propsModel = GetProps(info.ID);
                propsModel.ChangeInfo(info, BattleController.Instance.propsTransform);
            }
        }

        public override void OnExit(OutGameStation station)
        {
            propsList.Clear();
        }

        public PropsModel GetProps(int id)
        {
            return propsList.Find(model => model.ID == id);
        }

        public void PropsSendEvent(string id, PropsModel propsModel, PropsEvent e, PropsEventArgs eEventArgs)
        {
            GameDebug.Log(propsModel.view.gameObject.name + "发送了ID为:" + id + "的事件");
            // The dispatched ID is eEventArgs.ID, while id appears only in the log; this is the
            // event BattlePlayerCtrl.OnEventGet matches against.
            EventCenter.Dispatch<string, PropsModel>("Event_PropsEvent", eEventArgs.ID, propsModel);
            Singleton<AnalyticsManager>.Instance.GetEvent(eEventArgs.ID);
        }

        /// <summary>
        /// 获得
        /// </summary>
        /// <param name="model"></param>
        internal void Take(PropsModel model)
        {
            EventCenter.Dispatch<PropsModel>("Event_PropsTake", model);
        }

        public void OnPropsCreate(int ID,PropsModel propsModel)
        {
            EventCenter.Dispatch<PropsModel>("Event_PropsCreat", propsModel);
        }
    }
}
