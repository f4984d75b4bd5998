/*
 * Confirmation panel for spending credit on an item. The opener fills it with SetPrice,
 * SetItemKind, SetName, SetExp and SetImage. SetPrice must come before SetImage, because SetImage
 * copies Price onto the OK label. After each enable, the first Update finds and resets the OK and
 * Cancel buttons and then polls them on every frame. Cancel hides the panel. OK charges Price,
 * refreshes the currency plate, the shop text and the buy buttons, hides the panel and applies the
 * effect for ItemKind; for some kinds it also closes the whole Item dialog.
 */
using UnityEngine;
using UnityEngine.UI;

//==============================================================================
// <summary>
// アイテム購入確認ダイアログ
// </summary>
//==============================================================================
public class ItemDialogConfBG : MonoBehaviour {
	/// <summary>
	/// The dialog that opens this one sets Price and ItemKind when it shows it. Until then
	/// ItemKind is -1, which matches no case below.
	/// </summary>
	int	Price;
	int ItemKind = -1;
	/// <summary>
	/// Both buttons are looked up and reset on the first Update after each enable, because
	/// OnDisable sets InitFlag again.
	/// </summary>
	ButtonCheck ok_btn;
	ButtonCheck cancel_btn;
	GameObject itemDlg;

	private bool InitFlag = true;

	void Start()
	{
		// SetImage reads item sprites through the ItemDialog component on this object.
		itemDlg = GameObject.Find("Item");
	}

	void Update() {
		if (InitFlag)
		{
			GameObject ok = GameObject.Find("ConfButtonOK");
			if (ok)
			{
				ok_btn = ok.GetComponent<ButtonCheck>();
				// Resetting drops any press left over from the last time the panel was shown.
				ok_btn.ResetButton();
			}
			GameObject cancel = GameObject.Find("ConfButtonCancel");
			if (cancel)
			{
				cancel_btn = cancel.GetComponent<ButtonCheck>();
				cancel_btn.ResetButton();
			}
			InitFlag = false;
		}

		// キャンセル押されたら
		if ( cancel_btn.push ) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot( SoundManager.SE.Cencel, 1.0f );
			ItemDialog dlg = GameObject.Find("Item").GetComponent<ItemDialog>();
			dlg.SetActiveConfPanel(false);
		}
		// OK押されたら
		else if ( ok_btn.push ) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot( SoundManager.SE.ItemUse, 1.0f );
			// Clearing push at once means one press charges only once, not on every later frame as
			// well.
			ok_btn.push = false;

			// クレジット消費
			SingletonMonoBehaviour<GameData>.Instance.SubCredit( Price );

			// プレートのクレジットを更新
			SingletonMonoBehaviour<CreditPlate>.Instance.SetCreditPlate();

			// テキストの更新
			int credit = SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.GetNowCurrency();
			GameObject ItemVreditText = GameObject.Find("ItemVreditText");
			if (ItemVreditText)
			{
				Text text = ItemVreditText.GetComponent<Text>();
				text.text = credit.ToString();
			}

			// ボタンのグレーアウト更新
			GameObject[] buttons = GameObject.FindGameObjectsWithTag( "ItemBuyButton" );
			foreach( GameObject obj in buttons ){
				BuyScoopButton btn = obj.GetComponent<BuyScoopButton>();
				if (btn){
					btn.ChgBtnGrp();
				}else{
				}
			}

			// 子ダイアログを非表示に
			ItemDialog dlg = GameObject.Find("Item").GetComponent<ItemDialog>();
			dlg.SetActiveConfPanel(false);

