/*
 * Holds fixed game-balance tables and hands out values from them through one persistent instance:
 * tap odds and seconds, glass-ball wait times, item parameters, a choke time rate and share texts.
 * Awake keeps the first instance alive across scene loads and destroys any later copy.
 * GetGlassBallTime reads the saved collection's kind count from GameData to pick a time row.
 * ChokeTimeRateConv asks the GlassBall instance whether the hall is choked before it scales a
 * time. Of the getters that take an index, only GetSnsText checks its range.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ExecData : SingletonMonoBehaviour<ExecData>
{
    /// <summary>
    /// Number of GlassBallTime rows that GetGlassBallTime scans; it equals the table's 23 entries.
    /// </summary>
    public static int GLASSBALLTIME_MAX = 23;
    private static int SNSTEXTMAX = 2;

    /// <summary>
    /// Row 0 gives the choke time rate as param[0] / param[1], which is 1 / 6 with these values.
    /// </summary>
    private GAMEBALANCE[] GameBalanceParam = new GAMEBALANCE[]
    {
        new GAMEBALANCE( 1,new float[]{1f,6f,   0f,0f }), // param0
    }; 
    /// <summary>
    /// A row with flag 1 becomes eligible once the collection kind count exceeds its cnum. Rows are
    /// in ascending cnum, so the last eligible row is the one used. Its positive time entries are
    /// wait minutes, and zero entries and flag-0 rows are ignored.
    /// </summary>
    private GLASSBALLTIME[] GlassBallTime = new GLASSBALLTIME[]
    {
        new GLASSBALLTIME( 1,  0 ,new float[]{1f,0f,0f,0f,0f,0f,0f,0f }), 
        new GLASSBALLTIME( 1,  1 ,new float[]{2f,3f,3f,5f,0f,0f,0f,0f }), 
        new GLASSBALLTIME( 1,  4 ,new float[]{2f,3f,10f,10f,10f,15f,0f,0f}), 
        new GLASSBALLTIME( 1,  7 ,new float[]{2f,3f,15f,15f,15f,25f,30f,0f}), 
        new GLASSBALLTIME( 1,  11 ,new float[]{2f,3f,25f,25f,25f,30f,45f,0f }), 
        new GLASSBALLTIME( 1,  15 ,new float[]{2f,3f,30f,30f,30f,45f,70f,0f }),
        new GLASSBALLTIME( 1,  23 ,new float[]{2f,3f,45f,45f,45f,70f,90f,0f }),
        new GLASSBALLTIME( 1,  30 ,new float[]{2f,60f,60f,60f,90f,120f,0f,0f }),
        new GLASSBALLTIME( 1,  36 ,new float[]{2f,60f,60f,60f,90f,120f,150f,180f }),
        new GLASSBALLTIME( 1,  41 ,new float[]{2f,75f,75f,75f,90f,120f,180f,0f }),
        new GLASSBALLTIME( 1,  46 ,new float[]{2f,90f,90f,90f,120f,180f,240f,0f }), 
        new GLASSBALLTIME( 0,  0 ,new float[8] ), 
        new GLASSBALLTIME( 0,  0 ,new float[8] ), 
        new GLASSBALLTIME( 0,  0 ,new float[8] ), 
        new GLASSBALLTIME( 0,  0 ,new float[8] ), 
        new GLASSBALLTIME( 0,  0 ,new float[8] ), 
        new GLASSBALLTIME( 0,  0 ,new float[8] ), 
        new GLASSBALLTIME( 0,  0 ,new float[8] ), 
        new GLASSBALLTIME( 0,  0 ,new float[8] ) ,
        new GLASSBALLTIME( 0,  0 ,new float[8] ) ,
        new GLASSBALLTIME( 0,  0 ,new float[8] ) ,
        new GLASSBALLTIME( 0,  0 ,new float[8] ) ,
        new GLASSBALLTIME( 0,  0 ,new float[8] )
    };
    // 自動デコピン,シルバー、ゴールド、ボーナス
    private ITEMPARAM[] ItemParam = new ITEMPARAM[] {
        new ITEMPARAM(1,0,3,0f,0f,"自動デコピン装置","使用にチェックしておくと、アプリを落としていてもガラス玉を自動で弾きます。","アプリを落としていてもガラス玉を自動で弾いてくれます。バッテリーの残り時間がある状態で、「使用」スイッチをオンにしてある必要があります。"),
        new ITEMPARAM(1,1,3,0f,2f,"銀のスコップ","2分間、タップの効果がアップします。","2分間、タップの効果がアップします。"+'\u3000'+"※アプリを落としている間は、効果時間は減りません。"),
        new ITEMPARAM(1,2,6,0f,5f,"金のスコップ","5分間、タップの効果がとてもアップします。","5分間、タップの効果がとてもアップします。"+'\u3000'+"※アプリを落としている間は、効果時間は減りません。"),
        new ITEMPARAM(1,3,100,0f,0f,"神のスコップ","流れてくる「拾い物」を今すぐゲット！","流れてきている「拾い物」を今すぐゲットします。"),
        new ITEMPARAM(1,4,10,0f,5f,"占いセット","流れてきている拾い物が何か、占います。","流れてきている拾い物が何か、占います。"),
        new ITEMPARAM(1,5,0,0f,0f,"占いセット（祈った結果用）","-","-"),
        new ITEMPARAM(0,6,0,0f,0f,string.Empty,string.Empty,string.Empty),
        new ITEMPARAM(1,7,6,0f,2f,"２時間チャージ","２時間チャージ","自動デコピン装置のバッテリーを、２時間チャージします。"),
        new ITEMPARAM(1,8,10,0f,6f,"６時間チャージ","６時間チャージ","自動デコピン装置のバッテリーを、６時間チャージします。"),
        new ITEMPARAM(1,9,20,15f,0.26f,"ボーナススコップ","ボーナススコップ効果。"+'\u3000'+"効果時間：15秒（0.25分）"+'\u3000'+"リキャスト：15分"+'\u3000'+"アプリ立ち上げ時点で残り時間が15秒以下だった場合、15秒のリキャストを設定する。"+'\u3000'+"”price”は到達秒数が入っているので注意！","-"), // リキャストは15分。15*60
        new ITEMPARAM(1,10,20,0f,0f,string.Empty,"チュートリアル「初めてアイテム画面を開く」","-"),

        
    };


   /// <summary>
   /// Read by GetSnsText, which treats SNSTEXTMAX as this array's length.
   /// </summary>
   private string[] SnsText = new string[]{
        "流砂からいろんな物が流れてくる！ 無料コレクションゲーム【砂町原山】 www.sandgame.example",
        "流砂からこんなものが流れてきたよ！ 無料コレクションゲーム【砂町原山】 www.sandgame-jp.example"};

    
    
    
    private struct GAMEBALANCE
    {
        public int flag;
        public float[] param;
        public GAMEBALANCE(int flg,float[] param)
        {
            this.flag = flg;
            this.param = param;
        }   

    }

    private struct GLASSBALLTIME
    {
        public int cnum;	
	    public int flag;
	    public float[] time;

        public GLASSBALLTIME(int flg,int cnum,float[] time)
        {
            this.flag = flg;
            this.cnum = cnum;
		    this.time = time;
		}
    }
    /// <summary>
    /// Public so that GetItemParam can return copies to callers. Duration and recast are in
    /// minutes, and the bonus scoop getters turn them into seconds.
    /// </summary>
    public struct ITEMPARAM
    {
        public int flag;
        public int id;
        public int price;
        public float recast;
        public float duration;
        public string name;
        public string exp;
        public string exp2;
        public ITEMPARAM(int flg,int id ,int price,float recast,float duration,string name,string exp,string exp2)
        {
            this.flag=flg;
            this.id=id;
            this.price=price;
            this.recast=recast;
            this.duration=duration;
            this.name = name;
            this.exp=exp;
            this.exp2 = exp2;
        }
    }


    /// <summary>
    /// Holds one pair per pattern, normal value then critical value, read at ptn * 2 + offset; each
    /// pair sums to 100.
    /// </summary>
    public float[] CriticalTapParam = new float[]{ 
        96f,4f,  //振動数1
        90f,10f, //２
        90f,10f,//３
        84f,16f,//４
    };
    public float[] SecondTapParam = new float[]
    {
        1f,4f, //振動数1
        2f,6f, //２
        2f,6f, //３
        2f,6f, //４
    };

    

    /// <summary>
    /// A later copy logs a warning and destroys its whole GameObject, and the return keeps that
    /// copy from being marked persistent.
    /// </summary>
    void Awake()
    {
         if (this != SingletonMonoBehaviour<ExecData>.Instance)
        {
            Debug.LogWarning(
                    this.GetType() + "は既に作成されています。");
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
    
    }
    
    /// <summary>
    /// ptn must be 0 to 3; for example, ptn 3 with critical reads index 7 and gives 16.
    /// </summary>
    public float GetTapPercent( int ptn,bool critical)
    {
        int offset = 0;
        if (critical)
            offset = 1;

        return CriticalTapParam[ptn * 2 + offset];
    }
    /// <summary>
    /// Uses the same layout as GetTapPercent: ptn 1 without critical reads index 2 and gives 2.
    /// </summary>
    public float GetTapSecond( int ptn,bool critical)
    {
        int offset = 0;
        if (critical)
            offset = 1;

        return SecondTapParam[ptn * 2 + offset];
    }
    
    public float GetGlassBallTime()
    {
        int i = 0;
        
        float minutes = 30f+Random.Range(0f, 90f);

        int NewIdx = 0;

        // このパターンに登場するアセットの種類数で振り分け
        for( i=0; i<GLASSBALLTIME_MAX; i++ )
        {
            int flg = GlassBallTime[i].flag;
            int ncnum = GlassBallTime[i].cnum;
            int acum = SingletonMonoBehaviour<GameData>.Instance.save_data.Collection.GetKindNum();

            if (flg == 1)
            {
                // The comparison is strict: with 12 kinds, the rows with cnum 0, 1, 4, 7 and 11
                // qualify, so NewIdx ends at 4.
                if (ncnum < acum)
                    NewIdx = i;
            }            
        }
        
        // 存在する物からランダムに引っ張ってくる
        List<float> candidates = new List<float>(8);
        // Only the positive slots of the chosen row become candidates, so repeated values weigh
        // more. Row 4 yields {2, 3, 25, 25, 25, 30, 45}, which gives 25 three times in seven.
        for (i = 0; i < 8; i++)
        {
            float x =GlassBallTime[NewIdx].time[i];
            if (x > 0f)
            {
                candidates.Add(x);
            }
        }

        // The integer Random.Range excludes its upper bound, so the index stays inside the list.
        minutes = candidates[Random.Range(0, candidates.Count)];

        // Table values are minutes, so for example 25 becomes 1500 seconds.
        return minutes*60f; //逆変換
        
    }

    public float GetBonusScoopTime ( )
    {
        // 0.26 minutes gives 15.6 seconds.
        return ItemParam[9].duration*60;
    }    
    public float GetBonusScoopRecastTime ( )
    {
        // 15 minutes becomes 900 seconds.
        return ItemParam[9].recast*60;
    }    
    public ITEMPARAM GetScoopItemParam (int kind )
    {
        // kind 0 maps to the silver scoop entry, and kind 2 maps to the entry with id 3.
        return ItemParam[kind+1]; // 自動デコピンがあるので+1
    }
    public ITEMPARAM GetItemParam(int kind)
    {
        // Each entry's position equals its id, so an id can be passed as kind.
        return ItemParam[kind];
    }

    /// <summary>
    /// Scales only while a GlassBall instance exists and reports the hall choked; for example, 600
    /// becomes 100 with the 1/6 rate. Otherwise time comes back unchanged.
    /// </summary>
    public float ChokeTimeRateConv(float time )
    {
        GlassBall gl = SingletonMonoBehaviour<GlassBall>.Instance;

        if (gl != null)
        {
            if (gl.GetHallChoke())
            {
                return time * GetChokeTimeRate();
            }
        }

        return time;
    }

    // The rate at which time passes for relics while the hall is choked, whatever the ball does now.
    public float GetChokeTimeRate()
    {
        return GameBalanceParam[0].param[0] / GameBalanceParam[0].param[1];
    }
 
    public string GetSnsText ( int idx )
    {
        // An out-of-range index, negative or at least SNSTEXTMAX, returns an empty string instead
        // of throwing.
        if( idx < 0 ){
            
            return string.Empty;
        }
        if( idx >= SNSTEXTMAX ){
            
            return string.Empty;
        }  
              
        return SnsText[ idx ];
    }
}
