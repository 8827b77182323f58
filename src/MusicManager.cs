/*
 * Persistent music player that starts on the menu track and is muted at start when sound is off in
 * Configuration. Each setInGameMusic call plays the next in-game track in order, and setEnabled
 * sets volume to 0 or 1.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
	[SerializeField] AudioClip MenuMusic;
	[SerializeField] AudioClip[] IngameMusic;

	int indiceIngameMusic;

	// Use this for initialization
	void Start ()
	{
		DontDestroyOnLoad(gameObject);

		indiceIngameMusic = 0;

		setMenuMusic ();

		if(!Configuration.Instance.getSound())
		{
			GetComponent<AudioSource>().volume = 0.0f;
		}
	}

	// Update is called once per frame
	void Update ()
	{

	}
	
	public void setInGameMusic()
	{
		GetComponent<AudioSource>().clip = IngameMusic [indiceIngameMusic];
		GetComponent<AudioSource>().Play ();

		// With two in-game clips the calls play 0, 1, 0, 1; the array must not be empty.
		indiceIngameMusic++;

		if (indiceIngameMusic == IngameMusic.Length) 
		{
			indiceIngameMusic = 0;
		}
	}

	public void setMenuMusic()
	{
		GetComponent<AudioSource>().clip = MenuMusic;
		GetComponent<AudioSource>().Play ();
	}

	public void setEnabled(bool pValue)
	{
		if(pValue)
		{
			GetComponent<AudioSource>().volume = 1.0f;
		}
		else
		{
			GetComponent<AudioSource>().volume = 0.0f;
		}
	}
}