			// 全体ダイアログの制御
			bool closeFlg = false;
			GameController gc = SingletonMonoBehaviour<GameController>.Instance;
			// For kinds 1 and 2 the boost counter grows by duration times 60; for example, a
			// duration of 5 adds 300.
			ExecData.ITEMPARAM item = SingletonMonoBehaviour<ExecData>.Instance.GetItemParam(ItemKind);
			// Kinds 0 and 4 start an effect but leave the Item dialog open. Kinds 6 and 9 only
			// close it. Kinds 5, 7 and 8 add nothing beyond the charge already taken, and any
			// other kind, including -1, matches no case.
			switch( ItemKind ){
			// 一気に発掘
			case 0:	gc.SetUseItemEffect( 3 );
					break;
			// 時の砂ブースト
			case 1:
					gc.ScoopItemCount[0] += item.duration * 60.0f;
					gc.SetUseItemEffect( 0 );
					closeFlg = true;
					break;
			// 珍の砂ブースト
			case 2:
					// This kind adds to slot 2 of ScoopItemCount, while kind 1 uses slot 0.
					gc.ScoopItemCount[2] += item.duration * 60.0f;
					gc.SetUseItemEffect( 1 );
					closeFlg = true;
					break;
			// 発掘時間短縮
			case 3:
					{
						GameObject[] excavations = GameObject.FindGameObjectsWithTag("ExcavationItem");
						if( excavations != null ){
							foreach( GameObject obj in excavations ) {
								if (obj){
									ExcavationObj excavation = obj.GetComponent<ExcavationObj>();
									// Excavations of the bonus scoop kind keep their arrival time;
									// every other one has its time set to 0.
									if( excavation.ExcavationKind != ExcavationData.BONUSSCOOP_ID ){
										excavation.ArrivalTimeTotal = 0.0f;
									}
								}
							}
						}
						gc.SetUseItemEffect( 2 );
						closeFlg = true;
					}
					break;
			// 他人のスコップ
			case 4:	gc.SetUseItemEffect( 4 );
					break;
			// 豪華メダル
			case 5: break;
			// 洞窟詳細調査（砂鉄）
			case 6:
					closeFlg = true;
					break;
			// 洞窟詳細調査（コロ）
			case 7:	break;
			// 洞窟詳細調査（どっと）
			case 8:	break;
			// 加速ステッカー
			case 9:	closeFlg = true;
					break;
			}
			if( closeFlg ){
				// Closing leaves the Item dialog for main with no dialog state.
				SingletonMonoBehaviour<DialogController>.Instance.SetInactiveDialog( "Item", "main", DialogController.DIALOGSTATE.STATE_NON);
				SingletonMonoBehaviour<SoundManager>.Instance.FadeBGM( 0.25f, 0.0f );
			}
		}
	}

	//--------------------------------------------------------------------------
	public void SetItemKind( int kind )
	{
		ItemKind = kind;
	}

	//--------------------------------------------------------------------------
	public void SetName( string name )
	{
		GameObject go = transform.FindChild("ConfName").gameObject;
		if (go)
		{
			Text text = go.GetComponent<Text>();
			if (text)
			{
				text.text = name;
			}
		}
	}

	//--------------------------------------------------------------------------
	public void SetExp( string exp )
	{
		GameObject go = transform.FindChild("ConfExp").gameObject;
		if (go)
		{
			Text text = go.GetComponent<Text>();
			if (text)
			{
				text.text = exp;
			}
		}
	}

	//--------------------------------------------------------------------------
	public void SetImage( int kind )
	{
		Transform bg = transform.FindChild("ConfItemImageBG");
		if (bg)
		{
			Transform child = bg.transform.FindChild("ConfItemImage");
			if (child)
			{
				Image image = child.gameObject.GetComponent<Image>();
				if (image)
				{
					ItemDialog id = itemDlg.GetComponent<ItemDialog>();
					image.sprite = id.GetItemImage( kind );
				}
			}
		}

		Transform btn = transform.FindChild("ConfButtonOK");
		if (btn)
		{
			Transform child = btn.FindChild("ConfButtonOKText");
			if (child)
			{
				Text text = child.gameObject.GetComponent<Text>();
				if (text)
				{
					// The label shows Price as it stands when this method is called.
					text.text = Price.ToString();
				}
			}
		}
	}

	//--------------------------------------------------------------------------
	public void SetPrice( int price )
	{
		Price = price;
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// サブダイアログ再表示
	/// </summary>
	void OnDisable()
	{
		// 画面が戻ったとき、ボタンの状態を初期化する
		InitFlag = true;
	}
}
