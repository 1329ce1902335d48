/*
 * One toggle row for a channel. Whenever the toggle changes, it reports ChanelId, the label text
 * and the new on state to the callback set by SetOnValueChangeCallback.
 */
using UnityEngine;
using UnityEngine.UI;

public class BomMauChanelItemScript : MonoBehaviour
{

	public Text textChanelName;
	public Toggle toggleButton;
	public Color toggleOnColor;
	public Color toggleOffColor;
	private System.Action<int,string,bool> toggleChangeCallback;

	public int ChanelId {
		get;
		set;
	}

	void Awake ()
	{
		
	}

	// Use this for initialization
	void Start ()
	{
		this.toggleButton.onValueChanged.AddListener (a => ToggleValueChanged (toggleButton));
	}

	public void SetIsOn (bool isOn)
	{
		if (toggleButton != null) {
			// Changing isOn fires onValueChanged, so once Start has added the listener this also
			// calls the callback.
			toggleButton.isOn = isOn;
			SetSelected (isOn);
		}
	}

	public void SetToggleGroup(CustomToggleGroup customGroup){
		this.toggleButton.group = customGroup;
	}

	public void SetChanelName(string name){
		if (textChanelName != null) {
			textChanelName.text = name;
		}
	}

	public void SetOnValueChangeCallback (System.Action<int,string,bool> callback)
	{
		this.toggleChangeCallback = callback;
	}

	private void ToggleValueChanged (Toggle change)
	{
		// A user toggle does not recolour the label here; SetSelected has to be called separately.
		if (toggleChangeCallback != null) {
			toggleChangeCallback.Invoke(ChanelId,textChanelName.text,change.isOn);
		}
	}

	public void SetSelected (bool  isSelected)
	{
		textChanelName.color = (isSelected ? toggleOnColor : toggleOffColor);
	}
}
