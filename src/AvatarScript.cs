/*
 * Sets an avatar Image either from a downloaded picture or from a list of built-in sprites, chosen
 * by avatarType.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AvatarScript : MonoBehaviour
{
	public List<Sprite> avatarsSprite;
	public Image imageAvatar;

	public void LoadAvatar (string url, int avatarType)
	{
		OnLoadAvatar (url, avatarType, imageAvatar);
	}

	private IEnumerator DownloadAvatar(string url, Image image){
		WWW www = new WWW(url);
		yield return www;
		// On a download error the image keeps its current sprite.
		if (string.IsNullOrEmpty(www.error)) {
			image.sprite = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0f, 0f));
		}
		www.Dispose();
	}

	private void OnLoadAvatar(string url, int avatarType, Image image) {
		// -1 means a URL avatar. Any other value is an index, and out-of-range ones fall back to
		// sprite 0, so 7 with five sprites shows sprite 0.
		if (avatarType == -1) {
			if (!String.IsNullOrEmpty (url)) {
				StartCoroutine (DownloadAvatar (url, image));
			} else {
				image.sprite = avatarsSprite[0];
			}
		} else {
			int numAvatar = avatarType;
			if (numAvatar < 0 || numAvatar > avatarsSprite.Count-1) {
				numAvatar = 0;
			}
			image.sprite = avatarsSprite[numAvatar];

		}
	}

	public void SetAvatarBySprite(Sprite sprt){
		imageAvatar.sprite = sprt;
	}

}
