/*
 * Keeps a fixed table of relic kinds, with one row per kind and the row index equal to the kind,
 * and answers per-kind lookups for other scripts; each lookup falls back to a set value when the
 * kind is outside the table. GetExcavationObject draws a random kind for a normal or rare slot,
 * keeping only implemented, non-item rows whose required collection count the saved collection
 * already meets. Kind 52 is the bonus scoop: it is never drawn, and its arrival time comes from
 * ExecData instead of the table. The first component survives scene loads, and later copies
 * destroy their objects.
 */
using System.Collections.Generic;
using UnityEngine;

// 拾い物（遺物）のデータテーブル
// 本物の名前・画像・数値はリポジトリに無いので、すべて仮の値（IDで番号付け）。
public class ExcavationData : SingletonMonoBehaviour<ExcavationData>
{
	/// <summary>
	/// GameController.ScoopItemCount の添字 0, 1, 2
	/// </summary>
	public enum TOOLKIND
	{
		NORMAL_TOOL,
		BITTER_TOOL,
		FURY_TOOL,
	}

	/// <summary>
	/// ボーナススコップ（アイテム）の種類番号。
	/// </summary>
	public static int BONUSSCOOP_ID = 52;

	/// <summary>
	/// レアリティがこれ以上ならレア（スロット1）、未満ならノーマル（スロット0）。GameData の保存と同じ境目。
	/// </summary>
	public static int RARE_RARITY = 3;

	// flag(1=実装済み),id,レアリティ(0..7),出現に必要な種類数,到着時間(分)
	// 行番号と id は一致させること（GetXXX は kind をそのまま添字に使う）。
	private EXCAVATIONPARAM[] ExcavationParam = new EXCAVATIONPARAM[]
	{
		// ノーマル（レアリティ0..2）
		new EXCAVATIONPARAM( 1,  0, 0,  0,   1f ),
		new EXCAVATIONPARAM( 1,  1, 0,  0,   1f ),
		new EXCAVATIONPARAM( 1,  2, 0,  0,   2f ),
		new EXCAVATIONPARAM( 1,  3, 0,  0,   2f ),
		new EXCAVATIONPARAM( 1,  4, 0,  0,   3f ),
		new EXCAVATIONPARAM( 1,  5, 0,  2,   2f ),
		new EXCAVATIONPARAM( 1,  6, 0,  2,   3f ),
		new EXCAVATIONPARAM( 1,  7, 0,  2,   3f ),
		new EXCAVATIONPARAM( 1,  8, 0,  2,   4f ),
		new EXCAVATIONPARAM( 1,  9, 0,  2,   4f ),
		new EXCAVATIONPARAM( 1, 10, 0,  5,   3f ),
		new EXCAVATIONPARAM( 1, 11, 0,  5,   4f ),
		new EXCAVATIONPARAM( 1, 12, 0,  5,   5f ),
		new EXCAVATIONPARAM( 1, 13, 0,  5,   5f ),
		new EXCAVATIONPARAM( 1, 14, 0,  5,   6f ),
		new EXCAVATIONPARAM( 1, 15, 1,  8,   5f ),
		new EXCAVATIONPARAM( 1, 16, 1,  8,   6f ),
		new EXCAVATIONPARAM( 1, 17, 1,  8,   8f ),
		new EXCAVATIONPARAM( 1, 18, 1,  8,   8f ),
		new EXCAVATIONPARAM( 1, 19, 1,  8,  10f ),
		new EXCAVATIONPARAM( 1, 20, 1, 12,   8f ),
		new EXCAVATIONPARAM( 1, 21, 1, 12,  10f ),
		new EXCAVATIONPARAM( 1, 22, 1, 12,  10f ),
		new EXCAVATIONPARAM( 1, 23, 1, 12,  12f ),
		new EXCAVATIONPARAM( 1, 24, 1, 12,  15f ),
		new EXCAVATIONPARAM( 1, 25, 2, 16,  15f ),
		new EXCAVATIONPARAM( 1, 26, 2, 16,  20f ),
		new EXCAVATIONPARAM( 1, 27, 2, 16,  20f ),
		new EXCAVATIONPARAM( 1, 28, 2, 16,  25f ),
		new EXCAVATIONPARAM( 1, 29, 2, 20,  25f ),
		new EXCAVATIONPARAM( 1, 30, 2, 20,  30f ),
		new EXCAVATIONPARAM( 1, 31, 2, 20,  30f ),
		// レア（レアリティ3..7）
		new EXCAVATIONPARAM( 1, 32, 3,  3,  45f ),
		new EXCAVATIONPARAM( 1, 33, 3,  3,  45f ),
		new EXCAVATIONPARAM( 1, 34, 3,  3,  60f ),
		new EXCAVATIONPARAM( 1, 35, 3, 10,  45f ),
		new EXCAVATIONPARAM( 1, 36, 3, 10,  60f ),
		new EXCAVATIONPARAM( 1, 37, 3, 10,  60f ),
		new EXCAVATIONPARAM( 1, 38, 4, 15,  90f ),
		new EXCAVATIONPARAM( 1, 39, 4, 15,  90f ),
		new EXCAVATIONPARAM( 1, 40, 4, 15,  90f ),
		new EXCAVATIONPARAM( 1, 41, 4, 15, 120f ),
		new EXCAVATIONPARAM( 1, 42, 5, 22, 120f ),
		new EXCAVATIONPARAM( 1, 43, 5, 22, 120f ),
		new EXCAVATIONPARAM( 1, 44, 5, 22, 150f ),
		new EXCAVATIONPARAM( 1, 45, 6, 28, 150f ),
		new EXCAVATIONPARAM( 1, 46, 6, 28, 180f ),
		new EXCAVATIONPARAM( 1, 47, 6, 28, 180f ),
		new EXCAVATIONPARAM( 1, 48, 7, 34, 240f ),
		new EXCAVATIONPARAM( 1, 49, 7, 40, 240f ),
		// 未実装
		new EXCAVATIONPARAM( 0, 50, 0,  0,   0f ),
		new EXCAVATIONPARAM( 0, 51, 0,  0,   0f ),
		// ボーナススコップ（アイテム）。図鑑には出さない。到着時間は ExecData の ItemParam[9].price を使う
		new EXCAVATIONPARAM( 0, 52, 0,  0,   0f ) {
			image = "item_icon_003",
			name = "ボーナススコップ",
			exp = string.Empty,
			ihollColl = "BonusHollCollision",
			excavationColl = "BonusExcavationCollision",
		},
	};

