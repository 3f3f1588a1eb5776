/*
 * Keeps one player-progress object alive across scene loads and exposes it through static members
 * that forward to that single instance. Progress is held in collections and in per-level arrays
 * sized from LevelInfo. _Init builds those arrays only after the "Levels" XML has loaded; _Load
 * then fills them from PlayerPrefs, and a first run falls through to _Reset to seed the starting
 * state. Most mutators call Save, which rewrites every key as a delimited string and flushes
 * PlayerPrefs, so _Load and _Save must agree on each key's format. Unity_Serialize and
 * Unity_Deserialize stream only levelDays and levelFinished, in a fixed order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Serialization;

public class PlayerInfo : MonoBehaviour, IUnitySerializable
{
	/// <summary>
	/// Set by the first Awake; every static member dereferences it, so none of them can run before
	/// that Awake.
	/// </summary>
	private static PlayerInfo _instance = null;

	/// <summary>
	/// Entries are "itemId_SLOTNAME", with the slot name taken from SlotEnum.ToString(); for
	/// example "anti_infantry_gun_MACHINE_GUN_L".
	/// </summary>
	public HashSet<string> unlockedItems;
	public HashSet<string> unlockedSlots;
	/// <summary>
	/// Uses the same "itemId_SLOTNAME" keys as unlockedItems; the value is the level the item was
	/// bought at.
	/// </summary>
	public Dictionary<string, int> purchasedItems;
	/// <summary>
	/// Maps each slot to the id of the item equipped in it; a slot missing from the map has nothing
	/// equipped.
	/// </summary>
	public Dictionary<SlotEnum,string> bunkerItems;
	public Dictionary<string, bool> tutorialDone;
	public Dictionary<string, bool> popupDone;
	/// <summary>
	/// One day index per level; -1 marks a locked level, and UnlockLevel or ResetLevelDays sets it
	/// to 0.
	/// </summary>
	public int[] levelDays;
	/// <summary>
	/// Jagged by level, then day; each inner array is as long as that level's day count in
	/// LevelInfo.
	/// </summary>
	public int[][] levelRetries;
	public int[][] levelStars;
	public bool[] levelFinished;
	/// <summary>
	/// Written through the Score setter, which caps it at 9999999.
	/// </summary>
	protected int score;
	
	/// <summary>
	/// _Reset restarts Score from this value, so it carries over a reset.
	/// </summary>
	protected int purchasedMedals;

	public Dictionary<string, int> survivalBest;

	/// <summary>
	/// Read from PlayerPrefs in _Load. Save always writes 1, so after any save a later _Init skips
	/// _Reset.
	/// </summary>
	protected bool wasAlreadyRun;
	
	protected bool survivalPurchased;
	protected bool missionsPurchased;
	protected bool multiplier3xPurchased;
	
	/// <summary>
	/// Set only to 1 or 0 by SoundEnabled, but loaded as a float; sound is enabled on load only
	/// when the value is exactly 1.
	/// </summary>
	protected float soundVolume = 1f;
	/// <summary>
	/// Countdown that _UpdateRateApp decrements; on reaching zero it is refilled to 3 and
	/// shouldRateApp is raised.
	/// </summary>
	protected int daysToRateApp = 2;
	protected bool alreadyRated = false;
	protected bool shouldRateApp = false;

	protected bool gameFinished = false;
	protected bool isRepeatingLevel = false;

	/// <summary>
	/// Stays -1 until _Load assigns it, which defaults to 0.
	/// </summary>
	protected int currentLevel = -1;
	/// <summary>
	/// Holds the last non-survival level while a survival level is current, so that
	/// RestoreCurrentLevel and Save can return to it.
	/// </summary>
	protected int prevLevel;
	protected int maxUnlockedLevel = 0;

	/// <summary>
	/// When true, MissionsPurchased and SurvivalPurchased report true whatever is stored.
	/// </summary>
	static bool DEBUG = false;

	public PlayerInfo() {}

	/// <summary>
	/// Keeps the first instance as the singleton and destroys any later copy, for example one that
	/// arrives when a scene holding it loads again.
	/// </summary>
	void Awake(){
		if(_instance != null && _instance != this) {
			Destroy(gameObject);
			return;
		}
		
		_instance = this;
		Go.validateTargetObjectsEachTick = false;
		DontDestroyOnLoad(gameObject);

		// Created before _Init so that _Load can Clear them; if the level data is not ready yet,
		// they simply stay empty.
		unlockedItems = new HashSet<string>();
		unlockedSlots = new HashSet<string>();
		purchasedItems = new Dictionary<string, int>();
		bunkerItems = new Dictionary<SlotEnum, string>();
		tutorialDone = new Dictionary<string, bool>();
		popupDone = new Dictionary<string, bool>();
		survivalBest = new Dictionary<string, int>();

		// Loaded ahead of _Init because _Init may return early, and sound settings do not depend
		// on level data.
		LoadSoundInfo();
		_Init();
	}
	
	/// <summary>
	/// Lets callers rerun initialization once the level XML has arrived, after Awake's attempt
	/// returned early.
	/// </summary>
	public static void Init(){
		_instance._Init();
	}
	
	public void _Init(){

		// If level XML is not even downloaded then we can't do anything yet.
		if(!XmlNetLoader.IsLoaded("Levels"))
			return;

		// Every level starts locked (-1) until _Load or _Reset sets its day.
		levelDays = new int[LevelInfo.LevelCount];
		for(int i =0; i<levelDays.Length; i++){
			levelDays[i] = -1;
		}

		levelFinished = new bool[LevelInfo.LevelCount];
		for(int i =0; i<levelFinished.Length; i++){
			levelFinished[i] = false;
		}

		levelStars = new int[LevelInfo.LevelCount][];
		for(int i=0; i<levelStars.Length;i++){
			// Inner arrays follow each level's day count; _Load drops saved values that do not
			// fit.
			levelStars[i] = new int[LevelInfo.Get(i).days.Count];
		}

		levelRetries = new int[LevelInfo.LevelCount][];
		for(int i=0; i<levelRetries.Length;i++){
			levelRetries[i] = new int[LevelInfo.Get(i).days.Count];
		}

		// Must come after the arrays exist, because _Load writes into them by index.
		_Load();

		_LoadGameCenter();
		
		// With no prior save, the freshly loaded defaults are replaced by the starting state from
		// _Reset.
		if(!wasAlreadyRun){
			_Reset();
		}
	}

	void _LoadGameCenter(){
		
	}

	
	public static bool ShouldRateApp {
		get {
			return _instance.shouldRateApp;
		}
		// Raising the prompt clears alreadyRated, so RateApp can take effect again.
		set {
			_instance.shouldRateApp = value;
			if(value)
				_instance.alreadyRated = false;
		}
	}
	
	public static void RateApp(){
		// Acts only while the prompt is pending and not yet answered; it records the rating and
		// persists it.
		if(!_instance.shouldRateApp || _instance.alreadyRated)
			return;

		Debugger.Log("rate app");
		_instance.shouldRateApp = false;
		_instance.alreadyRated = true;

		Save();
	}
	
	/// <summary>
	/// Declining clears the pending flag in memory only; it reaches PlayerPrefs at the next Save.
	/// </summary>
	public static void DontRateApp(){
		if(!_instance.shouldRateApp || _instance.alreadyRated)
			return;
		
		_instance.shouldRateApp = false;
	}

	public static void SetScoreToGameCenter(int score, string leaderBoardId){
		_instance._SetScoreToGameCenter(score, leaderBoardId);
	}
	
	void _SetScoreToGameCenter(int score, string leaderBoardId){
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public static bool IsLevelUnlocked(int levelNo){
		// A level counts as unlocked once its day index is 0 or more.
		return (LevelDay(levelNo) > -1);
	}

	public static bool IsLevelFinished(int levelNo){
		return _instance.levelFinished[levelNo];
	}

	public static void SetLevelFinished(int levelNo, bool val){
		// Out-of-range indexes are ignored rather than written.
		if(levelNo >= 0 && levelNo < _instance.levelFinished.Length){
			_instance.levelFinished[levelNo] = val;
			Save();
		}
	}

	public static void UnlockLevel(int levelNo){
		// maxUnlockedLevel only grows here. An already unlocked level keeps its day, because only
		// a negative day is set to 0.
		_instance.maxUnlockedLevel = Math.Max(_instance.maxUnlockedLevel, levelNo);
		if(_instance.levelDays[levelNo] < 0){
			_instance.levelDays[levelNo] = 0;
		}
		Save();
	}

	public static bool IsSurvival{
		get{
			return (CurrentLevelObj != null) && LevelInfo.IsSurvival(CurrentLevelObj);
		}
	}

	/// <summary>
	/// A locked or missing day yields null, except on survival levels, which fall back to day 0.
	/// </summary>
	public static Day CurrentLevelDayObj{
		get{
			int day = LevelDay(_instance.currentLevel);
			if(day < 0){
				if(IsSurvival){
					return LevelInfo.Get(_instance.currentLevel).days[0];
				}
				else{
					return null;
				}
			}
			return LevelInfo.Get(_instance.currentLevel).days[day];
		}
	}

	public static int CurrentLevelDay{
		get{
			return LevelDay(_instance.currentLevel);
		}
	}

	public static int MaxUnlockedLevelDay{
		get{
			// Clamps a locked (-1) result to 0.
			return Math.Max(0, LevelDay(_instance.maxUnlockedLevel));
		}
	}

	public static int LevelDay(int levelNo){
		// Indexes at or beyond the level count return -1, so they read as locked.
		if(levelNo >= _instance.levelDays.Length)
			return -1;

		return _instance.levelDays[levelNo];
	}

	public static void SetLevelDay(int levelNo, int day){
		_instance.levelDays[levelNo] = day;
		Save();
	}

	public static void NextLevelDay(){
		int day = _instance.levelDays[CurrentLevel];

		// Advances at most to the last day; with 5 days the index stops at 4 and nothing is saved
		// after that.
		if(day < LevelInfo.LevelDayCount(CurrentLevel) -1){
			_instance.levelDays[CurrentLevel]++;
			Save();
		}
	}

	/// <summary>
	/// Returns the level stored by PurchaseItem, or -1 if the item was never bought for that slot.
	/// </summary>
	public static int GetItemLevel(string itemId, SlotEnum slot){
		if(_instance.purchasedItems.ContainsKey(itemId + "_" + slot.ToString())){
			return _instance.purchasedItems[itemId + "_" + slot.ToString()];
		}

		return -1;
	}

	public static ShopItem GetItem(SlotEnum slot){
		if(_instance.bunkerItems.ContainsKey(slot)){
			// Returns null when nothing is equipped in the slot.
			return ItemInfo.GetById(_instance.bunkerItems[slot]);
		}

		return null;
	}

	public static bool IsItemUnlocked(string itemId, SlotEnum slot){
		bool val = _instance.unlockedItems.Contains(itemId + "_" + slot.ToString());
		
		// Once the game is finished, any item queried is unlocked and saved on the spot, so this
		// read can write PlayerPrefs.
		if(!val && GameFinished){
			UnlockItem(itemId, slot);
			val = true;
		}

		return val;
	}

	public static bool IsItemPurchased(string itemId, SlotEnum slot){
		return _instance.purchasedItems.ContainsKey(itemId + "_" + slot.ToString());
	}

	public static bool IsItemEquipped(string itemId, SlotEnum slot){
		if(_instance.bunkerItems.ContainsKey(slot)){
			return (_instance.bunkerItems[slot] == itemId);
		}

		return false;
	}

	public static bool CanAffordItem(ShopItem item, int level){
		return (item.PriceAtLevel(level) <= Score);
	}

	public static void EquipItem(string itemId, SlotEnum slot){
		_instance.bunkerItems[slot] = itemId;
		Save();
	}

	/// <summary>
	/// Overwrites any stored level for the item and slot. _Reset passes false so the starting gun
	/// costs nothing. The Score setter caps only the upper end.
	/// </summary>
	public static void PurchaseItem(ShopItem item, int level, SlotEnum slot, bool decreaseScore){
		if(decreaseScore){
			Score -= item.PriceAtLevel(level);
		}
		_instance.purchasedItems[item.id + "_" + slot.ToString()] = level;
		Save();
	}

	public static void PurchaseItem(ShopItem item, int level, SlotEnum slot){
		PurchaseItem(item, level, slot, true);
	}

	public static void UnlockItem(string itemId, SlotEnum slot){
		_instance.unlockedItems.Add(itemId + "_" + slot.ToString());
		Save();
	}

	public static void UnlockSlot(SlotEnum slot){
		_instance.unlockedSlots.Add(slot.ToString());
		Save();
	}

	public static bool IsSlotUnlocked(SlotEnum slot){
		return _instance.unlockedSlots.Contains(slot.ToString());
	}

	public static void UpdateStars(int starCount){
		_instance._UpdateStars(starCount);
	}
	
	/// <summary>
	/// Keeps the best star count for the current level and day, and saves only when the count
	/// improves.
	/// </summary>
	public void _UpdateStars(int starCount){
		if(starCount > levelStars[CurrentLevel][CurrentLevelDay]){
			levelStars[CurrentLevel][CurrentLevelDay] = starCount;
			Save();
		}
	}
	
	public static void UpdateRateApp(){
		_instance._UpdateRateApp();
	}
	
	/// <summary>
	/// Once rated, it returns without saving. Otherwise each call uses up one day; from 3 the
	/// prompt is raised on the third call and the counter refills to 3.
	/// </summary>
	public void _UpdateRateApp(){
		
		if(alreadyRated){
			return;
		}
		else{
			daysToRateApp--;
			if(daysToRateApp <= 0){
				daysToRateApp = 3;
				shouldRateApp = true;
			}
		}
		
		Save();
		
	}

	public static void UpdateRetries(){

		// Survival levels do not track retries.
		if(IsSurvival){
			return;
		}

		_instance.levelRetries[CurrentLevel][CurrentLevelDay] ++;
		Save();

	}

	public static void ResetRetries(int lev, int day){

		// The survival check looks at the current level, not at lev, so this is skipped whenever a
		// survival level is current.
		if(IsSurvival){
			return;
		}

		_instance.levelRetries[lev][day] = 0;
		Save();
		
	}

	public static int GetRetries(int lev, int day){

		if(IsSurvival){
			return 0;
		}

		return _instance.levelRetries[lev][day];
	}

	public static int GetRetries(){
		if(IsSurvival){
			return 0;
		}
		return GetRetries(CurrentLevel, CurrentLevelDay);
	}

	public static bool IsTutorialDone(string tutId){
		return _instance._IsTutorialDone(tutId);
	}

	public bool _IsTutorialDone(string tutId){
		if(tutorialDone.ContainsKey(tutId)){
			return tutorialDone[tutId];
		}

		return false;

	}

	public static void SetTutorialDone(string tutId, bool val){
		_instance.tutorialDone[tutId] = val;
		Save();
	}

	public static bool IsPopupDone(string unitId){
		return _instance._IsPopupDone(unitId);
	}

	public bool _IsPopupDone(string unitId){
		if(popupDone.ContainsKey(unitId)){
			return popupDone[unitId];
		}
		
		return false;
		
	}
	
	public static void SetPopupDone(string unitId, bool val){
		_instance.popupDone[unitId] = val;
		Save();
	}

	/// <summary>
	/// Gets the average of stars of the days of given level
	/// </summary>
	/// <returns>The star count for level.</returns>
	/// <param name="levelNo">Level no.</param>
	public static int GetStarCountForLevel(int levelNo){
		return _instance._GetStarCountForLevel(levelNo);
	}

	/// <summary>
	/// Averages stars over the days reached: levelDays[levelNo] days, or every day once the level
	/// is finished. For example, stars [3,2,1,0,0] with day 3 gives (3+2+1)/3 = 2. Results are
	/// truncated, and a locked level (-1) runs no loop and returns 0.
	/// </summary>
	public int _GetStarCountForLevel(int levelNo){
		float total = 0;
		int count = 0;
		int daysToCount = levelDays[levelNo];
		if(IsLevelFinished(levelNo)){
			daysToCount = LevelInfo.LevelDayCount(levelNo);
		}

		for(int i=0; i<daysToCount; i++){
			total += levelStars[levelNo][i];
			count++;

		}

		return (count > 0 ? (int)(total / count) : 0);
	}

	/// <summary>
	/// Gets the number of stars that is stored for the given day
	/// </summary>
	/// <returns>The star count for day.</returns>
	/// <param name="levelNo">Level no.</param>
	/// <param name="day">Day.</param>
	public static int GetStarCountForDay(int levelNo, int day){
		return _instance._GetStarCountForDay(levelNo, day);
	}

	public int _GetStarCountForDay(int levelNo, int day){
		return levelStars[levelNo][day];
	}
	
	public static void ResetStars(int levelNo){
		_instance._ResetStars(levelNo);
	}
	
	/// <summary>
	/// Clears only the stars; the level's day and retries are left as they are.
	/// </summary>
	public void _ResetStars(int levelNo){
		for(int i=0;i<levelStars[levelNo].Length;i++){
			levelStars[levelNo][i] = 0;
		}
		Save();
	}

	public static void ResetLevelDays(int levelNo){
		_instance._ResetLevelDays(levelNo);
	}
	
	/// <summary>
	/// Setting day 0 also unlocks a locked level.
	/// </summary>
	public void _ResetLevelDays(int levelNo){
		levelDays[levelNo] = 0;
		Save();
	}

	/// <summary>
	/// The setter caps at 9999999 and pushes the value to ScoreDisplay; it does not save.
	/// </summary>
	public static int Score{
		get{
			return _instance.score;
		}
		set{
			if(value > 9999999){
				_instance.score = 9999999;
			}
			else{
				_instance.score = value;
			}
			ScoreDisplay.SetScore(_instance.score);
		}
	}

	public static int PurchasedMedals{
		get{
			return _instance.purchasedMedals;
		}
		set{
			_instance.purchasedMedals = value;
		}
	}

	public static bool GameFinished{
		get{
			return _instance.gameFinished;
		}
		set{
			_instance.gameFinished = value;
		}
	}

	/// <summary>
	/// Returns 0 when the level has no record, so the first positive result counts as a best.
	/// </summary>
	public static int SurvivalBest(string levelId){
		if(_instance.survivalBest.ContainsKey(levelId)){
			return _instance.survivalBest[levelId];
		}
		return 0;
	}

	public static bool UpdateSurvivalBest(int points, string levelId){
		// Only a strictly higher score is stored; a tie returns false.
		if(points > SurvivalBest(levelId)){
			_instance.survivalBest[levelId] = points;
			Save();
			return true;
		}
		return false;
	}

	public static bool SoundEnabled{
		get{
			return _instance.soundVolume > 0f;
		}
		set{
			// Stores 1 or 0, applies it to SoundManager and saves.
			_instance.soundVolume = (value ? 1 : 0);
			SoundManager.SetEnabled(value);
			Save();
		}
	}

	public static int CurrentLevel{
		get{
			return _instance.currentLevel;
		}
		set{
			// prevLevel is recorded only on the step from a non-survival level into survival, so
			// moving between survival levels keeps the original level.
			if(LevelInfo.IsSurvivalInt(value) && !LevelInfo.IsSurvivalInt(_instance.currentLevel)){
				_instance.prevLevel = _instance.currentLevel;
			}
			_instance.currentLevel = value;
			// Survival levels are not saved as the current level here.
			if(!LevelInfo.IsSurvival(CurrentLevelObj)){
				Save();
			}
		}
	}

	public static int MaxUnlockedLevel{
		get{
			return _instance.maxUnlockedLevel;
		}
		set{
			_instance.maxUnlockedLevel = value;
		}
	}

	public static Level CurrentLevelObj{
		get{
			return LevelInfo.Get(_instance.currentLevel);
		}
	}

	public static bool IsRepeatingLevel{
		get{
			return _instance.isRepeatingLevel;
		}
		set{
			_instance.isRepeatingLevel = value;
		}
	}

	public static void RestoreCurrentLevel(){
		// Falls back to prevLevel when the current level is survival or lies beyond the level
		// count.
		if(CurrentLevelObj != null && LevelInfo.IsSurvival(CurrentLevelObj) || (CurrentLevel >= LevelInfo.LevelCount)){
			_instance.currentLevel = _instance.prevLevel;
		}
	}

	public static bool MissionsPurchased{
		get{
			// ORs the stored flag with store-item checks and DEBUG. The setter changes only the
			// stored flag, so setting false cannot hide an item reported by ItemExists.
			return _instance.missionsPurchased || D39StoreAssets.ItemExists("missions") || D39StoreAssets.ItemExists("missions_survival") || DEBUG;
		}
		set{
			_instance.missionsPurchased = value;
		}
	}

	public static bool SurvivalPurchased{
		get{
			return _instance.survivalPurchased || D39StoreAssets.ItemExists("survival") || D39StoreAssets.ItemExists("missions_survival") || DEBUG;
		}
		set{
			_instance.survivalPurchased = value;
		}
	}

	public static bool Multiplier3xPurchased{
		get{
			return _instance.multiplier3xPurchased || D39StoreAssets.ItemExists("multiplier_3x");
		}
		set{
			_instance.multiplier3xPurchased = value;
		}
	}

	public static void Load(){
		_instance._Load();
	}

	/// <summary>
	/// Each key holds ';'-separated entries, mostly "key=value". Entries that do not split into
	/// exactly two parts are skipped, which includes the empty string produced by a missing key.
	/// </summary>
	protected void _Load() {
		unlockedItems.Clear();
		string tempStr = PlayerPrefs.GetString("unlockedItems",string.Empty); 
		// For a missing key, Split yields one empty string, and it is added to the set as an
		// entry.
		foreach(string itemId in tempStr.Split(';')){
			unlockedItems.Add(itemId);
		}

		unlockedSlots.Clear();
		string tempStr2 = PlayerPrefs.GetString("unlockedSlots",string.Empty); 
		foreach(string slotId in tempStr2.Split(';')){
			unlockedSlots.Add(slotId);
		}
		
		purchasedItems.Clear();
		string tempStr3 = PlayerPrefs.GetString("purchasedItems",string.Empty);
		foreach(string st in tempStr3.Split(';')){
			// Dictionary.Add would throw on a repeated key; _Save writes each key once.
			string[] tempSt = st.Split('=');
			if(tempSt.Length == 2)
				purchasedItems.Add(tempSt[0], int.Parse(tempSt[1]));
		}

		bunkerItems.Clear();
		string bunkerSt = PlayerPrefs.GetString("bunkerItems",string.Empty);
		foreach(string st in bunkerSt.Split(';')){
			string[] tempSt = st.Split('=');
			if(tempSt.Length == 2)
				bunkerItems.Add((SlotEnum)(Enum.Parse(typeof(SlotEnum), tempSt[0])), tempSt[1]);
		}

		tutorialDone.Clear();
		string tutDone = PlayerPrefs.GetString("tutorialDone",string.Empty);
		foreach(string st in tutDone.Split(';')){
			string[] tempSt = st.Split('=');
			if(tempSt.Length == 2)
				tutorialDone.Add(tempSt[0], (int.Parse(tempSt[1]) == 1));
		}

		popupDone.Clear();
		string popDone = PlayerPrefs.GetString("popupDone",string.Empty);
		foreach(string st in popDone.Split(';')){
			string[] tempSt = st.Split('=');
			if(tempSt.Length == 2)
				popupDone.Add(tempSt[0], (int.Parse(tempSt[1]) == 1));
		}

		
		// Saved as "levelIndex=day". Indexes go straight into the array, so they must fall within
		// the current level count.
		string levDays = PlayerPrefs.GetString("levelDays", string.Empty); 
		foreach(string levelDay in levDays.Split(';')){
			string[] temp = levelDay.Split('=');
			if(temp.Length == 2){
				int lev = int.Parse(temp[0]);
				int day = int.Parse(temp[1]);
				levelDays[lev] = day;
			}
		}

		string levelFinishStr = PlayerPrefs.GetString("levelFinished", string.Empty); 
		foreach(string levFin in levelFinishStr.Split(';')){
			string[] temp = levFin.Split('=');
			if(temp.Length == 2){
				int lev = int.Parse(temp[0]);
				int fin = int.Parse(temp[1]);
				levelFinished[lev] = fin == 1;
			}
		}

		// One ';' group per level, in order, each a ','-separated list of stars per day. Empty
		// groups are skipped without advancing tempLev, and values beyond a level's day count are
		// dropped; "3,2;1" gives level 0 [3,2] and level 1 [1].
		string levStars = PlayerPrefs.GetString("levelStars", string.Empty); 
		int tempLev = 0;
		foreach(string stars in levStars.Split(';')){
			if(stars.Length > 0){
				string[] temp = stars.Split(',');
				for(int i=0; i<temp.Length; i++){
					int s = int.Parse(temp[i]);
					if(levelStars[tempLev].Length > i) {
						levelStars[tempLev][i] = s;
					}
				}
				tempLev ++;
			}
		}

		
		// Uses the same per-level, per-day layout as levelStars.
		string levRetr = PlayerPrefs.GetString("levelRetries", string.Empty); 
		tempLev = 0;
		foreach(string retries in levRetr.Split(';')){
			if(retries.Length > 0){
				string[] temp = retries.Split(',');
				for(int i=0; i<temp.Length; i++){
					int s = int.Parse(temp[i]);
					if(levelRetries[tempLev].Length > i) {
						levelRetries[tempLev][i] = s;
					}
				}
				tempLev ++;
			}
		} 

		// Goes through the Score setter, so the value is capped and the display is updated.
		Score = PlayerPrefs.GetInt("score", 0);
		PurchasedMedals = PlayerPrefs.GetInt("purchasedMedals", 0);

		survivalBest.Clear();
		string survivalBestStr = PlayerPrefs.GetString("survivalBest", string.Empty); 
		foreach(string best in survivalBestStr.Split(';')){
			string[] temp = best.Split('=');
			if(temp.Length == 2){
				survivalBest.Add(temp[0], int.Parse(temp[1]));
			}
		}

		_instance.currentLevel = PlayerPrefs.GetInt("currentLevel", 0);
		// Raised to at least the current level.
		_instance.maxUnlockedLevel = Math.Max(PlayerPrefs.GetInt("maxUnlockedLevel", 0), _instance.currentLevel);

		
		_instance.soundVolume = PlayerPrefs.GetFloat("soundVolume", 1f);
		SoundManager.SetEnabled(_instance.soundVolume == 1f);

		// -1 signals a missing key and is replaced by the starting countdown of 3.
		_instance.daysToRateApp = PlayerPrefs.GetInt("daysToRateApp", -1);
		if(_instance.daysToRateApp < 0)
			_instance.daysToRateApp = 3;

		
		_instance.alreadyRated = (PlayerPrefs.GetInt("alreadyRated", 0) == 1);

		wasAlreadyRun = (PlayerPrefs.GetInt("wasAlreadyRun", 0) == 1);
		
		// Store-item checks are ORed in, so a purchase counts even without the saved flag.
		missionsPurchased = (PlayerPrefs.GetInt("missionsPurchased", 0) == 1 || D39StoreAssets.ItemExists("missions") || D39StoreAssets.ItemExists("missions_survival"));
		survivalPurchased = (PlayerPrefs.GetInt("survivalPurchased", 0) == 1 || D39StoreAssets.ItemExists("survival") || D39StoreAssets.ItemExists("missions_survival"));
		multiplier3xPurchased = (PlayerPrefs.GetInt("multiplier3xPurchased", 0) == 1 || D39StoreAssets.ItemExists("multiplier_3x"));
		
		gameFinished = (PlayerPrefs.GetInt("gameFinished", 0) == 1);
	}

	/// <summary>
	/// Touches only sound, so Awake can call it before level data exists.
	/// </summary>
	public static void LoadSoundInfo(){
		_instance.soundVolume = PlayerPrefs.GetFloat("soundVolume", 1f);
		SoundManager.SetEnabled(_instance.soundVolume == 1f);
	}
	
	public static void Save() {
		_instance._Save();
	}

	/// <summary>
	/// Rebuilds every key in the format _Load expects: entries joined by ';', with no separator
	/// before the first.
	/// </summary>
	protected void _Save() {

		string itemsSt = string.Empty;
		foreach(string itemId in unlockedItems){
			if(itemsSt == string.Empty){
				itemsSt += itemId;
			}
			else{
				itemsSt += ";"+itemId;
			}
		}
		PlayerPrefs.SetString("unlockedItems", itemsSt); 

		string slotsSt = string.Empty;
		foreach(string slotId in unlockedSlots){
			if(slotsSt == string.Empty){
				slotsSt += slotId;
			}
			else{
				slotsSt += ";"+slotId;
			}
		}
		PlayerPrefs.SetString("unlockedSlots", slotsSt); 

		string pItemsSt = string.Empty;
		foreach(string itemKey in purchasedItems.Keys){
			string temp = itemKey + "=" + purchasedItems[itemKey];
			if(pItemsSt == string.Empty){
				pItemsSt += temp;
			}
			else{
				pItemsSt += ";"+temp;
			}
		}
		PlayerPrefs.SetString("purchasedItems", pItemsSt);

		string tutDoneSt = string.Empty;
		foreach(string tutId in tutorialDone.Keys){
			string temp = tutId + "=" + (tutorialDone[tutId] ? "1" : "0");
			if(tutDoneSt == string.Empty){
				tutDoneSt += temp;
			}
			else{
				tutDoneSt += ";"+temp;
			}
		}
		PlayerPrefs.SetString("tutorialDone", tutDoneSt);

		string popDoneSt = string.Empty;
		foreach(string unitId in popupDone.Keys){
			string temp = unitId + "=" + (popupDone[unitId] ? "1" : "0");
			if(popDoneSt == string.Empty){
				popDoneSt += temp;
			}
			else{
				popDoneSt += ";"+temp;
			}
		}
		PlayerPrefs.SetString("popupDone", popDoneSt);

		string bunkerSt = string.Empty;
		foreach(SlotEnum slot in bunkerItems.Keys){
			string temp = slot.ToString() + "=" + bunkerItems[slot];
			if(bunkerSt == string.Empty){
				bunkerSt += temp;
			}
			else{
				bunkerSt += ";"+temp;
			}
		}
		PlayerPrefs.SetString("bunkerItems", bunkerSt);

		
		// Every level is written as "index=day", including locked ones at -1.
		string levDaysSt = string.Empty;
		for(int i=0; i<levelDays.Length; i++){
			string temp = i + "=" + levelDays[i];
			if(levDaysSt == string.Empty){
				levDaysSt += temp;
			}
			else{
				levDaysSt += ";"+temp;
			}
		}
		PlayerPrefs.SetString("levelDays", levDaysSt);

		string levFinSt = string.Empty;
		for(int i=0; i<levelFinished.Length; i++){
			string temp = i + "=" + (levelFinished[i] ? 1 : 0);
			if(levFinSt == string.Empty){
				levFinSt += temp;
			}
			else{
				levFinSt += ";"+temp;
			}
		}
		PlayerPrefs.SetString("levelFinished", levFinSt);

		string levelStarsSt = string.Empty;
		// The null checks let Save run before _Init has built the star arrays. The position of
		// each group stands for the level index.
		for(int i=0; levelStars != null && i<levelStars.Length; i++){
			string starsTemp = string.Empty;
			for(int j=0; levelStars != null && j<levelStars[i].Length; j++){
				if(starsTemp != string.Empty){
					starsTemp += ",";
				}
				starsTemp += levelStars[i][j];
			}

			if(levelStarsSt == string.Empty){
				levelStarsSt += starsTemp;
			}
			else{
				levelStarsSt += ";"+starsTemp;
			}
		}
		
		PlayerPrefs.SetString("levelStars", levelStarsSt);

		string levelRetrSt = string.Empty;
		for(int i=0; levelRetries != null && i<levelRetries.Length; i++){
			string retryTemp = string.Empty;
			for(int j=0; j<levelRetries[i].Length; j++){
				if(retryTemp != string.Empty){
					retryTemp += ",";
				}
				retryTemp += levelRetries[i][j];
			}
			
			if(levelRetrSt == string.Empty){
				levelRetrSt += retryTemp;
			}
			else{
				levelRetrSt += ";"+retryTemp;
			}
		}
		
		PlayerPrefs.SetString("levelRetries", levelRetrSt);

		PlayerPrefs.SetInt("score", Score);
		PlayerPrefs.SetInt("purchasedMedals", PurchasedMedals);

		string survivalBestSt = string.Empty;
		foreach(string levelId in survivalBest.Keys){
			string temp = levelId + "=" + survivalBest[levelId];
			if(survivalBestSt == string.Empty){
				survivalBestSt += temp;
			}
			else{
				survivalBestSt += ";"+temp;
			}
		}
		PlayerPrefs.SetString("survivalBest", survivalBestSt);

		// A survival level is never stored as the current level; prevLevel is written instead, so
		// a restart resumes a normal level.
		if(CurrentLevelObj != null && !LevelInfo.IsSurvival(CurrentLevelObj)){
			PlayerPrefs.SetInt("currentLevel", currentLevel);
		}
		else{
			PlayerPrefs.SetInt("currentLevel", prevLevel);
		}
		PlayerPrefs.SetInt("maxUnlockedLevel", maxUnlockedLevel);

		PlayerPrefs.SetFloat("soundVolume", _instance.soundVolume);

		// Marks the save as existing, so later inits skip _Reset.
		PlayerPrefs.SetInt("wasAlreadyRun", 1);
		

		PlayerPrefs.SetInt("daysToRateApp", daysToRateApp);
		PlayerPrefs.SetInt("alreadyRated", (alreadyRated ? 1 : 0));
		
		PlayerPrefs.SetInt("gameFinished", (gameFinished ? 1 : 0));

		// Writes the ORed result, so store purchases are folded into the saved flags.
		PlayerPrefs.SetInt("missionsPurchased", (missionsPurchased || D39StoreAssets.ItemExists("missions") || D39StoreAssets.ItemExists("missions_survival")) ? 1 : 0);
		PlayerPrefs.SetInt("survivalPurchased", (survivalPurchased || D39StoreAssets.ItemExists("survival") || D39StoreAssets.ItemExists("missions_survival")) ? 1 : 0);
		PlayerPrefs.SetInt("multiplier3xPurchased", (multiplier3xPurchased || D39StoreAssets.ItemExists("multiplier_3x")) ? 1 : 0);
		
		// Flushes all keys written above to storage.
		PlayerPrefs.Save();
	}
	
	public static void Reset() {
		_instance._Reset();
	}
	
	/// <summary>
	/// Swaps in empty collections and relocks every level. It zeroes levelFinished and levelStars
	/// in place, so those arrays must already exist from _Init. It then seeds level 0, the
	/// MACHINE_GUN_L slot and the anti_infantry_gun (unlocked, bought free at level 0, equipped);
	/// each helper saves, and a final Save follows.
	/// </summary>
	protected void _Reset() {
		unlockedItems = new HashSet<string>();
		unlockedSlots = new HashSet<string>();
		purchasedItems = new Dictionary<string, int>();
		tutorialDone = new Dictionary<string, bool>();
		popupDone = new Dictionary<string, bool>();
		bunkerItems = new Dictionary<SlotEnum, string>();
		
		levelDays = new int[LevelInfo.LevelCount];
		for(int i=0; i<levelDays.Length; i++){
			levelDays[i] = -1 ;
		}

		for(int i=0; i<levelFinished.Length; i++){
			levelFinished[i] = false;
		}

		for(int i=0; i<levelStars.Length; i++){
			for(int j=0; j<levelStars[i].Length; j++){
				levelStars[i][j] = 0;
			}
		}

		levelRetries = new int[LevelInfo.LevelCount][];
		for(int i=0; i<levelRetries.Length;i++){
			levelRetries[i] = new int[LevelInfo.Get(i).days.Count];
		}

		tutorialDone = new Dictionary<string, bool>();

		gameFinished = false;
		isRepeatingLevel = false;

		// The score restarts from purchased medals rather than zero.
		Score = PurchasedMedals;

		survivalBest = new Dictionary<string, int>();

		currentLevel = 0;
		maxUnlockedLevel = 0;

		soundVolume = 1;
		
		UnlockLevel(0);
		
		UnlockSlot(SlotEnum.MACHINE_GUN_L);
		
		UnlockItem("anti_infantry_gun", SlotEnum.MACHINE_GUN_L);
		
		PurchaseItem(ItemInfo.GetById("anti_infantry_gun"), 0, SlotEnum.MACHINE_GUN_L, false);
		
		EquipItem("anti_infantry_gun", SlotEnum.MACHINE_GUN_L);
		
		if(LevelInfo.currentLevel != null){
			LevelInfo.currentLevel.Reset();
		}
		
		Save();
	}

	/// <summary>
	/// Each array is written as a length followed by its values, with a null array written as
	/// length 0; Unity_Deserialize must read in this same order, and Align closes both.
	/// </summary>
	public override void  Unity_Serialize ()
	{
		if(levelDays == null)
			{
				SerializedStateWriter.Instance.WriteInt32(0);
			}
		else
		{
				SerializedStateWriter.Instance.WriteInt32(levelDays.Length);
				for(int i = 0;i < levelDays.Length;i++)
				{
						SerializedStateWriter.Instance.WriteInt32(this.levelDays[i]);
				}
		}

		if(levelFinished == null)
		{
			SerializedStateWriter.Instance.WriteInt32(0);
		}
		else
		{
			SerializedStateWriter.Instance.WriteInt32(levelFinished.Length);
			for(int i = 0;i < levelFinished.Length;i++)
			{
				SerializedStateWriter.Instance.WriteBoolean(this.levelFinished[i]);
			}
		}
		SerializedStateWriter.Instance.Align();
	}

	public override void  Unity_Deserialize ()
	{
				// A null array written as length 0 comes back as an empty array.
				levelDays = new int[SerializedStateReader.Instance.ReadInt32()];
		for (int i = 0; i < levelDays.Length; i++)
			levelDays[i] = SerializedStateReader.Instance.ReadInt32();

		levelFinished = new bool[SerializedStateReader.Instance.ReadInt32()];
		for (int i = 0; i < levelFinished.Length; i++)
			levelFinished[i] = SerializedStateReader.Instance.ReadBoolean();
		
		SerializedStateReader.Instance.Align();
	}

	public override void  Unity_RemapPPtrs ()
	{
	}

	protected internal PlayerInfo(System.UIntPtr dummy) : base(dummy) {}
}
