/*
 * Sets up a one-shot effect that can turn its up axis away from the SandHoll object and take a
 * random size; two event methods then play its sound and destroy it.
 */
using UnityEngine;

public class Effect_Once : MonoBehaviour {
	public bool HollDir;
	public bool RndScale;
	public int se = -1;

	// Use this for initialization
	void Start () {
		if (HollDir) {
			//方向調整
			GameObject holl = GameObject.Find ("SandHoll");
			float angle = 0;
			var from = holl.transform.localPosition;
			var to = transform.position;
			var forward = transform.up;
			var dir = to - from;
			float dot = Vector3.Dot (forward, dir);
			// Unsigned angle between up and the hole-to-effect direction, with lengths from x and
			// y only; for up (0,1) and dir (1,0) it is 90°, the cross test below gives -1, so z
			// turns by -90° and up ends at (1,0).
			float rad = Mathf.Acos(dot / (Mathf.Sqrt(forward.x * forward.x + forward.y * forward.y) * Mathf.Sqrt(dir.x * dir.x + dir.y * dir.y))); //2ベクトル間の角度逆余弦を求めます
			if( forward.x * dir.y -  forward.y * dir.x < 0) {
				//0未満なら反時計回りに見た角度１
				rad = -rad;
			}
			angle = (rad * 180.0f / Mathf.PI); //ラジアンを度に直します
			transform.eulerAngles += new Vector3 (0, 0, angle);
		}
		if (RndScale) {
			// Same random factor for x and y, between 0.8 and 1.5; z stays 1.
			float ran = Random.Range (0.8f, 1.5f);
			transform.localScale = new Vector3 (ran, ran, 1);
		}
	}

	void OnAnimationFinish(){
		Destroy (gameObject);
	}

	void OnAnimationSe(){
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot((SoundManager.SE)se,1f);
	}

}
