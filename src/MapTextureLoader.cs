/*
 * Shows a downloaded texture on a UITexture. Show activates the object and starts the download,
 * and Hide clears the texture and deactivates, so the next Show downloads again.
 */
using System;

using Logic;
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class MapTextureLoader : MonoBehaviour
{
	public float x = 0f;
	public float y = 0f;
	public float w = 0f;
	public float h = 0f;
	public string path = string.Empty;
	public float alpha = 1.0f;

	public void Show()
	{
		if (gameObject.activeInHierarchy)
			return;
		gameObject.SetActive(true);
		// Stays invisible until the texture arrives; the callback does nothing if the object was
		// hidden or destroyed in the meantime.
		GetComponent<UITexture>().alpha = 0;
		ResourceCtr.DownLoad(
			path,
			delegate(UnityEngine.Object texture)
			{
				if(this==null || !gameObject.activeInHierarchy)return;
				GetComponent<UITexture>().mainTexture = texture as Texture;
				GetComponent<UITexture>().alpha = alpha;
			}
		);
	}

	public void Hide()
	{
		GetComponent<UITexture>().mainTexture = null;
		gameObject.SetActive(false);
	}

	public void Save()
	{
	}
}
