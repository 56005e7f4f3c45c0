/*
 * Activates the title image half a second after Start, through a delayed call to AnimateTitle by
 * its name.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour 
{
    [SerializeField]
    private GameObject titleImage;

	// Use this for initialization
	void Start () 
    {
        Invoke("AnimateTitle", 0.5f);
	}

    void AnimateTitle()
    {
        if (!titleImage.activeSelf)
        {
            titleImage.SetActive(true);
        }
    }
    

}
