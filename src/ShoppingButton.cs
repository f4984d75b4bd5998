using UnityEngine;

/// <summary>
/// Flags a shop request, which GameController polls through shopcall.
/// </summary>
public class ShoppingButton : MonoBehaviour {
	public bool push;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called every frame, if the MonoBehaviour is enabled.
	void Update () {
	
	}

	public void butttonClick () {
		push = true;
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.OpenDialog, 1f);
		
        SingletonMonoBehaviour<GameController>.Instance.shopcall = true;
    }
	
	public void ResetButton () {
		push = false;
	}

    /// <summary>
    /// Clears push when disabled, so a stale press does not fire on re-enable.
    /// </summary>
    public void OnDisable () {
        ResetButton();
    }
}
