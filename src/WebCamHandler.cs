using UnityEngine;
using System.Collections;

public class WebCamHandler : MonoBehaviour 
{
	public static WebCamHandler Instance;
	
	WebCamTexture webcam;
	UITexture texture;
	
	WebCamDevice[] devices;
	string deviceName;
	WebCamTexture wct;
	
	
	public int requestWidth = 320;
	public int requestHeight = 240;
	
	string resultString;
	
	bool update = false;
	Color32[] data;
	
	void Awake()
	{
		texture = GetComponent<UITexture>();
		
		IOSFix();
		
		Instance = this;
		
	}
	
	// Use this for initialization
	IEnumerator Start () 
	{
		// The check below waits for the user's answer to the request.
		yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
		
		if (Application.HasUserAuthorization(UserAuthorization.WebCam))
		{
			//получаем список всех камер телефона
			devices = WebCamTexture.devices;
			
			// Takes the first camera; with none there is nothing to start.
			if(devices.Length == 0)
			{
				yield break;
			}
			deviceName = devices[0].name;
			
			//задаем параметры текстуры
			wct = new WebCamTexture(deviceName,requestWidth,requestHeight,24);

			
			//передеам параметры в текстуру
			texture.mainTexture = wct;
			texture.material.mainTexture = wct;
			
			baseRotation = transform.rotation;
			
			wct.Play();

			resultString = "no problems";
		}else{
			resultString = "no permission!";
		}
	}
	
	private Quaternion baseRotation;
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void StopWebCam()
	{
		//останавливаем камеру
		if(wct != null && wct.isPlaying)
		{
			wct.Stop();
		}
	}
	
	public bool iosFix;
	
	void IOSFix()
	{
	}
}
