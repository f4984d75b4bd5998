/*
 * Drives one of three scoop-purchase buttons. On the first frame after each enable it picks an
 * item kind from the GameObject's own name and fetches that item's parameters from ExecData. It
 * then writes the name, explanation and price into sibling and child Text labels. ChgBtnGrp
 * compares the price with the current currency in GameData and swaps the button sprites.
 * ButttonClick reads the affordable state back from those sprites and fills the item dialog's
 * confirmation panel from the same parameters.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyScoopButton : MonoBehaviour {

	private ExecData.ITEMPARAM param;
	/// <summary>
	/// Stays true until Update has run the setup once; OnDisable sets it back so setup runs again.
	/// </summary>
	private bool InitFlag=true;
	/// <summary>
	/// Index 0 to 2, shared by kind_prefix and ExecData's scoop parameters; Update picks it from
	/// the object name.
	/// </summary>
	int kind=-1;
	string[] kind_prefix={"Silver","Gold","God"};
	string[] btnGraphics={"item_use_credit_01","item_use_credit_02","item_use_credit_03"};
	/// <summary>
	/// Index 0 and 1 are the normal and pressed look of an affordable button; index 2 is used for
	/// every state when the item is unaffordable.
	/// </summary>
	Sprite[] btnGrpList=new Sprite[3];

	// Use this for initialization
	void Start () {
		btnGrpList[0]=Resources.Load<Sprite>("Icon/"+btnGraphics[0]);
		btnGrpList[1]=Resources.Load<Sprite>("Icon/"+btnGraphics[1]);
		btnGrpList[2]=Resources.Load<Sprite>("Icon/"+btnGraphics[2]);
	}

	// Update is called once per frame
	void Update () {
		// Doing the setup in Update behind InitFlag makes it repeat on the first frame after every
		// re-enable, which Start would not do.
		if(InitFlag){
			{
				string name=this.gameObject.name;
				if(name=="SilverScoopButton"){
					kind=0;
				}else if(name=="GoldScoopButton"){
					kind=1;
				}else if(name=="GodScoopButton"){
					kind=2;
				}
			}

			param=SingletonMonoBehaviour<ExecData>.Instance.GetScoopItemParam(kind);


			GameObject parent=this.transform.parent.gameObject;
			{
				// Labels are found by composed names; for example, kind 1 looks for
				// "GoldScoopName" and "GoldScoopExp" under the parent and "GoldScoopButtonText"
				// under this button.
				GameObject obj=parent.transform.FindChild(kind_prefix[kind]+"ScoopName").gameObject;
				if(obj){
					Text text=obj.GetComponent<Text>();
					text.text=param.name;
				}
				obj=parent.transform.FindChild(kind_prefix[kind]+"ScoopExp").gameObject;
				if(obj){
					Text text=obj.GetComponent<Text>();
					text.text=param.exp;
				}
				obj=this.transform.FindChild(kind_prefix[kind]+"ScoopButtonText").gameObject;
				if(obj){
					Text text=obj.GetComponent<Text>();
					text.text=param.price.ToString();
				}
			}
			// Must run after param is assigned, because ChgBtnGrp reads param.price.
			ChgBtnGrp();
			InitFlag=false;
		}
	}

	public void ButttonClick(){
		Image image=GetComponent<Image>();
		// Affordability is read from the sprite ChgBtnGrp last set rather than recomputed; any
		// other sprite plays the error sound and stops.
		if(image.sprite!=btnGrpList[0]){
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Error,1.0f);		// Se.

			return;
		}else{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Decide,1.0f);		// Se.

			ItemDialog dir=GameObject.Find("Item").GetComponent<ItemDialog> ();
			if(dir){
				dir.SetActiveConfPanel(true);
				GameObject obj=dir.GetConfBG();
				if(obj){
					ItemDialogConfBG con=obj.GetComponent<ItemDialogConfBG>();
					con.SetItemKind(param.id);
					con.SetName(param.name);
					// The confirmation panel gets exp2, while the list label shows exp.
					con.SetExp(param.exp2);
					con.SetPrice(param.price);
					con.SetImage(param.id);
				}
			}
		}
	}

	public void ChgBtnGrp(){
		bool canBuy=true;
		// Only a price strictly above the currency blocks buying; for example, price 100 with 100
		// currency stays affordable.
		if(param.price>SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.GetNowCurrency()){
			canBuy=false;
		}


		Button btn=GetComponent<Button>();
		SpriteState btnsp=new SpriteState();
		Image image=GetComponent<Image>();
		if(canBuy){
			btnsp.highlightedSprite=btnGrpList[0];
			btnsp.pressedSprite=btnGrpList[1];
			btnsp.disabledSprite=null;
			btn.spriteState=btnsp;
			image.sprite=btnGrpList[0];
		}else{
			btnsp.highlightedSprite=btnGrpList[2];
			btnsp.pressedSprite=btnGrpList[2];
			btnsp.disabledSprite=btnGrpList[2];
			btn.spriteState=btnsp;
			image.sprite=btnGrpList[2];
		}
	}

	/// <summary>
	/// Setting the flag here makes the next enable rebuild the labels and recheck affordability.
	/// </summary>
	void OnDisable () {
		InitFlag=true;
	}

}
