/*
 * Keeps its game object alive across scene loads.
 */
using UnityEngine;

public class CompositeManager : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);	
	}
}
