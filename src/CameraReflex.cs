/*
 * Feeds a webcam image into the sibling OLDTVTube's reflex texture on start, preferring the first
 * front-facing camera over the first listed device.
 */
using UnityEngine;
public class CameraReflex : MonoBehaviour {
	OLDTVTube _oldtvtube;
	void Start () {
		_oldtvtube = GetComponent<OLDTVTube>();
		if(WebCamTexture.devices.Length == 0)
			return;
		string CameraName = WebCamTexture.devices[0].name;
		foreach(var device in WebCamTexture.devices)
		{
			if(device.isFrontFacing)
			{
				CameraName = device.name;
				break;
			}
		}
		Debug.Log("Using "+CameraName+" as webcam");
		WebCamTexture wct = new WebCamTexture(CameraName);
		_oldtvtube.reflex = wct;
		wct.Play();
	}
}
