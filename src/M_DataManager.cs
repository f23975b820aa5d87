/*
 * Keeps one scene-wide copy of the player's save state and the static game tables, and mirrors
 * changes to encrypted ObscuredPrefs keys. Start loads the JSON tables from Resources. OnUserLoad
 * then either seeds a fresh save through InitData or rebuilds one through LoadData. Only after
 * that does Start wire the per-type dictionaries to the arrays and lists just created. Gameplay
 * code then calls the OnUpdate methods, most of which set one DBUser field and write its key at
 * once. Placed objects differ: their edits collect in memory and EditComplete writes them
 * together.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Keiwando.BigInteger;
using CodeStage.AntiCheat.ObscuredTypes;

public class M_DataManager : MonoBehaviour
{
    /// <summary>
    /// Holds the first M_DataManager that ran Awake; stays null until then.
    /// </summary>
    private static M_DataManager instance = null;

    /// <summary>
    /// The setter discards its value, so only Awake ever assigns the singleton. A caller that reads
    /// Instance before any Awake has run gets null.
    /// </summary>
    public static M_DataManager Instance
    {
        get
        {
            return instance;
        }
        set
        {
        }
    }

    /// <summary>
    /// The first component to wake becomes the singleton and runs AfterAwake. Any later one removes
    /// only itself with DestroyImmediate(this), so its GameObject and that object's other
    /// components stay in the scene.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            AfterAwake();
        }
        else
        {
            DestroyImmediate(this);
        }
    }

    /// <summary>
    /// In-memory save record. Each scalar and each array element has its own ObscuredPrefs key,
    /// written by InitData and the OnUpdate methods. The three dictionaries are never stored. Start
    /// fills them with references to the per-type arrays and lists, so a write through either name
    /// changes the same object.
    /// </summary>
    [Serializable]
    public class DBUser
    {
        public int visitCount;

        public bool isBGMMute;
        public bool isSFXMute;
        public bool isBuyNoAds;

        public LanguageType nowLanguage;

        /// <summary>
        /// Assigned only by GetNowVer from the stored startVer key; compared there with
        /// VarList.nowVer to derive isNewUser.
        /// </summary>
        public int startVer;

        /// <summary>
        /// Not stored as its own key. It is recomputed by GetNowVer during LoadData. On the
        /// InitData path nothing assigns it, so it keeps bool's default of false.
        /// </summary>
        public bool isNewUser;

        public bool isNowObjectActiveModeOn;
        public bool isCompleteTutorial;
        public int nowPackageState;
        public DateTime package0FinishTime;
        public DateTime package1FinishTime;
        public int nowCoinPerSecond;
        public DateTime gainGemFinshTime;
        public DateTime partyTimeFinshTime;
        public DateTime partyTimeEffectTime;
        public DateTime createBuffFinshTime1;
        public DateTime createBuffEffectTime1;

        public DateTime createBuffFinshTime2;
        public DateTime createBuffEffectTime2;// 남은 시간 표시
        public DateTime lastQuitTime; //이전에 게임 종료한 시각
        public DateTime enterGameTime; //들어온 시각
        /// <summary>
        /// Stored as its decimal string rather than an int key, so amounts above 2,147,483,647
        /// survive. For example, 5000000000 is written as that text and parsed back in LoadData by
        /// new BigInteger(string).
        /// </summary>
        public BigInteger nowCoin; // 현재 가지고 있는 코인
        public int nowCreateAnimal; //현재 생성한 동물의 숫자
        public int nowGem; //현재 가지고 있는 보석
        public int nowQuizProgress;
        public bool isNowQuizComplete;
        public bool isAutoCreate;
        public bool isAutoMerge;
        /// <summary>
        /// Empty until Start adds ANIMAL, FISH and SPECIAL entries that point at the three
        /// isShouldShowNew arrays below. EGG gets no entry, so indexing the map with it throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<LiveType, bool[]> isShouldShowNewLive = new Dictionary<LiveType, bool[]>();
        public bool[] isShouldShowNewAnimal; //생성 가능한 동물중 생성하지 않은 동물
        public bool[] isShouldShowNewFish; //생성 가능한 물고기중 생성하지 않은 물고기
        public bool[] isShouldShowNewSpecial; //생성 가능한 special 종류중 생성하지 않은 special 생물
        public int[] nowObjectCount; //각 오브젝트당 배치한 총 개수
        public int[] nowActiveObjectCount; //각 오브젝트당 현재 배치한 개수
        public int[] nowAnimalLevel;
        public int[] nowFishLevel;
        public int[] nowSpecialLevel;
        /// <summary>
        /// Filled in Start with the animal, fish and special level arrays, not copies of them.
        /// OnUpdateNowLiveLevel writes through this map and the named arrays see the change. EGG
        /// has no entry here.
        /// </summary>
        public Dictionary<LiveType, int[]> nowLiveLevel = new Dictionary<LiveType, int[]>();
        public int[] nowSkillLevel;
        public bool[] isShouldShowNewObject;
        public J_ActiveAchievementInfo[] nowAchievementProgress;
        public J_ActiveAchievementInfo[] nowDayAchievementProgress;

        /// <summary>
        /// Fixed at 2 elements, with skillCooltimeFinishTime fixed at 4, by both InitData and
        /// LoadData regardless of skillInfo.Length. The setters index straight into these arrays,
        /// so an index outside those ranges throws.
        /// </summary>
        public DateTime[] skillFinishTime;
        public DateTime[] skillCooltimeFinishTime;
        public int goldenPackageBuyCount;
        public int homeTreeLevelUsingDayAchievement;
        public int nowHomeTreeLevel; //현재 나무의 레벨
        public int nowHomeTreeMaxAnimalCountLevel; //최대 생성 애니멀 레벨
        public int nowHomeTreeMaxCreateCountLevel;//최대 동물 생성 레벨
        public int nowHomeTreeGaugeSpeedLevel; //게이지 속도 레벨
        public int nowHomeTreeAutoCreateLevel;//자동 생산 레벨
        public int nowHomeTreeAutoMergeLevel;
        public int nowHomeTreeMaxFishCountLevel; //최대 생성 fish 레벨
        public int nowHomeTreeFishCreateSpeedLevel; //fish 생성 속도
        public bool isFirstRiverOpen; //처음 강을 오픈했는지 유무
        /// <summary>
        /// LoadData appends saved entries to these lists instead of replacing them, so they must be
        /// empty when it runs. The add and remove methods keep each entry's index equal to its
        /// position in the list.
        /// </summary>
        public List<J_ActiveLiveInfo> nowActiveAnimal = new List<J_ActiveLiveInfo>(); //라운드중 현재 배치중인 애니멀
        public List<J_ActiveLiveInfo> nowActiveFish = new List<J_ActiveLiveInfo>(); //라운드중 현재 배치중인 가장 높은 레벨의 fish
        public List<J_ActiveLiveInfo> nowActiveSpecial = new List<J_ActiveLiveInfo>(); //라운드중 현재 배치중인 가장 높은 레벨의 special
        public List<J_ActiveLiveInfo> nowActiveEgg = new List<J_ActiveLiveInfo>(); //라운드중 현재 배치중인 알
        public List<J_ActiveObjectInfo> nowActiveObject = new List<J_ActiveObjectInfo>(); //라운드중 현재 배치중인 오브젝트
        /// <summary>
        /// Start fills this with the four lists above under ANIMAL, FISH, SPECIAL and EGG. The live
        /// placement methods work only through this map, and their changes land in those same list
        /// objects.
        /// </summary>
        public Dictionary<LiveType, List<J_ActiveLiveInfo>> nowActiveLive = new Dictionary<LiveType, List<J_ActiveLiveInfo>>();
        /// <summary>
        /// A short date string from ToShortDateString, whose format follows the current culture.
        /// Comparing it with another date only makes sense against a string produced the same way.
        /// </summary>
        public string lastDayAchievementDate; //마지막으로 일일 업적을 초기화한 날짜
        public int nowCreateAnimalOnce;
    }

    /// <summary>
    /// OnUserLoad replaces this object wholesale on the fresh-user path. A reference taken before
    /// Start finishes may therefore point at the discarded instance.
    /// </summary>
    public DBUser dbUser = new DBUser();

    /// <summary>
    /// Static tables parsed from Resources JSON in Start. They are null until then, and InitData
    /// and LoadData size the save arrays from their lengths.
    /// </summary>
    public J_QuizInfo[] quizInfo;
    public J_ContactPairInfo[] contactPairInfo;
    public J_SkillInfo[] skillInfo;
    public J_MixRecipe[] mixRecipeInfo;
    public J_LiveInfo[] animalInfo;
    public J_LiveInfo[] fishInfo;
    public J_LiveInfo[] specialInfo;
    public J_LiveInfo[] eggInfo;
    /// <summary>
    /// Unlike nowLiveLevel and isShouldShowNewLive, this map also has an EGG entry, pointing at
    /// eggInfo.
    /// </summary>
    public Dictionary<LiveType, J_LiveInfo[]> liveInfo = new Dictionary<LiveType, J_LiveInfo[]>();
    /// <summary>
    /// Only the first element of the parsed HomeTreeInfo array is kept.
    /// </summary>
    public J_HomeTreeInfo homeTreeInfo;
    public J_ObjectInfo[] objectInfo;
    public J_AchievementInfo[] achievementInfo;
    public J_AchievementInfo[] dayAchievementInfo;
    /// <summary>
    /// Maps an object index to the single live type and index whose happyObjectIndex lists it.
    /// Start builds it. When several lives list the same object, only the first one reached keeps
    /// the slot.
    /// </summary>
    public Dictionary<int, LiveTypeAndLiveIndex> effectLiveIndexFollowObjectIndex = new Dictionary<int, LiveTypeAndLiveIndex>();

    /// <summary>
    /// Seeds a first-run save and writes every key, so a later LoadData finds them. Every timer and
    /// buff end time starts at the current unbiased time, so each one has already run out. The
    /// table arrays must already be loaded, because objectInfo, animalInfo and the others supply
    /// the array sizes.
    /// </summary>
    public void InitData()
    {
        dbUser.partyTimeEffectTime = UnbiasedTime.Instance.Now();
        dbUser.partyTimeFinshTime = UnbiasedTime.Instance.Now();
        dbUser.createBuffFinshTime1 = UnbiasedTime.Instance.Now();
        dbUser.createBuffFinshTime2 = UnbiasedTime.Instance.Now();
        dbUser.createBuffEffectTime1 = UnbiasedTime.Instance.Now();
        dbUser.createBuffEffectTime2 = UnbiasedTime.Instance.Now();
        dbUser.gainGemFinshTime = UnbiasedTime.Instance.Now();
        dbUser.package0FinishTime = UnbiasedTime.Instance.Now();
        dbUser.package1FinishTime = UnbiasedTime.Instance.Now();
        dbUser.nowPackageState = 0;
        // A Korean system language gives KOREAN; any other system language gives ENGLISH.
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            dbUser.nowLanguage = LanguageType.KOREAN;
        }
        else
        {
            dbUser.nowLanguage = LanguageType.ENGLISH;
        }
        dbUser.isNowObjectActiveModeOn = true;
        dbUser.isCompleteTutorial = false;
        dbUser.isBGMMute = false;
        dbUser.isSFXMute = false;
        dbUser.isBuyNoAds = false;
        dbUser.visitCount = 0;
        dbUser.nowCoinPerSecond = 0;
        dbUser.nowCreateAnimal = 0;
        dbUser.nowCoin = 0; // 현재 가지고 있는 코인
        dbUser.nowGem = 0;
        dbUser.nowQuizProgress = 0;
        dbUser.isNowQuizComplete = false;
        dbUser.isAutoCreate = true;
        dbUser.isAutoMerge = true;
        dbUser.goldenPackageBuyCount = 0;
        dbUser.homeTreeLevelUsingDayAchievement = 2;
        dbUser.nowHomeTreeLevel = 1; //현재 나무의 레벨
        dbUser.nowHomeTreeMaxAnimalCountLevel = 1;
        dbUser.nowHomeTreeMaxCreateCountLevel = 1;
        dbUser.nowHomeTreeMaxFishCountLevel = 1;
        dbUser.nowHomeTreeGaugeSpeedLevel = 1;
        dbUser.nowHomeTreeAutoCreateLevel = 1;
        dbUser.nowHomeTreeAutoMergeLevel = 1;
        dbUser.nowHomeTreeFishCreateSpeedLevel = 1;
        dbUser.nowCreateAnimalOnce = 0;
        dbUser.isFirstRiverOpen = true;
        dbUser.lastQuitTime = UnbiasedTime.Instance.Now(); //종료 시간
        dbUser.enterGameTime = UnbiasedTime.Instance.Now(); //입장 시간
        // Stores yesterday's date, so on a first run it never equals today's ToShortDateString.
        // OnUpdateLastDayAchievementDate later replaces it with today's date.
        dbUser.lastDayAchievementDate = UnbiasedTime.Instance.Now().AddDays(-1).ToShortDateString();

        // Each flag and count array is sized from its table, so element i lines up with
        // objectInfo[i], animalInfo[i] and so on. The loops then write the default explicitly.
        dbUser.isShouldShowNewObject = new bool[objectInfo.Length];
        for (int i = 0; i < dbUser.isShouldShowNewObject.Length; i++)
        {
            dbUser.isShouldShowNewObject[i] = false;
        }
        dbUser.isShouldShowNewAnimal = new bool[animalInfo.Length]; //생성 가능한 동물중 생성하지 않은 동물
        for (int i = 0; i < dbUser.isShouldShowNewAnimal.Length; i++)
        {
            dbUser.isShouldShowNewAnimal[i] = false;
        }

        dbUser.isShouldShowNewFish = new bool[fishInfo.Length]; //생성 가능한 물고기중 생성하지 않은 물고기
        for (int i = 0; i < dbUser.isShouldShowNewFish.Length; i++)
        {
            dbUser.isShouldShowNewFish[i] = false;
        }

        dbUser.isShouldShowNewSpecial = new bool[specialInfo.Length];
        for (int i = 0; i < dbUser.isShouldShowNewSpecial.Length; i++)
        {
            dbUser.isShouldShowNewSpecial[i] = false;
        }

        // Skill levels start at 1, while the animal, fish and special levels below start at 0.
        dbUser.nowSkillLevel = new int[skillInfo.Length];
        for (int i = 0; i < dbUser.nowSkillLevel.Length; i++)
        {
            dbUser.nowSkillLevel[i] = 1;
        }

        dbUser.nowAnimalLevel = new int[animalInfo.Length];
        for (int i = 0; i < dbUser.nowAnimalLevel.Length; i++)
        {
            dbUser.nowAnimalLevel[i] = 0;
        }
        dbUser.nowFishLevel = new int[fishInfo.Length];
        for (int i = 0; i < dbUser.nowFishLevel.Length; i++)
        {
            dbUser.nowFishLevel[i] = 0;
        }
        dbUser.nowSpecialLevel = new int[specialInfo.Length];
        for (int i = 0; i < dbUser.nowSpecialLevel.Length; i++)
        {
            dbUser.nowSpecialLevel[i] = 0;
        }
        dbUser.nowObjectCount = new int[objectInfo.Length]; //각 오브젝트당 배치한 총 개수
        for (int i = 0; i < dbUser.nowObjectCount.Length; i++)
        {
            dbUser.nowObjectCount[i] = 0;
        }
        dbUser.nowActiveObjectCount = new int[objectInfo.Length]; //각 오브젝트당 현재 배치한 개수
        for (int i = 0; i < dbUser.nowActiveObjectCount.Length; i++)
        {
            dbUser.nowActiveObjectCount[i] = 0;
        }

        // Each achievement slot gets its own J_ActiveAchievementInfo with level 0 and progress 0.
        // Daily slots follow the same pattern, sized by dayAchievementInfo.
        dbUser.nowAchievementProgress = new J_ActiveAchievementInfo[achievementInfo.Length];
        for (int i = 0; i < dbUser.nowAchievementProgress.Length; i++)
        {
            dbUser.nowAchievementProgress[i] = new J_ActiveAchievementInfo();
            dbUser.nowAchievementProgress[i].nowLevel = 0;
            dbUser.nowAchievementProgress[i].nowProgressValue = 0;
        }
        dbUser.nowDayAchievementProgress = new J_ActiveAchievementInfo[dayAchievementInfo.Length];
        for (int i = 0; i < dbUser.nowDayAchievementProgress.Length; i++)
        {
            dbUser.nowDayAchievementProgress[i] = new J_ActiveAchievementInfo();
            dbUser.nowDayAchievementProgress[i].nowLevel = 0;
            dbUser.nowDayAchievementProgress[i].nowProgressValue = 0;
        }

        // These lengths are fixed at 2 and 4 and do not follow skillInfo.Length. Every element
        // starts at the current time.
        dbUser.skillFinishTime = new DateTime[2];
        for (int i = 0; i < dbUser.skillFinishTime.Length; i++)
        {
            dbUser.skillFinishTime[i] = UnbiasedTime.Instance.Now();
        }
        dbUser.skillCooltimeFinishTime = new DateTime[4];
        for (int i = 0; i < dbUser.skillCooltimeFinishTime.Length; i++)
        {
            dbUser.skillCooltimeFinishTime[i] = UnbiasedTime.Instance.Now();
        }






        // Persist phase. Each DateTime goes through ToBinary, a long that carries the ticks and
        // the DateTimeKind. That long is saved as decimal text and read back with Convert.ToInt64
        // and DateTime.FromBinary.
        for (int i = 0; i < dbUser.skillFinishTime.Length; i++)
        {
            ObscuredPrefs.SetString("skillFinishTime" + i, dbUser.skillFinishTime[i].ToBinary().ToString());
        }

        for (int i = 0; i < dbUser.skillCooltimeFinishTime.Length; i++)
        {
            ObscuredPrefs.SetString("skillCooltimeFinishTime" + i, dbUser.skillCooltimeFinishTime[i].ToBinary().ToString());
        }

        for (int i = 0; i < dbUser.nowSkillLevel.Length; i++)
        {
            ObscuredPrefs.SetInt("nowSkillLevel" + i, dbUser.nowSkillLevel[i]);
        }

        // Array elements are stored under the base name plus the index, e.g.
        // "isShouldShowNewObject0", "isShouldShowNewObject1". LoadData reads them back with the
        // same pattern.
        for (int i = 0; i < dbUser.isShouldShowNewObject.Length; i++)
        {
            ObscuredPrefs.SetBool("isShouldShowNewObject" + i, dbUser.isShouldShowNewObject[i]);
        }
        for (int i = 0; i < dbUser.isShouldShowNewAnimal.Length; i++)
        {
            ObscuredPrefs.SetBool("isShouldShowNewAnimal" + i, dbUser.isShouldShowNewAnimal[i]);
        }
        for (int i = 0; i < dbUser.isShouldShowNewFish.Length; i++)
        {
            ObscuredPrefs.SetBool("isShouldShowNewFish" + i, dbUser.isShouldShowNewFish[i]);
        }
        for (int i = 0; i < dbUser.isShouldShowNewSpecial.Length; i++)
        {
            ObscuredPrefs.SetBool("isShouldShowNewSpecial" + i, dbUser.isShouldShowNewSpecial[i]);
        }
        for (int i = 0; i < dbUser.nowAnimalLevel.Length; i++)
        {
            ObscuredPrefs.SetInt("nowAnimalLevel" + i, dbUser.nowAnimalLevel[i]);
        }
        for (int i = 0; i < dbUser.nowFishLevel.Length; i++)
        {
            ObscuredPrefs.SetInt("nowFishLevel" + i, dbUser.nowFishLevel[i]);
        }
        for (int i = 0; i < dbUser.nowSpecialLevel.Length; i++)
        {
            ObscuredPrefs.SetInt("nowSpecialLevel" + i, dbUser.nowSpecialLevel[i]);
        }
        for (int i = 0; i < dbUser.nowObjectCount.Length; i++)
        {
            ObscuredPrefs.SetInt("nowObjectCount" + i, dbUser.nowObjectCount[i]);
        }
        for (int i = 0; i < dbUser.nowActiveObjectCount.Length; i++)
        {
            ObscuredPrefs.SetInt("nowActiveObjectCount" + i, dbUser.nowActiveObjectCount[i]);
        }
        // Each achievement slot uses two keys, one for the level and one for the progress value,
        // with the index appended to each.
        for (int i = 0; i < dbUser.nowAchievementProgress.Length; i++)
        {
            ObscuredPrefs.SetInt("nowAchievementProgress_Level" + i, dbUser.nowAchievementProgress[i].nowLevel);
            ObscuredPrefs.SetInt("nowAchievementProgress_ProgressValue" + i, dbUser.nowAchievementProgress[i].nowProgressValue);
        }
        for (int i = 0; i < dbUser.nowDayAchievementProgress.Length; i++)
        {
            ObscuredPrefs.SetInt("nowDayAchievementProgress_Level" + i, dbUser.nowDayAchievementProgress[i].nowLevel);
            ObscuredPrefs.SetInt("nowDayAchievementProgress_ProgressValue" + i, dbUser.nowDayAchievementProgress[i].nowProgressValue);
        }


        ObscuredPrefs.SetString("package1FinishTime", dbUser.package1FinishTime.ToBinary().ToString());
        ObscuredPrefs.SetString("gainGemFinshTime", dbUser.gainGemFinshTime.ToBinary().ToString());
        ObscuredPrefs.SetString("partyTimeFinshTime", dbUser.partyTimeFinshTime.ToBinary().ToString());
        ObscuredPrefs.SetString("partyTimeEffectTime", dbUser.partyTimeEffectTime.ToBinary().ToString());
        ObscuredPrefs.SetString("createBuffFinshTime1", dbUser.createBuffFinshTime1.ToBinary().ToString());
        ObscuredPrefs.SetString("createBuffEffectTime1", dbUser.createBuffEffectTime1.ToBinary().ToString());
        ObscuredPrefs.SetString("createBuffFinshTime2", dbUser.createBuffFinshTime2.ToBinary().ToString());
        ObscuredPrefs.SetString("createBuffEffectTime2", dbUser.createBuffEffectTime2.ToBinary().ToString());
        ObscuredPrefs.SetString("package0FinishTime", dbUser.package0FinishTime.ToBinary().ToString());
        ObscuredPrefs.SetString("lastQuitTime", dbUser.lastQuitTime.ToBinary().ToString());
        ObscuredPrefs.SetString("enterGameTime", dbUser.enterGameTime.ToBinary().ToString());
        // On this path the DBUser is new, so these lists are empty and each placement key gets an
        // empty JSON array.
        ObscuredPrefs.SetString("nowActiveObject", JsonHelper.ToJson(dbUser.nowActiveObject.ToArray()));
        ObscuredPrefs.SetString("nowActiveAnimal", JsonHelper.ToJson(dbUser.nowActiveAnimal.ToArray()));
        ObscuredPrefs.SetString("nowActiveFish", JsonHelper.ToJson(dbUser.nowActiveFish.ToArray()));
        ObscuredPrefs.SetString("nowActiveSpecial", JsonHelper.ToJson(dbUser.nowActiveSpecial.ToArray()));
        ObscuredPrefs.SetString("nowActiveEgg", JsonHelper.ToJson(dbUser.nowActiveEgg.ToArray()));
        ObscuredPrefs.SetString("lastDayAchievementDate", dbUser.lastDayAchievementDate);
        ObscuredPrefs.SetBool("isNowObjectActiveModeOn", dbUser.isNowObjectActiveModeOn);
        ObscuredPrefs.SetBool("isCompleteTutorial", dbUser.isCompleteTutorial);
        ObscuredPrefs.SetBool("isBGMMute", dbUser.isBGMMute);
        ObscuredPrefs.SetBool("isSFXMute", dbUser.isSFXMute);
        ObscuredPrefs.SetBool("isBuyNoAds", dbUser.isBuyNoAds);
        ObscuredPrefs.SetInt("nowPackageState", dbUser.nowPackageState);
        ObscuredPrefs.SetInt("visitCount", dbUser.visitCount);
        ObscuredPrefs.SetInt("nowCoinPerSecond", dbUser.nowCoinPerSecond);
        // Written as the BigInteger's decimal string, matching the string parse in LoadData.
        ObscuredPrefs.SetString("nowCoin", dbUser.nowCoin.ToString());
        ObscuredPrefs.SetInt("nowGem", dbUser.nowGem);
        ObscuredPrefs.SetInt("nowCreateAnimal", dbUser.nowCreateAnimal);
        ObscuredPrefs.SetInt("nowQuizProgress", dbUser.nowQuizProgress);
        ObscuredPrefs.SetBool("isNowQuizComplete", dbUser.isNowQuizComplete);
        ObscuredPrefs.SetBool("isAutoCreate", dbUser.isAutoCreate);
        ObscuredPrefs.SetBool("isAutoMerge", dbUser.isAutoMerge);
        ObscuredPrefs.SetInt("nowHomeTreeLevel", dbUser.nowHomeTreeLevel);
        ObscuredPrefs.SetInt("goldenPackageBuyCount", dbUser.goldenPackageBuyCount);
        ObscuredPrefs.SetInt("homeTreeLevelUsingDayAchievement", dbUser.homeTreeLevelUsingDayAchievement);
        ObscuredPrefs.SetInt("nowHomeTreeMaxAnimalCountLevel", dbUser.nowHomeTreeMaxAnimalCountLevel);
        ObscuredPrefs.SetInt("nowHomeTreeMaxCreateCountLevel", dbUser.nowHomeTreeMaxCreateCountLevel);
        ObscuredPrefs.SetInt("nowHomeTreeMaxFishCountLevel", dbUser.nowHomeTreeMaxFishCountLevel);
        ObscuredPrefs.SetInt("nowHomeTreeGaugeSpeedLevel", dbUser.nowHomeTreeGaugeSpeedLevel);
        ObscuredPrefs.SetInt("nowHomeTreeAutoCreateLevel", dbUser.nowHomeTreeAutoCreateLevel);
        ObscuredPrefs.SetInt("nowHomeTreeAutoMergeLevel", dbUser.nowHomeTreeAutoMergeLevel);
        ObscuredPrefs.SetInt("nowHomeTreeFishCreateSpeedLevel", dbUser.nowHomeTreeFishCreateSpeedLevel);
        ObscuredPrefs.SetInt("nowCreateAnimalOnce", dbUser.nowCreateAnimalOnce);
        ObscuredPrefs.SetBool("isFirstRiverOpen", dbUser.isFirstRiverOpen);
        // The language enum is stored as its int value and cast back in LoadData.
        ObscuredPrefs.SetInt("nowLanguage", (int)dbUser.nowLanguage);
    }

    /// <summary>
    /// Rebuilds dbUser from stored keys. Arrays are reallocated at the current table sizes, so a
    /// table that grew since the save gets fallback values for its new tail. For example, 10 saved
    /// animal levels and 12 animals now: indices 10 and 11 find no key and become 0. Keys beyond a
    /// shrunken table are simply not read.
    /// </summary>
    public void LoadData()
    {
        dbUser.skillFinishTime = new DateTime[2];
        dbUser.skillCooltimeFinishTime = new DateTime[4];
        dbUser.nowSkillLevel = new int[skillInfo.Length];
        dbUser.isShouldShowNewObject = new bool[objectInfo.Length];
        dbUser.isShouldShowNewAnimal = new bool[animalInfo.Length];
        dbUser.isShouldShowNewFish = new bool[fishInfo.Length];
        dbUser.isShouldShowNewSpecial = new bool[specialInfo.Length];
        dbUser.nowAnimalLevel = new int[animalInfo.Length];
        dbUser.nowFishLevel = new int[fishInfo.Length];
        dbUser.nowSpecialLevel = new int[specialInfo.Length];
        dbUser.nowObjectCount = new int[objectInfo.Length];
        dbUser.nowActiveObjectCount = new int[objectInfo.Length];
        dbUser.nowAchievementProgress = new J_ActiveAchievementInfo[achievementInfo.Length];
        dbUser.nowDayAchievementProgress = new J_ActiveAchievementInfo[dayAchievementInfo.Length];
        // A missing timer key falls back to the current time, so that timer counts as already
        // finished.
        for (int i = 0; i < dbUser.skillFinishTime.Length; i++)
        {
            if (ObscuredPrefs.HasKey("skillFinishTime" + i))
            {
                // FromBinary reverses ToBinary. Convert.ToInt64 throws FormatException if the
                // stored text is not an integer.
                dbUser.skillFinishTime[i] = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("skillFinishTime" + i)));
            }
            else
            {
                dbUser.skillFinishTime[i] = UnbiasedTime.Instance.Now();
            }
        }
        for (int i = 0; i < dbUser.skillCooltimeFinishTime.Length; i++)
        {
            if (ObscuredPrefs.HasKey("skillCooltimeFinishTime" + i))
            {
                dbUser.skillCooltimeFinishTime[i] = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("skillCooltimeFinishTime" + i)));
            }
            else
            {
                dbUser.skillCooltimeFinishTime[i] = UnbiasedTime.Instance.Now();
            }
        }

        // A missing skill level falls back to 1, the same starting level InitData uses.
        for (int i = 0; i < dbUser.nowSkillLevel.Length; i++)
        {
            if (ObscuredPrefs.HasKey("nowSkillLevel" + i))
            {
                dbUser.nowSkillLevel[i] = ObscuredPrefs.GetInt("nowSkillLevel" + i);
            }
            else
            {
                dbUser.nowSkillLevel[i] = 1;
            }
        }

        for (int i = 0; i < dbUser.isShouldShowNewObject.Length; i++)
        {
            if (ObscuredPrefs.HasKey("isShouldShowNewObject" + i))
            {
                dbUser.isShouldShowNewObject[i] = ObscuredPrefs.GetBool("isShouldShowNewObject" + i);
            }
            else
            {
                dbUser.isShouldShowNewObject[i] = false;
            }
        }
        for (int i = 0; i < dbUser.isShouldShowNewAnimal.Length; i++)
        {
            if (ObscuredPrefs.HasKey("isShouldShowNewAnimal" + i))
            {
                dbUser.isShouldShowNewAnimal[i] = ObscuredPrefs.GetBool("isShouldShowNewAnimal" + i);
            }
            else
            {
                dbUser.isShouldShowNewAnimal[i] = false;
            }
        }
        for (int i = 0; i < dbUser.isShouldShowNewFish.Length; i++)
        {
            if (ObscuredPrefs.HasKey("isShouldShowNewFish" + i))
            {
                dbUser.isShouldShowNewFish[i] = ObscuredPrefs.GetBool("isShouldShowNewFish" + i);
            }
            else
            {
                dbUser.isShouldShowNewFish[i] = false;
            }
        }
        for (int i = 0; i < dbUser.isShouldShowNewSpecial.Length; i++)
        {
            if (ObscuredPrefs.HasKey("isShouldShowNewSpecial" + i))
            {
                dbUser.isShouldShowNewSpecial[i] = ObscuredPrefs.GetBool("isShouldShowNewSpecial" + i);
            }
            else
            {
                dbUser.isShouldShowNewSpecial[i] = false;
            }
        }
        for (int i = 0; i < dbUser.nowAnimalLevel.Length; i++)
        {
            if (ObscuredPrefs.HasKey("nowAnimalLevel" + i))
            {
                dbUser.nowAnimalLevel[i] = ObscuredPrefs.GetInt("nowAnimalLevel" + i);
            }
            else
            {
                dbUser.nowAnimalLevel[i] = 0;
            }
        }
        for (int i = 0; i < dbUser.nowFishLevel.Length; i++)
        {
            if (ObscuredPrefs.HasKey("nowFishLevel" + i))
            {
                dbUser.nowFishLevel[i] = ObscuredPrefs.GetInt("nowFishLevel" + i);
            }
            else
            {
                dbUser.nowFishLevel[i] = 0;
            }
        }
        for (int i = 0; i < dbUser.nowSpecialLevel.Length; i++)
        {
            if (ObscuredPrefs.HasKey("nowSpecialLevel" + i))
            {
                dbUser.nowSpecialLevel[i] = ObscuredPrefs.GetInt("nowSpecialLevel" + i);
            }
            else
            {
                dbUser.nowSpecialLevel[i] = 0;
            }
        }
        for (int i = 0; i < dbUser.nowObjectCount.Length; i++)
        {
            if (ObscuredPrefs.HasKey("nowObjectCount" + i))
            {
                dbUser.nowObjectCount[i] = ObscuredPrefs.GetInt("nowObjectCount" + i);
            }
            else
            {
                dbUser.nowObjectCount[i] = 0;
            }
        }
        for (int i = 0; i < dbUser.nowActiveObjectCount.Length; i++)
        {
            if (ObscuredPrefs.HasKey("nowActiveObjectCount" + i))
            {
                dbUser.nowActiveObjectCount[i] = ObscuredPrefs.GetInt("nowActiveObjectCount" + i);
            }
            else
            {
                dbUser.nowActiveObjectCount[i] = 0;
            }
        }
        // A fresh J_ActiveAchievementInfo is created per slot before either field is read. Each
        // field falls back to 0 on its own.
        for (int i = 0; i < dbUser.nowAchievementProgress.Length; i++)
        {
            dbUser.nowAchievementProgress[i] = new J_ActiveAchievementInfo();
            if (ObscuredPrefs.HasKey("nowAchievementProgress_Level" + i))
            {
                dbUser.nowAchievementProgress[i].nowLevel = ObscuredPrefs.GetInt("nowAchievementProgress_Level" + i);
            }
            else
            {
                dbUser.nowAchievementProgress[i].nowLevel = 0;
            }
            if (ObscuredPrefs.HasKey("nowAchievementProgress_ProgressValue" + i))
            {
                dbUser.nowAchievementProgress[i].nowProgressValue = ObscuredPrefs.GetInt("nowAchievementProgress_ProgressValue" + i);
            }
            else
            {
                dbUser.nowAchievementProgress[i].nowProgressValue = 0;
            }
        }
        for (int i = 0; i < dbUser.nowDayAchievementProgress.Length; i++)
        {
            dbUser.nowDayAchievementProgress[i] = new J_ActiveAchievementInfo();
            if (ObscuredPrefs.HasKey("nowDayAchievementProgress_Level" + i))
            {
                dbUser.nowDayAchievementProgress[i].nowLevel = ObscuredPrefs.GetInt("nowDayAchievementProgress_Level" + i);
            }
            else
            {
                dbUser.nowDayAchievementProgress[i].nowLevel = 0;
            }
            if (ObscuredPrefs.HasKey("nowDayAchievementProgress_ProgressValue" + i))
            {
                dbUser.nowDayAchievementProgress[i].nowProgressValue = ObscuredPrefs.GetInt("nowDayAchievementProgress_ProgressValue" + i);
            }
            else
            {
                dbUser.nowDayAchievementProgress[i].nowProgressValue = 0;
            }
        }
        // Appends to nowActiveObject, which must be empty on entry. A second call on the same
        // dbUser would duplicate every entry.
        if (ObscuredPrefs.HasKey("nowActiveObject"))
        {
            J_ActiveObjectInfo[] tmpActiveObjectInfo = JsonHelper.FromJson<J_ActiveObjectInfo>(ObscuredPrefs.GetString("nowActiveObject"));
            for (int i = 0; i < tmpActiveObjectInfo.Length; i++)
            {
                dbUser.nowActiveObject.Add(tmpActiveObjectInfo[i]);
            }
        }
        // The animal, fish, special and egg lists are restored the same way. Start links them into
        // nowActiveLive after this method returns.
        if (ObscuredPrefs.HasKey("nowActiveAnimal"))
        {
            J_ActiveLiveInfo[] tmpActiveLiveInfo = JsonHelper.FromJson<J_ActiveLiveInfo>(ObscuredPrefs.GetString("nowActiveAnimal"));
            for (int i = 0; i < tmpActiveLiveInfo.Length; i++)
            {
                dbUser.nowActiveAnimal.Add(tmpActiveLiveInfo[i]);
            }
        }
        if (ObscuredPrefs.HasKey("nowActiveFish"))
        {
            J_ActiveLiveInfo[] tmpActiveLiveInfo = JsonHelper.FromJson<J_ActiveLiveInfo>(ObscuredPrefs.GetString("nowActiveFish"));
            for (int i = 0; i < tmpActiveLiveInfo.Length; i++)
            {
                dbUser.nowActiveFish.Add(tmpActiveLiveInfo[i]);
            }
        }
        if (ObscuredPrefs.HasKey("nowActiveSpecial"))
        {
            J_ActiveLiveInfo[] tmpActiveLiveInfo = JsonHelper.FromJson<J_ActiveLiveInfo>(ObscuredPrefs.GetString("nowActiveSpecial"));
            for (int i = 0; i < tmpActiveLiveInfo.Length; i++)
            {
                dbUser.nowActiveSpecial.Add(tmpActiveLiveInfo[i]);
            }
        }
        if (ObscuredPrefs.HasKey("nowActiveEgg"))
        {
            J_ActiveLiveInfo[] tmpActiveLiveInfo = JsonHelper.FromJson<J_ActiveLiveInfo>(ObscuredPrefs.GetString("nowActiveEgg"));
            for (int i = 0; i < tmpActiveLiveInfo.Length; i++)
            {
                dbUser.nowActiveEgg.Add(tmpActiveLiveInfo[i]);
            }
        }

        // Each package, gem, party-time and buff timestamp falls back to now when its key is
        // absent.
        if (ObscuredPrefs.HasKey("package1FinishTime"))
        {
            dbUser.package1FinishTime = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("package1FinishTime")));
        }
        else
        {
            dbUser.package1FinishTime = UnbiasedTime.Instance.Now();
        }
        if (ObscuredPrefs.HasKey("package0FinishTime"))
        {
            dbUser.package0FinishTime = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("package0FinishTime")));
        }
        else
        {
            dbUser.package0FinishTime = UnbiasedTime.Instance.Now();
        }

        if (ObscuredPrefs.HasKey("gainGemFinshTime"))
        {
            dbUser.gainGemFinshTime = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("gainGemFinshTime")));
        }
        else
        {
            dbUser.gainGemFinshTime = UnbiasedTime.Instance.Now();
        }

        if (ObscuredPrefs.HasKey("partyTimeFinshTime"))
        {
            dbUser.partyTimeFinshTime = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("partyTimeFinshTime")));
        }
        else
        {
            dbUser.partyTimeFinshTime = UnbiasedTime.Instance.Now();
        }
        if (ObscuredPrefs.HasKey("partyTimeEffectTime"))
        {
            dbUser.partyTimeEffectTime = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("partyTimeEffectTime")));
        }
        else
        {
            dbUser.partyTimeEffectTime = UnbiasedTime.Instance.Now();
        }
        if (ObscuredPrefs.HasKey("createBuffEffectTime1"))
        {
            dbUser.createBuffEffectTime1 = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("createBuffEffectTime1")));
        }
        else
        {
            dbUser.createBuffEffectTime1 = UnbiasedTime.Instance.Now();
        }
        if (ObscuredPrefs.HasKey("createBuffFinshTime1"))
        {
            dbUser.createBuffFinshTime1 = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("createBuffFinshTime1")));
        }
        else
        {
            dbUser.createBuffFinshTime1 = UnbiasedTime.Instance.Now();
        }
        if (ObscuredPrefs.HasKey("createBuffEffectTime2"))
        {
            dbUser.createBuffEffectTime2 = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("createBuffEffectTime2")));
        }
        else
        {
            dbUser.createBuffEffectTime2 = UnbiasedTime.Instance.Now();
        }
        if (ObscuredPrefs.HasKey("createBuffFinshTime2"))
        {
            dbUser.createBuffFinshTime2 = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("createBuffFinshTime2")));
        }
        else
        {
            dbUser.createBuffFinshTime2 = UnbiasedTime.Instance.Now();
        }
        if (ObscuredPrefs.HasKey("lastQuitTime"))
        {
            dbUser.lastQuitTime = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("lastQuitTime")));
        }
        else
        {
            dbUser.lastQuitTime = UnbiasedTime.Instance.Now();
        }
        if (ObscuredPrefs.HasKey("enterGameTime"))
        {
            dbUser.enterGameTime = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("enterGameTime")));
        }
        else
        {
            dbUser.enterGameTime = UnbiasedTime.Instance.Now();
        }

        //일일 업적 날짜 초기화
        if (ObscuredPrefs.HasKey("lastDayAchievementDate"))
        {
            dbUser.lastDayAchievementDate = ObscuredPrefs.GetString("lastDayAchievementDate");
        }
        else
        {
            // A missing date falls back to yesterday and is written back at once, so the key
            // exists from here on.
            dbUser.lastDayAchievementDate = UnbiasedTime.Instance.Now().AddDays(-1).ToShortDateString();
            ObscuredPrefs.SetString("lastDayAchievementDate", dbUser.lastDayAchievementDate);
        }

        // Read without a presence check, unlike the keys around them. InitData writes each of
        // these keys.
        dbUser.isNowObjectActiveModeOn = ObscuredPrefs.GetBool("isNowObjectActiveModeOn");
        dbUser.isCompleteTutorial = ObscuredPrefs.GetBool("isCompleteTutorial");
        dbUser.isBGMMute = ObscuredPrefs.GetBool("isBGMMute");
        dbUser.isSFXMute = ObscuredPrefs.GetBool("isSFXMute");
        dbUser.isBuyNoAds = ObscuredPrefs.GetBool("isBuyNoAds");
        dbUser.visitCount = ObscuredPrefs.GetInt("visitCount");
        dbUser.nowPackageState = ObscuredPrefs.GetInt("nowPackageState");
        // The fallback 0 is written back, so the key exists from here on.
        if (ObscuredPrefs.HasKey("nowCreateAnimal")) //현재 생성한 동물의 숫자
        {
            dbUser.nowCreateAnimal = ObscuredPrefs.GetInt("nowCreateAnimal");
        }
        else
        {
            dbUser.nowCreateAnimal = 0;
            ObscuredPrefs.SetInt("nowCreateAnimal", dbUser.nowCreateAnimal);
        }
        // Parses the decimal string written by InitData or OnUpdateNowCoin.
        dbUser.nowCoin = new BigInteger(ObscuredPrefs.GetString("nowCoin"));
        dbUser.nowGem = ObscuredPrefs.GetInt("nowGem");
        dbUser.nowQuizProgress = ObscuredPrefs.GetInt("nowQuizProgress");
        dbUser.isNowQuizComplete = ObscuredPrefs.GetBool("isNowQuizComplete");
        dbUser.isAutoCreate = ObscuredPrefs.GetBool("isAutoCreate"); //자동 생성 유무
        // A missing key means auto merge is on, and that true is stored at once.
        if (ObscuredPrefs.HasKey("isAutoMerge")) //자동 합성 유무
        {
            dbUser.isAutoMerge = ObscuredPrefs.GetBool("isAutoMerge");
        }
        else
        {
            dbUser.isAutoMerge = true;
            ObscuredPrefs.SetBool("isAutoMerge", dbUser.isAutoMerge);
        }
        dbUser.nowHomeTreeLevel = ObscuredPrefs.GetInt("nowHomeTreeLevel"); //현재 나무의 레벨

        if (ObscuredPrefs.HasKey("goldenPackageBuyCount"))
        {
            dbUser.goldenPackageBuyCount = ObscuredPrefs.GetInt("goldenPackageBuyCount");
        }
        else
        {
            dbUser.goldenPackageBuyCount = 0;
        }

        // The fallback here is 1 and it is not written back; only
        // OnUpdateHomeTreeLevelUsingDayAchievement stores a new value.
        if (ObscuredPrefs.HasKey("homeTreeLevelUsingDayAchievement"))
        {
            dbUser.homeTreeLevelUsingDayAchievement = ObscuredPrefs.GetInt("homeTreeLevelUsingDayAchievement");
        }
        else
        {
            dbUser.homeTreeLevelUsingDayAchievement = 1;
        }

        dbUser.nowHomeTreeMaxAnimalCountLevel = ObscuredPrefs.GetInt("nowHomeTreeMaxAnimalCountLevel"); //최대 생성 애니멀 레벨
        dbUser.nowHomeTreeMaxCreateCountLevel = ObscuredPrefs.GetInt("nowHomeTreeMaxCreateCountLevel");//최대 동물 생성 레벨
        dbUser.nowHomeTreeMaxFishCountLevel = ObscuredPrefs.GetInt("nowHomeTreeMaxFishCountLevel");//최대 생성 fish 레벨
        dbUser.nowHomeTreeGaugeSpeedLevel = ObscuredPrefs.GetInt("nowHomeTreeGaugeSpeedLevel"); //게이지 속도 레벨
        dbUser.nowHomeTreeAutoCreateLevel = ObscuredPrefs.GetInt("nowHomeTreeAutoCreateLevel");//자동 생산 레벨
        // A missing auto-merge level falls back to 1 and is stored at once.
        if (ObscuredPrefs.HasKey("nowHomeTreeAutoMergeLevel"))
        {
            dbUser.nowHomeTreeAutoMergeLevel = ObscuredPrefs.GetInt("nowHomeTreeAutoMergeLevel");
        }
        else
        {
            dbUser.nowHomeTreeAutoMergeLevel = 1;
            ObscuredPrefs.SetInt("nowHomeTreeAutoMergeLevel", dbUser.nowHomeTreeAutoMergeLevel);
        }
        dbUser.nowHomeTreeFishCreateSpeedLevel = ObscuredPrefs.GetInt("nowHomeTreeFishCreateSpeedLevel"); //fish 생성 속도
        dbUser.nowCreateAnimalOnce = ObscuredPrefs.GetInt("nowCreateAnimalOnce");
        dbUser.isFirstRiverOpen = ObscuredPrefs.GetBool("isFirstRiverOpen"); //처음 강을 오픈했는지 유무

        dbUser.nowCoinPerSecond = ObscuredPrefs.GetInt("nowCoinPerSecond");

        // The stored int is cast straight to LanguageType without a range check.
        dbUser.nowLanguage = (LanguageType)ObscuredPrefs.GetInt("nowLanguage");
        // Calling GetNowVer also creates the startVer key if it is absent.
        dbUser.isNewUser = GetNowVer();


    }

    /// <summary>
    /// Deletes every ObscuredPrefs key but leaves dbUser in memory unchanged. With visitCount gone,
    /// the next OnUserLoad takes the InitData path.
    /// </summary>
    public void DataClear() //유저 초기화
    {
        ObscuredPrefs.DeleteAll(); //일단 데이터 강제 삭제
    }

    /// <summary>
    /// The sound manager is updated first. Then isBgm picks whether the BGM flag or the SFX flag is
    /// stored.
    /// </summary>
    public void OnUpdateSoundMute(bool isBgm, bool isMute)
    {
        M_SoundManager.Instance.MuteControl(isBgm, isMute);
        if (isBgm)
        {
            dbUser.isBGMMute = isMute;
            ObscuredPrefs.SetBool("isBGMMute", dbUser.isBGMMute);
        }
        else
        {
            dbUser.isSFXMute = isMute;
            ObscuredPrefs.SetBool("isSFXMute", dbUser.isSFXMute);
        }
    }

    public void OnUpdateNowLanguage(LanguageType param)
    {
        dbUser.nowLanguage = param;
        ObscuredPrefs.SetInt("nowLanguage", (int)dbUser.nowLanguage);
    }

    public void OnUpdateIsNowObjectActiveModeOn(bool param)
    {
        dbUser.isNowObjectActiveModeOn = param;
        ObscuredPrefs.SetBool("isNowObjectActiveModeOn", dbUser.isNowObjectActiveModeOn);
    }

    /// <summary>
    /// Stores today's short date, replacing the yesterday value seeded by InitData or LoadData.
    /// </summary>
    public void OnUpdateLastDayAchievementDate()
    {
        dbUser.lastDayAchievementDate = UnbiasedTime.Instance.Now().ToShortDateString();
        ObscuredPrefs.SetString("lastDayAchievementDate", dbUser.lastDayAchievementDate);
    }

    public void OnUpdateIsAutoCreate(bool param)
    {
        dbUser.isAutoCreate = param;
        ObscuredPrefs.SetBool("isAutoCreate", dbUser.isAutoCreate);
    }
    public void OnUpdateIsAutoMerge(bool param)
    {
        dbUser.isAutoMerge = param;
        ObscuredPrefs.SetBool("isAutoMerge", dbUser.isAutoMerge);
    }

    /// <summary>
    /// One-way: this only ever sets the flag to true. Once stored, OnUserLoad takes the LoadData
    /// path as long as visitCount exists too.
    /// </summary>
    public void OnUpdateIsCompleteTutorial()
    {
        dbUser.isCompleteTutorial = true;
        ObscuredPrefs.SetBool("isCompleteTutorial", dbUser.isCompleteTutorial);
    }

    public void OnUpdateIsNowQuizComplete(bool param)
    {
        dbUser.isNowQuizComplete = param;
        ObscuredPrefs.SetBool("isNowQuizComplete", dbUser.isNowQuizComplete);
    }

    /// <summary>
    /// Advances quiz progress by exactly one per call and stores the new count.
    /// </summary>
    public void OnUpdateNowQuizProgress()
    {
        dbUser.nowQuizProgress++;
        ObscuredPrefs.SetInt("nowQuizProgress", dbUser.nowQuizProgress);
    }

    public void OnUpdateNowPackageState(int param)
    {
        dbUser.nowPackageState = param;
        ObscuredPrefs.SetInt("nowPackageState", dbUser.nowPackageState);
    }

    public void OnUpdateNowCoinPerSecond(int param)
    {
        dbUser.nowCoinPerSecond = param;
        ObscuredPrefs.SetInt("nowCoinPerSecond", dbUser.nowCoinPerSecond);
    }

    /// <summary>
    /// Stamps the current unbiased time. OnUpdateEnterGameTime does the same for the entry time.
    /// </summary>
    public void OnUpdateLastQuitTime()
    {
        dbUser.lastQuitTime = UnbiasedTime.Instance.Now();
        ObscuredPrefs.SetString("lastQuitTime", dbUser.lastQuitTime.ToBinary().ToString());
    }

    public void OnUpdateEnterGameTime()
    {
        dbUser.enterGameTime = UnbiasedTime.Instance.Now();
        ObscuredPrefs.SetString("enterGameTime", dbUser.enterGameTime.ToBinary().ToString());
    }

    /// <summary>
    /// Each timer setter stores the given time as-is; no check compares it with the current time.
    /// </summary>
    public void OnUpdatePackage0FinishTime(DateTime param)
    {
        dbUser.package0FinishTime = param;
        ObscuredPrefs.SetString("package0FinishTime", dbUser.package0FinishTime.ToBinary().ToString());
    }

    public void OnUpdateGainGemFinishTime(DateTime param)
    {
        dbUser.gainGemFinshTime = param;
        ObscuredPrefs.SetString("gainGemFinshTime", dbUser.gainGemFinshTime.ToBinary().ToString());
    }

    public void OnUpdatePartyTimeFinishTime(DateTime param)
    {
        dbUser.partyTimeFinshTime = param;
        ObscuredPrefs.SetString("partyTimeFinshTime", dbUser.partyTimeFinshTime.ToBinary().ToString());
    }
    public void OnUpdatePartyTimeEffectTime(DateTime param)
    {
        dbUser.partyTimeEffectTime = param;
        ObscuredPrefs.SetString("partyTimeEffectTime", dbUser.partyTimeEffectTime.ToBinary().ToString());
    }
    /// <summary>
    /// Only indices 1 and 2 have fields. Any other value changes nothing and raises no error.
    /// OnUpdateCreateBuffEffectTime follows the same rule.
    /// </summary>
    public void OnUpdateCreateBuffFinshTime(int tmpIndex, DateTime param)
    {
        if (tmpIndex == 1)
        {
            dbUser.createBuffFinshTime1 = param;
            ObscuredPrefs.SetString("createBuffFinshTime1", dbUser.createBuffFinshTime1.ToBinary().ToString());
        }
        else if (tmpIndex == 2)
        {
            dbUser.createBuffFinshTime2 = param;
            ObscuredPrefs.SetString("createBuffFinshTime2", dbUser.createBuffFinshTime2.ToBinary().ToString());
        }
    }
    public void OnUpdateCreateBuffEffectTime(int tmpIndex, DateTime param)
    {
        if (tmpIndex == 1)
        {
            dbUser.createBuffEffectTime1 = param;
            ObscuredPrefs.SetString("createBuffEffectTime1", dbUser.createBuffEffectTime1.ToBinary().ToString());
        }
        else if (tmpIndex == 2)
        {
            dbUser.createBuffEffectTime2 = param;
            ObscuredPrefs.SetString("createBuffEffectTime2", dbUser.createBuffEffectTime2.ToBinary().ToString());
        }
    }
    public void OnUpdatePackage1FinishTime(DateTime param)
    {
        dbUser.package1FinishTime = param;
        ObscuredPrefs.SetString("package1FinishTime", dbUser.package1FinishTime.ToBinary().ToString());
    }
    /// <summary>
    /// Replaces the balance rather than adding to it, so the caller passes the new total.
    /// </summary>
    public void OnUpdateNowCoin(BigInteger tmpNowCoin)
    {
        dbUser.nowCoin = tmpNowCoin;
        ObscuredPrefs.SetString("nowCoin", dbUser.nowCoin.ToString());
    }
    public void OnUpdateNowGem(int tmpNowGem)
    {
        dbUser.nowGem = tmpNowGem;
        ObscuredPrefs.SetInt("nowGem", dbUser.nowGem);
    }
    public void OnUpdateNowCreateAnimal(int tmpNowCreateAnimal)
    {
        dbUser.nowCreateAnimal = tmpNowCreateAnimal;
        ObscuredPrefs.SetInt("nowCreateAnimal", dbUser.nowCreateAnimal);
    }
    public void OnUpdateNowCreateAnimalOnce(int tmpNowCreateAnimalOnce)
    {
        dbUser.nowCreateAnimalOnce = tmpNowCreateAnimalOnce;
        ObscuredPrefs.SetInt("nowCreateAnimalOnce", dbUser.nowCreateAnimalOnce);
    }
    /// <summary>
    /// Returns true at the first flagged element and false for an all-false or empty array. Only
    /// ANIMAL, FISH and SPECIAL are valid; any other type has no dictionary entry and throws.
    /// </summary>
    public bool GetExistShouldShowNewType(LiveType tmpType)
    {
        for (int i = 0; i < dbUser.isShouldShowNewLive[tmpType].Length; i++)
        {
            if (dbUser.isShouldShowNewLive[tmpType][i])
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Goes element by element through OnUpdateIsShouldShowNewLive, so each index stores its own
    /// key. For example, 20 animals means 20 writes.
    /// </summary>
    public void OnUpdateIsShouldShowNewType(LiveType tmpType, bool tmpIsShouldShowNew)
    {
        for (int i = 0; i < dbUser.isShouldShowNewLive[tmpType].Length; i++)
        {
            OnUpdateIsShouldShowNewLive(tmpType, i, tmpIsShouldShowNew);
        }
    }
    /// <summary>
    /// The dictionary write also changes the named array, because both refer to the same object.
    /// The switch has no EGG case, and EGG would already throw at the dictionary lookup.
    /// </summary>
    public void OnUpdateIsShouldShowNewLive(LiveType tmpType, int tmpIndex, bool tmpIsShouldShowNew)
    {
        dbUser.isShouldShowNewLive[tmpType][tmpIndex] = tmpIsShouldShowNew;


        switch (tmpType)
        {
            case LiveType.ANIMAL:
                ObscuredPrefs.SetBool("isShouldShowNewAnimal" + tmpIndex, tmpIsShouldShowNew);
                break;
            case LiveType.FISH:
                ObscuredPrefs.SetBool("isShouldShowNewFish" + tmpIndex, tmpIsShouldShowNew);
                break;
            case LiveType.SPECIAL:
                ObscuredPrefs.SetBool("isShouldShowNewSpecial" + tmpIndex, tmpIsShouldShowNew);
                break;
        }
    }

    /// <summary>
    /// Loops to objectInfo.Length, which matches isShouldShowNewObject only because both arrays are
    /// sized from objectInfo.
    /// </summary>
    public bool IsShouldShowNewbject()
    {
        for (int i = 0; i < objectInfo.Length; i++)
        {
            if (dbUser.isShouldShowNewObject[i])
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Returns true when any object of the given type is still flagged as new.
    /// </summary>
    public bool IsShouldShowNewbjectType(ObjectType tmpType)
    {
        for (int i = 0; i < objectInfo.Length; i++)
        {
            if (dbUser.isShouldShowNewObject[i] && objectInfo[i].objectType.Equals(tmpType))
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Writes only entries that are of the given type and whose flag differs, so unchanged keys are
    /// not rewritten.
    /// </summary>
    public void OnUpdateIsShouldShowNewObjectType(ObjectType tmpType, bool tmpIsShouldShowNew)
    {
        for (int i = 0; i < objectInfo.Length; i++)
        {
            if (objectInfo[i].objectType.Equals(tmpType) && dbUser.isShouldShowNewObject[i] != tmpIsShouldShowNew)
            {
                OnUpdateIsShouldShowNewObject(i, tmpIsShouldShowNew);
            }
        }
    }
    public void OnUpdateIsShouldShowNewObject(int tmpIndex, bool tmpIsShouldShowNew)
    {
        dbUser.isShouldShowNewObject[tmpIndex] = tmpIsShouldShowNew;
        ObscuredPrefs.SetBool("isShouldShowNewObject" + tmpIndex, tmpIsShouldShowNew);
    }

    /// <summary>
    /// Stores under the key prefix for the type. The dictionary has no EGG entry, so an EGG call
    /// throws before reaching the switch.
    /// </summary>
    public void OnUpdateNowLiveLevel(LiveType tmpType, int tmpIndex, int tmpNowLevel)
    {
        dbUser.nowLiveLevel[tmpType][tmpIndex] = tmpNowLevel;

        switch (tmpType)
        {
            case LiveType.ANIMAL:
                ObscuredPrefs.SetInt("nowAnimalLevel" + tmpIndex, tmpNowLevel);
                break;
            case LiveType.FISH:
                ObscuredPrefs.SetInt("nowFishLevel" + tmpIndex, tmpNowLevel);
                break;
            case LiveType.SPECIAL:
                ObscuredPrefs.SetInt("nowSpecialLevel" + tmpIndex, tmpNowLevel);
                break;
        }
    }

    /// <summary>
    /// tmpIndex must be 0 or 1 here, and 0 to 3 in OnUpdateSkillCooltimeFinishTime, the fixed array
    /// sizes.
    /// </summary>
    public void OnUpdateSkillFinishTime(int tmpIndex, DateTime tmpTime)
    {
        dbUser.skillFinishTime[tmpIndex] = tmpTime;
        ObscuredPrefs.SetString("skillFinishTime" + tmpIndex, tmpTime.ToBinary().ToString());
    }
    public void OnUpdateSkillCooltimeFinishTime(int tmpIndex, DateTime tmpTime)
    {
        dbUser.skillCooltimeFinishTime[tmpIndex] = tmpTime;
        ObscuredPrefs.SetString("skillCooltimeFinishTime" + tmpIndex, tmpTime.ToBinary().ToString());
    }

    /// <summary>
    /// Adds one to the total number of placements of this object type. Removal never lowers it;
    /// OnUpdateNowInactiveObject lowers only nowActiveObjectCount.
    /// </summary>
    public void OnUpdateNowObjectCount(int tmpIndex)
    {
        dbUser.nowObjectCount[tmpIndex] += 1;
        ObscuredPrefs.SetInt("nowObjectCount" + tmpIndex, dbUser.nowObjectCount[tmpIndex]);
    }

    /// <summary>
    /// Resets both the progress value and the level of every daily slot to 0, storing each key as
    /// it goes.
    /// </summary>
    public void OnUpdateNowDayAchievementClear()
    {
        for (int i = 0; i < dayAchievementInfo.Length; i++)
        {
            dbUser.nowDayAchievementProgress[i].nowProgressValue = 0;
            ObscuredPrefs.SetInt("nowDayAchievementProgress_ProgressValue" + i, dbUser.nowDayAchievementProgress[i].nowProgressValue);
            dbUser.nowDayAchievementProgress[i].nowLevel = 0;
            ObscuredPrefs.SetInt("nowDayAchievementProgress_Level" + i, dbUser.nowDayAchievementProgress[i].nowLevel);
        }
    }

    /// <summary>
    /// Raises the level by exactly one; the daily version below does the same for its own array.
    /// </summary>
    public void OnUpdateNowAchievementProgress_Level(int tmpIndex)
    {
        dbUser.nowAchievementProgress[tmpIndex].nowLevel += 1;
        ObscuredPrefs.SetInt("nowAchievementProgress_Level" + tmpIndex, dbUser.nowAchievementProgress[tmpIndex].nowLevel);
    }
    public void OnUpdateNowDayAchievementProgress_Level(int tmpIndex)
    {
        dbUser.nowDayAchievementProgress[tmpIndex].nowLevel += 1;
        ObscuredPrefs.SetInt("nowDayAchievementProgress_Level" + tmpIndex, dbUser.nowDayAchievementProgress[tmpIndex].nowLevel);
    }

    /// <summary>
    /// Sets an absolute progress value rather than adding to the stored one.
    /// </summary>
    public void OnUpdateNowAchievementProgress_ProgressValue(int tmpIndex, int tmpValue)
    {
        dbUser.nowAchievementProgress[tmpIndex].nowProgressValue = tmpValue;
        ObscuredPrefs.SetInt("nowAchievementProgress_ProgressValue" + tmpIndex, dbUser.nowAchievementProgress[tmpIndex].nowProgressValue);
    }
    public void OnUpdateNowDayAchievementProgress_ProgressValue(int tmpIndex, int tmpValue)
    {
        dbUser.nowDayAchievementProgress[tmpIndex].nowProgressValue = tmpValue;
        ObscuredPrefs.SetInt("nowDayAchievementProgress_ProgressValue" + tmpIndex, dbUser.nowDayAchievementProgress[tmpIndex].nowProgressValue);
    }

    /// <summary>
    /// One-way: sets the flag to false and stores it.
    /// </summary>
    public void OnUpdateIsFirstRiverOpen()
    {
        dbUser.isFirstRiverOpen = false;
        ObscuredPrefs.SetBool("isFirstRiverOpen", dbUser.isFirstRiverOpen);
    }
    /// <summary>
    /// Object-table indices whose nowActiveObjectCount changed since the last EditComplete. Kept
    /// free of duplicates so each count key is written once per flush.
    /// </summary>
    List<int> updateEditObjectIndex = new List<int>();
    /// <summary>
    /// Flushes edit mode: writes the changed per-type counts and the whole placement list, then
    /// empties the pending set. Without this call, placement edits made since the last flush are
    /// not stored.
    /// </summary>
    public void EditComplete()
    {
        for (int i = 0; i < updateEditObjectIndex.Count; i++)
        {
            ObscuredPrefs.SetInt("nowActiveObjectCount" + updateEditObjectIndex[i], dbUser.nowActiveObjectCount[updateEditObjectIndex[i]]);
        }
        ObscuredPrefs.SetString("nowActiveObject", JsonHelper.ToJson(dbUser.nowActiveObject.ToArray()));
        updateEditObjectIndex.Clear();
    }

    /// <summary>
    /// tmpIndex is the position in nowActiveObject, and tmpObjectIndex is the objectInfo index.
    /// After RemoveAt, later entries shift down, and the loop lowers their index to match. For
    /// example, indices 0 to 4 with 2 removed: old 3 and 4 become 2 and 3.
    /// </summary>
    public void OnUpdateNowInactiveObject(int tmpIndex, int tmpObjectIndex)
    {
        if (!updateEditObjectIndex.Contains(tmpObjectIndex))
        {
            updateEditObjectIndex.Add(tmpObjectIndex);
        }

        dbUser.nowActiveObjectCount[tmpObjectIndex] -= 1;
        dbUser.nowActiveObject.RemoveAt(tmpIndex);
        for (int i = tmpIndex; i < dbUser.nowActiveObject.Count; i++)
        {
            dbUser.nowActiveObject[i].index = dbUser.nowActiveObject[i].index - 1;
        }
    }
    /// <summary>
    /// Writes the whole placement list at once. This also stores any pending position, rotation or
    /// removal edits in the list, while the per-type counts still wait for EditComplete.
    /// </summary>
    public void OnUpdateStartHatch(int tmpIndex, int tmpEggIndex, string tmpHatchTime)
    {
        dbUser.nowActiveObject[tmpIndex].activeEggIndex = tmpEggIndex;
        dbUser.nowActiveObject[tmpIndex].hatchEggTime = tmpHatchTime;
        ObscuredPrefs.SetString("nowActiveObject", JsonHelper.ToJson(dbUser.nowActiveObject.ToArray()));
    }
    /// <summary>
    /// The new entry's index is the list count before Add. With 3 entries it gets 3, keeping index
    /// equal to position. It starts at direction 0 with activeEggIndex -1 and an empty
    /// hatchEggTime.
    /// </summary>
    public void OnUpdateNowActiveObject(int tmpObjectIndex, Vector3 tmpCreatePos)
    {
        if (!updateEditObjectIndex.Contains(tmpObjectIndex))
        {
            updateEditObjectIndex.Add(tmpObjectIndex);
        }

        dbUser.nowActiveObjectCount[tmpObjectIndex] += 1;

        J_ActiveObjectInfo tmpObjectInfo = new J_ActiveObjectInfo();
        tmpObjectInfo.index = dbUser.nowActiveObject.Count;
        tmpObjectInfo.objectIndex = tmpObjectIndex;
        tmpObjectInfo.posX = tmpCreatePos.x;
        tmpObjectInfo.posY = tmpCreatePos.y;
        tmpObjectInfo.direction = 0;
        tmpObjectInfo.activeEggIndex = -1;
        tmpObjectInfo.hatchEggTime = string.Empty;
        dbUser.nowActiveObject.Add(tmpObjectInfo);
    }

    /// <summary>
    /// Changes memory only. The list is stored by the next EditComplete or OnUpdateStartHatch. The
    /// same holds for OnUpdateNowActiveObjectPos.
    /// </summary>
    public void OnUpdateNowActiveObjectRotation(int tmpIndex, int tmpDirection)
    {
        dbUser.nowActiveObject[tmpIndex].direction = tmpDirection;

    }
    public void OnUpdateNowActiveObjectPos(int tmpIndex, Vector3 tmpSetPos)
    {
        dbUser.nowActiveObject[tmpIndex].posX = tmpSetPos.x;
        dbUser.nowActiveObject[tmpIndex].posY = tmpSetPos.y;

    }

    /// <summary>
    /// Removes the entry at position tmpIndex and renumbers later entries the same way as objects.
    /// Unlike objects, it stores the type's list at once.
    /// </summary>
    public void OnUpdateNowInactiveLive(LiveType tmpType, int tmpIndex, int tmpAnimalIndex)
    {
        dbUser.nowActiveLive[tmpType].RemoveAt(tmpIndex);
        for (int i = tmpIndex; i < dbUser.nowActiveLive[tmpType].Count; i++)
        {
            dbUser.nowActiveLive[tmpType][i].index = dbUser.nowActiveLive[tmpType][i].index - 1;
        }

        switch (tmpType)
        {
            case LiveType.ANIMAL:
                ObscuredPrefs.SetString("nowActiveAnimal", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.FISH:
                ObscuredPrefs.SetString("nowActiveFish", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.SPECIAL:
                ObscuredPrefs.SetString("nowActiveSpecial", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.EGG:
                ObscuredPrefs.SetString("nowActiveEgg", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
        }
    }
    /// <summary>
    /// The index is set to the list count before Add. Any of the four types works, since
    /// nowActiveLive holds all four, and the list is stored at once.
    /// </summary>
    public void OnUpdateNowActiveLive(LiveType tmpType, int tmpLiveIndex, Vector3 tmpCreatePos)
    {
        J_ActiveLiveInfo tmpLiveInfo = new J_ActiveLiveInfo();
        tmpLiveInfo.index = dbUser.nowActiveLive[tmpType].Count;
        tmpLiveInfo.liveIndex = tmpLiveIndex;
        tmpLiveInfo.posX = tmpCreatePos.x;
        tmpLiveInfo.posY = tmpCreatePos.y;
        dbUser.nowActiveLive[tmpType].Add(tmpLiveInfo);

        switch (tmpType)
        {
            case LiveType.ANIMAL:
                ObscuredPrefs.SetString("nowActiveAnimal", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.FISH:
                ObscuredPrefs.SetString("nowActiveFish", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.SPECIAL:
                ObscuredPrefs.SetString("nowActiveSpecial", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.EGG:
                ObscuredPrefs.SetString("nowActiveEgg", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
        }
    }
    /// <summary>
    /// Only x and y are kept; z from the Vector3 is dropped, as in the other placement setters.
    /// </summary>
    public void OnUpdateNowActiveLivePos(LiveType tmpType, int tmpIndex, Vector3 tmpSetPos)
    {
        dbUser.nowActiveLive[tmpType][tmpIndex].posX = tmpSetPos.x;
        dbUser.nowActiveLive[tmpType][tmpIndex].posY = tmpSetPos.y;
        switch (tmpType)
        {
            case LiveType.ANIMAL:
                ObscuredPrefs.SetString("nowActiveAnimal", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.FISH:
                ObscuredPrefs.SetString("nowActiveFish", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.SPECIAL:
                ObscuredPrefs.SetString("nowActiveSpecial", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
            case LiveType.EGG:
                ObscuredPrefs.SetString("nowActiveEgg", JsonHelper.ToJson(dbUser.nowActiveLive[tmpType].ToArray()));
                break;
        }
    }

    /// <summary>
    /// The other level setters below follow this pattern: replace the value, then store it under
    /// its own key.
    /// </summary>
    public void OnUpdateNowSkillLevel(int tmpSkillIndex, int tmpNowLevel)
    {
        dbUser.nowSkillLevel[tmpSkillIndex] = tmpNowLevel;
        ObscuredPrefs.SetInt("nowSkillLevel" + tmpSkillIndex, tmpNowLevel);
    }

    public void OnUpdateNowHomeTreeLevel(int tmpNowLevel)
    {
        dbUser.nowHomeTreeLevel = tmpNowLevel;
        ObscuredPrefs.SetInt("nowHomeTreeLevel", tmpNowLevel);
    }
    public void OnUpdateHomeTreeLevelUsingDayAchievement(int tmpLevel)
    {
        dbUser.homeTreeLevelUsingDayAchievement = tmpLevel;
        ObscuredPrefs.SetInt("homeTreeLevelUsingDayAchievement", tmpLevel);
    }
    public void OnUpdateGoldenPackageBuyCount()
    {
        dbUser.goldenPackageBuyCount++;
        ObscuredPrefs.SetInt("goldenPackageBuyCount", dbUser.goldenPackageBuyCount);
    }

    public void OnUpdateNowHomeTreeMaxAnimalCountLevel(int tmpNowLevel)
    {
        dbUser.nowHomeTreeMaxAnimalCountLevel = tmpNowLevel;
        ObscuredPrefs.SetInt("nowHomeTreeMaxAnimalCountLevel", tmpNowLevel);
    }
    public void OnUpdateNowHomeTreeMaxFishCountLevel(int tmpNowLevel)
    {
        dbUser.nowHomeTreeMaxFishCountLevel = tmpNowLevel;
        ObscuredPrefs.SetInt("nowHomeTreeMaxFishCountLevel", tmpNowLevel);
    }
    public void OnUpdateNowHomeTreeMaxCreateCountLevel(int tmpNowLevel)
    {
        dbUser.nowHomeTreeMaxCreateCountLevel = tmpNowLevel;
        ObscuredPrefs.SetInt("nowHomeTreeMaxCreateCountLevel", tmpNowLevel);
    }
    public void OnUpdateNowHomeTreeGaugeSpeedLevel(int tmpNowLevel)
    {
        dbUser.nowHomeTreeGaugeSpeedLevel = tmpNowLevel;
        ObscuredPrefs.SetInt("nowHomeTreeGaugeSpeedLevel", tmpNowLevel);
    }
    public void OnUpdateNowHomeTreeAutoCreateLevel(int tmpNowLevel)
    {
        dbUser.nowHomeTreeAutoCreateLevel = tmpNowLevel;
        ObscuredPrefs.SetInt("nowHomeTreeAutoCreateLevel", tmpNowLevel);
    }
    public void OnUpdateNowHomeTreeAutoMergeLevel(int tmpNowLevel)
    {
        dbUser.nowHomeTreeAutoMergeLevel = tmpNowLevel;
        ObscuredPrefs.SetInt("nowHomeTreeAutoMergeLevel", tmpNowLevel);
    }
    public void OnUpdateNowHomeTreeFishCreateSpeedLevel(int tmpNowLevel)
    {
        dbUser.nowHomeTreeFishCreateSpeedLevel = tmpNowLevel;
        ObscuredPrefs.SetInt("nowHomeTreeFishCreateSpeedLevel", tmpNowLevel);
    }
    public void OnUpdateIsBuyNoAds(bool param)
    {
        dbUser.isBuyNoAds = param;
        ObscuredPrefs.SetBool("isBuyNoAds", dbUser.isBuyNoAds);
    }

    /// <summary>
    /// Adds one visit and stores it. The visitCount key is also one of the two conditions
    /// OnUserLoad checks.
    /// </summary>
    public void OnUpdateVisitCount()
    {
        dbUser.visitCount++;
        ObscuredPrefs.SetInt("visitCount", dbUser.visitCount);
    }
    /// <summary>
    /// On first call it stores VarList.nowVer as startVer and returns true. Later calls return true
    /// only when startVer is at least nowVer. For example, stored 3 with nowVer 5 gives false,
    /// while stored 5 with nowVer 5 gives true.
    /// </summary>
    public bool GetNowVer()
    {
        if (!ObscuredPrefs.HasKey("startVer"))
        {
            ObscuredPrefs.SetInt("startVer", VarList.nowVer);
            dbUser.startVer = ObscuredPrefs.GetInt("startVer");
            return true;
        }
        else
        {
            dbUser.startVer = ObscuredPrefs.GetInt("startVer");
            if (dbUser.startVer < VarList.nowVer)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    

    /// <summary>
    /// Order matters here: the tables load first because InitData and LoadData size their arrays
    /// from them. The save is loaded next. The dictionaries are wired last, because OnUserLoad may
    /// replace dbUser or reallocate its arrays.
    /// </summary>
    void Start()
    {
        quizInfo = JsonHelper.FromJson<J_QuizInfo>((Resources.Load("Info/QuizInfo") as TextAsset).text);
        contactPairInfo = JsonHelper.FromJson<J_ContactPairInfo>((Resources.Load("Info/ContactPairInfo") as TextAsset).text);
        skillInfo = JsonHelper.FromJson<J_SkillInfo>((Resources.Load("Info/SkillInfo") as TextAsset).text);
        mixRecipeInfo = JsonHelper.FromJson<J_MixRecipe>((Resources.Load("Info/MixRecipeInfo") as TextAsset).text);
        animalInfo = JsonHelper.FromJson<J_LiveInfo>((Resources.Load("Info/AnimalInfo") as TextAsset).text);
        fishInfo = JsonHelper.FromJson<J_LiveInfo>((Resources.Load("Info/FishInfo") as TextAsset).text);
        specialInfo = JsonHelper.FromJson<J_LiveInfo>((Resources.Load("Info/SpecialInfo") as TextAsset).text);
        // The HomeTreeInfo JSON is parsed as an array, and only its first element is kept.
        homeTreeInfo = JsonHelper.FromJson<J_HomeTreeInfo>((Resources.Load("Info/HomeTreeInfo") as TextAsset).text)[0];
        objectInfo = JsonHelper.FromJson<J_ObjectInfo>((Resources.Load("Info/ObjectInfo") as TextAsset).text);
        achievementInfo = JsonHelper.FromJson<J_AchievementInfo>((Resources.Load("Info/AchievementInfo") as TextAsset).text);
        dayAchievementInfo = JsonHelper.FromJson<J_AchievementInfo>((Resources.Load("Info/DayAchievementInfo") as TextAsset).text);
        eggInfo = JsonHelper.FromJson<J_LiveInfo>((Resources.Load("Info/EggInfo") as TextAsset).text);
        // Any code that reads dbUser arrays before this call sees null or stale data.
        OnUserLoad();

        //각 타입별로 맞게 넣어주기
        dbUser.nowActiveLive.Add(LiveType.ANIMAL, dbUser.nowActiveAnimal);
        dbUser.nowActiveLive.Add(LiveType.FISH, dbUser.nowActiveFish);
        dbUser.nowActiveLive.Add(LiveType.SPECIAL, dbUser.nowActiveSpecial);
        // Each dictionary entry is a reference to the array just loaded, not a copy. Reassigning
        // one of those arrays later would leave the map pointing at the old one.
        dbUser.nowLiveLevel.Add(LiveType.ANIMAL, dbUser.nowAnimalLevel);
        dbUser.nowLiveLevel.Add(LiveType.FISH, dbUser.nowFishLevel);
        dbUser.nowLiveLevel.Add(LiveType.SPECIAL, dbUser.nowSpecialLevel);
        dbUser.isShouldShowNewLive.Add(LiveType.ANIMAL, dbUser.isShouldShowNewAnimal);
        dbUser.isShouldShowNewLive.Add(LiveType.FISH, dbUser.isShouldShowNewFish);
        dbUser.isShouldShowNewLive.Add(LiveType.SPECIAL, dbUser.isShouldShowNewSpecial);
        // EGG is added to nowActiveLive only, not to nowLiveLevel or isShouldShowNewLive.
        dbUser.nowActiveLive.Add(LiveType.EGG, dbUser.nowActiveEgg);
        
        liveInfo.Add(LiveType.ANIMAL, animalInfo);
        liveInfo.Add(LiveType.FISH, fishInfo);
        liveInfo.Add(LiveType.SPECIAL, specialInfo);
        liveInfo.Add(LiveType.EGG, eggInfo);
        // For every live in every table, each listed happy object index is mapped to that live's
        // type and index, unless an earlier live already claimed it.
        foreach (J_LiveInfo[] tmpInfo in liveInfo.Values)
        {
            for (int i = 0; i < tmpInfo.Length; i++)
            {
                for (int j = 0; j < tmpInfo[i].happyObjectIndex.Length; j++)
                {
                    if (!effectLiveIndexFollowObjectIndex.ContainsKey(tmpInfo[i].happyObjectIndex[j]))
                    {
                        LiveTypeAndLiveIndex tmpObjectTypeAndLiveIndex = new LiveTypeAndLiveIndex((LiveType)tmpInfo[i].liveType, tmpInfo[i].liveIndex);
                        effectLiveIndexFollowObjectIndex.Add(tmpInfo[i].happyObjectIndex[j], tmpObjectTypeAndLiveIndex);
                    }
                }
            }
        }
    }


    /// <summary>
    /// A fresh save is seeded when visitCount is missing or the stored tutorial flag is false. So a
    /// player who quits before finishing the tutorial starts over with new data on the next launch.
    /// </summary>
    private void OnUserLoad()
    {
        if (!ObscuredPrefs.HasKey("visitCount") || !ObscuredPrefs.GetBool("isCompleteTutorial"))
        {
            dbUser = new DBUser();
            InitData();
        }
        else
        {
            LoadData();
        }
    }

    /// <summary>
    /// Called from Awake only by the component that becomes the singleton.
    /// </summary>
    private void AfterAwake()
    {
    }
}
