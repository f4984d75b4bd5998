/*
 * Runs the first scene. Start calls GameData.Instance.Load() and picks one of two paths, and
 * Update drives the chosen path each frame. When the load returns true, the loading panel is
 * shown, BGM01 fades in and GameMain loads after about one second. Otherwise the splash panel is
 * shown behind a ScreenWipe, which opens once waitTime runs out, and Title loads after the wipe
 * stops moving. Losing internet reachability on any frame shows the NetError canvas and stops both
 * paths.
 */
using UnityEngine;

public class SplashControl : SingletonMonoBehaviour<SplashControl> {

	public float fadein_speed = 1f;
	public float fadeout_speed = 1f;

	public float waitTime = 4f;	// UnityのSplashの時間(2sec) + α
	private bool NetError;
	private float splashSkipWait = 1f;

	private ScreenWipe wipe;
	private bool wipeOpened;
	private bool splashSkip;

	void Awake () {
		if ( this != Instance ) {
			Debug.LogWarning( GetType() + "は既に作成されています。" );
			Destroy( gameObject );
			return;
		}

	}

	// Use this for initialization
	void Start () {

		Screen.fullScreen = false;

		if(GameData.Instance.Load() == true)
		{
			GameObject Splashobj = GameObject.Find("SplashCanvas");
			if(Splashobj)
			{
				GameObject panel = Splashobj.transform.FindChild("SplashPanel").gameObject;
				if(panel)
				{
					panel.SetActive (false);
				}

				GameObject loadingPanel = Splashobj.transform.FindChild("LoadingPanel").gameObject;
				if(loadingPanel)
				{
					loadingPanel.SetActive (true);
				}
			}

			SoundManager.Instance.Init();
			SoundManager.Instance.PlayBgm(SoundManager.BGM.BGM01, 1f, 1f, true);
			splashSkip = true;
		}
		else {
			GameObject Splashobj = GameObject.Find("SplashCanvas");
			if(Splashobj)
			{
				GameObject panel = Splashobj.transform.FindChild("SplashPanel").gameObject;
				if(panel)
				{
					panel.SetActive (true);
				}

				GameObject loadingPanel = Splashobj.transform.FindChild("LoadingPanel").gameObject;
				if(loadingPanel)
				{
					loadingPanel.SetActive (false);
				}
			}

			wipe = GameObject.Find("ScreenWipe").GetComponent<ScreenWipe>();
			if(wipe == null)
			{
				Debug.LogError("ScreenWipeが見つかりません" , this);
			}
			wipe.SetVisible(true);
			wipe.Open(0f);
			wipe.Show();
			wipe.Close(0f);
			wipeOpened = false;

			splashSkip = false;
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			// NetError is never cleared, so once the network is seen as unreachable this object
			// stops progressing even if it comes back.
			NetError = true;
			GameObject neterror = GameObject.Find("NetError");
			if(neterror)
			{
				GameObject canvas = neterror.transform.FindChild("Canvas").gameObject;
				if(canvas)
				{
					canvas.SetActive(true);
				}
			}
		}

		if(NetError == true)
		{
			return;
		}

		if( splashSkip )
		{
			// splashSkipWait starts at 1, so the skip waits one scaled second; resetting it after
			// LoadLevel makes any repeat load wait another second.
			splashSkipWait -= 1f * Time.deltaTime;

			if ( splashSkipWait <= 0f )
			{
				Application.LoadLevel("GameMain");
				splashSkipWait = 1f;
			}
			return;
		}

		if(wipe.IsMove())
		{
			return;
		}

		// Example: with waitTime 4, the wipe opens with fadeout_speed about four seconds after it
		// stops moving. Later frames return while it moves; then waitTime stays 0 and Title loads.
		waitTime -= 1f * Time.deltaTime;

		if(waitTime > 0f)
		{
			return;
		}

		waitTime = 0f;

		if(wipeOpened==false)
		{
			wipe.Open(fadeout_speed);
			wipeOpened = true;
		}
		else
		{
			Application.LoadLevel("Title");
		}
    }
}
