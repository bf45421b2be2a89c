/*
 * Ties one UI button and a hotkey to a magic slot: pointer or key input asks MagicManager to
 * engage it, tinting the button on success, and release restores white.
 */
using UnityEngine;
using UnityEngine.UI;
public class MagicButton : MonoBehaviour {

	public int magicButtonIndex;
	public KeyCode hotKeyCode;
	public MagicInfo magicConfigInfo;

	public Color keyDownColor;
	public Image buttonImage;
	public Text magicNameText;
	public Text magicDesc;

	// Use this for initialization
	void Awake () {

		EventTriggerListener.Get (this.gameObject).onSelect = OnButtonPressed;
		EventTriggerListener.Get (this.gameObject).onUp = OnButtonUp;
		buttonImage = GetComponent<Image> ();
	
	}
	void Start(){
				
		// The slot index selects which config entry this button displays.
		magicConfigInfo = ConfigFileManager.instance.GetMagicInfo (magicButtonIndex);
		magicNameText.text = magicConfigInfo.magicName;
		magicDesc.text = magicConfigInfo.decription;
	}

	// Update is called once per frame
	void Update () {

		// GetKey stays true while held, so TryEngage is retried every frame.
		if (Input.GetKey (hotKeyCode)) {
			OnButtonPressed (null);		
		}

		if (Input.GetKeyUp (hotKeyCode)) {
			OnButtonUp (null);		
		}
	}

	void OnButtonPressed(GameObject obj){				
		
		if (MagicManager.instance.TryEngage (this)) {
			buttonImage.color = keyDownColor;			
		}						
	}

	void OnButtonUp(GameObject obj){						
		MagicManager.instance.Release (this);
		// Resets to white even when engaging had failed.
		buttonImage.color = Color.white;
	}
}
