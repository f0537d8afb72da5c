/*
 * A battle controller that adds no hooks or state; its constructor is empty.
 */
using UnityEngine;
using FrameWork.UI;
using UnityEngine.UI;

namespace FrameWork.Battle
{
	public class BattleNewHandCtrl : IBattleCtrl{		
		public BattleNewHandCtrl(){
			
		}
	}
}
