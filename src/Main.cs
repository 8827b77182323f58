/*
 * Keeps one persistent instance that schedules a reminder notification each time the game starts.
 * Awake keeps the first instance and destroys any later copy. Start can wipe the saved game when
 * the Reset flag is ticked in the inspector. It then replaces the pending notification under a
 * fixed id, so launches never stack duplicates under that id.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
    const string m_notifID = "inactivity";
    const string m_notifTitle = "Street Skater 3D";
    const string m_msgEng = "Get your skate and let those wheels roll!";
    /// <summary>
    /// Equals 1000*60*60*24*3 = 259,200,000, which is three days counted in milliseconds.
    /// </summary>
    const int TimeNotification = 1000 * 60 * 60 * 24 * 3;
    [SerializeField] bool Reset = false;
    private static Main s_instance;

    private void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this;
            DontDestroyOnLoad(gameObject);
            Initialize();
        }
        else
        {
            Destroy(gameObject);
        }

        // Runs for every instance, including a duplicate whose destruction was just requested,
        // because Destroy only takes effect at the end of the frame.
        NotificationsAdapter.GetInstance().setNotificationsServicesActive(true);
    }

    private void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    private void Initialize()
    {
    }

    void Start()
    {
        if (Reset)
        {
            Configuration.Instance.resetGame();
        }

        // Clears any earlier notification under the same id before a new one is scheduled with it.
        NotificationsAdapter.GetInstance().removeNotification(m_notifID);

        NotificationsAdapter.GetInstance().updateNotification(m_notifID, m_notifTitle, m_msgEng, null, false, TimeNotification, 1, 0, 0, "ic_stat_notify_msg", null, null, 0xff0000);
    }
}
