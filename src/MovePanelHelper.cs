/*
 * Provides coroutines that slide a GameObject toward a target over about one second of frame time,
 * either in world position or in RectTransform anchored position. Callers obtain the shared
 * Instance and must run the returned IEnumerator with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovePanelHelper {
	private static MovePanelHelper instance = new MovePanelHelper();
	public static MovePanelHelper Instance {
		get{ return instance; }
	}

	public IEnumerator MoveToPos(GameObject obj, Vector3 destination) {
		float time = 0;
		while (time < 1) {
			time += Time.deltaTime;
			// Each frame lerps from the current position with a growing t, so motion eases out. At
			// 60 fps, the first step covers about 1.7% of the remaining distance. Once t reaches
			// 1, the loop ends.
			obj.transform.position = Vector3.Lerp(obj.transform.position, destination, time);
			yield return null;
		}
		// Snaps to the exact target, because the last lerp may stop short when time is still just
		// below 1.
		obj.transform.position = destination;
	}

	public IEnumerator MoveLocalTransformToPos(GameObject obj, Vector3 destination) {
		float time = 0;
		RectTransform rect = obj.GetComponent<RectTransform>();
		while (time < 1) {
			time += Time.deltaTime;
			// anchoredPosition is a Vector2, so the z of destination is dropped on assignment.
			rect.anchoredPosition = Vector3.Lerp(rect.anchoredPosition, destination, time);
			yield return null;
		}
		rect.anchoredPosition = destination;
	}
}
