/*
 * Gives each MonoBehaviour type one global instance. The first read searches the scene for it,
 * Awake replaces that with the awaking object, and Destroy removes the object and clears the
 * cache.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : 	MonoBehaviour	where T:MonoBehaviour
{
	private static T m_Instance;

	public static T Instance
	{
		get{ 
			if (m_Instance == null) {
				m_Instance  = FindObjectOfType <T> ();
			}
			return m_Instance;
		}
	}

	protected virtual void Awake()
	{
		// The last object to awake becomes the instance.
		m_Instance = this as T;
	}

	public static T Get()
	{
		return Instance;
	}

	public static void Destroy()
	{
		if (m_Instance != null) 
		{
			Destroy (m_Instance.gameObject);
			m_Instance = null;
		}
	}

}
