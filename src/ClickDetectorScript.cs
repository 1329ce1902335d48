/*
 * Receives pointer events on a UI object. On a press over an object tagged banner, it asks the
 * nearest IPopupManager to close its popup; the other handlers do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickDetectorScript : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
	//there must be an EventSystem in the scene

	public void OnBeginDrag (PointerEventData eventData)
	{

	}

	public void OnDrag (PointerEventData eventData)
	{

	}

	public void OnEndDrag (PointerEventData eventData)
	{

	}

	public void OnPointerClick (PointerEventData eventData)
	{

	}

	public void OnPointerDown (PointerEventData eventData)
	{
		switch (eventData.pointerCurrentRaycast.gameObject.tag) {
		case "banner":
			// The hit object is asked first; otherwise the search goes up its parents, and a
			// BannerPannelScript found there closes its banner.
			if (eventData.pointerCurrentRaycast.gameObject.GetComponent<IPopupManager> () != null) {
				eventData.pointerCurrentRaycast.gameObject.GetComponent<IPopupManager> ().IPopupManagerOnCloseInvoke ();
			} else {
				eventData.pointerCurrentRaycast.gameObject.GetComponentInParent<IPopupManager> ().IPopupManagerOnCloseInvoke ();
			}
			break;
		default:
			break;
		}
	}

	public void OnPointerEnter (PointerEventData eventData)
	{
	}

	public void OnPointerExit (PointerEventData eventData)
	{

	}

	public void OnPointerUp (PointerEventData eventData)
	{
	}
}
