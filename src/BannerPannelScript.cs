/*
 * Shows and hides one banner image loaded from a local file, playing its animation through
 * BannerAnimController on the same object. ShowBanner does nothing until LoadBanner has succeeded,
 * and isShowing keeps show and close from repeating. A click on the image passes the loaded banner
 * to onClickBannerEvent, and the IPopupManager close call maps to CloseBanner.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class BannerPannelScript : MonoBehaviour,IPopupManager
{
	public static BannerPannelScript Instance;

	public string bnPath = string.Empty;

	public GameObject bnImgBtn;
	public GameObject bnCloseBtn;
	public bool isShowing;

	public System.Action<BNEntity> onClickBannerEvent;


	private BNEntity bannerEntityObj;
	// Use this for initialization
	void Awake ()
	{
		Instance = this;
		SetupUI ();
	}

	void Start ()
	{
		SetupData ();
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void ShowBanner ()
	{
		if (bannerEntityObj != null && !isShowing) {
			GetComponent<BannerAnimController> ().ShowBanner (true);
			isShowing = true;

		}
	}

	public void CloseBanner ()
	{
		if (isShowing) {
			GetComponent<BannerAnimController> ().ShowBanner (false);
			isShowing = false;
		}
	}

	private void SetupUI ()
	{
	}

	private void SetupData ()
	{
	}

	public void OnClickCloseBtn ()
	{
		CloseBanner ();
	}

	public void OnClickBnBtn ()
	{
		if (onClickBannerEvent != null) {
			onClickBannerEvent.Invoke (bannerEntityObj);
		}
	}

	public void IPopupManagerOnCloseInvoke ()
	{
		CloseBanner ();
	}

	public void LoadBanner (BNEntity banner)
	{
		string pathLocal = banner.PathLocal();
		// A missing file or a read error leaves the previous banner, if any, in place.
		if (File.Exists (pathLocal)) {
			float w = banner.w;
			float h = banner.h;
			try{
				byte[] fileData = File.ReadAllBytes (pathLocal);
				// LoadImage resizes the texture to the decoded picture, so w and h only set the
				// starting size.
				Texture2D t2d = new Texture2D ((int)w, (int)h);
				ImageConversion.LoadImage (t2d,fileData);
				bnImgBtn.GetComponent<Image> ().sprite = Sprite.Create (t2d, new Rect (0f, 0f, t2d.width, t2d.height), new Vector2 (0f, 0f));			
				bnImgBtn.GetComponent<RectTransform> ().localScale = new Vector3 (0.989f, 0.989f, 1f);
				bannerEntityObj = banner;
			}catch(System.Exception e){
				Debug.Log ("error read file:"+e.ToString ());
			}	
		} 
	}
}
