/*
 * Loading screen that advances one step per frame. state picks which resource to load, and the
 * progress bar and percentage text follow state. At state 10 it requests the main menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResourcesLoader : MonoBehaviour, IBXListener
{
	[SerializeField]
	TextMesh text;
	[SerializeField]
	Material _progressBar;
	int state;
    float progress;

	// Use this for initialization
	void Initialize ()
	{
        state = 0;
	}

	void Start()
	{
		_progressBar.SetFloat ("_Width", state * 0.1f);
		if (text != null)
		{
			// Each step is 10%, e.g. state 4 shows width 0.4 and "40 %".
			text.text = (state * 10).ToString() + " %";
		}

        Debug.Log("ResourcesLoader.cs");
    }

	void OnDestroy()
	{
	}

	void Update()
	{
		_progressBar.SetFloat ("_Width", state * 0.1f);
		if (text != null)
		{
			if (state < 10)
			{
				text.text = (state * 10).ToString() + " %";
			}
			else
			{
				text.text = "100 %";
				loadMainMenu();
			}
		}

		// State 9 has no case, and case 10 runs in the same frame as the scene switch request.
		switch (state) 
		{
			case 1:
				loadPrefab("LoadGuis", false);
				break;
			case 2:
				loadPrefab("LoadStreets", false);
				break;
			case 3:
				loadPrefab("LoadObjects", false);
				break;
			case 4:
				loadPrefab("LoadSkaters", false);
				break;
			case 5:
				loadPrefab("PrefabsList", true);
				break;
			case 6:
				loadMusic("Music/menu");
				break;
			case 7:
				loadMusic("Music/ingame1");
				break;
			case 8:
				loadMusic("Music/ingame2");
				break;
			case 10:
				loadPrefab("MusicManager", true);
				break;
        }

		state += 1;
	}

	void loadMainMenu()
	{
        SceneManager.LoadScene("SceneMainMenu");
	}

	void loadMusic (string pName)
	{
		Resources.Load(pName);
	}
	
	void loadPrefab (string pName, bool pPersist)
	{
		// Non-persisted instances are destroyed right after creation; persisted ones keep pName as
		// their name and go under the object named "Main".
		GameObject instance = (GameObject)Instantiate(Resources.Load(pName));
		
		if (pPersist)
		{
			instance.name = pName;
			instance.transform.parent = GameObject.Find("Main").transform;
		}
		else
		{
			Destroy(instance);
		}
	}


    public void onAdLoadClosed()
    {
        // Closing the load ad also goes to the main menu.
        loadMainMenu();
    }

    public void onAdWinClosed()
    {

    }

    public void onAdLoseClosed()
    {

    }

    public void onAdExitClosed()
    {

    }

    public void onAdRewardedClosed()
    {
      
    }

    public void onConsentResult(bool hasChanged, bool currentValue, bool restartApp)
    {
        
    }
}
