/*
 * Base for tool pages: each finds the MapTool on ToolCtrl in Awake, subscribes to its page-scroll
 * event and unsubscribes on destroy; subclasses override the listener and reFresh.
 */
using UnityEngine;

public class MapToolPage : MonoBehaviour {
	protected MapTool _mt;
	protected int		_pageNum;
	protected bool	_pageChk;

	void Awake()
	{
		_pageChk = false;
		_mt = GameObject.Find ("ToolCtrl").GetComponent<MapTool> ();
		_mt.OnScroll += OnScrollListner;
	}
	
	protected	virtual	 void	OnScrollListner(int pageNum)
	{
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	protected	virtual	 void	OnDestroy()
	{
		if (_mt != null) 
		{
			_mt.OnScroll -= OnScrollListner;
		}
	}

	public virtual void reFresh()
	{

	}

}
