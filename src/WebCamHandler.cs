using UnityEngine;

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
	void Start () 
	{
		// The request is not waited on, so the check below sees only permission already held.
		Application.RequestUserAuthorization(UserAuthorization.WebCam);
		
		if (Application.HasUserAuthorization(UserAuthorization.WebCam))
		{
			//получаем список всех камер телефона
			devices = WebCamTexture.devices;
			
			// Needs at least one camera and always takes the first.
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
