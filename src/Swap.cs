/*
 * Keeps one persistent instance that swaps between two button images, based on whether the rate-us
 * controller allows the review button. A later copy returns early in Awake and is not registered.
 * Start finds the object tagged "Popup", which DestroyObj later removes, and then applies the
 * swap.
 */
using UnityEngine;
using UnityEngine.UI;


public class Swap : MonoBehaviour {

    public Image button1;
    public Image button2;

    GameObject obj;
    private static Swap _sharedInstance = null;

    public static Swap sharedIns()
    {
        return _sharedInstance;
    }

    void Awake()
    {
         Debug.Log("Swapping is Awake");
        // Only the first instance is stored and kept across scene loads; later copies stay
        // unregistered but are not destroyed.
        if (_sharedInstance != null)
        {
            return;
        }
        else
        {
            _sharedInstance = this;
            Debug.Log("Swapping is Awake");
            DontDestroyOnLoad(_sharedInstance);
        }

    }

	void Start () 
    {
        Debug.Log("Swapping is Start");
        obj = GameObject.FindGameObjectWithTag("Popup");
        Swapping();
	}

    void Update () 
    {
	}

    
    public void Buttononclick() 
    {

        Debug.Log("Swapping is Buttononclick");
        button1.gameObject.SetActive(true);
        button2.gameObject.SetActive(false);
	}

   
    public void DestroyObj()
    {
        Destroy(obj);
    }


   
    /// <summary>
    /// When the review button cannot be shown, button1 is visible and button2 hidden; otherwise the
    /// reverse.
    /// </summary>
    public void Swapping() 
    {
        Debug.Log("Swapping is Calling");
        RateUsRestController smInstance = RateUsRestController.SharedInstance();

        if (!smInstance.CanShowReviewButton())
        {
            button1.gameObject.SetActive (true);
            button2.gameObject.SetActive (false);
        } 
        else 
        {
            button1.gameObject.SetActive (false);
            button2.gameObject.SetActive (true);

        }
    }

    public void updatePopup()
    {
    }
}
