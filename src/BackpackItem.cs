/*
 * Holds one backpack slot's prop and count. Init fills the slot and shows its icon, and Reset
 * empties it and hides the icon, background and count label.
 */
using FrameWork.UI;
using PropsGameObj;
using UnityEngine;
using UnityEngine.UI;

public class BackpackItem : MonoBehaviour
{
	public int count;//道具数量

	public ViewTakeProp prop;//储存的道具，低能耦合
	
	public UIBtnBase btn;

	public GameObject bg;

	public Image icon;
	public Text propCount;
	public bool empty=true;

	public void Init(ViewTakeProp p,int c)
	{
		count = c;
		prop = p;
		icon.sprite = prop.icon;
		icon.enabled = true;
		empty = false;
		// A count of one or less leaves the count label as it was, and only Reset hides it.
		if (count>1)
		{
			propCount.text = count.ToString();
			propCount.gameObject.SetActive(true);
		}
	}

	public void Reset()
	{
		empty = true;
		count = 0;
		prop = null;
		bg.SetActive(false);
		icon.sprite = null;
		icon.enabled = false;
		propCount.gameObject.SetActive(false);
	}
}
