/*
 * Shows the first signed-in user's display name, or the localized not-signed-in text. While
 * visible, a Y press starts StartScreen.LoadProfile once no profile or data work is pending.
 * Picture data arrives in a texture sized by RequestGamerPic.
 */
using UnityEngine;
using System;
using System.Collections;
using Users;

public class UserProfileDisplay : MonoBehaviour
{
	public GameObject gamerPicCanvas;
	public TextMesh gamerTagText;
	public StartScreen startScreen;

	Texture2D gamerPic;
	bool visible = false;

	public static bool comingBackFromOtherScene = false;

	void Start()
	{
		StartCoroutine(WaitAFrame());
	}
	IEnumerator WaitAFrame()
	{
		// After one frame the not-signed-in text is set, and then Show replaces it if someone is
		// signed in.
		yield return 0;
		gamerTagText.text = (string)LocalizationManager.gameTextHashTable["xbox_notSignedIn"];
		Show();
	}

	void Update()
	{
		if (visible && !ProfileManager.Instance.processing && DataManager.Instance.Idle() && Input.GetButtonDown("Y_ALL"))
		{
			// The coroutine is started on the StartScreen component, so it runs on that object.
			startScreen.StartCoroutine(startScreen.LoadProfile());
		}

		if (comingBackFromOtherScene)
			comingBackFromOtherScene = false;
	}
	
	public void Show()
	{
		visible = true;
		UpdateUser();
	}
	
	public void Hide()
	{
		visible = false;
	}

	public void UpdateUser()
	{
		gamerTagText.text = UsersManager.IsSomeoneSignedIn ? UsersManager.Users[0].GameDisplayName : (string)LocalizationManager.gameTextHashTable["xbox_notSignedIn"];
	}

	void RequestGamerPic()
	{
		// Request the profile
		Users.Picture.Size desiredSize = Users.Picture.Size.Size_64x64;
		int dimension = Users.Picture.GetDimension(desiredSize);
		
		gamerPic = new Texture2D(dimension, dimension, TextureFormat.BGRA32, false);
		Users.UsersManager.RefreshUsersList();
	}

	void OnGamerPictureReceived(uint hresult, System.IntPtr texture, int userId)
	{
		// A failed result (negative HRESULT) shows nothing; else the BGRA pixels fill the texture.
		if ((int)hresult < 0)
			return;
		// A 64x64 BGRA picture takes 64 * 64 * 4 = 16384 bytes.
		gamerPic.LoadRawTextureData(texture, gamerPic.width * gamerPic.height * 4);
		gamerPic.Apply();
		gamerPicCanvas.GetComponent<Renderer>().material.mainTexture = gamerPic;
	}
}
