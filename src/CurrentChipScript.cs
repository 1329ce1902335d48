/*
 * Shows the player's chip balance, listening for money updates from GUIManager while enabled. The
 * first update is written at once, and later ones count up or down over 20 frames. currentChip
 * follows the shown value, so a new update starts from where the last one stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CurrentChipScript : MonoBehaviour {

	public Text textCurrentChip;
	private double currentChip;

	private bool isFirstShow = true;
	// Use this for initialization
	public void OnEnable () {
		GUIManager.Instance.AddGUIEventListener(GUIEvent.GUI_USER_VARIABLE_UPDATE_MONEY, OnUpdateMoney);
	}

	private void OnDisable()
	{
		GUIManager.Instance.RemoveGUIEventListener(GUIEvent.GUI_USER_VARIABLE_UPDATE_MONEY, OnUpdateMoney);
	}

	void OnUpdateMoney (string guiEventType, object value) {
		// The boxed value must be a double; another numeric type throws on this cast.
		double targetChip = (double)value;
	
		if (!isFirstShow) {
			UpdateChip(targetChip);
		} else {
			isFirstShow = false;
			SetCurrentChip(targetChip);
		}
	}

	IEnumerator UpdateTextChip(double lastChip, double targetChip, Text textChip) {
		int countChange = 20;
		// The step is truncated, so 1000 to 1250 moves 12 per frame to 1240, and the final line
		// jumps to 1250.
		int tmpChip = (int) ((targetChip - lastChip) / countChange);
		double tmpCurChip = lastChip;
		while (countChange > 0) {
			tmpCurChip += tmpChip;
			textChip.text = TextUtils.FormatChips(tmpCurChip);
			currentChip = tmpCurChip;
			countChange--;
			yield return new WaitForEndOfFrame();
		}
		textChip.text = TextUtils.FormatChips(targetChip);
		currentChip = targetChip;
	}

	public void UpdateChip(double lastChip, double targetChip) {
		if (textCurrentChip != null) {
			StopAllCoroutines();
			StartCoroutine(UpdateTextChip(lastChip, targetChip, textCurrentChip));
		}
	}

	public void UpdateChip(double targetChip) {
		UpdateChip(currentChip, targetChip);
	}

	public void SetCurrentChip(double chip) {
		textCurrentChip.text = TextUtils.FormatChips(chip);
		currentChip = chip;
	}

}
