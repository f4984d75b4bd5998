/*
 * Keeps the game's save data and a dated credit ledger in one scene-persistent singleton. Most
 * save sections write to PlayerPrefs, while the collection and the ledger go to a cloud key-value
 * store through AcccessAppCCloud. The ledger holds comma-separated "date@credit" entries.
 * GetCredit and SubCredit reload it before acting, AddCredit works on the in-memory list, and all
 * three write it back through AppC_SetHistory. That method prunes the ledger, totals it into
 * save_data.Whole.Currency, refreshes the CreditPlate and saves. Save and Load hand off to
 * SaveData, which calls each section in a fixed order, and Whole must load successfully before the
 * other sections are read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// ゲーム固有のデータ
/// </summary>



public class GameData : SingletonMonoBehaviour<GameData>
{
    private const string SIGNATURE = "SUNAMACHI000";
    /// <summary>
    /// Written under "SaveDataVersion" on every save and compared on load. A stored value that
    /// differs makes SaveData_Whole.Load fail, and SaveData.Load then stops before reading any
    /// other section.
    /// </summary>
    private const int VERSION = 65536;

    /// <summary>
    /// Separate from SaveData_Collection.COLLECTION_MAX (100), which sizes the collection array and
    /// the saved string.
    /// </summary>
    public int COLLECTION_IMPLEMENTATION_MAX = 50;  // コレクションの出現数

    // 共通オブジェクト：セーブ＆ロード
    public GameData.SaveData save_data = new GameData.SaveData();

    // AppCloud(菓子折りクラウド)
    private static string APPC_DATASTORE = "HistoryData";

    // 履歴：属性
    public struct APPCSAVEDATA
    {
        /// <summary>
        /// The date of the first credit added on that day. It is stored as DateTime.ToBinary
        /// digits, and expiry is measured from it.
        /// </summary>
        public System.DateTime date;
        /// <summary>
        /// Credit still left from that day. SubCredit lowers it, and entries at zero or below are
        /// dropped by AppC_RegulationHistory.
        /// </summary>
        public int credit;

        private APPCSAVEDATA(System.DateTime date, int credit)
        {
            this.date = date;
            this.credit = credit;
        }
    }
    /// <summary>
    /// Ordered oldest first, because AddCredit only ever appends or merges into the last entry.
    /// SubCredit relies on this to spend the oldest credit first.
    /// </summary>
    List<APPCSAVEDATA> History = new List<APPCSAVEDATA>();

    // 履歴：取得
    bool AppC_GetHistory()
    {
        // An empty result counts as a failed read, and History and Currency are then left as they
        // were.
        string DataStore = SingletonMonoBehaviour<AcccessAppCCloud>.Instance.Load(APPC_DATASTORE);
        if (DataStore.Length <= 0)
        {
            Debug.LogError("-=-=-=-=-\nError! : appCCloud.Data.GetDataStore()\n-=-=-=-=-");
            return false;
        }
        Debug.Log("-=-=-=-=- Load -=-=-=-=-\n" + System.Convert.ToString(DataStore) + "\n-=-=-=-=-");

        // Cleared so that the list mirrors only the stored text and repeated calls do not pile up
        // entries.
        History.Clear();
        var words = System.Convert.ToString(DataStore).Split(',');
        for (int i = 0; i < words.Length; i++)
        {
            string void1 = words[i];
            if (void1 == null) { break; }
            var value = void1.Split('@');
            // The saved string ends every entry with a comma, so splitting "A@3,B@5," gives three
            // words and the empty third one is skipped here.
            if (value[0].Length <= 0) { continue; }
            APPCSAVEDATA data;
            data.date = DateTime.FromBinary(System.Convert.ToInt64(value[0]));
            data.credit = int.Parse(value[1]);
            History.Add(data);
        }
        // Expired and drained entries are removed before summing, so the total only counts live
        // credit. A ledger that lost expired credit is written back at once.
        if (AppC_RegulationHistory()) AppC_SetHistory();

        int total = 0;
        for (int i = 0; i < History.Count; i++)
        {
            total += History[i].credit;
        }
        // Currency is never read from PlayerPrefs. It is always rebuilt from the ledger total,
        // here and in AppC_SetHistory.
        save_data.Whole.Currency = total;
        SingletonMonoBehaviour<CreditPlate>.Instance.SetCreditPlate();
        return true;
    }

    // 履歴：更新
    void AppC_SetHistory()
    {
        // Prunes before serializing so that drained and expired entries are not written. When
        // called right after AppC_GetHistory has pruned, this pass finds nothing more to remove.
        AppC_RegulationHistory();

        int total = 0;
        string SaveString = string.Empty;
        for (int i = 0; i < History.Count; i++)
        {
            // Produces exactly the format AppC_GetHistory parses. Entries 3 and 5 become
            // "<binary>@3,<binary>@5," and give a total of 8.
            SaveString += History[i].date.ToBinary().ToString() + "@" + History[i].credit.ToString() + ",";
            total += History[i].credit;
        }
        save_data.Whole.Currency = total;
        SingletonMonoBehaviour<CreditPlate>.Instance.SetCreditPlate();

        SingletonMonoBehaviour<AcccessAppCCloud>.Instance.Save(APPC_DATASTORE, SaveString);
        return;
    }

    // 履歴：整理
    bool AppC_RegulationHistory()
    {
        bool expired = false;
        // Despite its name, now holds the cutoff 180 days back. An entry from 200 days ago is
        // older than it and expires, while one from 179 days ago is kept.
        System.DateTime now = DateTime.Now - System.TimeSpan.FromDays(180);
        // Walks backward so that removing an entry never shifts an entry that has not yet been
        // visited.
        for (int i = History.Count - 1; i >= 0; i--)
        {
            // クジ購入でカレンシーを消費（マイナスになることがある）対策
            if (History[i].credit <= 0)
            {
                // Drained entries are dropped without setting expired, so AppC_GetHistory does not
                // write back for them alone. The next AppC_SetHistory persists the removal.
                History.Remove(History[i]);
            }
            else if (History[i].date < now)
            {
                // The shop's purchase count loses the expired credit too, so the syncs at start and
                // on the shop's return don't add it back.
                SingletonMonoBehaviour<AcccessAppCCloud>.Instance.SubShopCreditNum(History[i].credit);
                History.Remove(History[i]);
                expired = true;
            }
        }
        // True only when at least one entry was removed for age, not for being drained.
        return expired;
    }

    // 外部アクセス-AppC
    public int GetCredit()
    {
        // Reads the ledger again on every call. A failed read returns 0 rather than the Currency
        // value already held.
        if (AppC_GetHistory() == false) return 0;
        return save_data.Whole.Currency;
    }

    public bool SubCredit(int sub)
    {
        // Works on freshly loaded, pruned history, and returns false without changing anything
        // when the read fails.
        if (AppC_GetHistory() == false) return false;
        Debug.Log("-=-=-=-=- SubCredit -=-=-=-=-\n" + System.Convert.ToString(this.save_data.Whole.Currency) + ":" + System.Convert.ToString(sub) + "\n-=-=-=-=-");
        // Spends from the oldest entry first. With entries [3, 5] and sub 4, the first entry gives
        // 3, sub drops to 1 and that entry becomes 0. The second entry then becomes 4 and the loop
        // breaks, leaving a total of 4.
        for (int i = 0; i < History.Count; i++)
        {
            if (History[i].credit > 0)
            {
                APPCSAVEDATA data;
                data.date = History[i].date;
                data.credit = History[i].credit;
                if (History[i].credit - sub >= 0)
                {
                    // 当日分でおさまる
                    data.credit = data.credit - sub;
                    History[i] = data;         // 構造体は配列に格納されたとき、配列のもつコピーを作るので、セットしなおし
                    Debug.Log("-=-=-=-=-" + "\n SUB" + data.date + data.credit.ToString() + "\n-=-=-=-");
                    break;
                }
                else
                {
                    // 当日だけで足りなかったときは残りを@0にしておく、あとで他の日にちで減算する
                    sub -= History[i].credit;
                    data.credit = 0;
                    History[i] = data;
                    Debug.Log("-=-=-=-=-" + "\n SUB" + data.date + data.credit.ToString() + "\n-=-=-=-");
                }
            }
        }
        // Drops the zeroed entries, saves the ledger and updates Currency. The shop credit count
        // is synced only after that.
        AppC_SetHistory();
        SingletonMonoBehaviour<AcccessAppCCloud>.Instance.SetShopCreditNum();
        return true;
    }

    public bool AddCredit(int add)
    {
        // Unlike the other two credit methods, this one does not reload from the cloud first. It
        // extends whatever History currently holds.
        int size = History.Count;
        if (size <= 0)
        {
            APPCSAVEDATA data;
            data.date = DateTime.Now;
            data.credit = add;
            History.Add(data);
        }
        else
        {
            // Day, month and year must all match today to merge. Adding 10 at 09:00 and 5 at 15:00
            // on the same date gives one entry of 15 that keeps the 09:00 date, so expiry counts
            // from the first purchase. Any other date appends a new entry stamped with the current
            // time.
            if (History[(size - 1)].date.Day == System.DateTime.Now.Day)
            {
                if (History[(size - 1)].date.Month == System.DateTime.Now.Month)
                {
                    if (History[(size - 1)].date.Year == System.DateTime.Now.Year)
                    {
                        APPCSAVEDATA data;
                        data.date = History[(size - 1)].date;
                        data.credit = History[(size - 1)].credit + add;
                        History[(size - 1)] = data;
                    }
                    else { APPCSAVEDATA data; data.date = DateTime.Now; data.credit = add; History.Add(data); }
                }
                else { APPCSAVEDATA data; data.date = DateTime.Now; data.credit = add; History.Add(data); }
            }
            else { APPCSAVEDATA data; data.date = DateTime.Now; data.credit = add; History.Add(data); }
        }
        // Persists the ledger and refreshes Currency and the CreditPlate.
        AppC_SetHistory();
        return true;
    }

    // Use this for initialization
    void Awake()
    {
        // A second copy of this object, for example one loaded with a later scene, destroys itself
        // so that only one ledger and one save_data exist.
        if (this != SingletonMonoBehaviour<GameData>.Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        // Kept across scene loads so that save_data and History survive scene changes.
        DontDestroyOnLoad(this.gameObject);
    }    
    // Use this for initialization
    void Start()
    {
    }

    //ゲーム起動-更新毎
    void Update()
    {
    }

    public void ClearSaveData()
    {
        // Replaces every section with its constructor defaults.
        save_data = new SaveData();

        // Deletes every PlayerPrefs key, option keys included. The cloud-stored ledger and
        // collection are not touched here.
        PlayerPrefs.DeleteAll();


    }

    public void Save(bool filesave = false)
    {
        // Sets the PlayerPrefs keys and writes the collection to the cloud store.
        save_data.Save();

        // PlayerPrefs  ファイル保存
        if (filesave)
        {
            Debug.Log("=============FILE-SAVE=============");
            // Flushes PlayerPrefs to disk only when requested. Without it, the keys set above are
            // held in memory until Unity writes them.
            PlayerPrefs.Save();
        }
    }

    public bool Load()
    {
        // データロード
        return save_data.Load();
    }



    // ゲームに関するデータ　：　ホワイト　＝　誰にでも見えるところに保存してよさそうなもの
    public class SaveData_Whole
    {
        // 前回の保存日時
        public DateTime savetime;

        // 砂町の名前
        public string SunamachiName;

        // セーブデータのバージョン
        public int SaveDataVersion;

        // 所持通貨
        public int Currency;

        // チュートリアル
        public int TutoStage;

        // 砂場の土地番号
        public int[] ExistingNum = new int[2];

        public int rewardFlag;

        /// <summary>
        /// Defaults for a fresh game. Currency is not written or read by this class's Save and
        /// Load, because it always comes from the credit ledger.
        /// </summary>
        public SaveData_Whole()
        {
            SaveDataVersion = 0;
            SunamachiName = "原山";
            Currency = 0;
            this.TutoStage = 0;
            this.ExistingNum[0] = 0;
            this.ExistingNum[1] = 0;
            this.rewardFlag = 0;

        }

        public int GetNowCurrency()
        {
            return Currency;
        }

        public bool ExpenditureCurrency(int amount) //excelは返金で対応してるので意味ないかも
        {
            return false;
        }

        public void Save()
        {
            savetime = System.DateTime.Now;
            // Stored as a string of ToBinary digits, because PlayerPrefs has no 64-bit integer
            // setter. Load turns it back with DateTime.FromBinary.
            PlayerPrefs.SetString("savetime", savetime.ToBinary().ToString());
            // Writes the constant VERSION, not the SaveDataVersion field, so the next load always
            // matches this build's version.
            PlayerPrefs.SetInt("SaveDataVersion", VERSION);
            // 名前の取得
            GameObject plateObj = GameObject.Find("CityNameText");
            // The name shown on the "CityNameText" plate wins when that object and its NamePlate
            // exist. Otherwise the name held in the field is saved.
            if (plateObj)
            {
                NamePlate plate = plateObj.GetComponent<NamePlate>();
                if (plate)
                {
                    SunamachiName = plate.GetNamePlate();
                }
            }
            PlayerPrefs.SetString("SunamachiName", SunamachiName);
            PlayerPrefs.SetInt("TutoStage", TutoStage);
            PlayerPrefs.SetInt("ExistingNum0", ExistingNum[0]);
            PlayerPrefs.SetInt("ExistingNum1", ExistingNum[1]);
            PlayerPrefs.SetInt("RewardFlag", rewardFlag);
        }

        public bool Load()
        {
            // Falls to false when a key that should exist is missing, but most fields still load
            // with fallbacks. SaveData.Load treats false as failure.
            bool ret = true;

            // 通常は一致しなくていいので、なくても復活させる
            if (PlayerPrefs.HasKey("SaveDataVersion")) SaveDataVersion = PlayerPrefs.GetInt("SaveDataVersion");
            else { SaveDataVersion = VERSION; ret = false; }

            // Returns before any other field is read, so the remaining fields keep their earlier
            // values.
            if (SaveDataVersion != VERSION) return false; // 内容失効扱い

            if (PlayerPrefs.HasKey("savetime"))
            {
                savetime = DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString("savetime")));
            }
            else
            {
                savetime = System.DateTime.Now;
                // A missing time falls back to the current time, but the load is still reported as
                // incomplete.
                ret = false;
            }

            // 名前の取得
            if (PlayerPrefs.HasKey("SunamachiName"))
            {
                SunamachiName = PlayerPrefs.GetString("SunamachiName");
            }
            else
            {
                // A missing name keeps the current value, which is "原山" after construction.
                ret = false;
            }

            // Pushes the loaded name onto the on-screen plate when it exists, which is the reverse
            // of what Save does.
            GameObject plateObj = GameObject.Find("CityNameText");
            if (plateObj)
            {
                NamePlate plate = plateObj.GetComponent<NamePlate>();
                if (plate)
                {
                    plate.SetNamePlate(SunamachiName);
                }
            }
            // チュートリアル通過状態
            if (PlayerPrefs.HasKey("TutoStage"))
            {
                // This and the land and reward keys fall back to 0 when absent, without changing
                // ret.
                this.TutoStage = PlayerPrefs.GetInt("TutoStage");
            }
            else
            {
                this.TutoStage = 0;
            }

            // 土地データ
            if (PlayerPrefs.HasKey("ExistingNum0"))
            {
                this.ExistingNum[0] = PlayerPrefs.GetInt("ExistingNum0");
            }
            else
            {
                this.ExistingNum[0] = 0;
            }
            if (PlayerPrefs.HasKey("ExistingNum1"))
            {
                this.ExistingNum[1] = PlayerPrefs.GetInt("ExistingNum1");
            }
            else
            {
                this.ExistingNum[1] = 0;
            }
            if (PlayerPrefs.HasKey("RewardFlag"))  rewardFlag = PlayerPrefs.GetInt("RewardFlag");
            else rewardFlag = 0;

            return ret;
        }
    }

    // 設定データ
    public class SaveData_Option
    {
        // BGM：0=オフ、1=オン
        public int BGM;

        // SE：0=オフ、1=オン
        public int SE;

        // ローカル通知：0=オフ、1=オン
        public int LocalNotification;

        // プッシュ通知：0=オフ、1=オン
        public int PushNotification;

        // 最前面のメニューを表示：0=表示、1=非表示
        public int TopMenuHide;

        // 時間操作モード：0=1倍速　1=2倍速　2=4倍速　3=8倍速（通常&回転砂場  採掘は0=1倍速　1=3倍速　2=9倍速
        public int TimeScalePattern;

        /// <summary>
        /// The same defaults are used by Load for any missing key.
        /// </summary>
        public SaveData_Option()
        {
            // 初期値はすべて　オン
            BGM = 1;
            SE = 1;
            LocalNotification = 1;
            PushNotification = 1;
            TopMenuHide = 0;
            TimeScalePattern = 0;

        }

        public void SetBgmState(bool on)
        {
            if (on)
                this.BGM = 1;
            else
                this.BGM = 0;
        }
        public bool GetBgmState()
        {
            // Only a stored 1 counts as on. A 0 or any other value reads as off, and this pattern
            // holds for every getter here.
            if (this.BGM == 1) return true;
            return false;
        }

        public void SetSeState(bool on)
        {
            if (on)
                this.SE = 1;
            else
                this.SE = 0;
        }

        public bool GetSeState()
        {
            if (this.SE == 1) return true;
            return false;
        }

        public void SetLocalNotificationState(bool on)
        {
            if (on)
                this.LocalNotification = 1;
            else
                this.LocalNotification = 0;
        }

        public bool GetLocalNotificationState()
        {
            if (this.LocalNotification == 1) return true;
            return false;
        }

        public void SetPushNotificationState(bool on)
        {
            if (on)
                this.PushNotification = 1;
            else
                this.PushNotification = 0;
        }

        public bool GetPushNotificationState()
        {
            if (this.PushNotification == 1) return true;
            return false;
        }

        public void Save()
        {
            // Keys carry an "Option:" prefix. They are only set here, and reach disk when
            // GameData.Save is called with filesave or when Unity writes PlayerPrefs.
            PlayerPrefs.SetInt("Option:BGM", this.BGM);
            PlayerPrefs.SetInt("Option:SE", this.SE);
            PlayerPrefs.SetInt("Option:LocalNotification", this.LocalNotification);
            PlayerPrefs.SetInt("Option:PushNotification", this.PushNotification);
            PlayerPrefs.SetInt("Option:TopMenuHide", this.TopMenuHide);
            PlayerPrefs.SetInt("Option:TimeScalePattern", this.TimeScalePattern);
        }

        public void Load()
        {
            // Each missing key falls back to its constructor default: on for sound and
            // notifications, 0 for the menu and time-scale settings.
            if (PlayerPrefs.HasKey("Option:BGM")) this.BGM = PlayerPrefs.GetInt("Option:BGM");
            else this.BGM = 1;

            if (PlayerPrefs.HasKey("Option:SE")) this.SE = PlayerPrefs.GetInt("Option:SE");
            else this.SE = 1;

            if (PlayerPrefs.HasKey("Option:LocalNotification")) this.LocalNotification = PlayerPrefs.GetInt("Option:LocalNotification");
            else this.LocalNotification = 1;

            if (PlayerPrefs.HasKey("Option:PushNotification")) this.PushNotification = PlayerPrefs.GetInt("Option:PushNotification");
            else this.PushNotification = 1;

            if (PlayerPrefs.HasKey("Option:TopMenuHide")) this.TopMenuHide = PlayerPrefs.GetInt("Option:TopMenuHide");
            else this.TopMenuHide = 0;

            if (PlayerPrefs.HasKey("Option:TimeScalePattern")) this.TimeScalePattern = PlayerPrefs.GetInt("Option:TimeScalePattern");
            else this.TimeScalePattern = 0;
        }


    }


    // コレクションデータ
    public class SaveData_Collection
    {
        /// <summary>
        /// Fixes both the array length and the number of entries written by Save.
        /// </summary>
        public static int COLLECTION_MAX = 100;

        struct OneRecord
        {
            public int num;  //  見つけた数（＝０→未登録、１→登録済）
            public int novelty;   // 最初にそれを見つけたとき = 1
        }

        /// <summary>
        /// The array index is the item number used by every accessor.
        /// </summary>
        OneRecord[] collectionData = new OneRecord[COLLECTION_MAX];

        public SaveData_Collection()
        {
            for (int ii = 0; ii < COLLECTION_MAX; ii++)
            {
                this.collectionData[ii].num = 0;
                this.collectionData[ii].novelty = 0;
            }
        }
        public int GetNum(int idx)
        {
            // -1 marks an index above COLLECTION_MAX, which no real count can be.
            if (idx > COLLECTION_MAX) { return -1; }
            return this.collectionData[idx].num;
        }
        public void SetNum(int idx, int num)
        {
            if (idx > COLLECTION_MAX) { return; }
            this.collectionData[idx].num = num;
            if (this.collectionData[idx].num < 0) { this.collectionData[idx].num = 0; }
            if (this.collectionData[idx].num > int.MaxValue) { this.collectionData[idx].num = int.MaxValue; }

        }
        public bool IsNovelty(int idx)
        {
            if (idx > COLLECTION_MAX) { return false; }
            if (this.collectionData[idx].novelty != 0) { return true; }
            return false;
        }
        public void ClearNovelty(int idx)
        {
            this.collectionData[idx].novelty = 0;
        }
        public void Add(int idx)
        {
            if (idx > COLLECTION_MAX) { return; }

            // １回めに見つけた時は見つけたフラグをたてる
            if (collectionData[idx].num == 0)
            {
                // The flag is set only when the count was 0 before this find. A second find leaves
                // it as is, and only ClearNovelty resets it.
                this.collectionData[idx].novelty = 1;
            }

            // Increments after the novelty check, so the first find leaves num at 1.
            this.collectionData[idx].num++;
            if (this.collectionData[idx].num > int.MaxValue) { this.collectionData[idx].num = int.MaxValue; }
           

        }

        /// <summary>
        /// Counts kinds with num above 0. Two items found 1 and 4 times give 2.
        /// </summary>
        public int GetKindNum() // ゲットしたアイテムの種類
        {
            int count = 0;
            for (int ii = 0; ii < COLLECTION_MAX; ii++)
            {
                if (this.collectionData[ii].num > 0) count++;
            }
            return count;
        }
        /// <summary>
        /// Sums the counts. The same two items give 5.
        /// </summary>
        public int GetAllNum() // ゲットしたアイテムのかず
        {
            int total = 0;
            for (int ii = 0; ii < COLLECTION_MAX; ii++)
            {
                total += this.collectionData[ii].num;
            }
            return total;
        }

        public void Save()
        {
            string result = string.Empty;
            for (int ii = 0; ii < COLLECTION_MAX; ii++)
            {
                // Writes all 100 entries as "num@novelty,". An item found twice and never cleared
                // writes "2@1,", and an unseen one writes "0@0,".
                result += this.collectionData[ii].num.ToString() + "@" + this.collectionData[ii].novelty.ToString() + ",";
            }
            // Goes to the cloud store under "Collection", not to PlayerPrefs.
            SingletonMonoBehaviour<AcccessAppCCloud>.Instance.Save("Collection", result);
        }
        public void Load()
        {

            string data = SingletonMonoBehaviour<AcccessAppCCloud>.Instance.Load("Collection");
            // An empty store resets every record to unseen.
            if (data.Length <= 0)
            {
                // 何もない
                for (int ii = 0; ii < COLLECTION_MAX; ii++)
                {
                    this.collectionData[ii].num = 0;
                    this.collectionData[ii].novelty = 0;
                }
                return;
            }
            var words = data.Split(',');
            for (int ii = 0; ii < words.Length; ii++)
            {
                string word = words[ii];
                if (word == null) { break; }
                var value = word.Split('@');
                // Skips the empty word left after the final comma.
                if (value[0].Length <= 0) { continue; }
                // The position of a word in the string is its item index, matching the order Save
                // writes.
                this.collectionData[ii].num = int.Parse(value[0]);
                this.collectionData[ii].novelty = int.Parse(value[1]);
            }
        }


    }


    // GameController : ゲーム進行データ＝アイテム
    public class SaveData_ItemData
    {
        // デコの残り時間
        public int DekoRemainingFlag;
        public TimeSpan DekoRemainingTime;

        // スクープアイテム：種類（0か2）と残り時間
        public int ScoopKind;
        public float ScoopRemainingTime;

        public float BonusScoopTime;
        /// <summary>
        /// ScoopKind -1 means no scoop item. Note that Save writes 0 in that case, as described
        /// below.
        /// </summary>
        public SaveData_ItemData()
        {
            DekoRemainingFlag = 0;
            DekoRemainingTime = TimeSpan.FromSeconds(0);
            ScoopKind = -1;
            ScoopRemainingTime = 0;
        }

        public void Save()
        {
            // The flag is computed from DekoPin, but only the remaining time is written to
            // PlayerPrefs.
            if (SingletonMonoBehaviour<GameController>.Instance.DekoPin) DekoRemainingFlag = 1;
            else DekoRemainingFlag = 0;
            DekoRemainingTime = SingletonMonoBehaviour<GameController>.Instance.DekoPinTime;
            // Stored as a string of total seconds. Load parses it back as a float and rebuilds a
            // TimeSpan from it.
            PlayerPrefs.SetString("ItemData:RemainingTime", DekoRemainingTime.TotalSeconds.ToString());

            // Kind 2 takes priority over kind 0 when both are held. Only one kind and its time
            // are kept.
            ScoopKind = 0;
            ScoopRemainingTime = 0;
            if (SingletonMonoBehaviour<GameController>.Instance.ScoopItemCount[2] > 0)
            {
                ScoopKind = 2;
                // ScoopItemCount holds the remaining time in seconds.
                ScoopRemainingTime = SingletonMonoBehaviour<GameController>.Instance.ScoopItemCount[2];
            }
            else if (SingletonMonoBehaviour<GameController>.Instance.ScoopItemCount[0] > 0)
            {
                ScoopKind = 0;
                ScoopRemainingTime = SingletonMonoBehaviour<GameController>.Instance.ScoopItemCount[0];
            }

            // With neither kind held, kind 0 with time 0 is written.
            PlayerPrefs.SetInt("ItemData:ScoopKind", ScoopKind);
            PlayerPrefs.SetFloat("ItemData:ScoopRemainingTime", ScoopRemainingTime);


            // Copied from GameController so that the bonus scoop countdown resumes after a load.
            BonusScoopTime = SingletonMonoBehaviour<GameController>.Instance.BonusScoopReplaceTime;
            PlayerPrefs.SetFloat("ItemData:BonusScoop", BonusScoopTime);


        }

        public void Load()
        {
            if (PlayerPrefs.HasKey("ItemData:RemainingTime"))
            {
                // Converts the seconds string written by Save back into a TimeSpan.
                DekoRemainingTime = TimeSpan.FromSeconds(float.Parse(PlayerPrefs.GetString("ItemData:RemainingTime")));
            }
            else
            {
                DekoRemainingTime = TimeSpan.FromSeconds(0);
            }

            if (PlayerPrefs.HasKey("ItemData:ScoopKind"))
            {
               ScoopKind = PlayerPrefs.GetInt("ItemData:ScoopKind");
            }
            else
            {
                // -1 appears only when the key has never been written. After any save the key
                // holds 0 or 2.
                ScoopKind = -1;
            }
            if (PlayerPrefs.HasKey("ItemData:ScoopRemainingTime"))
            {
                ScoopRemainingTime = PlayerPrefs.GetFloat("ItemData:ScoopRemainingTime");
            }
            else
            {
                ScoopRemainingTime = 0;
            }


            if (PlayerPrefs.HasKey("ItemData:BonusScoop"))
            {
                BonusScoopTime = PlayerPrefs.GetFloat("ItemData:BonusScoop");
            }
            else
            {
                // Without a saved value, the bonus scoop time starts at 900.
                BonusScoopTime = 900.0f;
            }
        }
    }

    // シーンの配置アイテムデータ
    public class SaveData_ObjectData
    {
        /// <summary>
        /// Mirrors the GlassBall component's mode, start position and arrival timers so that its
        /// flight can resume.
        /// </summary>
        public struct GlassBallParam
        {
            public int mode;
            public Vector3 StartPosition;
            public float ArrivalTimeTotal;
            public float ArrivalTimeProgress;
        }
        public GlassBallParam GlassBallData;
        /// <summary>
        /// Mirrors one moving ExcavationObj: its kind, path parameters, current local position and
        /// a frame value chosen by rarity.
        /// </summary>
        public struct ExcavationObjParam
        {
            public int ItemKind;

            public int mode;
            public float ArrivalTimeTotal;
            public float ArrivalTimeProgress;
            public Vector3 startPos;
            public float StartLen;
            public float totalrad;
            public float startAng;
            public Vector3 MoveVec;

            public Vector3 position;
            public int frame;
        }
        /// <summary>
        /// Only two moving excavation objects can be saved.
        /// </summary>
        public ExcavationObjParam[] ExcavationObjData = new ExcavationObjParam[2];

        public SaveData_ObjectData()
        {
            Init();
        }

        /// <summary>
        /// Empty-slot values use ItemKind -1 and frame -1, while every other field is zero.
        /// </summary>
        public void Init()
        {
            this.GlassBallData.mode = 0;
            this.GlassBallData.StartPosition = new Vector3(0, 0, 0);
            this.GlassBallData.ArrivalTimeTotal = 0;
            this.GlassBallData.ArrivalTimeProgress = 0;

            for (int ii = 0; ii < 2; ii++)
            {
                this.ExcavationObjData[ii].ItemKind = -1;

                this.ExcavationObjData[ii].mode = 0;
                this.ExcavationObjData[ii].ArrivalTimeTotal = 0;
                this.ExcavationObjData[ii].ArrivalTimeProgress = 0;
                this.ExcavationObjData[ii].startPos = new Vector3(0, 0, 0);
                this.ExcavationObjData[ii].StartLen = 0;
                this.ExcavationObjData[ii].totalrad = 0;
                this.ExcavationObjData[ii].startAng = 0;
                this.ExcavationObjData[ii].MoveVec = new Vector3(0, 0, 0);

                this.ExcavationObjData[ii].position = new Vector3(0, 0, 0);
                this.ExcavationObjData[ii].frame = -1;
            }
        }

        public void Save()
        {
            // Resets first, so that a slot not filled this time is saved as empty instead of
            // repeating the previous save's object.
            Init();

            // ガラス玉：状態を保存する
            GameObject ballObj = GameObject.Find("GlassBall");
            // When no "GlassBall" object or component is found, the reset values from Init are
            // saved.
            if (ballObj)
            {
                GlassBall ball = ballObj.GetComponent<GlassBall>();
                if (ball)
                {
                    this.GlassBallData.mode = ball.mode;
                    this.GlassBallData.StartPosition = ball.startPos;
                    this.GlassBallData.ArrivalTimeTotal = ball.ArrivalTimeTotal;
                    this.GlassBallData.ArrivalTimeProgress = ball.ArrivalTimeProgress;
                }
            }


            // 掘オブジェクト：ムーブ中のみ保存する（掘出中は発掘神社内なので表示できない）
            GameObject [] objs = GameObject.FindGameObjectsWithTag("ExcavationItem");
            if (objs != null )
            {
                int objNo = 0;
                foreach(GameObject obj in objs)
                { 
                    if (obj)
                    {
                        ExcavationObj exobj = obj.GetComponent<ExcavationObj>();
                        if (exobj == null) continue;
                        if (exobj.ExcavationKind == ExcavationData.BONUSSCOOP_ID) continue; // ボーナスおやきは保存しない
                        if (exobj.mode >= ExcavationObj.ITEMMODE_PICKUP) continue; // 出土or回収は保存しない
                        if (exobj.startPos.x == 0 && exobj.startPos.y == 0 && exobj.startPos.z == 0) continue; // 開始位置ゼロは初期化前なので保存しない
                        if (objNo >= ExcavationObjData.Length) break; // Only two slots: later objects are not saved.

                        ExcavationObjData[objNo].ItemKind = exobj.ExcavationKind;
                        ExcavationObjData[objNo].mode = exobj.mode;
                        ExcavationObjData[objNo].ArrivalTimeTotal = exobj.ArrivalTimeTotal;
                        ExcavationObjData[objNo].ArrivalTimeProgress = exobj.ArrivalTimeProgress;
                        ExcavationObjData[objNo].startPos = exobj.startPos;
                        ExcavationObjData[objNo].StartLen = exobj.StartLen;
                        ExcavationObjData[objNo].totalrad = exobj.totalrad;
                        ExcavationObjData[objNo].startAng = exobj.startAng;
                        ExcavationObjData[objNo].MoveVec = exobj.MoveVec;
                        ExcavationObjData[objNo].position = exobj.gameObject.transform.localPosition;
                        // Frame 0 is used below ExcavationData.RARE_RARITY and frame 1 at or above
                        // it.
                        if (SingletonMonoBehaviour<ExcavationData>.Instance.GetRarity(exobj.ExcavationKind) < ExcavationData.RARE_RARITY) { ExcavationObjData[objNo].frame = 0; }
                        else { ExcavationObjData[objNo].frame = 1; }
                        objNo++;
                    }
                }
            }


            //------------------------------------------------------------
            PlayerPrefs.SetInt("GlassBallParam:Mode", this.GlassBallData.mode);
            PlayerPrefs.SetFloat("GlassBallParam:StartPositionX", this.GlassBallData.StartPosition.x);
            PlayerPrefs.SetFloat("GlassBallParam:StartPositionY", this.GlassBallData.StartPosition.y);
            PlayerPrefs.SetFloat("GlassBallParam:StartPositionZ", this.GlassBallData.StartPosition.z);
            PlayerPrefs.SetFloat("GlassBallParam:ArrivalTimeTotal", this.GlassBallData.ArrivalTimeTotal);
            PlayerPrefs.SetFloat("GlassBallParam:ArrivalTimeProgress", this.GlassBallData.ArrivalTimeProgress);

            // Both slots are always written, including empty ones, so a later load never finds a
            // slot from an older save.
            for (int ii = 0; ii < 2; ii++)
            {
                // "D2" gives the keys "ExcavationObjParam00" and "ExcavationObjParam01".
                string key = "ExcavationObjParam" + ii.ToString("D2");
                PlayerPrefs.SetInt(key + ":ItemKind", ExcavationObjData[ii].ItemKind);
                PlayerPrefs.SetInt(key + ":mode", ExcavationObjData[ii].mode);
                PlayerPrefs.SetFloat(key + ":ArrivalTimeTotal", ExcavationObjData[ii].ArrivalTimeTotal);
                PlayerPrefs.SetFloat(key + ":ArrivalTimeProgress", ExcavationObjData[ii].ArrivalTimeProgress);
                PlayerPrefs.SetFloat(key + ":startPosX", ExcavationObjData[ii].startPos.x);
                PlayerPrefs.SetFloat(key + ":startPosY", ExcavationObjData[ii].startPos.y);
                PlayerPrefs.SetFloat(key + ":startPosZ", ExcavationObjData[ii].startPos.z);
                PlayerPrefs.SetFloat(key + ":StartLen", ExcavationObjData[ii].StartLen);
                PlayerPrefs.SetFloat(key + ":totalrad", ExcavationObjData[ii].totalrad);
                PlayerPrefs.SetFloat(key + ":startAng", ExcavationObjData[ii].startAng);
                PlayerPrefs.SetFloat(key + ":MoveVecX", ExcavationObjData[ii].MoveVec.x);
                PlayerPrefs.SetFloat(key + ":MoveVecY", ExcavationObjData[ii].MoveVec.y);
                PlayerPrefs.SetFloat(key + ":MoveVecZ", ExcavationObjData[ii].MoveVec.z);
                PlayerPrefs.SetFloat(key + ":positionX", ExcavationObjData[ii].position.x);
                PlayerPrefs.SetFloat(key + ":positionY", ExcavationObjData[ii].position.y);
                PlayerPrefs.SetFloat(key + ":positionZ", ExcavationObjData[ii].position.z);
                PlayerPrefs.SetInt(key + ":frame", ExcavationObjData[ii].frame);
            }

        }

        public void Load()
        {
            if (PlayerPrefs.HasKey("GlassBallParam:Mode"))
            {
                this.GlassBallData.mode = PlayerPrefs.GetInt("GlassBallParam:Mode");
            }
            else
            {
                this.GlassBallData.mode = 0;
            }

            float posx = 0;
            float posy = 0;
            float posz = 0;
            // All three axes must be present, or the whole vector falls back to zero.
            if (PlayerPrefs.HasKey("GlassBallParam:StartPositionX") && PlayerPrefs.HasKey("GlassBallParam:StartPositionY") && PlayerPrefs.HasKey("GlassBallParam:StartPositionZ"))
            {
                posx = PlayerPrefs.GetFloat("GlassBallParam:StartPositionX");
                posy = PlayerPrefs.GetFloat("GlassBallParam:StartPositionY");
                posz = PlayerPrefs.GetFloat("GlassBallParam:StartPositionZ");
                this.GlassBallData.StartPosition = new Vector3(posx, posy, posz);
            }
            else
            {
                this.GlassBallData.StartPosition = new Vector3(0,0,0);
            }
            
            if (PlayerPrefs.HasKey("GlassBallParam:ArrivalTimeTotal"))
            { 
                this.GlassBallData.ArrivalTimeTotal = PlayerPrefs.GetFloat("GlassBallParam:ArrivalTimeTotal");
            }
            else
            {
                this.GlassBallData.ArrivalTimeTotal = 0;
            }

            if (PlayerPrefs.HasKey("GlassBallParam:ArrivalTimeProgress"))                 
            {
                 this.GlassBallData.ArrivalTimeProgress = PlayerPrefs.GetFloat("GlassBallParam:ArrivalTimeProgress");
            }
            else
            {
                this.GlassBallData.ArrivalTimeProgress = 0;
            }


            // Each field falls back to 0 when its key is absent, except frame, which falls back to
            // -1.
            for (int ii = 0; ii < 2; ii++)
            {
                string key = "ExcavationObjParam" + ii.ToString("D2");
                if (PlayerPrefs.HasKey(key + ":ItemKind"))
                    ExcavationObjData[ii].ItemKind = PlayerPrefs.GetInt(key + ":ItemKind");
                else
                    ExcavationObjData[ii].ItemKind = 0;

                if (PlayerPrefs.HasKey(key + ":mode"))
                    ExcavationObjData[ii].mode = PlayerPrefs.GetInt(key + ":mode");
                else
                    ExcavationObjData[ii].mode = 0;

                if (PlayerPrefs.HasKey(key + ":ArrivalTimeTotal"))
                    ExcavationObjData[ii].ArrivalTimeTotal = PlayerPrefs.GetFloat(key + ":ArrivalTimeTotal");
                else
                    ExcavationObjData[ii].ArrivalTimeTotal = 0;

                if (PlayerPrefs.HasKey(key + ":ArrivalTimeProgress"))
                    ExcavationObjData[ii].ArrivalTimeProgress = PlayerPrefs.GetFloat(key + ":ArrivalTimeProgress");
                else
                    ExcavationObjData[ii].ArrivalTimeProgress = 0;


                if (PlayerPrefs.HasKey(key + ":startPosX") && PlayerPrefs.HasKey(key + ":startPosY") && PlayerPrefs.HasKey(key + ":startPosZ"))
                {
                    posx = PlayerPrefs.GetFloat(key + ":startPosX");
                    posy = PlayerPrefs.GetFloat(key + ":startPosY");
                    posz = PlayerPrefs.GetFloat(key + ":startPosZ");
                    this.ExcavationObjData[ii].startPos = new Vector3(posx, posy, posz);
                }
                else
                {
                    this.ExcavationObjData[ii].startPos = new Vector3(0, 0, 0);
                }

                if (PlayerPrefs.HasKey(key + ":StartLen"))
                    ExcavationObjData[ii].StartLen = PlayerPrefs.GetFloat(key + ":StartLen");
                else
                    ExcavationObjData[ii].StartLen = 0;

                if (PlayerPrefs.HasKey(key + ":totalrad"))
                    ExcavationObjData[ii].totalrad = PlayerPrefs.GetFloat(key + ":totalrad");
                else
                    ExcavationObjData[ii].totalrad = 0;

                if (PlayerPrefs.HasKey(key + ":startAng"))
                    ExcavationObjData[ii].startAng = PlayerPrefs.GetFloat(key + ":startAng");
                else
                    ExcavationObjData[ii].startAng = 0;

                if (PlayerPrefs.HasKey(key + ":MoveVecX") && PlayerPrefs.HasKey(key + ":MoveVecY") && PlayerPrefs.HasKey(key + ":MoveVecZ"))
                {
                    posx = PlayerPrefs.GetFloat(key + ":MoveVecX");
                    posy = PlayerPrefs.GetFloat(key + ":MoveVecY");
                    posz = PlayerPrefs.GetFloat(key + ":MoveVecZ");
                    this.ExcavationObjData[ii].MoveVec = new Vector3(posx, posy, posz);
                }
                else
                {
                    this.ExcavationObjData[ii].MoveVec = new Vector3(0, 0, 0);
                }

                if (PlayerPrefs.HasKey(key + ":positionX") && PlayerPrefs.HasKey(key + ":positionY") && PlayerPrefs.HasKey(key + ":positionZ"))
                {
                    posx = PlayerPrefs.GetFloat(key + ":positionX");
                    posy = PlayerPrefs.GetFloat(key + ":positionY");
                    posz = PlayerPrefs.GetFloat(key + ":positionZ");
                    ExcavationObjData[ii].position = new Vector3(posx, posy, posz);
                }
                else
                {
                    ExcavationObjData[ii].position = new Vector3(0, 0, 0);
                }


                if (PlayerPrefs.HasKey(key + ":frame"))
                {
                    ExcavationObjData[ii].frame = PlayerPrefs.GetInt(key + ":frame");

                }
                else
                {
                    this.ExcavationObjData[ii].frame = -1;
                }
            }

        }
    }
    /// <summary>
    /// Groups the five sections. Replacing this object, as ClearSaveData does, resets them all at
    /// once.
    /// </summary>
    public class SaveData
    {
        // Save/Load請求はSaveData.Save() Load() で行う。この中でWhole.Save() などを順に呼んで、分担して分けて保存する
        public GameData.SaveData_Whole Whole = new GameData.SaveData_Whole();
        public GameData.SaveData_Option Option = new GameData.SaveData_Option();
        public GameData.SaveData_Collection Collection = new GameData.SaveData_Collection();
        public GameData.SaveData_ObjectData ObjectData = new GameData.SaveData_ObjectData();
        public GameData.SaveData_ItemData ItemData = new GameData.SaveData_ItemData();

        public SaveData()
        {
        }


        /// <summary>
        /// Each section writes its own keys. Whole and Option, ObjectData and ItemData go to
        /// PlayerPrefs, while Collection goes to the cloud store.
        /// </summary>
        public void Save()
        {
            // Whole goes first, so the NamePlate text is taken before anything else is written.
            Whole.Save();
            Option.Save();
            Collection.Save();
            ObjectData.Save();
            ItemData.Save();
        }

        public bool Load()
        {
            // On a first run with no keys, Whole.Load reports false, so the other sections are not
            // loaded and keep their constructor defaults.
            bool ret = Whole.Load();
            if (!ret) return false;  // ホワイトはほかの道具さへ書き込むので全体に影響する内容
            Option.Load();
            Collection.Load();
            ObjectData.Load();
            ItemData.Load();
            return ret;
        }
    }


}