	/// <summary>
	/// Rows take the five-argument constructor's defaults; the bonus row overrides image, name, exp
	/// and both collision names with an object initializer, which runs after the constructor.
	/// </summary>
	private struct EXCAVATIONPARAM
	{
		/// <summary>
		/// GetIsActive counts only rows with flag 1 as active; kinds 50..52 have 0.
		/// </summary>
		public int flag;
		public int id;
		public int rarity;
		public int cnum;            // 出現に必要なコレクション種類数
		public float time;          // 到着時間（分）
		public float scale;         // 表示スケール
		public float reversal;      // 反転しない確率（100分率）
		public float angle;         // 画像のZ角度
		public string image;        // Relic/ と RellicCollection/ の下の画像名（"_00_" を含むこと）
		public string name;
		public string exp;
		public string ihollColl;    // 沼を探す当たり（子オブジェクト名）
		public string excavationColl; // タップの当たり（子オブジェクト名）

		public EXCAVATIONPARAM(int flg, int id, int rarity, int cnum, float time)
		{
			this.flag = flg;
			this.id = id;
			this.rarity = rarity;
			this.cnum = cnum;
			this.time = time;
			this.scale = 1f;
			this.reversal = 50f;
			this.angle = 0f;
			// Default names follow the id, e.g. id 7 gives the image relic_00_007, the same
			// pattern as the Relic/relic_00_000 sprite Scenes gives the relic prefab.
			this.image = "relic_00_" + id.ToString("D3");
			this.name = "拾い物No." + id.ToString("D3");
			this.exp = "まだ解説はありません。";
			this.ihollColl = "HollCollision";
			this.excavationColl = "ExcavationCollision";
		}
	}

	void Awake()
	{
		// 二つ目以降（シーンの再読み込みなど）は破棄して、最初の一つだけをシーンをまたいで残す
		if (this != SingletonMonoBehaviour<ExcavationData>.Instance)
		{
			Debug.LogWarning(
					this.GetType() + "は既に作成されています。");
			Destroy(this.gameObject);
			return;
		}

		DontDestroyOnLoad(this.gameObject);
	}

	// 範囲外の kind は false（呼び出し側で既定値を返す）
	private bool IsInTable(int kind)
	{
		// The table has 53 rows, so kinds 0..52 are in range, and each getter uses the kind
		// directly as the row index.
		return kind >= 0 && kind < ExcavationParam.Length;
	}

	public bool isItem(int kind)
	{
		// Only the id is compared; the table is not consulted.
		return kind == BONUSSCOOP_ID;
	}

