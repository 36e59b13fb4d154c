/*
 * Switches a UI button between enabled, disabled and locked looks by changing label colours and
 * visibility, sprites, the shadow, Button.interactable and the attached EventTrigger.
 * EnableButton, DisableButton and LockButton are exclusive states tracked by three private flags,
 * so repeating the current state does nothing. EnableImageButton and DisableImageButton change
 * only the look and leave the flags, interactability and the trigger alone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonData : MonoBehaviour  {

	public Text Label1;

	public Color Label1ColorEnable = Color.white;
	public Color Label2ColorEnable = Color.white;
	public Color Label1ColorDisable = Color.white;
	public Color Label2ColorDisable = Color.white;

	public Text Label2;
	public Text Label3;
	public Shadow ShadowEffect;

	public Sprite imageLock;
	public Sprite imageEnable;
	public Sprite imageButtonEnable;

	public Sprite imageDisable;
	public Sprite imageButtonDisable;

	public  Image img;
	public  Image imgButton;
	public Button btn;
	public bool isLock;
	private EventTrigger eventTrigger;
	
	// Use this for initialization
	void Start () {			
		// Fetched in Start, so state calls made before Start leave the EventTrigger untouched.
		eventTrigger=GetComponent<EventTrigger> ();			
	}

	public void EnableImageButton(){

		if (ShadowEffect != null)
			ShadowEffect.enabled = true;

		if (Label1!=null){	
			Label1.color = Label1ColorEnable;
			// Labels hidden by LockButton are shown again here.
			if (!Label1.gameObject.activeSelf)
				Label1.gameObject.SetActive (true);
		}
		if (Label2!=null){
			Label2.color = Label2ColorEnable;
			if (!Label2.gameObject.activeSelf)
				Label2.gameObject.SetActive (true);
		}

		if (img != null && imageEnable != null) {
			img.sprite = imageEnable;
		}

		if (imgButton != null && imageButtonEnable != null) {
			imgButton.sprite = imageButtonEnable;
		}
	}

	public void DisableImageButton(){
		if (Label1!=null){		
			Label1.color = Label1ColorDisable;
			if (!Label1.gameObject.activeSelf)
				Label1.gameObject.SetActive (true);
		}
		if (Label2!=null){
			Label2.color = Label2ColorDisable;
			if (!Label2.gameObject.activeSelf)
				Label2.gameObject.SetActive (true);
		}

		if (img != null && imageDisable != null) {
			img.sprite = imageDisable;
		}
		if (imgButton != null && imageButtonDisable != null) {
			imgButton.sprite = imageButtonDisable;
		}
	}

	/// <summary>
	/// After any state method, exactly one of these flags is true. All three start false, so the
	/// first call of each state always runs.
	/// </summary>
	bool _IsEnable;
	bool _IsDisable;
	bool _IsLock;

	public void EnableButton(){

		// Because of this early return, a look changed through EnableImageButton or
		// DisableImageButton is not restored by calling the state the button already holds.
		if (_IsEnable)
			return;		

		_IsEnable = true;
		_IsDisable = false;
		_IsLock = false;

		if (ShadowEffect != null)
			ShadowEffect.enabled = true;

		// The public isLock mirrors _IsLock.
		isLock = false;

		if (Label1!=null){	
			Label1.color = Label1ColorEnable;
			if (!Label1.gameObject.activeSelf)
				Label1.gameObject.SetActive (true);
		}
		if (Label2!=null){
			Label2.color = Label2ColorEnable;
			if (!Label2.gameObject.activeSelf)
				Label2.gameObject.SetActive (true);
		}

		if (img!=null && imageEnable!=null) {
			img.sprite = imageEnable;
		}


		if (imgButton!=null && imageButtonEnable!=null) {
			imgButton.sprite = imageButtonEnable;
		}
		if(btn!=null)
			btn.interactable = true;	

		if(eventTrigger!=null)
			eventTrigger.enabled = true;

	}

	public void DisableButton(){

		if (_IsDisable)
			return; 

		_IsDisable = true;
		_IsEnable = false;
		_IsLock = false;

		if (ShadowEffect != null)
			ShadowEffect.enabled = false;

		isLock = false;

		if (Label1!=null){	
			Label1.color = Label1ColorDisable;
			if (!Label1.gameObject.activeSelf)
				Label1.gameObject.SetActive (true);
		}
		if (Label2!=null){			
			Label2.color = Label2ColorDisable;
			if (!Label2.gameObject.activeSelf)
				Label2.gameObject.SetActive (true);
		}

		if (img!=null && imageDisable!=null) {
			img.sprite = imageDisable;
		}
		if (imgButton!=null && imageButtonDisable!=null) {
			imgButton.sprite = imageButtonDisable;
		}
		if(btn!=null)
			btn.interactable = false;	

		if(eventTrigger!=null)
			eventTrigger.enabled = false;
	}

	public void LockButton(){

		if (_IsLock)
			return;	

		_IsLock = true;
		_IsEnable = false;
		_IsDisable = false;

		if (ShadowEffect != null)
			ShadowEffect.enabled = false;

		isLock = true;
		// Locking hides the labels rather than recolouring them, and imgButton keeps its current
		// sprite.
		if (Label1!=null && Label1.gameObject.activeSelf){	
			Label1.gameObject.SetActive(false);		 

		}
		if (Label2!=null && Label2.gameObject.activeSelf){	
			Label2.gameObject.SetActive (false);			
		}

		if (img!=null &&  imageLock!=null) {
			img.sprite = imageLock;
		}
		if(btn!=null)
			btn.interactable = false;	

		if(eventTrigger!=null)
			eventTrigger.enabled = false;
	}


}
