using UnityEngine;
using SimpleJSON;
 
/// <summary>
/// A singleton kept across scenes; it forwards the calls Main makes (setNotificationsServicesActive,
/// removeNotification and updateNotification) to the Java wrapper class, which schedules them with the phone.
/// </summary>
public class NotificationsAdapter : MonoBehaviour
{
	private static NotificationsAdapter s_instance;
	
	//Unity -> Java WrapperClass String
	private string notificationsClassWrapperJNI = "com.bridadex.notifications.NotificationsServiceWrapper";
	
	// Used to store if the app was opened via a notification		
	private string openedNotificationId = string.Empty;
		
	public static NotificationsAdapter GetInstance()
	{
		return s_instance;
	}
	
	void Awake()
	{
		// The first instance wins; later copies destroy themselves, so only one exists.
		if(s_instance == null)
		{
			s_instance = this;
			// Unparenting is needed so DontDestroyOnLoad can apply to this object.
			gameObject.transform.parent = null;
			DontDestroyOnLoad(gameObject);

			Initialize();
		}
		else
		{
			Destroy(gameObject);
		}
	}	

	void Initialize()
	{
		// Activation is delayed by 0.1 seconds through Invoke by name, so renaming activate breaks
		// it silently.
		Invoke( "activate", 0.1f );

		// Was our app opened by a notification?
		openedNotificationId = this.applicationOpenedFromNotification();		
	}
	
	void Start()
	{
	}

	// This is called when the app is opened for the first time to detect if it was opened with a notification.
	public string GameOpenedFromNotification()
	{
		// This is captured once in Initialize and is empty unless a notification id was found.
		return openedNotificationId;
	}	
	
	/////////////////////////
	// Notification management functions
	/////////////////////////
    public void activate()
    {
		this.setNotificationsServicesActive( true );
	}
	
	/**
	 * Returns if the notifications service must reschedule the notifications
	 * (if the service was killed for some reason like device reboot or something).
	 */
	public bool isNotificationsServiceActive()
	{
		// This always returns false.
		return false;
	}
	
	public void setNotificationsServicesActive (bool active)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(notificationsClassWrapperJNI))
		{
			jc.CallStatic("setNotificationsServicesActive", active);
		}
	}
	
    public void addNotification( string nameID, string title, string message, string tickerText, bool exactTime, long timeToShow, int priority, int repeats, long repeatTime, string iconName, string soundName, long[] vibrationPattern, int color )
    {
	}
	
	public void addNotificationDependency( string notificationNameID, string dependsOnId, int minWaitTimeBetween )
	{
	}
	
    public void updateNotification( string nameID, string title, string message, string tickerText, bool exactTime, long timeToShow, int priority, int repeats, long repeatTime, string iconName, string soundName, long[] vibrationPattern, int color )
    {
		using (AndroidJavaClass jc = new AndroidJavaClass(notificationsClassWrapperJNI))
		{
			jc.CallStatic("updateNotification", nameID, title, message, tickerText, exactTime, timeToShow, priority, repeats, repeatTime, iconName, soundName, vibrationPattern, color);
		}
    }
	
    public void removeNotification( string nameID )
    {
		using (AndroidJavaClass jc = new AndroidJavaClass(notificationsClassWrapperJNI))
		{
			jc.CallStatic("removeNotification", nameID);
		}
	}
	
	public string getNotificationNameArgument()
	{
		return null;
	}

	public void removeNotificationDependency( string nameID, string dependendsOn )
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("Notifcations: removeNotification() called");
		}
	}
 
 
	public void showNotificationsDebugInfo()
	{
		string result = "Notifcations: getNotificationsDebugInfo called: \n\n";
	}
	
	public void showDependenciesDebugInfo()
	{
		string result = "Notifcations: showDependenciesDebugInfo called: \n\n";
	}		

	public string getScheduledNotifications()
	{
		string result = "Notifcations: getScheduledNotifications called: \n\n";
		string resultWrapped = string.Empty;
		
		result += resultWrapped;
		
		if (Debug.isDebugBuild)
		{
			Debug.Log(result);
		}
		
		// This returns only the wrapped part, which is always empty; the header goes to the log
		// alone.
		return resultWrapped;
	}
	
	public string applicationOpenedFromNotification()
	{
		string message = string.Empty;
		string notificationId = string.Empty;
		
		if (Debug.isDebugBuild)
		{
			
		}

		// This always returns an empty string.
		return notificationId;
	}
}
