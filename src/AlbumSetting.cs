/*
 * Shows one album entry as either its picture or a lock cover. AlbumControl.CheckUnlock feeds it
 * the sprite and unlock state, and a click opens the big view only when the album is unlocked.
 */
using UnityEngine;
using UnityEngine.UI ;

public class AlbumSetting : MonoBehaviour {

	public GameObject imageAlbum;
	public GameObject lockAlbum;
    public Sprite imageInAlbum;
	bool isUnLock = true;

	public void ImageOfAlbum(Sprite _image, bool _unlock)
	{

		isUnLock = _unlock;
		imageInAlbum = _image;
        
		// Exactly one of the two children is active. The sprite is assigned only on unlock, so the
		// image keeps its last sprite while it is hidden.
		if(_unlock)
		{
			lockAlbum.SetActive(false);
			imageAlbum.SetActive(true);
            imageAlbum.GetComponent<Image>().sprite = imageInAlbum;
		}
		else
		{
			lockAlbum.SetActive(true);
			imageAlbum.SetActive(false);
		}

	}

	public void ClickAlbum()
	{

		// A locked entry ignores the click.
		if (isUnLock) {
						AlbumControl.instance.OpenBigImage (imageInAlbum);
				} else {

				}

	}



}
