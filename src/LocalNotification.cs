/*
 * Schedules and clears device notifications through an Android Java class, passing each call on to
 * a Java method. The public ID constants are values for the unique_id parameter.
 */
using UnityEngine;

public class LocalNotification : SingletonMonoBehaviour<LocalNotification>
{

	public const int LocalNotificationID_GLASSBALL = 36283; 
	public const int LocalNotificationID_GLASSBALL2 = 36284;
	public const int LocalNotificationID_NORMAL = 37548; 
	public const int LocalNotificationID_RARITY = 36020;
	public const int LocalNotificationID_NORMAL2 = 37549;
	public const int LocalNotificationID_RARITY2 = 36021;

	/// <summary>
	/// Shared by every instance and replaced on each call.
	/// </summary>
	private static AndroidJavaObject m_plugin = null;

	void Start ()
	{
	
	}

	void Update ()
	{
	
	}

	public void SetLocalNotification(string mes, int addtime, int unique_id)
	{
		// A new Java object is created on every call rather than reused.
		m_plugin = new AndroidJavaObject("com.example.telvaza.patchy.sunamachiharayama.localNotification");
		if (m_plugin != null)
		{
			// The message, addtime and unique_id go to the Java method unchanged.
			m_plugin.Call("sendNotification", mes, addtime, unique_id);
		}
	}

	public void ClearLocalNotification()
	{
		m_plugin = new AndroidJavaObject("com.example.telvaza.patchy.sunamachiharayama.localNotification");
		if (m_plugin != null)
		{
            Debug.Log("-----------------\n-----------------\nClearLocalNotification");
    		// Cancels first, then sends an empty message with zero time and an id of 0.
    		m_plugin.Call("cancelLocalNotification");
    		m_plugin.Call("sendNotification", "", 0, 0);
            Debug.Log("-----------------\n-----------------\n");

        }
	}

}
