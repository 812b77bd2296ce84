/*
 * Plays UI sound effects through a single shared instance, looking up every clip by name in a
 * table filled at Awake from the "Sounds" resources folder. One-shot effects go through
 * oneShotSoundsSource. Looping effects either use the shared loopSoundSource (empty postfix) or a
 * child object with its own AudioSource, kept per postfix in loopObjectsList. A delayed loop
 * request is stored, counted down in Update and then replayed through PlayLoopSound with no delay.
 * StopLoopSound with an empty postfix also cancels any pending delayed loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class BondAudioPlayer : MonoBehaviour {
	
	public static BondAudioPlayer Instance;

	public AudioSource oneShotSoundsSource;
	public AudioSource loopSoundSource;
	
	public AudioSource[] sources;

	private Dictionary<string,AudioClip> sounds = new Dictionary<string, AudioClip>();
	private SortedList<string,GameObject> loopObjectsList = new SortedList<string,GameObject>();
	
	private bool isSoundMuted	= false;
	private float delayedLoopPlay;
	private float delayedPlay;
	private AudioClip delayedLoopClip;
	private AudioClip delayedClip;
	private bool canStop;
	
	void Awake () 
	{
		Instance = this;
		GetAllSounds();
	}
	void Start () {
		
	}
	void Update () {
		// canStop gates the countdown so StopDelayedSound can cancel it; with delay 1.5 the clip
		// starts on the first frame where the summed deltaTime reaches 1.5 s.
		if(delayedLoopPlay > 0 && canStop)
		{
			delayedLoopPlay -= Time.deltaTime;
			if(delayedLoopPlay <= 0)
			{
				delayedLoopPlay = 0;
				// The postfix is not stored, so a delayed loop always plays on the shared source.
				PlayLoopSound(delayedLoopClip,0);
			}
		}
	}
	
	void GetAllSounds()
	{
		//обьект AudioClip
		Object[] objects = Resources.LoadAll("Sounds");
		
		if(objects.Length > 0)
		{
			//перебираем все файлы звуков
			foreach(Object snd in objects)
			{
				// Every asset in the folder is cast to AudioClip, so any other asset type there
				// throws here.
				AudioClip clip = (AudioClip)snd;
				
				// Dictionary.Add throws on a second clip with the same name.
				sounds.Add(clip.name,clip);
			}
		}
		else
		{
			Debug.LogWarning("Can't find sounds in dir _assets/Resources/Sounds_!");
		}
	}
	
	
	//аудио эффекты
	public void PlaySound(AudioClip clip)
	{
		if(clip)
		{
			// Only the name is matched; the played clip is the one loaded from resources.
			if(sounds.ContainsKey(clip.name))
			{
				oneShotSoundsSource.PlayOneShot(sounds[clip.name]);
			}else{
				Debug.LogWarning("Can't find audioclip with name : "+clip.name);
			}
		}else{
			Debug.LogWarning("Audioclip not attached to script");
		}
	}
	
	//зацикленные аудио эффекты
	public void PlayLoopSound(AudioClip clip, float delay=0,string postfix = "")
	{
		if(clip)
		{
			if(sounds.ContainsKey(clip.name))
			{
				//если задержка не активна
				if(delay==0)
				{
					//не заспавненные объекты
					if(postfix==string.Empty)
					{
						// A request while the shared source is playing is ignored, even for a
						// different clip.
						if(!loopSoundSource.isPlaying)
						{
							loopSoundSource.clip = sounds[clip.name];
							loopSoundSource.loop = true;
							loopSoundSource.Play();
						}
					}
					//заспавненные объекты
					else
					{
						CreateLoopObject(clip,postfix);
					}
				}else{
					//отложенное проигрывание
					delayedLoopPlay = delay;
					delayedLoopClip = clip;
					canStop = true;
				}
			}else{
				Debug.LogWarning("Can't find audioclip with name : "+clip.name);
			}
		}else{
			Debug.LogWarning("Audioclip not attached to script");
		}
	}
	
	void CreateLoopObject(AudioClip clip, string postfix)
	{
		// A postfix already in use keeps its loop, as the shared source does.
		if(loopObjectsList.ContainsKey(postfix))
		{
			return;
		}
		GameObject obj = new GameObject();
		obj.transform.parent = this.transform;
		obj.AddComponent<AudioSource>();
		obj.name = "LoopSoundObject_"+postfix;
		obj.GetComponent<AudioSource>().clip = sounds[clip.name];
		obj.GetComponent<AudioSource>().loop = true;
		obj.GetComponent<AudioSource>().Play();
		
		loopObjectsList.Add(postfix,obj);
	}
	
	//остановка зацикленного эффекта
	public void StopLoopSound(string postfix="")
	{
		//останавливаем сурс
		if(postfix == string.Empty)
		{
			loopSoundSource.Stop();
			loopSoundSource.loop = false;
			loopSoundSource.clip = null;
			
			StopDelayedSound();
		}
		//Стопаем заспавненный сурс
		else
		{
			if(loopObjectsList.ContainsKey(postfix))
			{
				Destroy(loopObjectsList[postfix].gameObject);
				// Removing the key lets the same postfix start a new loop later.
				loopObjectsList.Remove(postfix);
			}
		}
	}
	
	void StopDelayedSound()
	{
		if(canStop)
		{
			canStop = false;
			delayedLoopPlay = 0;
			delayedLoopClip = null;
		}
	}
	
	public void MuteSounds(bool flag)
	{
		// Only the sources array is muted; spawned loop objects are not included.
		foreach(AudioSource s in sources)
		{
			s.mute = flag;
		}
	}
	
	public void SetLoopPitch(float value)
	{
		// Pitch affects only the shared loop source, unlike volume below.
		loopSoundSource.pitch = value;
	}
	
	public void SetLoopVolume(float value)
	{
		loopSoundSource.volume = value;
		
		if(loopObjectsList.Count>0)
		{
			foreach(GameObject obj in loopObjectsList.Values)
			{
				obj.GetComponent<AudioSource>().volume = value;
			}
		}
	}
}
