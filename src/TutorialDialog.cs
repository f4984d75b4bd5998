/*
 * Shows tutorial pages Tuto000 to Tuto008 one at a time and moves on each time TutorialButton
 * reports a push. SetTutoNum picks the mode: a group number shows that group's page range and
 * closes the dialog after its last page, and any larger number starts browsing from page 0,
 * stepping only through groups unlocked in TutoStage. dispTutoNum holds the state: -1 for none, 0
 * to 4 for a group, and 10 plus the page while browsing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialDialog : SingletonMonoBehaviour<TutorialDialog>
{
	//ボタンを押したら
	ButtonCheck btn;
	int NowPageOfs = 0;
	/// <summary>
	/// TutorialMax is static, so it is already 9 when this instance array is sized.
	/// </summary>
	GameObject[] tutoList = new GameObject[TutorialMax];
	int dispTutoNum = -1;
	static int TutorialMax = 9;
	static int PageInfoMax = 5;

	public struct PageInfo{
		public int stPage;
		public int edPage;
		public PageInfo(int st,int ed){
			stPage = st;
			edPage = ed;
		}
	}
	/// <summary>
	/// Inclusive page ranges for groups 0 to 4, indexed by group number.
	/// </summary>
	TutorialDialog.PageInfo[] pageInfo = new TutorialDialog.PageInfo[]{
		new TutorialDialog.PageInfo(0,1),
		new TutorialDialog.PageInfo(2,4),
		new TutorialDialog.PageInfo(5,5),
		new TutorialDialog.PageInfo(6,7),
		new TutorialDialog.PageInfo(8,8)
	};


	/// <summary>
	/// Awake this instance.
	/// 
	/// 最初に生成される
	/// </summary>
	void Awake()
	{
	}


	/// <summary>
	/// 更新関数の前に呼ばれます。
	/// ゲームオブジェクトが初めて有効とされたフレームで呼ばれます。
	/// 
	/// コルーチンも可能
	/// </summary>
	void Start()
	{
		Transform tutCanvTrans = transform.FindChild("TutorialCanvas");
		Transform tutPanelTrans = tutCanvTrans.FindChild("TutprialPanel");
		Transform tutBGTrans = tutPanelTrans.FindChild("TutorialBG");
		for (int i = 0; i < TutorialMax; i++) {
			tutoList [i] = tutBGTrans.FindChild ("Tuto" + i.ToString ("D3")).gameObject;
			if (tutoList [i] != null) {
				tutoList [i].SetActive (false);
			}
		}
	}

	/// <summary>
	/// 毎フレーム呼ばれます。
	/// 1フレームでゲームオブジェクトが有効と無効となった場合は、呼ばれません。
	/// </summary>
	void Update()
	{
		// The button is looked up by name on each frame until it is found; until then presses are
		// ignored.
		if (btn == null) {
			GameObject obj = GameObject.Find ("TutorialButton");
			if (obj) {
				btn = obj.GetComponent<ButtonCheck> ();
			}
		}
		if (dispTutoNum < PageInfoMax) {
			//ボタンを押した
			if (btn && btn.push) {
				NowPageOfs++;
				//最大まで行ってる
				if (pageInfo [dispTutoNum].stPage + NowPageOfs > pageInfo [dispTutoNum].edPage) {
					GameObject DialogsObj = GameObject.Find ("Dialogs");
					if (DialogsObj == null) {
						return;
					}
					DialogController dctrl = DialogsObj.GetComponent<DialogController> ();
					if (dctrl == null) {
						return;
					}

					// Group 3 returns to the Item dialog and grants credit equal to item 10's
					// price; every other group returns to main.
					if (dispTutoNum != 3) {
						dctrl.SetInactiveDialog ("Tutorial", "main", DialogController.DIALOGSTATE.STATE_NON);
					} else {
						dctrl.SetInactiveDialog ("Tutorial", "Item", DialogController.DIALOGSTATE.STATE_ITEM);
					}
					//クレジットのroad止めたとき
					if (dispTutoNum == 3) {
						SingletonMonoBehaviour<GameData>.Instance.AddCredit (SingletonMonoBehaviour<ExecData>.Instance.GetItemParam (10).price);
						SingletonMonoBehaviour<CreditPlate>.Instance.SetCreditPlate ();
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot (SoundManager.SE.Pickup_Normal,1f);

						ItemDialog idlg = GameObject.Find ("Item").GetComponent<ItemDialog> ();
						if (idlg) {
							idlg.UpdateCredit ();
						}
					}

					// Back to -1 (none shown) until SetTutoNum is called again.
					dispTutoNum = -1;
				} else {
					for (int i = 0; i < TutorialMax; i++) {
						if (tutoList [i] != null) {
							tutoList [i].SetActive (false);
						}
					}
					tutoList [pageInfo [dispTutoNum].stPage + NowPageOfs].SetActive (true);
				}
				btn.ResetButton ();
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot (SoundManager.SE.OpenDialog, 1f);
			}


		} else {
			if (btn && btn.push) {
				int tutNum = 0;
				// While browsing, dispTutoNum minus 10 is the page on screen, so the next page is
				// one past it.
				int page = dispTutoNum - 10;
				page++;
				tutNum = 0;
				while (tutNum < TutorialMax) {
					if (tutoList [tutNum] != null) {
						tutoList [tutNum].SetActive (false);
					}
					tutNum++;
				}
				//チュートリアル回収状態を調べる
				bool tutFlag = false;
				for (tutNum = 0; tutNum < PageInfoMax; tutNum++) {
					//範囲にはいってる
					if (page >= pageInfo [tutNum].stPage && page <= pageInfo [tutNum].edPage) {
						if (((SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.TutoStage & (1 << tutNum)) != 0)
						    || (tutNum == 0)) {
							tutFlag = true;
							break;
						} else {
							if (tutNum + 1 >= PageInfoMax) {
								break;
							}
							page = pageInfo [tutNum + 1].stPage;
						}
					}
				}
				// When no unlocked page follows, because the page is past 8 or the last group is
				// locked, the dialog closes to Other.
				if (tutFlag) {
					tutoList [page].SetActive (true);
					dispTutoNum = page + 10;
				} else {
					GameObject DialogsObj = GameObject.Find ("Dialogs");
					if (DialogsObj == null) {
						return;
					}
					DialogController dctrl = DialogsObj.GetComponent<DialogController> ();
					if (dctrl == null) {
						return;
					}
					dctrl.SetInactiveDialog ("Tutorial", "Other", DialogController.DIALOGSTATE.STATE_OTHER);
					btn.ResetButton ();

				}

				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot (SoundManager.SE.OpenDialog, 1f);
				btn.ResetButton ();
			}
		}
	}

	public void SetTutoNum(int num){
		// Numbers below TutorialMax pick a group, start at its first page and reset the offset;
		// any other number enters browsing at page 0.
		if (num < TutorialMax) {
			dispTutoNum = num;
			for (int i = 0; i < TutorialMax; i++) {
				if (tutoList [i] != null) {
					tutoList [i].SetActive (false);
				}
			}
			tutoList [pageInfo [dispTutoNum].stPage].SetActive (true);
			NowPageOfs = 0;
		} else {
			dispTutoNum = 10;
			for (int i = 0; i < TutorialMax; i++) {
				if (tutoList [i] != null) {
					tutoList [i].SetActive (false);
				}
			}
			tutoList[0].SetActive(true);
		}
	}
}
