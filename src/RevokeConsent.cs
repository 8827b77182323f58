/*
 * Confirmation pop-up for revoking consent. A tap or click on the Yes object quits the
 * application, while one on the No object, or the Escape key, hides the pop-up. The ad listener
 * callbacks are empty.
 */
using UnityEngine;

/**
 * RevokeConsent.cs: On reject, closes app.
 * 
 * 
 * */
public class RevokeConsent : MonoBehaviour, IBXListener
{
	[ SerializeField ]
	public GameObject Yes;

	[ SerializeField ]
	public GameObject No;

	public void onAdExitClosed()
	{
	}

	public void onAdLoadClosed()
	{
	}

	public void onAdLoseClosed()
	{
	}

	public void onAdRewardedClosed()
	{
	}

	public void onAdWinClosed()
	{
	}

	public void onConsentResult(bool hasChanged, bool currentValue, bool restartApp)
	{
	}

	private void DoRevoke()
	{
		Application.Quit();
	}

	private void HidePopUp()
	{
		gameObject.SetActive(false);
	}

	private void CancelRevoke()
	{
		HidePopUp();
	}

	// Use this for initialization
	void Awake()
	{
		
	}

	void Start()
	{
		Debug.Log(Application.platform);
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			HidePopUp();
		}

		// Mouse clicks are read only in the Windows editor and touches only on Android, where a
		// touch counts when it ends.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			if (Input.GetMouseButtonDown(0))
			{
				OnPointer(Input.mousePosition);
			}
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			foreach (Touch touch in Input.touches)
			{
				// Touch positions are 2D, so z stays 0.
				Vector3 position = Vector3.zero;
				position.x = touch.position.x;
				position.y = touch.position.y;

				if (touch.phase == TouchPhase.Ended)
				{
					OnPointer(position);
				}
			}
		}
	}

	/// <summary>
	/// The pointer event. Detects if the user pressed the confirm or the cancel button.
	/// </summary>
	/// <param name="position">Position.</param>
	void OnPointer(Vector3 position)
	{
		foreach (Camera cam in Camera.allCameras)
		{
			if (cam.name == "Gui Camera")
			{
				// Only the camera named "Gui Camera" is used. Its ray reaches 20 units, and the
				// hit object is compared by reference with Yes and No.
				Ray ray = cam.ScreenPointToRay(position);
				RaycastHit hit;
				
				hit = new RaycastHit();
				
				bool isCollider = Physics.Raycast(ray, out hit, 20);
				
				if (isCollider == true)
				{
					GameObject go = hit.transform.gameObject;

					if(go == Yes)
					{
						DoRevoke();
					}

					if(go == No)
					{
						CancelRevoke();
					}
				}
			}
		}
	}

	void OnDestroy()
	{
	}
}
