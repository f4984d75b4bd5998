/*
 * Generic lazy singleton base for MonoBehaviours. Instance returns the cached object, otherwise
 * finds one in the scene, and otherwise creates a GameObject named after the type and adds the
 * component to it. Subclasses compare themselves with Instance in Awake to destroy duplicates.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	/// <summary>
	/// シングルトン化したいクラスのインスタンス
	/// </summary>
	static T instance;

	/// <summary>
	/// 外部からインスタンスにアクセスする時に使用するプロパティ
	/// </summary>
	public static T Instance
	{
		// Unity's overloaded null comparison treats a destroyed object as null, so a destroyed
		// instance is looked up or recreated on the next access.
		get
		{
			// staticで宣言したinstanceに何も入っていない場合の処理
			if( instance == null )
			{
				// すでにあるインスタンスを探す処理
				// 時間がかかる処理なので、Awakeではなく、Instanceプロパティ内で探す処理にしています
				instance = ( T )FindObjectOfType( typeof( T ) );

				// それでも見つからなかった場合の処理
				if ( instance == null )
				{
					// GameObjectを作成し、そのGameObjectにシングルトン化したいクラスをアタッチ
					GameObject go = new GameObject( typeof( T ).ToString() );

					// インスタンスにアタッチしたクラスを持たせる
					instance = go.AddComponent< T >();

					// 作成結果をデバッグに出力
					if ( instance != null )
					{
						Debug.Log( typeof( T ) + "を作成しました。" );
					}
					else
					{
						Debug.LogError( typeof( T ) + "の作成に失敗しました。" );
					}
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// インスタンスが存在しているか？
	/// </summary>
	public static bool IsInstance()
	{
		if( instance == null )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// インスタンスを破棄する
	/// </summary>
	static public void  DestroyInstance()
	{
		if ( instance != null )
		{
			// The whole GameObject is destroyed and the static field is left set; once the destroy
			// takes effect, Unity's null comparison reports it as null.
			Destroy( instance.gameObject );
		}
	}
}
