/*
 * Snaps a horizontally scrolled panel to the child cell nearest a centre marker and highlights a
 * matching pagination dot. Update skips its snapping until Init has run. Init collects the direct
 * children tagged Cell, spawns one dot per cell, spaces the cells one and a half iView texture
 * widths apart and records the gap between the first two. Each frame, Update finds the nearest
 * cell and, unless a drag is in progress, eases the panel toward it. EndDragging lets snapping
 * resume 0.2 seconds after a drag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class ScrollRectSnap : MonoBehaviour 
{
	public GameObject itemView; 
	public GameObject[] items; 
	public RectTransform center; 

	public GameObject pagination;
	public GameObject dot;

	private float xPadding; 

	private RectTransform panel; 
	private float[] distance; 
	private int count; 
	private bool dragging; 
	private bool isInitialized; 
	private int itemDistance; 
	private int minItemNum;
	private List<GameObject> paginationDots = new List<GameObject>();
	public int selectedIndex;

	public static ScrollRectSnap instance;
	public RawImage iView;

	void Awake()
	{
		instance = this;
	}

	public void Init()
	{
		isInitialized = true;

		GetAllItems();
		panel = itemView.GetComponent<RectTransform>(); 

		xPadding = iView.texture.width * 1.5f;

		SetPadding();
		distance = new float[items.Length];

		// Needs at least two cells. Update targets minus index times this gap, so with a gap of
		// 150, cell 2 puts the panel at x -300.
		itemDistance = (int)Mathf.Abs(items[1].GetComponent<RectTransform>().anchoredPosition.x - items[0].GetComponent<RectTransform>().anchoredPosition.x);
	}

	void GetAllItems() {
		items = GameManager.FindGameObjectsWithTagInChild(itemView, "Cell");
		
		count = items.Length;
		CreatePagination();
	}

	void CreatePagination() {
		for (int i = 0; i < count; i++) {
			GameObject _dot = Instantiate(dot);
			_dot.transform.parent = pagination.transform;
			paginationDots.Add(_dot);
		}
	}

	void SetPadding(){
		float xPos = xPadding;

		for (int i = 1; i < items.Length; i++) {
			items[i].transform.localPosition = new Vector2(xPos, 0);
			xPos += xPadding;
		}
	}

	void Update() {
		OnMouseTouchUp();

		if (!isInitialized) return;

		for (int i = 0; i < items.Length; i++) {
			distance[i] = Mathf.Abs(center.transform.position.x - items[i].transform.position.x);
		}

		float minDistance = Mathf.Min(distance);

		for (int j = 0; j < items.Length; j++) {
			// Compares exactly with the minimum: if cells tie, every tied dot is highlighted and
			// the last tied index becomes the snap target.
			if (minDistance == distance[j]) {
				minItemNum = j;
				Select(j);
			} else {
				Deselect(j);
			}

		}

		if (!dragging) LerpToItem(minItemNum * -itemDistance);
	}

	void Select(int index) {
		paginationDots[index].gameObject.transform.Find("Image").gameObject.GetComponent<Image>().color = Colors.RGB(26f, 188, 156);
	}

	void Deselect(int index) {
		paginationDots[index].gameObject.transform.Find("Image").gameObject.GetComponent<Image>().color = Colors.RGB(234f, 234f, 234f);
	}

	void LerpToItem(int position) {
		// Moves a fraction deltaTime * 10 of the remaining distance each frame; Lerp clamps that
		// fraction at 1, so the panel never overshoots.
		float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 10f);
		Vector2 pos = new Vector2(newX, panel.anchoredPosition.y);

		panel.anchoredPosition = pos;
	}

	public void StartDragging() {
		dragging = true;
	}

	public void EndDragging() {
		StartCoroutine(SetDragginToFalse());
	}

	IEnumerator SetDragginToFalse() {
		yield return new WaitForSeconds(.2f);
		dragging = false;
	}

	void OnMouseTouchUp()
	{
		if (Input.GetMouseButtonUp(0)) {
			PointerEventData pointerData = new PointerEventData(EventSystem.current)
			{
				position = Input.mousePosition
			};
			
			List<RaycastResult> results = new List<RaycastResult>();
			EventSystem.current.RaycastAll(pointerData, results);

			foreach (RaycastResult r in results) 
			{
				GameObject go = r.gameObject;

				if(go.tag == "CellChild" && !dragging)
				{
					GameObject cell = go.transform.parent.gameObject;
				}
			}
		}
    }
}
