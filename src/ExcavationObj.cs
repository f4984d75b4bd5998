/*
 * Moves one excavated find or item toward the pit object named "SandHoll", then handles how it is
 * revealed and picked up. SetStartPosition runs from Start unless `loaded` is set. It puts the
 * object on a ring around the pit and fixes its distance, speed and direction. Update then runs a
 * state machine on `mode`: MOVE advances the object, STOP waits for a tap on its excavation
 * collider, PICKUP fades it out, and any other value destroys it along with its timer UI. Finds
 * follow an eased path driven by ArrivalTimeProgress, which reductionArrivalTime advances; items
 * move in a straight line along MoveVec. STOP is reached from Update, OnTriggerEnter2D or
 * SetArrival; each turns off the approach collider, turns on the excavation collider and spawns
 * the arrival effect.
 */
using UnityEngine;

// 発掘物
public class ExcavationObj : MonoBehaviour {
	/// <summary>
	/// One band of the buried-overlay table: SetPurposeAlpha uses `alpha` when the gap beyond
	/// contact is below `radius`. Bands are checked in array order, so radii must rise.
	/// </summary>
	[System.Serializable]
	public struct PURPOSE {
		public float radius;
		public float alpha;

		public PURPOSE(float radius , float alpha) {
			this.radius = radius;
			this.alpha = alpha;
		}
	}

	// 発掘物ID
	public int ExcavationKind = -1;

	// 登場距離MIN
	private float ArrivalLenMin = 9.0f;
	// 登場距離MAX
	private float ArrivalLenMax = 10.0f;

	// 登場までの時間
	public bool loaded = false;
	/// <summary>
	/// When `loaded` is true, Start skips SetStartPosition, so these fields must already hold
	/// restored values. ArrivalTimeTotal comes from ExcavationData, and ArrivalTimeProgress climbs
	/// from 0 and is clamped at it.
	/// </summary>
	public float ArrivalTimeTotal;
	public float ArrivalTimeProgress;
	public Vector3 startPos;
	/// <summary>
	/// StartLen is a random distance in [9, 10] beyond the contact radius.
	/// </summary>
	public float StartLen;
	/// <summary>
	/// totalrad is the pit's collider radius plus the find's scaled approach-collider radius; at
	/// this distance from the pit centre the two circles just touch. It is 0 for items.
	/// </summary>
	public float totalrad;
	/// <summary>
	/// Angle in degrees around z. Every placement rotates the +x axis by it, so start, path and
	/// arrival point all lie on one ray from the pit.
	/// </summary>
	public float startAng;
	/// <summary>
	/// StartLen / ArrivalTimeTotal; only the item branch of Update uses it for linear motion.
	/// </summary>
	public float MoveSpeed;

	/// <summary>
	/// Unit vector from startPos toward the pit; items add MoveVec * MoveSpeed * deltaTime each
	/// frame.
	/// </summary>
	public Vector3 MoveVec;
	// 移動距離

	GameObject uiObj;
	// UIObj

	public PURPOSE[] PurposeTable = new PURPOSE[] 
	{
		new PURPOSE(0.75f , 0.0f)
		,new PURPOSE(1.00f , 0.4f)
		,new PURPOSE(1.50f , 0.6f)
		,new PURPOSE(2.00f , 0.8f)
	};

	/// <summary>
	/// The order of these values matters: reductionArrivalTime and OnTriggerEnter2D test `mode
	/// &gt;= ITEMMODE_STOP`, and Update treats any value other than 0, 1 or 2 (here MAX) as
	/// "destroy now".
	/// </summary>
	public static int ITEMMODE_MOVE = 0;
	public static int ITEMMODE_STOP = 1;
	public static int ITEMMODE_PICKUP = 2;
	public static int ITEMMODE_MAX = 3;

	public int mode = ITEMMODE_MOVE;

	/// <summary>
	/// Update clears this after its ad and pause checks, and sets it true only on a tap that counts
	/// in that frame.
	/// </summary>
	public bool Touch;
	// 触れたか

	private bool WasTouch = false;

	/// <summary>
	/// Seconds left in the PICKUP fade; every transition resets it to 1, and the sprite alpha
	/// equals it.
	/// </summary>
	private float PickUpTime = 1.0f;
	/// <summary>
	/// ArrivalsEffect holds the prefab loaded in Start; ArrivalsEffectObj holds the spawned
	/// instance, which the STOP branch re-creates if it is missing.
	/// </summary>
	private GameObject ArrivalsEffect;
	private GameObject ArrivalsEffectObj;

