/*
 * Latches a button press: butttonClick sets push, which stays true until ResetButton is called or
 * the component is disabled.
 */
using UnityEngine;

public class ButtonCheck : MonoBehaviour
{
    public bool push = false;

    void Start ()
    {
        
    }
  
    void Update ()
    {
    
    }

    //ボタンが押されているか
    public void butttonClick()
    {
        push = true;
    }

    //ボタンが押されているかをリセット
    public void ResetButton()
    {
        push = false;
    }

    public void OnDisable()
    {
        ResetButton();
    }
}
