/*
 * Fills a scrolling content area with rows cloned from a template, stacking each new row below the
 * last and growing the content height to fit. The content height read in Start is the base for
 * every later height: ClearGrid goes back to it and destroys all children but the first, and
 * HideFetchButton subtracts it. Each AddRow overload raises CountRecords, resizes the content,
 * then instantiates and places the row before filling its rowControl with text, images or button
 * listeners. A separate panel shows messages.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


public class GridView : MonoBehaviour
{
	public bool DifferentStyleRow=true;
	public Button FetchRecordsButton;
	public Text FetchCaption;
	public int MaximumRecords;
	/// <summary>
	/// When true, the fetch button is hidden in Start and again at the end of every ClearGrid.
	/// </summary>
	public bool DontShowButtenFech;
	/// <summary>
	/// Rows added since the last clear; it sets both the row's vertical slot and its even/odd
	/// colour.
	/// </summary>
	public int CountRecords;
	[Header ("Grid")]
	public GameObject RowTemplate;
	public GameObject ScrollContent;
	/// <summary>
	/// Content height before any row exists, read once in Start; rows are added on top of it and
	/// HideFetchButton removes it.
	/// </summary>
	private float firstHeightSize;
	public Color EvenRow;
	public Color OddRow;
	public Color HighLight;
	private float rowHeight;
	[Header ("MessageControl")]
	public GameObject MessagePanel;
	public Text txtMessage;

	void Start ()
	{
		// Start must run before AddRow or ClearGrid, since both size the content from
		// firstHeightSize.
		rowHeight = RowTemplate.GetComponent<RectTransform> ().rect.height;
		firstHeightSize = ScrollContent.GetComponent<RectTransform> ().rect.height;
		if (DontShowButtenFech) {
			this.HideFetchButton ();
		} else {
			FetchCaption = FetchRecordsButton.GetComponentInChildren<Text> ();
			FetchCaption.text = Fa.faConvert ("دریافت اطلاعات");
		}
	}

	public void ClearGrid ()
	{
		if (!DontShowButtenFech) {
			FetchRecordsButton.gameObject.SetActive (true);
			FetchCaption.text = Fa.faConvert ("دریافت اطلاعات");
		}
		RectTransform rt = ScrollContent.GetComponent<RectTransform> ();
		rt.sizeDelta = new Vector2 (rt.rect.width, firstHeightSize);
		// Counts down to index 1, so child 0 is kept and every later child is destroyed.
		for (int i = ScrollContent.transform.childCount - 1; i >= 1; i--) {
			Destroy (ScrollContent.transform.GetChild (i).gameObject);
		}
		CountRecords = 0;
		// ClearGrid first resets the height to the base, so hiding here takes it down to zero
		// (base 60 becomes 60 - 60 = 0).
		if (DontShowButtenFech) {
			this.HideFetchButton ();
		}

	}

	/// <summary>
	/// Adds a striped row with its first button hidden; highlight overrides the stripe colour.
	/// Example: row height 40, base 60, third row: CountRecords becomes 3, content height 3*40+60 =
	/// 180, and the row goes 80 below the content's pivot in an odd-row colour. Any exception
	/// returns null.
	/// </summary>
	public rowControl AddRow (bool highlight, params string[] text)
	{
		rowHeight = RowTemplate.GetComponent<RectTransform> ().rect.height;
		CountRecords += 1;
		RectTransform rt = ScrollContent.GetComponent<RectTransform> ();
		// Count and height change before the try, so a row that fails to build still counts toward
		// the height and MaximumRecords.
		rt.sizeDelta = new Vector2 (rt.rect.width, (CountRecords) * rowHeight+firstHeightSize);
		try {
			GameObject newObj = (GameObject)Instantiate (RowTemplate);
			if (DifferentStyleRow) {
				Image im = newObj.GetComponent<Image> ();
				if (CountRecords % 2 == 0) {
					im.color = EvenRow;
				} else {
					im.color = OddRow;
				}
				if (highlight) {
					im.color = HighLight;
				}

			}
			newObj.transform.SetParent (ScrollContent.transform);
			RectTransform ro = newObj.GetComponent<RectTransform> ();
			ro.localScale = new Vector3 (1f, 1f, 1f);
			ro.anchoredPosition = new Vector2 (0, 0);
			ro.anchorMin = new Vector2 (0.5f, 1);
			ro.anchorMax = new Vector2 (0.5f, 1);
			ro.pivot = new Vector2 (0.5f, 1);
			// Anchors and pivot sit at the row's top centre, so each row's top lands one row
			// height below the previous one.
			ro.localPosition =new Vector3(0,(CountRecords - 1) * -rowHeight,0);
			rowControl rc = newObj.GetComponent<rowControl> ();
			rc.SetText (text);
			// This overload takes no action, so the row's first button is switched off.
			Button bt = rc.buttons [0];
			bt.gameObject.SetActive (false);
			// Hides the fetch button only when the count equals MaximumRecords exactly; later rows
			// do not hide it again.
			if (CountRecords == MaximumRecords) {
				this.HideFetchButton ();
			}
			return rc;
		} catch {
			return null;
		}
	}

	/// <summary>
	/// Colours every row with HighLight instead of striping and passes the image as a one-element
	/// array; buttons are left untouched.
	/// </summary>
	public rowControl AddRow (Texture image, params string[] text)
	{
		rowHeight = RowTemplate.GetComponent<RectTransform> ().rect.height;
		CountRecords += 1;
		RectTransform rt = ScrollContent.GetComponent<RectTransform> ();
		rt.sizeDelta = new Vector2 (rt.rect.width, (CountRecords) * rowHeight+firstHeightSize);
		try {
			GameObject newObj = (GameObject)Instantiate (RowTemplate);
			if (DifferentStyleRow) {
				Image im = newObj.GetComponent<Image> ();
				im.color = HighLight;
			}
			newObj.transform.SetParent (ScrollContent.transform);
			RectTransform ro = newObj.GetComponent<RectTransform> ();
			ro.localScale = new Vector3 (1f, 1f, 1f);
			ro.anchoredPosition = new Vector2 (0, 0);
			ro.anchorMin = new Vector2 (0.5f, 1);
			ro.anchorMax = new Vector2 (0.5f, 1);
			ro.pivot = new Vector2 (0.5f, 1);
			ro.localPosition =new Vector3(0,(CountRecords - 1) * -rowHeight,0);
			rowControl rc = newObj.GetComponent<rowControl> ();
			rc.SetText (text);
			rc.SetImage (new Texture[] { image });
			if (CountRecords == MaximumRecords) {
				this.HideFetchButton ();
			}
			return rc;
		} catch {
			return null;
		}
	}

	/// <summary>
	/// Striped row whose first button calls action when clicked; action is only invoked on click.
	/// </summary>
	public rowControl AddRow ( Action action, params string[] text)
	{
		rowHeight = RowTemplate.GetComponent<RectTransform> ().rect.height;
		CountRecords += 1;
		RectTransform rt = ScrollContent.GetComponent<RectTransform> ();
		rt.sizeDelta = new Vector2 (rt.rect.width, (CountRecords) * rowHeight+firstHeightSize);
		try {
			GameObject newObj = (GameObject)Instantiate (RowTemplate);
			if (DifferentStyleRow) {
				Image im = newObj.GetComponent<Image> ();
				if (CountRecords % 2 == 0) {
					im.color = EvenRow;
				} else {
					im.color = OddRow;
				}
			}
			newObj.transform.SetParent (ScrollContent.transform);
			RectTransform ro = newObj.GetComponent<RectTransform> ();
			ro.localScale = new Vector3 (1f, 1f, 1f);
			ro.anchoredPosition = new Vector2 (0, 0);
			ro.anchorMin = new Vector2 (0.5f, 1);
			ro.anchorMax = new Vector2 (0.5f, 1);
			ro.pivot = new Vector2 (0.5f, 1);
			ro.localPosition =new Vector3(0,(CountRecords - 1) * -rowHeight,0);
			rowControl rc = newObj.GetComponent<rowControl> ();
			rc.SetText (text);
			Button bt = rc.buttons [0];
			bt.onClick.AddListener (
				delegate {
					action ();
				});
			if (CountRecords == MaximumRecords) {
				this.HideFetchButton ();
			}
			return rc;
		} catch {
			return null;
		}
	}

	public rowControl AddRow (Action[] action, Texture image, params string[] text)
	{
		rowHeight = RowTemplate.GetComponent<RectTransform> ().rect.height;
		CountRecords += 1;
		RectTransform rt = ScrollContent.GetComponent<RectTransform> ();
		rt.sizeDelta = new Vector2 (rt.rect.width, (CountRecords) * rowHeight+firstHeightSize);
		try {
			GameObject newObj = (GameObject)Instantiate (RowTemplate);
			if (DifferentStyleRow) {
				Image im = newObj.GetComponent<Image> ();
				if (CountRecords % 2 == 0) {
					im.color = EvenRow;
				} else {
					im.color = OddRow;
				}

			}
			newObj.transform.SetParent (ScrollContent.transform);
			RectTransform ro = newObj.GetComponent<RectTransform> ();
			ro.localScale = new Vector3 (1f, 1f, 1f);
			ro.anchoredPosition = new Vector2 (0, 0);
			ro.anchorMin = new Vector2 (0.5f, 1);
			ro.anchorMax = new Vector2 (0.5f, 1);
			ro.pivot = new Vector2 (0.5f, 1);
			ro.localPosition =new Vector3(0,(CountRecords - 1) * -rowHeight,0);
			rowControl rc = newObj.GetComponent<rowControl> ();
			rc.SetText (text);
			rc.SetImage (new Texture[] { image });
			for (int i = 0; i < rc.buttons.Length; i++) {
				Button bt = rc.buttons [i];
				// Copying into a loop local gives each listener its own action. action must have
				// at least as many entries as rc.buttons, otherwise the exception returns null
				// after earlier listeners are already attached.
				Action action1 = action [i];
				bt.onClick.AddListener (
					delegate {
						action1 ();
					});
			}
			if (CountRecords == MaximumRecords) {
				this.HideFetchButton ();
			}
			return rc;
		} catch {
			return null;
		}
	}

	/// <summary>
	/// Subtracts the base height from the current height each call. Example: five rows of 40 plus
	/// base 60 gives 260, which becomes 200.
	/// </summary>
	public void HideFetchButton ()
	{
		float currentHeight = ScrollContent.GetComponent<RectTransform> ().rect.height;
		FetchRecordsButton.gameObject.SetActive (false);
		RectTransform rt = ScrollContent.GetComponent<RectTransform> ();
		rt.sizeDelta = new Vector2 (rt.rect.width, currentHeight - firstHeightSize);
	}
	/// <summary>
	/// Message text passes through Fa.faConvert before the panel is switched on.
	/// </summary>
	public void ShowMessage(string Message) {
		txtMessage.text = Fa.faConvert(Message);
		MessagePanel.SetActive(true);
	}
	public void HideMessage() {
		MessagePanel.SetActive(false);
	}
}
