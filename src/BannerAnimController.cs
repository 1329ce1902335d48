/*
 * Drives a banner's show and hide animation through the Animator integer State: 1 shows, 2 hides,
 * and 0 returns it to the start.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class BannerAnimController : MonoBehaviour
{
	public UnityEventIntInt EventBeginAnim;
	public UnityEventIntInt EventFinishAnim;

	public enum BannerAnimState
	{
		Begin = 0,
		Finish = 1
	}

	public void ShowBanner (bool isShow)
	{
		if (isShow) {
			GetComponent<Animator> ().SetInteger ("State", 1);
		} else {
			GetComponent<Animator> ().SetInteger ("State", 2);	
		}
	}

	public void BeginShowBannerEvent ()
	{
		if (EventBeginAnim != null) {
		}
	}

	public void FinishShowBannerEvent ()
	{
		if (EventFinishAnim != null) {
		}

	}

	public void BeginHideBannerEvent ()
	{
		if (EventBeginAnim != null) {
		}
	}

	public void FinishHideBannerEvent ()
	{
		// Setting State back to 0 once the hide finishes leaves the Animator at its starting value
		// for the next show.
		GetComponent<Animator> ().SetInteger ("State", (int)BannerAnimState.Begin);
		if (EventFinishAnim != null) {
		}

	}
}
