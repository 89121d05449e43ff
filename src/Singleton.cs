using UnityEngine;

/// <summary>
/// A component reached through T.Instance. The instance is the last one that woke up.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance { get; private set; }

	protected virtual void Awake()
	{
		Instance = this as T;
	}
}
