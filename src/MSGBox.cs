/*
 * A single message window that registers its MSG object with SceneAndWindowController under the
 * name "MSGBox", then shows, hides or times out that window through the controller. If the
 * controller does not exist yet at Awake, registration is retried on each Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class MSGBox : MonoBehaviour {
	public Text txtShow;
	public static MSGBox Instance;
	public GameObject MSG;
	/// <summary>
	/// Set only once registration with the controller has succeeded.
	/// </summary>
	bool initialize;
	public Button btnAction;
	public Text btnActionText;
	public void Awake() {
		Initilize();

	}
	public void Initilize() {
		Instance = this;
		if (SceneAndWindowController.Instance != null) {
			SceneAndWindowController.Instance.AddInnerWindow("MSGBox", MSG);
			initialize = true;
		}
	}

	public void Show(string Message) {
		if (!initialize) {
			this.Initilize();
		}
		RTLText.CRTL(txtShow, Message);
		// Cancelling the pending HideAfter stops an earlier timed hide from closing this new
		// message.
		this.CancelInvoke("HideAfter");
		btnAction.gameObject.SetActive(false);
		SceneAndWindowController.Instance.Show("MSGBox");
	}

	public void Show(string Message, bool Lock) {
		if (!initialize) {
			this.Initilize();
		}
		RTLText.CRTL(txtShow, Message);
		this.CancelInvoke("HideAfter");
		SceneAndWindowController.Instance.Lock = Lock;
		btnAction.gameObject.SetActive(false);
		SceneAndWindowController.Instance.Show("MSGBox");
	}

	public void Hide(bool Lock = false) {
		txtShow.text = string.Empty;
		SceneAndWindowController.Instance.BackWithoutEvent();
		SceneAndWindowController.Instance.Lock = Lock;
	}

	/// <summary>
	/// The hide waits Second seconds through Invoke, but Lock is applied to the controller at once.
	/// </summary>
	public void Hide(float Second, bool Lock = false) {
		this.Invoke("HideAfter", Second);
		SceneAndWindowController.Instance.Lock = Lock;
	}

	void HideAfter() {
		SceneAndWindowController.Instance.BackWithoutEvent();
	}

	public void OnDestroy() {
		Instance = null;
	}

	/// <summary>
	/// Removing earlier listeners first means only the most recent action runs on click.
	/// </summary>
	public void SetAction(System.Action action) {
		btnAction.onClick.RemoveAllListeners();
		btnAction.onClick.AddListener(
			delegate() {
				action();
			});
	}

	public void HideButton() {

		btnAction.gameObject.SetActive(false);
	}

	public void ShowButton(string Text) {
		btnActionText.text = Fa.faConvert(Text);
		btnAction.gameObject.SetActive(true);
	}
}
