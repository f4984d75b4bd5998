/*
 * Each frame, looks for the network error button. On a press, it loads the Title scene, hides the
 * ads and hides the error Canvas.
 */
using UnityEngine;

public class NetError : MonoBehaviour
{
	void Start ()
	{
	}

	void Update ()
	{
		GameObject objNetErrorButton = GameObject.Find("NetErrorButton");
		if (objNetErrorButton)
		{
			var bc = objNetErrorButton.GetComponent<ButtonCheck>();
			if (bc)
			{
				if (bc.push)
				{
					// The remaining steps in this block still run after the load call.
					Application.LoadLevel("Title");
					// Push is reset right after the load call so the press is handled once.
					bc.ResetButton();
					
					// 広告を消す
					SingletonMonoBehaviour<CMController>.Instance.AdHide();

					// Canvasを非表示にする
					GameObject Parent = GameObject.Find("NetError");
					if(Parent) {
						// FindChild(...).gameObject throws a NullReferenceException when no child
						// named Canvas exists.
						GameObject Child = Parent.transform.FindChild("Canvas").gameObject;
						if(Child) {
							Child.SetActive(false);
						}
					}
				}
			}
		}
	}
}
