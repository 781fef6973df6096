/*
 * Each subclass must set _instance itself; Instance is null until then.
 */
using UnityEngine;

// -------------------------------------------

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	protected static T _instance;

	public static T Instance { get { return _instance; } }
}