	// 図鑑に並べる実装済みの拾い物か（0..49）
	public bool GetIsActive(int kind)
	{
		if (!IsInTable(kind)) return false;
		// The item check comes before the flag check, although the bonus row's flag of 0 would
		// also exclude it.
		if (isItem(kind)) return false;
		return ExcavationParam[kind].flag == 1;
	}

	public int GetRarity(int kind)
	{
		// Out-of-range kinds report rarity 0, which falls on the normal side of RARE_RARITY.
		if (!IsInTable(kind)) return 0;
		return ExcavationParam[kind].rarity;
	}

	/// <summary>
	/// スロットに出す拾い物の種類。slot 0 はノーマル、slot 1 はレアから、
	/// 持っている種類数が行の cnum 以上のものをランダムに選ぶ。出せる物が無ければ -1。
	/// </summary>
	public int GetExcavationObject(int slot)
	{
		if (slot != 0 && slot != 1) return -1;

		// acum is the count from the saved collection's GetKindNum; rows whose cnum exceeds it
		// stay out.
		int acum = SingletonMonoBehaviour<GameData>.Instance.save_data.Collection.GetKindNum();

		List<int> candidates = new List<int>(ExcavationParam.Length);
		for (int kind = 0; kind < ExcavationParam.Length; kind++)
		{
			if (!GetIsActive(kind)) continue;
			bool rare = ExcavationParam[kind].rarity >= RARE_RARITY;
			// A row is kept only when its rare flag equals slot == 1: slot 0 keeps rarity 0..2 and
			// slot 1 keeps 3..7.
			if (rare != (slot == 1)) continue;
			// For example, with acum 10, slot 0 gets kinds 0..14 (cnum 0, 2, 5) and slot 1 gets
			// kinds 32..37 (cnum 3, 10).
			if (ExcavationParam[kind].cnum <= acum)
			{
				candidates.Add(kind);
			}
		}

		if (candidates.Count == 0)
		{
			// slot 0 の呼び出し側は -1 を確認しないので、必ず何か返す
			if (slot == 0) return 0;
			return -1;
		}
		// The integer Random.Range excludes its upper bound, so the index runs from 0 to Count -
		// 1.
		return candidates[Random.Range(0, candidates.Count)];
	}

	// 到着までの秒数
	public float GetArrivalTime(int kind)
	{
		// The item test runs before the range test because kind 52 is inside the table but its row
		// time is 0.
		if (isItem(kind))
		{
			// ItemParam[9] の "price" には到達秒数が入っている
			return SingletonMonoBehaviour<ExecData>.Instance.GetItemParam(9).price;
		}
		// Unknown kinds arrive after 60 seconds.
		if (!IsInTable(kind)) return 60f;
		// Table times are in minutes: kind 48's 240 becomes 14400 seconds.
		return ExcavationParam[kind].time * 60f;
	}

	// やってくる方向（度）
	public float GetStartAngle(int kind)
	{
		// The kind is ignored; each call draws a fresh angle, so two calls for the same kind
		// usually differ.
		return Random.Range(0f, 360f);
	}

	public float GetDispScale(int kind)
	{
		if (!IsInTable(kind)) return 1f;
		return ExcavationParam[kind].scale;
	}

	public float GetReversalPercent(int kind)
	{
		// Out-of-range kinds get 100 here, while the other getters fall back to 1 for scale, 0 for
		// angle, empty text, or the default collision names.
		if (!IsInTable(kind)) return 100f;
		return ExcavationParam[kind].reversal;
	}

	public float GetGraphicsAngle(int kind)
	{
		if (!IsInTable(kind)) return 0f;
		return ExcavationParam[kind].angle;
	}

	public string GetImageName(int kind)
	{
		if (!IsInTable(kind)) return string.Empty;
		return ExcavationParam[kind].image;
	}

	public string GetIHollCollision(int kind)
	{
		if (!IsInTable(kind)) return "HollCollision";
		return ExcavationParam[kind].ihollColl;
	}

	public string GetExcavationCollision(int kind)
	{
		if (!IsInTable(kind)) return "ExcavationCollision";
		return ExcavationParam[kind].excavationColl;
	}

	public string GetExcavationNameText(int kind)
	{
		if (!IsInTable(kind)) return string.Empty;
		return ExcavationParam[kind].name;
	}

	public string GetExcavationExpositionText(int kind)
	{
		if (!IsInTable(kind)) return string.Empty;
		return ExcavationParam[kind].exp;
	}
}
