using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 所持金表示クラス
/// </summary>
public class CreditPlate : SingletonMonoBehaviour<CreditPlate>
{

    /// <summary>
	/// 掛け金の初期化.
	/// </summary>
    private int dspCredit = 88888888;

	/// <summary>
	/// 初期化処理.
	/// </summary>
	void Awake()
	{
        // Placeholder value until Start reads the real credit.
        dspCredit = 88888888;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	void Start()
	{
        dspCredit = SingletonMonoBehaviour<GameData>.Instance.GetCredit();
        Text txt = GetComponent<Text>();

        if( txt )
        {
            // "D1" prints the integer with at least one digit and no thousands separators.
            txt.text = dspCredit.ToString( "D1" );
        }
    }

	/// <summary>
	/// 毎フレーム処理.
	/// </summary>
	void Update()
	{}

	/// <summary>
	/// プレートに表示する金額をセットします。
	/// </summary>
	public void SetCreditPlate()
	{
        // Reads the saved currency directly instead of going through GetCredit as Start does.
        dspCredit = SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.GetNowCurrency();
        Text txt = GetComponent<Text>();
        if( txt )
        {
            txt.text = dspCredit.ToString( "D1" );
        }
	}

    public int GetCreditPlate()
    {
        return dspCredit;
    }
}
