/// <summary>
/// アクセスappCCloud
/// </summary>

using UnityEngine;



/// <summary>
/// Singleton component that keeps one AppCCloud client alive across scenes; a duplicate copy
/// destroys its own GameObject in Awake.
/// </summary>
public class AcccessAppCCloud : SingletonMonoBehaviour<AcccessAppCCloud>
{
    /// <summary>
    /// Built only in Awake of the surviving instance, so Save, Load and the shop methods depend on
    /// Awake having run first.
    /// </summary>
    private AppCCloud appCCloud;







    void Awake()
    {
        // インスタンスが作成済みである場合、それは複製によって作成された物なので削除
        if (this != AcccessAppCCloud.Instance)
        {
            Debug.LogWarning(GetType() + "は既に作成されています。");

            Destroy(this.gameObject);
            // Stops a destroyed duplicate from starting a second AppCCloud client.
            return;
        }
        else
        {
            // シーンが切り替わっても、このゲームオブジェクトを削除しないようにする
            DontDestroyOnLoad(gameObject);
        }


        // The data store and purchase APIs switched on here are the ones that Save, Load and the
        // shop methods below use.
        appCCloud = new AppCCloud()
            .SetMK_iOS("YOUR_APPC_MEDIA_KEY")
            .On(AppCCloud.API.DataStore)
            .On(AppCCloud.API.Analytics)
            .On(AppCCloud.API.Purchase)
            .Start();

    }


    // Use this for initialization
    void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {

	}




    public void Save(string hash,string savedata)
    {
        Debug.Log("-=-=- SaveString -=-=- \n" + savedata + "\n-=-=-=-=-");

        appCCloud.Data.SetDataStore(hash, savedata);
    }

    /// <summary>
    /// 指定キーのデータを取得します
    /// </summary>
    /// <param name="hash">キー</param>
    public string Load(string hash)
    {
        // データストアを取得
        AppCCloud.DataStore store = appCCloud.Data.GetDataStore(hash);
        if (store == null)
        {
            // A missing entry gives an empty string, never null.
            return string.Empty;
        }

        

        return store.Text;
    }

    public void CallShop()
    {
        // Pushes the GameData credit into the shop item count before the purchase view opens.
        SetShopCreditNum();

        appCCloud.Purchase.OpenPurchaseView();
    }

    public void SetShopCreditNum()
    {
        int creditnum = SingletonMonoBehaviour<GameData>.Instance.GetCredit();

        appCCloud.Purchase.SetItemCount("BLUESTONE_CATEGORY",creditnum);
    }

    public void SubShopCreditNum(int sub)
    {
        // Clamped at zero: with a count of 3, subtracting 5 sets 0 instead of -2.
        appCCloud.Purchase.SetItemCount("BLUESTONE_CATEGORY", System.Math.Max(0, GetShopCreditNum() - sub));
    }

    public int GetShopCreditNum()
    {
        AppCCloud.Item item = appCCloud.Purchase.GetItem("BLUESTONE_CATEGORY");

        return item.Count;
    }



}
