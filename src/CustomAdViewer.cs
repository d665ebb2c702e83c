/*
 * Shows a custom ad. For an image ad it enables the Image and downloads the picture into a sprite
 * in a coroutine, and SetAdImage applies that sprite later. For a video ad it only hides the
 * Image.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CustomAdViewer : MonoBehaviour
{
	public Image AdImage;

	private Sprite AdImageSprite;

	public static CustomAdViewer Instance;

	public CustomAd CustomAd;

	private void Start()
	{
		Instance=this;
	}

	public void DownloadAdImage(CustomAd ad)
	{
		this.CustomAd=ad;
		Debug.Log ("Ad Id = "+ad.Id +"  File Path - "+ad.FilePathURL);
		if (ad.Category=="IMAGE")
		{
			AdImage.gameObject.SetActive(true);
			StartCoroutine (DownloadImage(this.CustomAd.FilePathURL));
		}
		else if(ad.Category=="VIDEO")
		{
			AdImage.gameObject.SetActive(false);
		}
	}

	IEnumerator DownloadImage(string URL)
	{
		Debug.Log ("Image Downloading Started");
		WWW www = new WWW(URL);
		yield return www;
		Debug.Log ("Image Downloading Finished");
		Texture2D texture = new Texture2D(1, 1);
		www.LoadImageIntoTexture(texture);
		// Pivot (1,1) places the pivot at the sprite's top-right corner. The sprite is only stored
		// here, so SetAdImage applies null if it is called before this runs.
		AdImageSprite = Sprite.Create (texture, new Rect (0, 0,texture.width, texture.height), new Vector2 (1f, 1f));
	}

	public void SetAdImage()
	{
		AdImage.overrideSprite = AdImageSprite;
	}

}
