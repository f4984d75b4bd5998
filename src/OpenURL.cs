/*
 * Opens the inspector-set url through Application.OpenURL whenever onOpenURL is invoked.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
    public string url;

    void Start ()
    {
        
    }
  
    void Update ()
    {

    }

    public void onOpenURL()
    {
        Application.OpenURL(url);
    }
}
