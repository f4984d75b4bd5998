/*
 * Sizes the orthographic camera so one world unit spans PixelsToUnits screen pixels: a
 * 1080-pixel-high screen at 100 gives size 5.4.
 */
using UnityEngine;

public class Camera_SpritePixelPerfect : MonoBehaviour
{
    public float PixelsToUnits = 100f;

    void Awake ()
    {
        GetComponent<Camera>().orthographicSize = Screen.height / PixelsToUnits / 2f;
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
