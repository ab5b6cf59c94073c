/*
 * Keeps this object alive across scene loads once its Start has run; Unity applies this to the
 * whole GameObject.
 */
using UnityEngine;

public class UIDontDestroy : MonoBehaviour
{
    public UIDontDestroy() { }


    void Start()
    {
        GameObject.DontDestroyOnLoad(this);
    }

	void Update ()
    {
		
	}
}
