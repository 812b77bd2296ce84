/*
 * Runs a timed scan: StartScan loops the scan sound, lights the scanner and hides the button, and
 * CameraTimer counts down each frame. At zero it stops the shared loop, restores the button and
 * activates one random object from the current results set inside resultContainer.
 * SelectTypeFirst, SelectTypeSecond and Open choose which set and background are used; CloseResult
 * hides them again.
 */
using UnityEngine;

public class BondGame : MonoBehaviour 
{
	public static BondGame Instance;
	
	//массив элементов игры
	public GameObject [] items = null;
	//активный элемент
	public GameObject activeItem = null;	
	//индекс элемента
	public int itemIndex = 0;
	
	//звуки игры
	public AudioClip [] gameSounds;
	//skan zvuk
	public AudioClip scanSound;
	
	public GameObject scannerLight;
	
	public GameObject scanButton;
	
	//результаты ответов
	public GameObject resultContainer;
	public UI2DSprite resultBackground;
	public Sprite gameBackground01;
	public Sprite gameBackground02;
	public GameObject [] results;	
	
	public GameObject[] resultsDefault;
	public GameObject[] resultsSecond;

	void Awake()
	{
		Instance = this;
		
		// With a 1.5 s scan clip the scan lasts 1.5 * 2 - 0.2 = 2.8 s.
		startCameraTimer = scanSound.length*2-0.2f;
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	// Update is called once per frame
	void Update () 
	{
		CameraTimer();
	}
	
	float startCameraTimer;
	
	float currentCameraTimer;
	
	bool scanStarted;
	
	//таймер сканирования
	void CameraTimer()
	{
		if(scanStarted)
		{
			// Time.deltaTime is scaled, so the timer only advances while timeScale is above zero;
			// Open sets it to 1.
			currentCameraTimer -= Time.deltaTime;
			
			if(currentCameraTimer<=0)
			{
				BondAudioPlayer.Instance.StopLoopSound();
				scannerLight.SetActive(false);
				scanButton.SetActive(true);
				scanStarted =  false;
				
				GenerateResult();
			}
		}
	}
	
	public void StartScan()
	{
		currentCameraTimer = startCameraTimer;
		
		// Default arguments send this to the shared loop source, which CameraTimer stops with the
		// empty postfix.
		BondAudioPlayer.Instance.PlayLoopSound(scanSound);
		scanStarted = true;
		scannerLight.SetActive(true);
		
		scanButton.SetActive(false);
	}	
	
	public void GenerateResult()
	{
		// Random.Range with ints excludes the upper bound, so any index is valid when results is
		// not empty.
		results[Random.Range(0, results.Length)].SetActive(true);
		
		ShowResult();
	}
	
	void ShowResult()
	{
		resultContainer.SetActive(true);
	}
	
	public void CloseResult()
	{
		resultContainer.SetActive(false);
		
		foreach (GameObject obj in results) 
		{
			obj.SetActive(false);
		}
	}
	
	public void SelectTypeFirst()
	{
		resultBackground.sprite2D = gameBackground01;
		results = resultsDefault;
	}
	
	public void SelectTypeSecond()
	{
		
		resultBackground.sprite2D = gameBackground02;
		results = resultsSecond;
	}
	
	//метод открытия выбранного предмета
	public void Open(int levelIndex)
	{
		itemIndex = levelIndex;

		if(items.Length>0)
		{
			activeItem = items[levelIndex];
			activeItem.SetActive(true);
		}else{
			// With no items, index 0 picks the default result set and any other index the second
			// set.
			if(levelIndex == 0)
			{
				results = resultsDefault;
			}else{
				results = resultsSecond;
			}
		}
		//старт таймера
		Time.timeScale = 1;
	}

}
