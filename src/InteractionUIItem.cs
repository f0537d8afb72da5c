/*
 * A pooled on-screen marker for one interactable prop. Init picks the hand sprite, caption and
 * interaction distance from the prop's type and state. Refresh, called each frame with a canvas
 * position and camera distance, shows or hides the hand, and tapping the hand calls the prop's
 * Interactive and updates the caption. The caption s_u is read from language entry i_u at Awake
 * and again on each language change. Reset clears the prop and hides the hand and caption for
 * reuse.
 */
using System.Collections;
using FrameWork;
using FrameWork.UI;
using PropsGameObj;
using UnityEngine;
using UnityEngine.UI;

public class InteractionUIItem : MonoBehaviour,IPoolObject
{
	public PropsView prop; 
	public RectTransform trans;
	public Image point;
	public Image hand;
	public Text text;
	/// <summary>
	/// Language key read into s_u. If the key is missing, the built-in Chinese text stays.
	/// </summary>
	public int i_u = 105;
	private string s_u = "无法使用";
	/// <summary>
	/// Camera distance up to which the hand can show. Init sets it from the role's interaction
	/// distance.
	/// </summary>
	[HideInInspector] public float interactionDis = 1;
	public System.Collections.Generic.List<Sprite> pointSprit;
	/// <summary>
	/// Indexed by state: 0 default, 1 hide point, 2 view-only or message, 3 locked tap, 4 and 5 TV
	/// with or without an ad.
	/// </summary>
	public System.Collections.Generic.List<Sprite> hadnSprit;
	void Awake()
	{
		LanguageController.Instance.onLanguageChanged += OnLanguageChanged;
		OnLanguageChanged(LanguageController.Instance.currentLanguage);
	}

	void OnDestroy()
	{
		LanguageController.Instance.onLanguageChanged -= OnLanguageChanged;
	}

	private void OnLanguageChanged(string obj)
	{
		UseLanguageChange(obj);
	}

	void UseLanguageChange(string obj)
	{
		if (!LanguageController.Instance.language.ContainsKey(i_u))
		{
			s_u = "无法使用";
			return;
		}
		// Any language other than English falls back to the Chinese text.
		switch (obj)
		{
			case "Chinese":
				s_u = LanguageController.Instance.language[i_u].chinese;
				break;
			case "English":
				s_u = LanguageController.Instance.language[i_u].english;
				break;
			default:
				s_u = LanguageController.Instance.language[i_u].chinese;
				break;
		}
	}
    // Use this for initialization
    public void Start ()
	{
		hand.GetComponent<UIBtnBase>().AddListener(InteractionBtn);
	}

	public void InteractionBtn()
	{
		if (prop != null)
		{
			// A locked prop, or one needing unlock props with none listed, shows its caption for 2
			// s. Interactive is still called afterwards.
			if (prop.locking || (prop.IsLocking && prop.unlockProp.Count==0))
			{
				if (prop.type != PropsView.PropType.HidePoint)
				{
					hand.sprite = hadnSprit[3];
				}
				text.gameObject.SetActive(true);
				StartCoroutine(HideText(2));
			}
			prop.Interactive();
			// Read after Interactive, so the caption shows the TV's state after the tap.
			if (prop is ADTVProp)
			{
				var adtv = prop.GetComponent<ADTVProp>();
				if (adtv.hasAd && adtv.openTv)
				{
					hand.sprite = hadnSprit[4];
					text.text = LanguageController.Instance.GetContent(adtv.T_hadAD);   
				}
				else
				{
					hand.sprite = hadnSprit[5];
					text.text = LanguageController.Instance.GetContent(adtv.T_noAD);
				}
			}
		}
	}

	IEnumerator HideText(float wait)
	{
		yield return new WaitForSeconds(wait);
		text.gameObject.SetActive(false);
	}
	
	void HideText()
	{
		text.gameObject.SetActive(false);
	}

	#region IPool
	GameObject IPoolObject.gameObject => base.gameObject;