	/// <summary>
	/// Looked up lazily from the child "BuriedImage" by Start or SetPurposeAlpha, whichever runs
	/// first.
	/// </summary>
	private SpriteRenderer BuriedRenderer;
	private Timegage_Drop timegageDrop;

	/// <summary>
	/// Deactivates every object tagged ExacationCollision whose direct parent is this transform, so
	/// the excavation collider stays off until an arrival path enables it.
	/// </summary>
	void Awake() {
		GameObject[] collisionObjs = 
			GameObject.FindGameObjectsWithTag("ExacationCollision");

		foreach( GameObject collisionObj in collisionObjs ) {
			if( collisionObj != null ) {
				if( collisionObj.transform.parent == this.transform ) {
					collisionObj.SetActive(false);
				}
			}
		}
	}

	// Use this for initialization
	void Start () {
		ExcavationData ed = SingletonMonoBehaviour<ExcavationData>.Instance;

		SpriteRenderer sp = GetComponent<SpriteRenderer>();
		// A sprite already named item_icon_003 marks the object as the bonus scoop item. Any other
		// object takes its sprite from the Relic folder by kind.
		if( sp.sprite.name != "item_icon_003") {
			sp.sprite = Resources.Load<Sprite>( "Relic/" + ed.GetImageName(ExcavationKind ) );

			// 仮
			if( BuriedRenderer == null )
			{
				GameObject buriedObject = transform.FindChild("BuriedImage").gameObject;
				BuriedRenderer = buriedObject.GetComponent<SpriteRenderer>();
			}
			if( BuriedRenderer )
			{
				// The buried overlay's name is the relic image name with "_00_" replaced by
				// "_01_".
				string buried = ed.GetImageName(ExcavationKind).Replace("_00_", "_01_");
				BuriedRenderer.sprite = Resources.Load<Sprite>( "Relic/" + buried );
				// once=true sets the overlay alpha straight to its band value instead of stepping
				// it down.
				SetPurposeAlpha(true);
			}
		}
		// アイテム断定
		else {
			ExcavationKind = ExcavationData.BONUSSCOOP_ID;
		}



		if( loaded == false ) {
			SetStartPosition();
		}
	
		Touch = false;

		// Only finds get a timer gauge; items leave uiObj and timegageDrop null.
		if (!ed.isItem(ExcavationKind))
		{
			GameObject prefab = (GameObject)Resources.Load( "Timegage_Drop" );
			uiObj = Instantiate( prefab );
			if( uiObj ) {
				timegageDrop = uiObj.GetComponent<Timegage_Drop>();
				if( timegageDrop ) {
					// The gauge takes the ExcavationData rarity plus one.
					timegageDrop.Rarity = ed.GetRarity( ExcavationKind) + 1;
				}
			}
		}


		ArrivalsEffect = (GameObject)Resources.Load( "Effect/effect_discover_01" );

		if( loaded == false ) {
			// Saves only after a fresh placement, not for an object restored with `loaded`.
			SingletonMonoBehaviour<GameData>.Instance.Save(true);
		}
	}

