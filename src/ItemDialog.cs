/*
 * Runs the item shop dialog. Start loads five item icons, and the first Update after each enable,
 * or after UpdateCredit, writes the current currency to ItemVreditText, caches ConfPanel and its
 * ConfBG child, and hides the panel. ItemDialogConfBG then drives the panel through
 * SetActiveConfPanel and GetItemImage. On every frame Update also checks whether to hand over to
 * the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

//==============================================================================
// <summary>
// アイテムダイアログ
// </summary>
//==============================================================================
public class ItemDialog : MonoBehaviour
{
	private GameObject ConfBG;
	private GameObject ConfPanel;
	/// <summary>
	/// When true, the next Update redoes the text and panel setup; OnDisable and UpdateCredit set
	/// it again.
	/// </summary>
	private bool InitFlag = true;
	/// <summary>
	/// The position in this list is the item kind that GetItemImage takes, so valid kinds are 0 to
	/// 4.
	/// </summary>
	private string[] itemImageNameList = new string[]{ "Icon/item_icon_002", "Icon/item_icon_003", "Icon/item_icon_004", "Icon/item_icon_005", "Icon/item_icon_008" };
	private Sprite[] ItemSpriteImage = new Sprite[5];

	void Start()
	{
		for (int i = 0; i < 5; i++)
		{
			ItemSpriteImage[i] = Resources.Load<Sprite>(itemImageNameList[i]);
		}
	}

	void Update()
	{
		// 初回のみの処理
		if (InitFlag)
		{
			// テキストの更新
			int credit = SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.GetNowCurrency();
			GameObject ItemVreditText = GameObject.Find("ItemVreditText");
			if (ItemVreditText)
			{
				Text text = ItemVreditText.GetComponent<Text>();
				text.text = credit.ToString();
			}

			// モーダルのGameObjectを取得
			GameObject ItemCanvas = transform.FindChild("ItemCanvas").gameObject;
			if (ItemCanvas)
			{
				GameObject ItemPanel = ItemCanvas.transform.FindChild("ItemPanel").gameObject;
				if (ItemPanel)
				{
					GameObject ItemBG = ItemPanel.transform.FindChild("ItemBG").gameObject;
					if (ItemBG)
					{
						ConfPanel = ItemBG.transform.FindChild("ConfPanel").gameObject;
						if (ConfPanel)
						{
							ConfBG = ConfPanel.transform.FindChild("ConfBG").gameObject;
						}
					}
				}
			}

			// The panel is hidden on every re-init, so a confirmation left open when the dialog
			// was disabled is gone when it comes back.
			SetActiveConfPanel(false);

			InitFlag = false;
		}

		// チュートリアル確認
		if( (SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.TutoStage & 8) == 0 ){
			// While the 8 bit of TutoStage is clear and the item dialog is showing, the item
			// dialog switches to tutorial 3. Setting the bit and saving right away makes this
			// check fail on later frames.
			if( SingletonMonoBehaviour<DialogController>.Instance.State == DialogController.DIALOGSTATE.STATE_ITEM ){
				SingletonMonoBehaviour<DialogController>.Instance.SetActiveDialog( "main", "Tutorial", DialogController.DIALOGSTATE.STATE_TUTORIAL );
				SingletonMonoBehaviour<TutorialDialog>.Instance.SetTutoNum( 3 );
				SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.TutoStage |= 8;
				SingletonMonoBehaviour<GameData>.Instance.Save( true );
			}
		}
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// モーダルの表示状態切替
	/// </summary>
	public void SetActiveConfPanel(bool flg)
	{
		// ConfPanel stays null until the first Update has run, so earlier calls do nothing.
		if (!ConfPanel)
		{
			return;
		}

		ConfPanel.SetActive(flg);
	}

	//--------------------------------------------------------------------------
	public GameObject GetConfBG()
	{
		return(ConfBG);
	}

	//--------------------------------------------------------------------------
	/// <summary> 
	/// 情報更新用
	/// </summary>
	public void UpdateCredit()
	{
		GameObject[] buttons = GameObject.FindGameObjectsWithTag( "ItemBuyButton" );
		foreach( GameObject obj in buttons ){
			BuyScoopButton btn = obj.GetComponent<BuyScoopButton>();
			if (btn){
				btn.ChgBtnGrp();
			}else{
			}
		}
		InitFlag = true;
	}

	//--------------------------------------------------------------------------
	public Sprite GetItemImage(int kind)
	{
		// A kind outside 0 to 4 throws IndexOutOfRangeException.
		return( ItemSpriteImage[kind] );
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// サブダイアログ再表示
	/// </summary>
	void OnDisable()
	{
		// 画面遷移で呼ばれて、画面が戻ったときに Update が実行されて初期化が呼ばれているので
		// 画面が戻ったとき、クレジットの値を修正する
		InitFlag = true;
	}
}
