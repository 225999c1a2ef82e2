// The message box of a scene: Yes/No when a yes action is given, else OK.
using UnityEngine;
using UnityEngine.UI;

public class Dialog : MonoBehaviour {

	public delegate void DoYesButton();
	public delegate void DoNoButton();
	public delegate void DoOKButton();

	public Text message_txt;
	public Transform yes_btn;
	public Transform no_btn;
	public Transform ok_btn;

	private DoYesButton doYes;
	private DoNoButton doNo;
	private DoOKButton doOK;

	/// <summary>
	/// The yes action decides the layout: with one, Yes and No show and OK hides; without one, only
	/// OK shows. Each action is replaced on every call, even by null.
	/// </summary>
	public void initDialog(string message, DoYesButton yes = null, DoNoButton no = null, DoOKButton ok = null){
		message_txt.text = message;
		doYes = yes;
		doNo = no;
		doOK = ok;
		yes_btn.gameObject.SetActive(yes != null);
		no_btn.gameObject.SetActive(yes != null);
		ok_btn.gameObject.SetActive(yes == null);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Each click closes the box before running its action, so that action can call initDialog to
	/// reopen it with a new message.
	/// </summary>
	public void doYesClicked(){
		gameObject.SetActive(false);
		doYes?.Invoke();
	}

	public void doNoClicked(){
		gameObject.SetActive(false);
		doNo?.Invoke();
	}

	public void doOKClicked(){
		gameObject.SetActive(false);
		doOK?.Invoke();
	}
}
