/*
 * Drives a slingshot: a touch anywhere outside the UI, or a mouse press on this object's collider,
 * starts a pull. While pulling, the sling follows the pointer inside a ring around the anchor.
 * Release launches the loaded piece along the pull vector, together with any extra branch pieces.
 * isClick holds the state: 0 loaded, 1 pulling, 2 released. Only Itemcreat with its default
 * argument sets it back to 0. Loaded ids come from a small queue whose icons are shown in imglist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Tanshe : MonoBehaviour
{
	private void Awake()
	{
		// The parent's RectTransform is the space the pointer is mapped into while pulling.
		this.m_RectTransform = base.transform.parent.GetComponent<RectTransform>();
		this.sp = base.GetComponent<SpringJoint2D>();
		this.line = base.GetComponent<LineRenderer>();
	}

	private void Start()
	{
		this.Itemcreat1();
	}

	private void Update()
	{
		// The touch and mouse paths share the same begin and release steps, but the touch path
		// ignores touches that land on UI.
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began)
			{
				int fingerId = Input.GetTouch(0).fingerId;
				if (!EventSystem.current.IsPointerOverGameObject(fingerId))
				{
					if (this.gm.item)
					{
						this.isClick = 1;
						this.sp.frequency = 2f;
						if (this.fuzhu)
						{
							this.line.enabled = true;
						}
						SoundManager._instance.Play("拉弓", "2D");
					}
				}
			}
		}
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Ended)
			{
				int fingerId = Input.GetTouch(0).fingerId;
				if (!EventSystem.current.IsPointerOverGameObject(fingerId))
				{
					// A release counts only after a pull has begun, so isClick must be 1.
					if (this.gm.item && this.isClick == 1)
					{
						this.isClick = 2;
						this.sp.frequency = 0f;
						this.gm.item.GetComponent<Item>().Star = false;
						this.gm.item.GetComponent<Item>().v3 = this.v2;
						for (int i = 0; i < this.gm.branch; i++)
						{
							Item item = this.Itemcreat(false);
							// Even i gives side 1 and odd i gives -1, and i/2+1 widens each pair.
							// With branch 4 the x offsets are +30, -30, +60, -60, added to the
							// anchor-minus-sling vector.
							int side = (i + 2) % 2;
							if (side > 0)
							{
								side = -1;
							}
							else
							{
								side = 1;
							}
							item.v3 = this.dangong.transform.localPosition + new Vector3(30 * side * (i / 2 + 1), 0f, 0f) - base.transform.localPosition;
							item.Star = false;
						}
						this.line.enabled = false;
						SoundManager._instance.Play("射箭", "2D");
						// fly clears gm.item after 0.1 s, and Itemcreat1 loads the next piece
						// after the manager's tanshespeed delay.
						base.Invoke("fly", 0.1f);
						base.Invoke("Itemcreat1", this.gm.tanshespeed);
					}
				}
			}
		}
		if (this.isClick == 1)
		{
			// Input.mousePosition is used here for both the touch and the mouse path.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(this.m_RectTransform, Input.mousePosition, Camera.main, out this.pos);
			base.transform.localPosition = this.pos;
			// The sling stays between 0.5 and distanceMax world units from the anchor, and its
			// direction is kept.
			if (Vector3.Distance(base.transform.position, this.dangong.position) > this.distanceMax)
			{
				Vector3 normalized = (base.transform.position - this.dangong.position).normalized;
				normalized *= this.distanceMax;
				base.transform.position = normalized + this.dangong.position;
			}
			else if (Vector3.Distance(base.transform.position, this.dangong.position) < 0.5)
			{
				Vector3 normalized = (base.transform.position - this.dangong.position).normalized;
				normalized *= 0.5f;
				base.transform.position = normalized + this.dangong.position;
			}
			// v2 points from the sling back to the anchor, so the launch goes opposite the pull
			// and gets longer as the pull grows.
			this.v2 = this.dangong.transform.localPosition - base.transform.localPosition;
			if (this.fuzhu)
			{
				this.line.SetPosition(0, base.transform.position);
				this.line.SetPosition(1, base.transform.position + (Vector3)this.v2);
			}
		}
		// Until release, the loaded piece is pinned to the sling every frame with z forced to 0.
		if (this.isClick != 2)
		{
			if (this.gm.item)
			{
				this.gm.item.transform.position = base.transform.position;
				this.gm.item.transform.position = new Vector3(this.gm.item.transform.localPosition.x, this.gm.item.transform.localPosition.y, 0f);
			}
		}
		this.Line();
	}

	public void Fuzhu_up()
	{
		// It costs 3 coins, the same threshold UIManager.Money uses to enable btn[3].
		this.gm.um.Money(-3);
		this.fuzhu = true;
	}

	/// <summary>
	/// Mouse counterpart of the touch begin, with no UI check.
	/// </summary>
	private void OnMouseDown()
	{
		if (this.gm.item)
		{
			this.isClick = 1;
			this.sp.frequency = 2f;
			if (this.fuzhu)
			{
				this.line.enabled = true;
			}
			SoundManager._instance.Play("拉弓", "2D");
		}
	}

	private void OnMouseUp()
	{
		if (this.gm.item && this.isClick == 1)
		{
			this.isClick = 2;
			this.sp.frequency = 0f;
			this.gm.item.GetComponent<Item>().Star = false;
			this.gm.item.GetComponent<Item>().v3 = this.v2;
			for (int i = 0; i < this.gm.branch; i++)
			{
				Item item = this.Itemcreat(false);
				int side = (i + 2) % 2;
				if (side > 0)
				{
					side = -1;
				}
				else
				{
					side = 1;
				}
				item.v3 = this.dangong.transform.localPosition + new Vector3(30 * side * (i / 2 + 1), 0f, 0f) - base.transform.localPosition;
				item.Star = false;
			}
			this.line.enabled = false;
			SoundManager._instance.Play("射箭", "2D");
			base.Invoke("fly", 0.1f);
			base.Invoke("Itemcreat1", this.gm.tanshespeed);
		}
	}

	private void Line()
	{
		// The two bands are redrawn every frame from the fork points to the sling.
		this.rightline.SetPosition(0, this.righttrans_dg.position);
		this.rightline.SetPosition(1, this.righttrans.position);
		this.leftline.SetPosition(0, this.lefttrans_dg.position);
		this.leftline.SetPosition(1, this.lefttrans.position);
	}

	public void fly()
	{
		this.gm.item = null;
	}

	/// <summary>
	/// Loads the front id, then shifts the queue: the next two ids move forward, and each slot from
	/// index 2 on gets the id that cycles after the old third (0→1→2→0). With [0,1,2] it loads 0
	/// and leaves [1,2,0], and the icons are refreshed to match.
	/// </summary>
	public void Itemcreat1()
	{
		this.Itemcreat(true);
		this.itemidlist[0] = -1;
		List<int> list = new List<int>();
		for (int i = 0; i < this.itemidlist.Count; i++)
		{
			if (i > 1)
			{
				switch (this.itemidlist[2])
				{
				case 0:
					list.Add(1);
					continue;
				case 1:
					list.Add(2);
					continue;
				case 2:
					break;
				default:
					continue;
				}
				list.Add(0);
			}
			else
			{
				list.Add(this.itemidlist[i + 1]);
			}
		}
		for (int j = 0; j < list.Count; j++)
		{
			this.itemidlist[j] = list[j];
			this.imglist[j].sprite = this.spritelist[list[j]];
		}
	}

	public Item Itemcreat(bool gmitem = true)
	{
		// Pieces come from the shared pool and are parented under itemcos with their local
		// transform kept.
		GameObject go = LomList._instace.Pop();
		go.transform.SetParent(this.itemcos, false);
		if (gmitem)
		{
			// Only a newly loaded piece ends the shot; the extra pieces of a release or a split
			// leave the pull as it is.
			this.isClick = 0;
			this.gm.item = go;
		}
		Item item = go.GetComponent<Item>();
		item.tanshe = base.gameObject;
		// A set gm.Item_id is used for one piece only and is then cleared to -1. Otherwise the
		// piece takes the queue front.
		if (this.gm.Item_id == -1)
		{
			item.Setid(this.itemidlist[0]);
		}
		else
		{
			item.Setid(this.gm.Item_id);
			this.gm.Item_id = -1;
		}
		return item;
	}

	public Transform dangong;

	public float distanceMax;

	public Transform righttrans;

	public Transform lefttrans;

	public Transform righttrans_dg;

	public Transform lefttrans_dg;

	public LineRenderer rightline;

	public LineRenderer leftline;

	public Transform itemcos;

	public List<int> itemidlist;

	public List<Image> imglist;

	public List<Sprite> spritelist;

	public bool fuzhu;

	public GameManager gm;

	private SpringJoint2D sp;

	private RectTransform m_RectTransform;

	private LineRenderer line;

	private int isClick;

	private Vector2 pos;

	/// <summary>
	/// Launch vector of the current pull, in the parent's local units.
	/// </summary>
	private Vector2 v2;
}