	// Update is called once per frame
	void Update () {
		ExcavationData ed = SingletonMonoBehaviour<ExcavationData>.Instance;
		GameController gc = SingletonMonoBehaviour<GameController>.Instance;

		// The gauge updates before the ad and pause returns, so it keeps showing progress while
		// the game is halted.
		if( timegageDrop ) {
			timegageDrop.setMovePar( ArrivalTimeTotal , ArrivalTimeProgress );
		}

		if( gc.AllAd ) {
			return;
		}

		if( gc.GetGamePause() ) {
			return;
		}

		Touch = false;

		bool fprit = false;

		// 移動モード
		if( mode == ITEMMODE_MOVE ) {
			// 発掘物判定
			if (!ed.isItem(ExcavationKind))
			{
				GameObject gameObj = GameObject.Find("SandHoll");

				// 周りを探してる奴出現
				if(fprit == false) {
					// Approach collider child named per kind; its ExcavationObjHollCollision sets
					// `hit` on any trigger entry.
					string IHoll = ed.GetIHollCollision( ExcavationKind );
					GameObject ihollObj = gameObject.transform.FindChild( IHoll ).gameObject;
					ExcavationObjHollCollision ihollObjColl = ihollObj.GetComponent<ExcavationObjHollCollision>();
					// 沼接触
					if( ihollObjColl.hit ) {
						// All three arrival branches below run the same steps: enter STOP, swap
						// the approach collider for the excavation collider, spawn the effect,
						// hide the buried overlay, play the open sound and reset PickUpTime.
						mode = ITEMMODE_STOP;

						ihollObj.SetActive( false );
						string excavationColl = ed.GetExcavationCollision( ExcavationKind );
						GameObject eColl = gameObject.transform.FindChild( excavationColl ).gameObject;
						eColl.SetActive(true);
						
						if( ExcavationKind != ExcavationData.BONUSSCOOP_ID)
						{
							ArrivalsEffectObj = Instantiate( ArrivalsEffect );
							if( ArrivalsEffectObj ) {
								ExcavationObjArrivalsEffect effObj = ArrivalsEffectObj.GetComponent<ExcavationObjArrivalsEffect>();
								effObj.SetParentObject( gameObject );
							}
						}
						if( BuriedRenderer ) {
							Color buriedColor = BuriedRenderer.color;
							buriedColor.a = 0.0f;
							BuriedRenderer.color = buriedColor;
						}
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.ExcavationObjOpen , 1.0f);

						PickUpTime = 1.0f;
					}
					else {
						// A total of zero or less snaps the find to its arrival point. This also
						// keeps the division at the percent step from running with a zero divisor.
						if( ArrivalTimeTotal <= 0.0f ) {
							Vector3 spos = gameObj.transform.localPosition;
							// 移動
							transform.localPosition = Quaternion.Euler( 0.0f , 0.0f , startAng) * new Vector3( totalrad , 0.0F , 0.0f );
							transform.localPosition += spos;

							mode = ITEMMODE_STOP;

							ihollObj.SetActive( false );
							string excavationColl = ed.GetExcavationCollision( ExcavationKind );
							GameObject eColl = gameObject.transform.FindChild( excavationColl ).gameObject;
							eColl.SetActive(true);

							if( ExcavationKind != ExcavationData.BONUSSCOOP_ID) {
								ArrivalsEffectObj = Instantiate( ArrivalsEffect );
								if( ArrivalsEffectObj ) {
									ExcavationObjArrivalsEffect effObj = ArrivalsEffectObj.GetComponent<ExcavationObjArrivalsEffect>();
									effObj.SetParentObject( gameObject );
								}
							}
							if( BuriedRenderer ) {
								Color buriedColor = BuriedRenderer.color;
								buriedColor.a = 0.0f;
								BuriedRenderer.color = buriedColor;
							}
							SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.ExcavationObjOpen , 1.0f);
							PickUpTime = 1.0f;
						}

						else {
							// 減時待つ
							reductionArrivalTime(1.0f * Time.deltaTime);

							// Fraction of arrival time used so far; reductionArrivalTime clamps it
							// at 1.
							float percent = ArrivalTimeProgress / ArrivalTimeTotal;
							if( percent < 1.0f ) {
								// Ease-out: 1 - sin(p*90deg) falls from 1 to 0 as p goes 0..1, so
								// the find slows as it nears the pit. Example: p=0.5 gives
								// 1-0.707=0.293, so len sits about 29% of StartLen beyond
								// totalrad.
								percent = 1.0f - Mathf.Sin( Mathf.Deg2Rad * (percent * 90.0f) );
								// len runs from StartLen + totalrad (the start point) at p=0 down
								// to totalrad at p=1, where the find's collision circle just
								// touches the pit's.
								float len = StartLen * percent + totalrad;
								Vector3 pos = Quaternion.Euler( 0.0f , 0.0f , startAng) * new Vector3( len , 0.0F , 0.0f );
								pos += gameObj.transform.localPosition;
								transform.localPosition = pos;

								// Steps the buried overlay toward its distance band once per
								// moving frame.
								SetPurposeAlpha();
							}
							else {
								// Progress has reached the total, so the find is snapped exactly
								// to the contact point.
								Vector3 spos = gameObj.transform.localPosition;
								transform.localPosition = Quaternion.Euler( 0.0f , 0.0f , startAng) * new Vector3( totalrad , 0.0F , 0.0f );
								transform.localPosition += spos;
								
								mode = ITEMMODE_STOP;
								ihollObj.SetActive( false );
								string excavationColl = ed.GetExcavationCollision( ExcavationKind );
								GameObject eColl = gameObject.transform.FindChild( excavationColl ).gameObject;
								eColl.SetActive(true);
								
								if( ExcavationKind != ExcavationData.BONUSSCOOP_ID ) {
									ArrivalsEffectObj = Instantiate( ArrivalsEffect );
									if( ArrivalsEffectObj ) {
										ExcavationObjArrivalsEffect effObj = ArrivalsEffectObj.GetComponent<ExcavationObjArrivalsEffect>();
										effObj.SetParentObject( gameObject );
									}
								}
								if( BuriedRenderer ) {
									Color buriedColor = BuriedRenderer.color;
									buriedColor.a = 0.0f;
									BuriedRenderer.color = buriedColor;
								}
								SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.ExcavationObjOpen , 1.0f);
								PickUpTime = 1.0f;
							}
						}
					}
				}
			}
			// アイテム
			else {
				reductionArrivalTime(1.0f * Time.deltaTime);

				GameObject gameObj = GameObject.Find("SandHoll");
				// Uses world positions, while movement below uses local positions.
				float dist = Vector3.Distance( gameObj.transform.position , transform.position );
				ExecData ec = SingletonMonoBehaviour<ExecData>.Instance;
				// IsItemTouch reads only a mouse press in this exact frame.
				Touch = IsItemTouch();

				if( Touch == false ) {
					GameObject obj = GameObject.Find( "SandHoll" );
					if( obj ) {
						Vector3 sPos = obj.transform.localPosition;
						transform.localPosition += MoveVec * (MoveSpeed * Time.deltaTime);

						// Items get totalrad 0, so this never fires; the angle test below stops
						// the item.
						if( dist < totalrad ) {
							transform.localPosition = Quaternion.Euler( 0.0f , 0.0f , startAng) * new Vector3( totalrad , 0.0F , 0.0f );
							transform.localPosition += sPos;

							mode = ITEMMODE_PICKUP;
							PickUpTime = 1.0f;
						}
						else {
							// v points from the item to the pit. Before the item passes the pit, v
							// matches MoveVec (dot 1, angle 0); after it overshoots, v reverses
							// (dot -1, angle 180). So angle >= 90 means the pit has been passed.
							// 57.29578 converts radians to degrees.
							Vector3 v = sPos - transform.localPosition;
							v.Normalize();
							float angle = 57.29578f * Mathf.Acos( Vector3.Dot(v,MoveVec) );
							if( angle >= 90.0f ) {
								// With totalrad 0 this puts the item on the pit centre before it
								// fades.
								transform.localPosition = Quaternion.Euler( 0.0f , 0.0f , startAng) * new Vector3( totalrad , 0.0F , 0.0f );
								transform.localPosition += sPos;
								
								mode = ITEMMODE_PICKUP;
								PickUpTime = 1.0f;
							}
						}
					}
				}
				else {
					// The bonus scoop time goes to the first tool with a positive count, in the
					// order NORMAL, then BITTER; otherwise it goes to FURY.
					if( gc.ScoopItemCount[(int)ExcavationData.TOOLKIND.NORMAL_TOOL] > 0.0f ) {
						gc.ScoopItemCount[(int)ExcavationData.TOOLKIND.NORMAL_TOOL] += ec.GetBonusScoopTime();
					}
					else if( gc.ScoopItemCount[(int)ExcavationData.TOOLKIND.BITTER_TOOL] > 0.0f ) {
						gc.ScoopItemCount[(int)ExcavationData.TOOLKIND.BITTER_TOOL] += ec.GetBonusScoopTime();
					}
					else {
						gc.ScoopItemCount[(int)ExcavationData.TOOLKIND.FURY_TOOL] += ec.GetBonusScoopTime();
					}
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.ItemUse , 1.0f);
					gc.SetUseItemEffect(0);

					mode = ITEMMODE_PICKUP;
					PickUpTime = 1.0f;
				}
			}
		}
		// 到着モード
		else if( mode == ITEMMODE_STOP ) {
			// 発掘物
			if ( !ed.isItem(ExcavationKind)) {

				// While waiting in STOP, spawns an arrival effect if none exists, whatever path
				// led here.
				if( ArrivalsEffectObj == null ) {
					if( ExcavationKind != ExcavationData.BONUSSCOOP_ID) {
						ArrivalsEffectObj = Instantiate( ArrivalsEffect );
						if( ArrivalsEffectObj ) {
							ExcavationObjArrivalsEffect effObj = ArrivalsEffectObj.GetComponent<ExcavationObjArrivalsEffect>();
							effObj.SetParentObject( gameObject );
						}
					}
				}

				if (mode != ITEMMODE_PICKUP) {
					bool bOut = false;
					Camera cmr = Camera.main;
					float MARGIN = 0.1f;
					float MIN = 0.0f - MARGIN;
					float MAX = 1.0f + MARGIN;
					Vector3 v = cmr.WorldToViewportPoint(transform.position);
					v.z = transform.position.z;
					if ( v.x >= MIN || v.x <= MAX || v.y >= MIN || v.y <= MAX ) {
						bOut = true;
					}

					if (bOut && Input.GetMouseButtonDown(0)) {
						// ここですわ、ここですわ！
						int layerMask = 1 << LayerMask.NameToLayer("ExcavationTouch");
						Vector3 CameraPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
						Collider2D col = Physics2D.OverlapPoint(CameraPos, layerMask);
						if (col)
						{
							GameObject touch = col.transform.gameObject;

							string excavationColl = ed.GetExcavationCollision(ExcavationKind);
							GameObject eColl = gameObject.transform.FindChild(excavationColl).gameObject;
							if (touch == eColl)
							{
								// Mode changes to PICKUP before the dialog is tried. If the dialog
								// does not open, the find still fades out, but it is not added to
								// the collection.
								mode = ITEMMODE_PICKUP;
								PickUpTime = 1.0f;
								Touch = true;

								SingletonMonoBehaviour<SoundManager>.Instance.FadeBGM(0.0125f, 0.05f);
								gc.SetExcavationDlgBGMFadeWaitTime();

								int rarity = SingletonMonoBehaviour<ExcavationData>.Instance.GetRarity(ExcavationKind);
								// Rarity above 4 plays the best sound, 2 to 4 the better sound,
								// and 1 or less the normal sound.
								if (rarity > 4)
								{
									SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Pickup_Best, 1.0f);
								}
								else if (rarity > 1)
								{
									SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Pickup_Better, 1.0f);
								}
								else
								{
									SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Pickup_Normal, 1.0f);
								}

								DialogController dlg =
									GameObject.Find("Dialogs").GetComponent<DialogController>();
								if (dlg != null)
								{
									if (dlg.SetActiveDialog("main",
										"ExcavationDialog", DialogController.DIALOGSTATE.STATE_EXCAVATION))
									{
										// Pauses the game, records the kind in the collection, and
										// then asks IsNovelty. The query runs after Add, so its
										// answer reflects the updated collection.
										gc.SetGamePause(true);

										SingletonMonoBehaviour<GameData>.Instance.save_data.Collection.Add(ExcavationKind);

										// 図鑑に追加

										bool bNovelty = SingletonMonoBehaviour<GameData>.
											Instance.save_data.Collection.IsNovelty(ExcavationKind);
										if (bNovelty == true)
										{
											GameObject objTop = GameObject.Find("MenuTopOpen");
											if (objTop)
											{
												Transform tPanel = objTop.transform.FindChild("MenuTopPanel");
												if (tPanel)
												{
													Transform tLabel = tPanel.FindChild("PlusOneCollection");
													if (tLabel)
													{
														tLabel.gameObject.SetActive(true);
													}
												}
											}
										}
										ExacationDialog dlgscr = GameObject.Find("ExcavationDialog").GetComponent<ExacationDialog>();
										dlgscr.SetItemParam(ExcavationKind);
										// GameController is handed this object while it is still
										// fading in PICKUP.
										gc.ClearExcavationObj(gameObject);
									}
								}
								// Ends this frame at once, so the sprite fade begins next frame.
								return;
							}
						}
					}
				}
			}
		}
		// ピックアップモード
		else if( mode == ITEMMODE_PICKUP ) {
			SpriteRenderer renderer = GetComponent<SpriteRenderer>();

			// Example: at 0.5 s left the alpha is 0.5. When the timer reaches 0, mode becomes MAX
			// and the next Update destroys the object.
			PickUpTime -= Time.deltaTime;
			if( PickUpTime <= 0.0f ) {
				PickUpTime = 0.0f;

				mode = ITEMMODE_MAX;
			}
			float alpha = PickUpTime / 1.0f;
			Color color = renderer.color;
			color.a = alpha;
			renderer.color = color;

			// アイテムタッチ
			if( ed.isItem(ExcavationKind) && WasTouch == false && PickUpTime > 0.0f ) {
				Touch = IsItemTouch();
				if( Touch ) {
					ExecData ec = SingletonMonoBehaviour<ExecData>.Instance;
					if( gc.ScoopItemCount[(int)ExcavationData.TOOLKIND.NORMAL_TOOL] > 0.0f ) {
						gc.ScoopItemCount[(int)ExcavationData.TOOLKIND.NORMAL_TOOL] += ec.GetBonusScoopTime();
					}
					else if( gc.ScoopItemCount[(int)ExcavationData.TOOLKIND.BITTER_TOOL] > 0.0f ) {
						gc.ScoopItemCount[(int)ExcavationData.TOOLKIND.BITTER_TOOL] += ec.GetBonusScoopTime();
					}
					else {
						gc.ScoopItemCount[(int)ExcavationData.TOOLKIND.FURY_TOOL] += ec.GetBonusScoopTime();
					}
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.ItemUse , 1.0f);
					gc.SetUseItemEffect(0);
				}
			}
		}
		// 破棄
		else {
			Destroy( gameObject );
			Destroy( uiObj );
		}
	}

	// スタートポジション設定
	// 距離　角度　到着時間を取得
	void SetStartPosition() {
		ExcavationData ed = SingletonMonoBehaviour<ExcavationData>.Instance;
		// Random.Range with floats includes both ends, so StartLen lies in [9, 10].
		StartLen = Random.Range( ArrivalLenMin , ArrivalLenMax );
		ArrivalTimeTotal = ed.GetArrivalTime( ExcavationKind );
		startAng = ed.GetStartAngle( ExcavationKind );

		if( ed.isItem( ExcavationKind ) == false ) {

			float scale = ed.GetDispScale( ExcavationKind );
			float percent = ed.GetReversalPercent( ExcavationKind );
			bool Rev = false;
			// Flips when the 0–100 roll exceeds the reversal percent. Example: a percent of 30
			// flips about 70% of placements.
			if( percent < Random.Range( 0.0f , 100.0f ) ) {
				Rev = true;
			}
			if( Rev == false ) {
				transform.localScale = new Vector3( scale , scale , 1.0f );
			}
			else {
				transform.localScale = new Vector3( -scale , scale , 1.0f );
			}
			
			// 発掘ポジション
			GameObject gameObj = GameObject.Find("SandHoll");
			Vector3 gameObjPos = gameObj.transform.localPosition;
			// The cast requires the pit's Collider2D to be a CircleCollider2D.
			float gameObjLen = ((CircleCollider2D)gameObj.GetComponent<Collider2D>()).radius;
			
			// 発掘物のサイズ
			string iholl = ed.GetIHollCollision( ExcavationKind );
			GameObject ihollObj = gameObject.transform.FindChild( iholl ).gameObject;
			ihollObj.SetActive(true);
			float ihollLen = ((CircleCollider2D)ihollObj.GetComponent<Collider2D>()).radius;

			// Scales by y, which stays positive even when x is negated for the flip.
			ihollLen *= transform.localScale.y;

			// Example: pit radius 1 and find radius 0.5 at scale 2 give totalrad 2.
			totalrad = gameObjLen + ihollLen;
			MoveSpeed = StartLen / ArrivalTimeTotal;

			// Example: startAng 90, StartLen 9.5 and totalrad 2 give an offset of (0, 11.5, 0)
			// from the pit.
			startPos = Quaternion.Euler( 0.0f , 0.0f , startAng ) * new Vector3( StartLen + totalrad , 0.0f , 0.0f );
			startPos += gameObjPos;
			
			transform.localPosition = startPos;
			
			MoveVec = gameObjPos - startPos;
			MoveVec.Normalize();

			// Only the z rotation is set per kind; x and y keep their current values.
			transform.eulerAngles = new Vector3(transform.eulerAngles.x , 
			                                    transform.eulerAngles.y , 
			                                    ed.GetGraphicsAngle(ExcavationKind));
		}
		// アイテム
		else {
			// 発掘ポジション
			GameObject gameObj = GameObject.Find("SandHoll");
			Vector3 gameObjPos = gameObj.transform.localPosition;
			// Items use zero radii, so they aim at the pit centre itself.
			float gameObjLen = 0.0f;
			
			// 発掘物のサイズ
			string iholl = ed.GetIHollCollision( ExcavationKind );
			GameObject ihollObj = gameObject.transform.FindChild( iholl ).gameObject;
			ihollObj.SetActive(true);
			float ihollLen = 0.0f;
			ihollLen *= transform.localScale.x;
			
			totalrad = gameObjLen + ihollLen;
			MoveSpeed = StartLen / ArrivalTimeTotal;
			
			startPos = Quaternion.Euler( 0.0f , 0.0f , startAng ) * new Vector3( StartLen + totalrad , 0.0f , 0.0f );
			startPos += gameObjPos;
			
			transform.localPosition = startPos;
			
			MoveVec = gameObjPos - startPos;
			MoveVec.Normalize();
		}
		// Resets progress for both branches and starts movement.
		ArrivalTimeProgress = 0.0f;

		mode = ITEMMODE_MOVE;
	}

	// アイテムをタッチしてるなら、とりあえず確定だよね？
	bool IsItemTouch() {
		// Returns true only for a press in this frame, at a world y within ±2.9, that hits this
		// object's own approach collider on the ExcavationObj layer. A hit also sets WasTouch.
		bool touched = false;
		bool bOut = false;

		ExcavationData ed = SingletonMonoBehaviour<ExcavationData>.Instance;

		Camera cmr = Camera.main;
		float MARGIN = 0.1f;
		float MIN = 0.0f - MARGIN;
		float MAX = 1.0f + MARGIN;
		Vector3 v = cmr.WorldToViewportPoint(transform.position);
		v.z = transform.position.z;
		if ( v.x >= MIN || v.x <= MAX || v.y >= MIN || v.y <= MAX ) {
			bOut = true;
		}
		
		if ( bOut && Input.GetMouseButtonDown(0)) {
			// ここですわ、ここですわ！
			int layerMask = 1 << LayerMask.NameToLayer("ExcavationObj"); 
            Vector3 CameraPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			if (CameraPos.y <= 2.9f && CameraPos.y >= -2.9f)
			{

				Collider2D col = Physics2D.OverlapPoint(CameraPos, layerMask);
				if (col)
				{
					GameObject touch = col.transform.gameObject;

					string iholl = ed.GetIHollCollision(ExcavationKind);
					GameObject ihollObj = gameObject.transform.FindChild(iholl).gameObject;
					if (touch == ihollObj)
					{
						touched = true;
						WasTouch = true;
					}
				}
			}
		}
		
		return touched;
	}

	// 沼より発掘物の方が大きいことを
	// 考慮してないのでこう書く
	public void reductionArrivalTime( float seconds ) {
		// Does nothing once the object is in STOP or later, or for items. Being public, it lets
		// other code advance a find's arrival.
		if( mode >= ITEMMODE_STOP) {
			return;
		}
		
		if( SingletonMonoBehaviour<ExcavationData>.Instance.isItem( ExcavationKind ) == true ) {
			return;
		}

		ExecData ec = SingletonMonoBehaviour<ExecData>.Instance;
		// Elapsed time goes through ChokeTimeRateConv so a choked hole changes arrival pace;
		// the result is clamped so progress never passes the total.
		ArrivalTimeProgress += ec.ChokeTimeRateConv(seconds);
		// Clamps progress so it never passes the total.
		if( ArrivalTimeProgress > ArrivalTimeTotal ) {
			ArrivalTimeProgress = ArrivalTimeTotal;
		}
	}

	void OnTriggerEnter2D( Collider2D c ) {
		// Any trigger entering while in MOVE stops the object in place, without snapping it to the
		// contact point.
		if( mode >= ITEMMODE_STOP) {
			return;
		}
		
		mode = ITEMMODE_STOP;
		ExcavationData ed = SingletonMonoBehaviour<ExcavationData>.Instance;
		string iholl = ed.GetIHollCollision( ExcavationKind );
		GameObject ihollObj = gameObject.transform.FindChild( iholl ).gameObject;
		ihollObj.SetActive( false );
		string excavationColl = ed.GetExcavationCollision( ExcavationKind );
		GameObject eColl = gameObject.transform.FindChild( excavationColl ).gameObject;
		eColl.SetActive(true);

		if( ExcavationKind != ExcavationData.BONUSSCOOP_ID ) {
			ArrivalsEffectObj = Instantiate( ArrivalsEffect );
			if( ArrivalsEffectObj ) {
				ExcavationObjArrivalsEffect effObj = ArrivalsEffectObj.GetComponent<ExcavationObjArrivalsEffect>();
				effObj.SetParentObject( gameObject );
			}
		}

		SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.ExcavationObjOpen , 1.0f);

		PickUpTime = 1.0f;
	}

	// 到着したように演出する
	public void SetArrival() {
		ExcavationData ed = SingletonMonoBehaviour<ExcavationData>.Instance;
		string iholl = ed.GetIHollCollision( ExcavationKind );
		GameObject ihollObj = gameObject.transform.FindChild( iholl ).gameObject;
		
		GameObject gameObj = GameObject.Find("SandHoll");
		Vector3 gameObjPos = gameObj.transform.position;
		
		transform.position = Quaternion.Euler( 0.0f , 0.0f , startAng) * new Vector3( totalrad , 0.0F , 0.0f );
		transform.position += gameObjPos;
		
		mode = ITEMMODE_STOP;
		ArrivalTimeProgress = ArrivalTimeTotal;
		
		ihollObj.SetActive( false );
		string excavationColl = ed.GetExcavationCollision( ExcavationKind );
		GameObject eColl = gameObject.transform.FindChild( excavationColl ).gameObject;
		eColl.SetActive(true);
		
		// Checks the prefab because this public method may run before Start has loaded it.
		if( ArrivalsEffect && ExcavationKind != ExcavationData.BONUSSCOOP_ID ) {
			ArrivalsEffectObj = Instantiate( ArrivalsEffect );
			if( ArrivalsEffectObj ) {
				ExcavationObjArrivalsEffect effObj = ArrivalsEffectObj.GetComponent<ExcavationObjArrivalsEffect>();
				effObj.SetParentObject( gameObject );
			}
		}
		PickUpTime = 1.0f;

		SetPurposeAlpha( true );
	}

	// 仮
	public void SetPurposeAlpha( bool once = false ) {
		GameObject obj = GameObject.Find("SandHoll");
		// The gap beyond contact. Bands are below 0.75 → 0, below 1.0 → 0.4, below 1.5 → 0.6,
		// below 2.0 → 0.8, and 1 otherwise. Example: a gap of 1.2 gives 0.6.
		float dist = Vector3.Distance( transform.position , obj.transform.position ) - totalrad;
		float alpha = 1.0f;
		if( dist < PurposeTable[0].radius ) {
			if( once == false) {
				alpha = PurposeTable[0].alpha;
			}
			else {
				alpha = 0.0f;
			}
		}
		else if( dist < PurposeTable[1].radius ) {
			alpha = PurposeTable[1].alpha;
		}
		else if( dist < PurposeTable[2].radius ) {
			alpha = PurposeTable[2].alpha;
		}
		else if( dist < PurposeTable[3].radius ) {
			alpha = PurposeTable[3].alpha;
		}

		if( BuriedRenderer == null ) {
			GameObject buriedObject = transform.FindChild("BuriedImage").gameObject;
			BuriedRenderer = buriedObject.GetComponent<SpriteRenderer>();
		}	
		if( BuriedRenderer ) {
			Color buriedColor = BuriedRenderer.color;
			float curAlpha = buriedColor.a;
			// A lower target is approached by 0.0125 per call unless `once` is set. Example: going
			// from 1.0 to 0.8 takes 16 calls. A higher target is applied immediately.
			if( curAlpha > alpha ) {
				if( once == false )
				{
					curAlpha -= 0.0125f;
				}
				else
				{
					curAlpha = alpha;
				}
			}
			else {
				curAlpha = alpha;
			}
			buriedColor.a = curAlpha;
			BuriedRenderer.color = buriedColor;
		}
	}
}
