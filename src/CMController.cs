/*
 * Singleton that drives i-mobile ads across scenes. Awake registers an SDK observer by object name
 * and sets up four spots: a bottom banner and a four-icon middle banner, both hidden at once, plus
 * two full-screen spots. AdShow and AdHide switch the banner and icon together and record that in
 * isShowCmImobile, while the icon-only methods leave that flag alone. The main full-screen ad is
 * requested through a flag that Update consumes on the next frame, whereas OpenAdView shows the
 * wall spot immediately. SDK callbacks, delivered by name to this object, update readiness and
 * clear the wall flag when that spot closes.
 */
using UnityEngine;

/// <summary>
/// CM表示コントローラ
/// </summary>
public class CMController : SingletonMonoBehaviour<CMController> 
{

    /// <summary>
    /// Set by SetFullScreenAd and cleared by Update after one show, so several requests in the same
    /// frame lead to a single show call.
    /// </summary>
    bool fullscreen = false;
    /// <summary>
    /// True from OpenAdView until a close callback whose value contains the wall spot ID.
    /// </summary>
    bool fullscreen_wall = false;

    // i-mobile API用変数
    bool		isReady_Imobile;
    /// <summary>
    /// Changed only by AdShow, AdHide and Hide; AdShow_Icon and AdHide_Icon do not touch it.
    /// </summary>
    bool		isShowCmImobile;
    /// <summary>
    /// View handles returned by show, kept so that setVisibility can switch the same views later.
    /// </summary>
    int			adViewId_Imobile_Banner;
    int			adViewId_Imobile_Icon;
	public int fullscreen_cm_disp_num = 4;

    // i-mobile AD ID.
    string partnerid = "YOUR_PARTNER_ID";
    string mediaid = "YOUR_MEDIA_ID";

	string spotid_banner		= "YOUR_BANNER_SPOT_ID";	// バナー.
	string spotid_icon_banner	= "YOUR_ICON_SPOT_ID";	// アイコンバナー.
	string spotid_fullscreen	= "YOUR_FULLSCREEN_SPOT_ID";	// インタースティシャル.
    /// <summary>
    /// This spot is shown by OpenAdView and tracked by fullscreen_wall; the previous full-screen
    /// spot is shown from Update.
    /// </summary>
    string spotid_fullscreen_wall = "YOUR_FULLSCREEN_WALL_SPOT_ID";// インタースティシャル.


    /// <summary>
    /// 破棄イベント.
    /// </summary>
    void OnDestroy()
    {
        // The SDK sends its callbacks to the object registered under this name, so the name must
        // match this GameObject's name. A destroyed duplicate leaves the instance's registration.
        if ( this == CMController.Instance )
        {
            IMobileSdkAdsUnityPlugin.removeObserver( "CMController" );
        }
    }

    /// <summary>
    /// 初期化処理.
    /// </summary>
    void Awake()
    {
        // インスタンスが作成済みである場合、それは複製によって作成された物なので削除.
        if ( this != CMController.Instance )
        {
            Debug.LogWarning( this.GetType() + "は既に作成されています。" );
            // The duplicate is removed before it registers any spot or observer, and its OnDestroy
            // skips removeObserver because it is not the instance.
            Destroy( this.gameObject );
            return;
        }

        // シーンが切り替わっても、このゲームオブジェクトを削除しないようにする.
        DontDestroyOnLoad( gameObject );

        //==============================================================
		// バナー.
		//==============================================================

        // CMControllerオブジェクトを監視
        IMobileSdkAdsUnityPlugin.addObserver( "CMController" );

        // 広告枠として登録.
        IMobileSdkAdsUnityPlugin.registerInline( partnerid, mediaid, spotid_banner );

        // 広告枠として登録.
        IMobileSdkAdsUnityPlugin.start( spotid_banner );

        // 登録した広告枠を表示
        adViewId_Imobile_Banner = IMobileSdkAdsUnityPlugin.show( spotid_banner, IMobileSdkAdsUnityPlugin.AdType.BANNER, IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM );

        // 全て非表示に設定
        IMobileSdkAdsUnityPlugin.setVisibility( adViewId_Imobile_Banner, false );

        //==============================================================
		// アイコンバナー.
		//==============================================================

        // 広告枠として登録.
        IMobileSdkAdsUnityPlugin.registerInline( partnerid, mediaid, spotid_icon_banner );

        // 広告枠として登録.
        IMobileSdkAdsUnityPlugin.start( spotid_icon_banner );

        // アイコンバナーのパラメータを設定
        IMobileIconParams param = new IMobileIconParams();
        param.iconNumber = 4;		// 4個表示
        param.iconTitleEnable = false;    // タイトルを表示しない
        // The returned view ID is kept, and the view is hidden on the next line, so nothing
        // appears until AdShow or AdShow_Icon.
        adViewId_Imobile_Icon = IMobileSdkAdsUnityPlugin.show( spotid_icon_banner, IMobileSdkAdsUnityPlugin.AdType.ICON, IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.MIDDLE, param );
        IMobileSdkAdsUnityPlugin.setVisibility( adViewId_Imobile_Icon, false );

        //==============================================================
		// フルスクリーン.
		//==============================================================

        // 広告枠として登録
        IMobileSdkAdsUnityPlugin.registerFullScreen( partnerid, mediaid, spotid_fullscreen );

        // 広告枠として登録.
        IMobileSdkAdsUnityPlugin.start( spotid_fullscreen );

        // 広告枠として登録
        IMobileSdkAdsUnityPlugin.registerFullScreen( partnerid, mediaid, spotid_fullscreen_wall);

        // 広告枠として登録.
        IMobileSdkAdsUnityPlugin.start( spotid_fullscreen_wall);
    }

