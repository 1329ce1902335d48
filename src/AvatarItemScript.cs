/*
 * Tints an avatar tile green when the event system selects it and white when it is deselected, and
 * on selection passes the tile's Index to a callback set earlier through SetOnSelectCallback.
 * SetCurrentAvatar makes this tile the event system's selected object, which runs the same
 * OnSelect path as a user selection.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AvatarItemScript : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public int Index { get; set; }

    [SerializeField]
    public GameObject avatarItem;

    [SerializeField]
    public Image imageAvatar;

    /// <summary>
    /// Stays null until SetOnSelectCallback is called, and OnSelect then only changes the tint.
    /// </summary>
    private Action<int> avatarItemCallback;

    void Start()
    {
    }

    public void SetCurrentAvatar()
    {
        // The event system deselects the previously selected object first, so the earlier tile
        // goes white through its own OnDeselect.
        EventSystem.current.SetSelectedGameObject(avatarItem);
    }

    public void OnAvatarSelected()
    {
    }

    public void OnAvatarDeselected()
    {
        avatarItem.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
    }

    public void SetOnSelectCallback(Action<int> callback)
    {
        this.avatarItemCallback = callback;
    }

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        avatarItem.GetComponent<Image>().color = new Color32(0, 255, 0, 255);
    }

    public void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        avatarItem.GetComponent<Image>().color = new Color32(0, 255, 0, 255);
        // The tint is set before this check, so a tile selected before any callback is set still
        // turns green.
        if (avatarItemCallback != null)
        {
            avatarItemCallback(Index);
        }
    }

    public void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        avatarItem.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
    }

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        avatarItem.GetComponent<Image>().color = new Color32(0, 255, 0, 255);
    }
}
