/*
 * Keeps a pooled InteractionUIItem marker for each added prop. Every frame it moves each marker to
 * its prop's look point, projected into this canvas rectangle, and passes the camera distance so
 * the marker can show or hide its hand. AddTarget and RemoveTarget pair items with props, and
 * RemoveAll returns every item to the pool. The shared Instance is set in Awake.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;

public class InteractionUICtrl : MonoBehaviour
{
    public static InteractionUICtrl Instance;
    public InteractionUIItem Prefab;
    public List<InteractionUIItem> refreshList;
    private bool isHide;

    private ObjectPool<InteractionUIItem> pool;

    private RectTransform rootTrans;
    // Use this for initialization
    void Awake ()
    {
	    // The pool and list are built in Awake, ahead of any Start, so they exist before targets
	    // are added during scene start.
	    pool = new ObjectPool<InteractionUIItem>(Prefab);
	    Instance = this;
	    refreshList = new List<InteractionUIItem>();
    }

    private void Start()
    {
	    rootTrans = GetComponent<RectTransform>();
    }
	
    // Update is called once per frame
    public void Update ()
	{
		RefreshUI();
	}

    public void RefreshUI()
    {
	    for (int i = 0; i < refreshList.Count; i++)
	    {
		    // The distance is passed on, and InteractionUIItem compares it against interactionDis.
		    float range =  (Player.player.role.roleCamera.transform.position - refreshList[i].prop.lookPoint.position).magnitude;
	        refreshList[i].Refresh(GetUIPos(refreshList[i].prop.lookPoint.position),range);
	        if (!refreshList[i].gameObject.activeSelf)
	        {
		        // Items are activated only after Refresh has set their position and hand state.
		        refreshList[i].gameObject.SetActive(true);
	        }
	    }
    }

    public void AddTarget(PropsView prop)
    {
	    InteractionUIItem item = pool.GetObject(transform);
	    item.Init(prop);
	    refreshList.Add(item);
    }

    public void RemoveTarget(PropsView prop)
    {
	    for (int i = 0; i < refreshList.Count; i++)
	    {
		    if (refreshList[i].prop == prop)
		    {
			    pool.ReturnObject(refreshList[i]);
			    refreshList[i].Reset();
			    refreshList[i].gameObject.SetActive(false);
			    refreshList.RemoveAt(i);
		    }
	    }
    }
    
    public void RemoveAll()
    {
	    // Walking backwards lets RemoveAt run without skipping any entry.
	    for (int i = refreshList.Count - 1; i >= 0; i--)
	    {
		    pool.ReturnObject(refreshList[i]);
		    refreshList[i].Reset();
		    refreshList[i].gameObject.SetActive(false);
		    refreshList.RemoveAt(i);
	    }
    }
    private Vector2 GetUIPos(Vector3 propPos)
    {
	    Vector2 canvasPos = Vector2.zero;
	    Vector2 screenPos = Player.player.role.roleCamera.WorldToScreenPoint(propPos);
	    // A null camera treats the canvas as Screen Space Overlay. The result is relative to this
	    // rect's pivot, and Refresh measures from that point.
	    RectTransformUtility.ScreenPointToLocalPointInRectangle(rootTrans, screenPos, null, out canvasPos);
	    return canvasPos;
    }

    
    public void OnAddBuff(Buff buff)
    {
	    switch (buff.buffID)
	    {
		    case BuffID.Hide:
			    isHide = true;
			    break;
	    }
    }

    public void OnRemoveBuff(Buff buff)
    {
	    switch (buff.buffID)
	    {
		    case BuffID.Hide:
			    isHide = false;
			    break;
	    }
    }
}