    /// <summary>
    /// 広告が表示できるか
    /// </summary>
    /// <returns>The ready.</returns>
    public bool IsReady()
    {
        // Reflects whichever spot reported last: the ready and fail callbacks ignore the spot ID,
        // so a failure on any spot clears readiness for all.
        if ( !isReady_Imobile )
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// 広告を表示する
    /// </summary>
    public void OpenAdView()
    {
        // Shown at once, unlike the main full-screen spot that waits for Update; the flag below
        // stays true until the matching close callback.
        IMobileSdkAdsUnityPlugin.show( spotid_fullscreen_wall );

        fullscreen_wall = true;
    }

    /// <summary>
    /// 広告を表示する
    /// </summary>
    public void AdShow()
    {
        // 登録した広告枠表示
        IMobileSdkAdsUnityPlugin.setVisibility( adViewId_Imobile_Banner, true );
        IMobileSdkAdsUnityPlugin.setVisibility( adViewId_Imobile_Icon, true );
        // Recorded so that IsAdView reports the banner pair as shown.
        isShowCmImobile = true;
    }

    /// <summary>
    /// 広告を隠す
    /// </summary>
    public void AdHide()
    {
        // 登録した広告枠を非表示
        IMobileSdkAdsUnityPlugin.setVisibility( adViewId_Imobile_Banner, false );
        IMobileSdkAdsUnityPlugin.setVisibility( adViewId_Imobile_Icon, false );
        isShowCmImobile = false;
    }

    /// <summary>
    /// 広告を表示する
    /// </summary>
    public void AdShow_Icon()
    {
        // 登録した広告枠表示
        IMobileSdkAdsUnityPlugin.setVisibility( adViewId_Imobile_Icon, true );
    }

    /// <summary>
    /// 広告を隠す
    /// </summary>
    public void AdHide_Icon()
    {
        // 登録した広告枠を非表示
        IMobileSdkAdsUnityPlugin.setVisibility( adViewId_Imobile_Icon, false );
    }

    /// <summary>
    /// Reports only the flag kept by AdShow and AdHide, not what the SDK is showing.
    /// </summary>
    public bool IsAdView()
    {
        if ( isShowCmImobile )
        {
            return true;
        }

        return false;
    }

    public bool IsAdViewWall()
    {
        if ( fullscreen_wall )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same effect as AdHide.
    /// </summary>
    void Hide()
    {
        IMobileSdkAdsUnityPlugin.setVisibility( adViewId_Imobile_Banner, false );
        IMobileSdkAdsUnityPlugin.setVisibility( adViewId_Imobile_Icon, false );
        isShowCmImobile = false;
    }

    /// <summary>
    /// フル動画を再生するフラグを立てる
    /// </summary>
    public void SetFullScreenAd()
    {
        // Deferred: the show call happens in the next Update, which also clears the flag.
        fullscreen = true;
    }


    void Start ()
    {
        
    }
  
    void Update ()
    {
        
        // Consumes the request, so one SetFullScreenAd call shows the main full-screen ad once.
        if( fullscreen )
        {
            // フルスクリーン動画再生
            IMobileSdkAdsUnityPlugin.show( spotid_fullscreen );

            fullscreen = false;
        }
    }

    /// <summary>
    /// 配信可能な広告があるときここに通知されます
    /// </summary>
    /// <param name="value">Value.</param>
    void imobileSdkAdsSpotDidReady( string value )
    {
        Debug.Log( "imobileSdkAdsSpotDidReady:" + value );
        isReady_Imobile = true;
    }

    /// <summary>
    /// 配信可能な広告がないときここに通知されます
    /// </summary>
    /// <param name="value">Value.</param>
    void imobileSdkAdsSpotDidFail( string value )
    {
        Debug.Log( "imobileSdkAdsSpotDidFail:" + value );
        isReady_Imobile = false;
    }

    /// <summary>
    /// 広告が表示されたときここに通知されます
    /// </summary>
    /// <param name="value">Value.</param>
    void imobileSdkAdsSpotDidShow( string value )
    {
        Debug.Log( "imobileSdkAdsSpotDidShow:" + value );
    }

    /// <summary>
    /// 広告がクリックされたときここに通知されます
    /// </summary>
    /// <param name="value">Value.</param>
    void imobileSdkAdsSpotDidClick( string value )
    {
        Debug.Log( "imobileSdkAdsSpotDidClick:" + value );
    }

    /// <summary>
    /// 広告が閉じられたときここに通知されます
    /// </summary>
    /// <param name="value">Value.</param>
    void imobileSdkAdsSpotDidClose( string value )
    {
        Debug.Log( "imobileSdkAdsSpotDidClose:" + value );

        // Matched by substring, so any close text containing the wall spot ID clears the flag;
        // closes of other spots leave it unchanged.
        if ( value.IndexOf( spotid_fullscreen_wall ) >= 0 ) 
        {
            fullscreen_wall = false;
        }

    }
}