	public void Init(PropsView p)
	{
		prop = p;
		if (prop.type == PropsView.PropType.HidePoint)
		{
			hand.sprite = hadnSprit[1];
		}
		else if (prop.type == PropsView.PropType.ViewOnly)
		{
			hand.sprite = hadnSprit[2];
			text.text = prop.PropName;
			text.gameObject.SetActive(true);
		}
		else if (prop.type==PropsView.PropType.ViewTack)
		{
			hand.sprite = hadnSprit[0];
			text.text = prop.PropName;
			text.gameObject.SetActive(true);
		}
		else
		{
			hand.sprite = hadnSprit[0];
		}
		// Message props override the type-based sprite and keep their caption hidden.
		if (prop is MessageProp)
		{
			interactionDis = Player.player.role.interactionDistance;
			hand.sprite = hadnSprit[2];
			text.text = prop.GetComponent<MessageProp>().PropMessage;
			text.gameObject.SetActive(false);
		}
		else
		{
			if (prop is ThrowProp)
			{
				// Throwable props get one extra unit of interaction range.
				interactionDis = Player.player.role.interactionDistance + 1;
			}
			else
			{
				interactionDis = Player.player.role.interactionDistance;
			}
			
			
			// Taser props return early, so the lock captions below never apply to them.
			if (prop is TaserProp)
			{
				hand.sprite = hadnSprit[0];
				text.text = prop.PropName;
				text.gameObject.SetActive(true);
				interactionDis = Player.player.role.interactionDistance+1;
				return;
			}
			
			if (prop is ADTVProp)
			{
				var adtv = prop.GetComponent<ADTVProp>();
				if (adtv.hasAd && adtv.openTv)
				{
					hand.sprite = hadnSprit[4];
					text.text = LanguageController.Instance.GetContent(adtv.T_hadAD);   
				}
				else
				{
					hand.sprite = hadnSprit[5];
					text.text = LanguageController.Instance.GetContent(adtv.T_noAD);
				}
				text.gameObject.SetActive(true);
				return;
			}
			// Sets the caption without activating it here. A tap in InteractionBtn shows it.
			if (prop.locking)
			{
				text.text = s_u;
				return;
			}
			if (prop.IsLocking)
			{
				// The first unlock prop's description is shown, except for wires, which get empty
				// text.
				if (prop.unlockProp != null && prop.unlockProp.Count>0)
				{
					if (prop is WireProp)
					{ 
						text.text="";
					}
					else
					{
						text.text= prop.unlockProp[0].view.PropUnlockDescribe;
					}
					text.gameObject.SetActive(true);
				}
				else
				{
					text.text = s_u;
				}
			}
		}

	}

	public void Refresh(Vector2 pos,float dis)
	{
		trans.anchoredPosition = pos;
		// The hand shows only within interactionDis and within 500 units of the canvas pivot. A
		// position of (300, 400) is exactly 500 and still counts.
		if (dis <= interactionDis)
		{
			if (Vector2.Distance(Vector2.zero, trans.anchoredPosition) <= 500)
			{
				// Sprites change only when visibility flips, so repeated frames do no extra work.
				if (!hand.gameObject.activeSelf)
				{
					hand.gameObject.SetActive(true);
					point.sprite = pointSprit[1];
				}
			}
			else
			{
				if (hand.gameObject.activeSelf)
				{
					hand.gameObject.SetActive(false);
					point.sprite = pointSprit[0];
				}
			}
		}
		else
		{
			if (hand.gameObject.activeSelf)
			{
				point.sprite = pointSprit[0];
				hand.gameObject.SetActive(false);
			}
		}
	}

	public void Reset()
	{
		prop = null;
		hand.gameObject.SetActive(false);
		text.gameObject.SetActive(false);
		point.sprite = pointSprit[0];
		// Stops a pending HideText so it cannot hide the caption of the next prop this item is
		// given.
		StopAllCoroutines();
	}
	#endregion
}
