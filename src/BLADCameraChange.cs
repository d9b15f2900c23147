/*
 * Shrinks this camera's viewport at start to a strip 100 pixels tall along the top of the screen.
 */
using UnityEngine;

public class BLADCameraChange : MonoBehaviour
{
	private float adBarHeight;
	
	void Start()
	{
		adBarHeight = 100;
		
		this.camera.rect = new Rect(0, (Screen.height - adBarHeight) / Screen.height, this.camera.rect.width, adBarHeight / Screen.height);	
	}
}
