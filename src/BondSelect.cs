using UnityEngine;

public class BondSelect : MonoBehaviour 
{
	public static BondSelect Instance;
	
	public GameObject helpContainer;
	public GameObject selectContainer;
	public GameObject gameContainer;
	
	//массив элементов игры
	public GameObject [] items = null;
	
	//текущий индекс
	int levelIndex = 0;
	//максимальный индекс
	int maxIndex = 0;
	//предыдущий индекс
	int prevIndex = 0;
	
	void Awake()
	{
		Instance = this;
		//максимальный вес массива
		maxIndex = items.Length - 1;
		//активируем первый обьект
		if(items.Length>0)
		{
			// Only item 0 is shown, which matches levelIndex starting at 0.
			items[0].SetActive(true);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		ShowSelect();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	//переключение влево
	public void SwitchLeft()
	{
		prevIndex = levelIndex;
		
		// Wraps around. With 3 items, left from 0 goes to 2.
		if(levelIndex == 0)
		{
			levelIndex = maxIndex;
		}else{
			levelIndex -= 1;
		}
		
		// Turn off before turning on, so a single item ends up active.
		items[prevIndex].SetActive(false);
		items[levelIndex].SetActive(true);
	}
	
	//переключение вправо
	public void SwitchRight()
	{
		prevIndex = levelIndex;
		
		if(levelIndex == maxIndex)
		{
			levelIndex = 0;
		}else{
			levelIndex += 1;
		}
		
		items[prevIndex].SetActive(false);
		items[levelIndex].SetActive(true);
	}
	
	//показываем подсказку
	public void ShowHelp()
	{
		if(helpContainer!=null)
		{
			helpContainer.SetActive(true);
		}
		
		if(selectContainer!=null)
		{
			selectContainer.SetActive(false);
		}
		
		// Unlike the help and select containers, gameContainer must be assigned.
		gameContainer.SetActive(false);
	}
	
	//показываем выбор
	public void ShowSelect()
	{
		if(helpContainer!=null)
		{
			helpContainer.SetActive(false);
		}
		
		if(selectContainer!=null)
		{
			selectContainer.SetActive(true);
		}
		
		gameContainer.SetActive(false);
	}
	
	
	
	//показываем игру
	public void ShowGame()
	{
		if(helpContainer!=null)
		{
			helpContainer.SetActive(false);
		}
		
		if(selectContainer!=null)
		{
			selectContainer.SetActive(false);
		}
		
		gameContainer.SetActive(true);
	}

	//публичный метод загрузки сцены
	public void Load()
	{
		ShowGame();
		BondGame.Instance.Open(levelIndex);
	}

}
