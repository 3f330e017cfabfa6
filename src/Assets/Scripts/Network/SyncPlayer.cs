/*
 * Holds one player's persistent profile (owned mechs, currencies, level, power-up and boost
 * inventories, tutorial and unread-item flags) and mirrors it to a PlayerIO database object.
 * OnSuccess fills the fields from a loaded object and SaveToDb writes them back in the same
 * layouts, so the two must change together. Most methods that change a count call SaveToDb right
 * away, and the currency, rank and status setters raise change events for listeners. Pack contents
 * are routed through a handler table filled in the constructor, and CurrentMechIndex selects the
 * mech that Damage, Armor, FirePower and the robot builders use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Items;
using FacebookGames;
using UnityEngine;

namespace Assets.Scripts.Network
{
    public class SyncPlayer
    {
        /// <summary>
        /// Index into Mechs for the active mech; OnSuccess resets it to 0 when it points past the
        /// end, and Buy moves it to a newly added mech.
        /// </summary>
        public int CurrentMechIndex = 0;
        public SyncPlayer Bot;
        public List<MechContext> Mechs = new List<MechContext>();
        /// <summary>
        /// One unread-flag record per mech known to the mech constructor, owned or not, rebuilt by
        /// OnSuccess.
        /// </summary>
        public List<MechUnread> MechsUnread = new List<MechUnread>();
        public string ServiceRoomId = string.Empty;
        public float RechargeSupportBoost = 1f;
        public float AimingSupportBoost = 1f;
        public uint Level;
        public uint LastLevelUpPopupLevel;
        private int _softCurrency;
        private int _hardCurrency;
        public int Energy;
        public int _rank;
        /// <summary>
        /// Set to true by OnSuccess once the stored profile has been read.
        /// </summary>
        public bool Loaded;

        public bool ReceivedFacebookReward;
        public bool ReceivedHangarExploreReward;
        public bool AntiDiversionBoost;
        public int ArmorSupportBoost;

        protected float ExperienceOnThisLevel;
        protected float ExperienceNextLevel = 100;
        public List<PowerUpContext> ChosenPowerUps = new List<PowerUpContext>();
        /// <summary>
        /// Owned count per power-up id; a lookup through GetCountFor adds a zero entry for an
        /// unknown id, and the next save writes that entry out.
        /// </summary>
        public Dictionary<string, int> PowerUpsCounts = new Dictionary<string, int>();
        /// <summary>
        /// Remaining uses per boost id; ApplyBoosts spends one use of each boost it activates.
        /// </summary>
        public Dictionary<string, int> Boosts = new Dictionary<string, int>();
        public Dictionary<string, bool> TutorialTrain = new Dictionary<string, bool>();
        public string SmugglerStepId = "default";
        public List<string> UnlockedItems = new List<string>();
        public bool FirstFreeFightDone;
        public bool ReplenishHardCurrencyDone;
        public int RestorePressedCount;

        /// <summary>
        /// Maps a pack node name to the method that applies it; filled in the constructor and read
        /// by ApplyIncludedInPackItem.
        /// </summary>
        Dictionary<string, PackItem.ApplyItemDelegate> _handlers = new Dictionary<string, PackItem.ApplyItemDelegate>();
        public System.DateTime DateBuySmuggler;

        public struct PlayerPacket
        {
            public string connectUserId;
            public string facebookId;
            public uint level;
        }

        /// <summary>
        /// Starts with a random guest name until OnSuccess replaces it with the stored one.
        /// </summary>
        public SyncPlayer(string connectUserId)
        {
            ConnectUserId = connectUserId;
            UserName = GenerateGuestName();
            // Five node names are registered; any other name reaching ApplyIncludedInPackItem
            // makes the dictionary indexer throw KeyNotFoundException.
            _handlers["hc"] = ApplyHC;
            _handlers["sc"] = ApplySC;
            _handlers["mech"] = ApplyMech;
            _handlers["powerup"] = ApplyPowerUp;
            _handlers["boost"] = ApplyBoosts;
        }

        public event Action<int> SoftCurrencyChanged;

        public event Action<int> HardCurrencyChanged;

        public event Action<int> RankChanged;

        public event Action<Statuses> StatusChanged;

        private static Dictionary<string, int> _mapIndexes;
        private static Dictionary<string, int> _mapAmount;

        public string ConnectUserId { get; private set; }

        public string FacebookId { get; set; }

        public string UserName { get; set; }

        public uint Experience { get; set; }

        public int SoftCurrency
        {
            get
            {
                return _softCurrency;
            }

            set
            {
                // The event fires on every assignment, even when the value is unchanged, so each
                // += in the Apply methods notifies listeners once.
                _softCurrency = value;
                InvokeSoftCurrencyChanged(_softCurrency);
            }
        }

        public int HardCurrency
        {
            get
            {
                return _hardCurrency;
            }
            set
            {
                _hardCurrency = value;
                InvokeHardCurrencyChanged(_hardCurrency);
            }
        }

        public int Rank
        {
            get
            {
                return _rank;
            }
            set
            {
                _rank = value;
                InvokeRankChanged(_rank);
            }
        }

        public MechContext CurrentMechContext
        {
            get
            {
                // Throws if Mechs is empty or the index is out of range; OnSuccess leaves at least
                // one mech and a fitting index.
                return Mechs[CurrentMechIndex];
            }
        }

        private Statuses _status;

        public Statuses Status
        {
            get
            {
                return _status;
            }

            set
            {
                // Listeners get the new value before the field changes, so reading Status inside a
                // handler still returns the previous status.
                InvokeStatusChanged(value);
                _status = value;
            }
        }

        public float Damage
        {
            get
            {
                float costs = 0f;

                // Sums the left and right weapon damage of the active mech only.
                var context = Mechs[CurrentMechIndex];
                costs += context.GetLeftWeaponDamage();
                costs += context.GetRightWeaponDamage();

                return costs;
            }
        }

        public int Armor
        {
            get
            {
                var context = Mechs[CurrentMechIndex];
                return context.GetArmor();
            }
        }

        public float ExperienceProgress
        {
            get
            {
                // Ratio of experience to the amount the economics table requires for the current
                // level, e.g. 50 XP with 200 required gives 0.25; the float cast keeps this from
                // being integer division.
                return (float)Experience / GameEconomics.Instance.XpToLevelUp((int)Level);
            }
        }

        public bool EquipmentLoaded { get; set; }

        public void InvokeSoftCurrencyChanged(int softCurrency)
        {
            // Copying the delegate to a local before the null check keeps an unsubscribe between
            // the check and the call from leaving it null.
            var handler = SoftCurrencyChanged;
            if (handler != null)
            {
                handler(softCurrency);
            }
        }

        public void InvokeStatusChanged(Statuses obj)
        {
            var handler = StatusChanged;
            if (handler != null)
            {
                handler(obj);
            }
        }

        public void InvokeHardCurrencyChanged(int hardCurrency)
        {
            var handler = HardCurrencyChanged;
            if (handler != null)
            {
                handler(hardCurrency);
            }
        }

        public void InvokeRankChanged(int rankChanged)
        {
            var handler = RankChanged;
            if (handler != null)
            {
                handler(rankChanged);
            }
        }

        public PlayerIOClient.DatabaseObject DbObject { get; set; }

        public IEnumerable<ItemContext> StorageItem { get; set; }

        public GameObject PlayerRobot { get; set; }

        public void SaveToDb()
        {
            // Without a DbObject, which OnSuccess sets, nothing is written and no save starts.
            if (DbObject != null)
            {
                // The status is stored as its unsigned numeric value, matching the GetUInt read in
                // OnSuccess.
                DbObject.Set("Status", (uint)Status);
                DbObject.Set("UserName", UserName);
                DbObject.Set("CurrentMechIndex", CurrentMechIndex);
                // Each mech becomes an array of name, skin id, upgrade level, left weapon index,
                // right weapon index, then every weapon upgrade from position 5 on; OnSuccess
                // reads the positions in the same order.
                var mechsDbArray = new PlayerIOClient.DatabaseArray();
                foreach (var mech in Mechs)
                {
                    var context = new PlayerIOClient.DatabaseArray();
                    context.Add(mech.Name);
                    context.Add(mech.SkinId);
                    context.Add(mech.UpgradeLevel);
                    context.Add(mech.LeftWeaponIndex);
                    context.Add(mech.RightWeaponIndex);
                    foreach (var upgrade in mech.WeaponUpgrades)
                    {
                        context.Add(upgrade);
                    }

                    mechsDbArray.Add(context);
                }

                DbObject.Set("Mechs", mechsDbArray);
                DbObject.Set("FacebookId", FacebookId);
                DbObject.Set("Level", Level);
                DbObject.Set("XP", Experience);
                DbObject.Set("LastLevelUpPopupLevel", LastLevelUpPopupLevel);
                DbObject.Set("SoftCurrency", SoftCurrency);
                DbObject.Set("HardCurrency", HardCurrency);
                DbObject.Set("ReceivedFacebookReward", ReceivedFacebookReward);
                DbObject.Set("ReceivedHangarExploreReward", ReceivedHangarExploreReward);
                DbObject.Set("RestorePressedCount", RestorePressedCount);

                var powerups = new PlayerIOClient.DatabaseArray();
                foreach (var powerup in ChosenPowerUps)
                {
                    // Empty slots are stored as empty strings, which OnSuccess turns back into
                    // null slots.
                    powerups.Add(powerup != null ? powerup.Id : string.Empty);
                }

                DbObject.Set("PowerUps", powerups);

                var powerUpsInventory = new PlayerIOClient.DatabaseArray();
                // Power-up counts are stored as [id, count] arrays, while boosts below use objects
                // with id and count keys; the loader expects these two different shapes.
                foreach (var powerUp in PowerUpsCounts)
                {
                    var result = new PlayerIOClient.DatabaseArray();
                    result.Add(powerUp.Key);
                    result.Add(powerUp.Value);
                    powerUpsInventory.Add(result);
                }

                DbObject.Set("PowerUpsInventory", powerUpsInventory);

                var boosts = new PlayerIOClient.DatabaseArray();
                foreach (var boost in Boosts)
                {
                    var boostsInventory = new PlayerIOClient.DatabaseObject();
                    boostsInventory.Set("id", boost.Key);
                    boostsInventory.Set("count", boost.Value);
                    boosts.Add(boostsInventory);
                }

                DbObject.Set("Boosts", boosts);
                var tutorialTrainCompleted = new PlayerIOClient.DatabaseObject();

                foreach (var train in TutorialTrain)
                {
                    tutorialTrainCompleted.Set(train.Key, train.Value);
                }

                DbObject.Set("TutorialTrain", tutorialTrainCompleted);

                DbObject.Set("DateBuySmuggler", DateBuySmuggler);
                DbObject.Set("SmugglerStepId", SmugglerStepId);

                // Each unread record writes its own fields straight into the player object.
                foreach (var mechUnread in MechsUnread)
                {
                    mechUnread.Save(DbObject);
                }

                var unlockedItemsArray = new PlayerIOClient.DatabaseArray();
                foreach (var item in UnlockedItems)
                {
                    unlockedItemsArray.Add(item);
                }

                DbObject.Set("UnlockedItems", unlockedItemsArray);

                DbObject.Set("FirstFreeFightDone", FirstFreeFightDone);
                DbObject.Set("ReplenishHardCurrencyDone", ReplenishHardCurrencyDone);

                // The save completes asynchronously; the callbacks only log the outcome.
                DbObject.Save(OnSuccessfulPlayerObjectSave, OnPlayerObjectSaveError);
            }
            else
            {
            }
        }

        private void OnPlayerObjectSaveError(PlayerIOClient.PlayerIOError value)
        {
            Debug.Log("Cant save because of " + value);
        }

        public void OnSuccessfulPlayerObjectSave()
        {
            Debug.Log("Player state saved!");
        }

        /// <summary>
        /// Receives player data from the server and sorts it out.
        /// </summary>
        /// <param name="dbObject">Data object</param>
        public void OnSuccess(PlayerIOClient.DatabaseObject dbObject)
        {
            // Kept so later calls to SaveToDb write into this same object.
            DbObject = dbObject;
            // Reading with a default of 0 tells a player with no stored level apart from one at
            // level 1; only that case sends the analytics dimension. The level is read again below
            // with a default of 1.
            var level = dbObject.GetUInt("Level", 0);

            if (level == 0)
            {
                GoogleAnalytics.SendDimension(1, "1");
            }

            int winStreak = dbObject.GetInt("WinStreak", 0);
            // The win streak is only copied to local prefs; SaveToDb does not write it back.
            PlayerPrefs.SetInt("WinStreak", winStreak);

            FacebookId = dbObject.GetString("FacebookId", string.Empty);
            Level = dbObject.GetUInt("Level", 1);
            // Defaults to the level just loaded when no popup level is stored.
            LastLevelUpPopupLevel = dbObject.GetUInt("LastLevelUpPopupLevel", Level);
            // Rank, Status and the currencies go through their setters, so their change events
            // fire during loading.
            Rank = dbObject.GetInt("Rank", 1000);
            Status = (Statuses)dbObject.GetUInt("Status", 1);
            UserName = dbObject.GetString("UserName", GenerateGuestName());
            CurrentMechIndex = dbObject.GetInt("CurrentMechIndex", 0);

            Experience = dbObject.GetUInt("XP", 0);
            SoftCurrency = dbObject.GetInt("SoftCurrency", 0);
            HardCurrency = dbObject.GetInt("HardCurrency", 0);

            DateBuySmuggler = dbObject.GetDateTime("DateBuySmuggler", DateTime.MinValue);
            SmugglerStepId = dbObject.GetString("SmugglerStepId", SmugglerStepId);
            ReceivedFacebookReward = dbObject.GetBool("ReceivedFacebookReward", false);
            ReceivedHangarExploreReward = dbObject.GetBool("ReceivedHangarExploreReward", false);
            RestorePressedCount = dbObject.GetInt("RestorePressedCount", 0);
            Loaded = true;
            EquipmentLoaded = true;

            Debug.Log("Player object set");

            var constructor = ItemsConstructor<MechConstructor, MechContext>.Instance;
            // Clearing first keeps a repeated load from appending the stored mechs a second time.
            Mechs.Clear();

            var mechsDbArray = dbObject.GetArray("Mechs");
            if (mechsDbArray != null)
            {
                foreach (PlayerIOClient.DatabaseArray mechContext in mechsDbArray)
                {
                    // Empty entries are skipped rather than turned into a default mech.
                    if (mechContext.Count == 0)
                    {
                        continue;
                    }

                    // A missing name falls back to mech1 and a missing skin to the first skin of
                    // that body.
                    var mech = constructor.GetContext(mechContext.GetString(0, "mech1"));
                    mech.SkinId = mechContext.GetString(1, mech.Body.Skins[0].Id);
                    mech.UpgradeLevel = mechContext.GetUInt(2, 0);
                    mech.LeftWeaponIndex = mechContext.GetInt(3, 0);
                    mech.RightWeaponIndex = mechContext.GetInt(4, 0);
                    // Upgrades stored from position 5 onward replace the list the constructor's
                    // context came with; e.g. an entry of length 11 yields six upgrade values.
                    mech.WeaponUpgrades.Clear();
                    for (int i = 5; i < mechContext.Count; i++)
                    {
                        mech.WeaponUpgrades.Add(mechContext.GetUInt(i, 0));
                    }

                    Mechs.Add(mech);
                }
            }

            // Guarantees at least one mech, so Mechs[CurrentMechIndex] here and CurrentMechContext
            // elsewhere have something to index: a mech1 with the oldrusty skin and six zero
            // upgrades.
            if (Mechs.Count == 0)
            {
                var defaultMech = constructor.GetContext("mech1");
                defaultMech.SkinId = "oldrusty";
                defaultMech.WeaponUpgrades.Clear();
                for (int i = 0; i < 6; i++)
                {
                    defaultMech.WeaponUpgrades.Add(0);
                }

                Mechs.Add(defaultMech);
            }

            var powerupsDbArray = dbObject.GetArray("PowerUpsInventory");
            if (powerupsDbArray != null)
            {
                foreach (PlayerIOClient.DatabaseArray powerUpContext in powerupsDbArray)
                {
                    if (powerUpContext.Count == 0)
                    {
                        continue;
                    }

                    string PowerUpId = powerUpContext.GetString(0, string.Empty);
                    int PowerUpsCount = powerUpContext.GetInt(1, 0);

                    // SetCountFor overwrites rather than adds and dispatches powerupCountChanged
                    // for each entry, without saving.
                    SetCountFor(PowerUpId, PowerUpsCount);
                }
            }

            var boostsDbArray = dbObject.GetArray("Boosts");
            if (boostsDbArray != null)
            {
                // Boost entries are objects, unlike the power-up arrays above.
                foreach (PlayerIOClient.DatabaseObject boostContext in boostsDbArray)
                {
                    if (boostContext.Count == 0)
                    {
                        continue;
                    }

                    string boostId = boostContext.GetString("id", string.Empty);
                    int boostCount = boostContext.GetInt("count", 0);

                    SetBoosts(boostId, boostCount);
                }
            }
            else
            {
                Debug.LogWarning("boosts null");
            }

            // Only these four tutorial keys are read; any other key in the stored object is
            // ignored.
            var tutorialTrainDbObject = dbObject.GetObject("TutorialTrain");
            if (tutorialTrainDbObject != null)
            {
                TutorialTrain.Add("canonTrainCompleted", tutorialTrainDbObject.GetBool("canonTrainCompleted", false));
                TutorialTrain.Add("powerUpTrainCompleted", tutorialTrainDbObject.GetBool("powerUpTrainCompleted", false));
                TutorialTrain.Add("rocketLauncherTrainCompleted", tutorialTrainDbObject.GetBool("rocketLauncherTrainCompleted", false));
                TutorialTrain.Add("tutorialCompleted", tutorialTrainDbObject.GetBool("tutorialCompleted", false));
            }

            var unlockedItemsArray = dbObject.GetArray("UnlockedItems");
            if (unlockedItemsArray != null)
            {
                // The foreach casts each stored element to string.
                foreach (string unlockedItem in unlockedItemsArray)
                {
                    UnlockedItems.Add(unlockedItem);
                }
            }

            var gameDataParser = new GameDataParser();
            var storage = gameDataParser.Parse("GameData/GameData.txt");

            // No stored array gives two empty slots and a shorter array is padded with nulls to
            // two, because UsePowerUp reads both slot and 1 - slot.
            var powerups = dbObject.GetArray("PowerUps");
            if (powerups == null)
            {
                ChosenPowerUps.Clear();
                ChosenPowerUps.Add(null);
                ChosenPowerUps.Add(null);
            }
            else
            {
                ChosenPowerUps.Clear();
                foreach (string powerUpItem in powerups)
                {
                    if (powerUpItem.Equals(string.Empty))
                    {
                        ChosenPowerUps.Add(null);
                        continue;
                    }

                    // The as cast leaves the slot null if the parsed item is not a power-up
                    // context.
                    var powerUpContext = storage.CreateItemContext(powerUpItem) as PowerUpContext;
                    ChosenPowerUps.Add(powerUpContext);
                }

                if (ChosenPowerUps.Count < 2)
                {
                    for (var i = ChosenPowerUps.Count; i < 2; i++)
                    {
                        ChosenPowerUps.Add(null);
                    }
                }
            }

            MechsUnread.Clear();

            // An unread record is built for every mech the constructor knows, and each loads its
            // own flags from the player object.
            var mechConstructor = ItemsConstructor<MechConstructor, MechContext>.Instance;
            var mechContexts = mechConstructor.GetContexts();
            foreach (KeyValuePair<string, MechContext> context in mechContexts)
            {
                var mechContext = new MechUnread(context.Value.Name);
                mechContext.Load(dbObject);
                MechsUnread.Add(mechContext);
            }

            // Clamps a stored index that no longer fits the loaded list; e.g. index 3 with two
            // mechs becomes 0.
            if (Mechs.Count <= CurrentMechIndex)
            {
                CurrentMechIndex = 0;
            }

            FirstFreeFightDone = dbObject.GetBool("FirstFreeFightDone", false);
            ReplenishHardCurrencyDone = dbObject.GetBool("ReplenishHardCurrencyDone", false);

            // Dispatched last, after all fields are set, so listeners see the fully loaded active
            // mech.
            EventDispatcher.Instance.Dispatch("robotChosenToEquip", new RobotChosenForEquipEventArgs(Mechs[CurrentMechIndex]));
        }

        public int FirePower()
        {
            // Weapon upgrades are interleaved: the left weapon's value sits at 2*LeftWeaponIndex
            // and the right weapon's at 2*RightWeaponIndex+1, so weapon 1 uses entries 2 and 3.
            // Each gear is that upgrade plus the weapon's base gear level.
            int leftGear = (int)(CurrentMechContext.WeaponUpgrades[CurrentMechContext.LeftWeaponIndex * 2] + CurrentMechContext.Weapons[CurrentMechContext.LeftWeaponIndex].GearLevel);
            int rightGear = (int)(CurrentMechContext.WeaponUpgrades[(CurrentMechContext.RightWeaponIndex * 2) + 1] + CurrentMechContext.Weapons[CurrentMechContext.RightWeaponIndex].GearLevel);

            // Armor times the summed armor points of both gears, over 1000; e.g. armor 500 with
            // points 40 and 60 gives 500*100/1000 = 50. The cast below truncates any fraction.
            float FirePower = (CurrentMechContext.GetArmor() * (GameEconomics.Instance.ArmorPoints(leftGear) + GameEconomics.Instance.ArmorPoints(rightGear)) / 1000f);

            return (int)FirePower;
        }

        public void BuildRobot()
        {
            BuildRobot(CurrentMechContext, RobotMaterial.Default);
        }

        public void BuildRobot(MechContext context, RobotMaterial material = RobotMaterial.Default)
        {
            // Destroying the old robot first keeps a single player robot in the scene.
            if (PlayerRobot != null)
            {
                UnityEngine.Object.Destroy(PlayerRobot);
                PlayerRobot = null;
            }

            PlayerRobot = HangarRobot.BuildRobot(context, material);
        }

        public GameObject CloneHangarRobot()
        {
            // Builds a separate hangar-material copy that is not stored in PlayerRobot, so the
            // caller owns it.
            return HangarRobot.BuildRobot(Mechs[CurrentMechIndex], RobotMaterial.Hangar);
        }

        public void SetEquipment(UserEquipmentResponseMessage equipmentResponse)
        {
            SetEquipment(new EquipmentResponseEventArgs(equipmentResponse));
        }

        public void SetEquipment(EquipmentResponseEventArgs equipmentResponse)
        {
            // Appends the received mech; setting CurrentMechIndex to 0 selects that mech only when
            // Mechs was empty before.
            var context = equipmentResponse.MechContext;
            Mechs.Add(context);

            CurrentMechIndex = 0;

            UserName = equipmentResponse.UserName;
            Level = equipmentResponse.Level;
            EquipmentLoaded = true;
        }

        public void SetWeapon(WeaponSlot slot, WeaponType type)
        {
            // WeaponType values count from 1: type 2 needs at least two weapons and equips
            // Weapons[1]. Requires PlayerRobot to be built and to carry a HangarRobot component.
            if (CurrentMechContext.Weapons.Count >= (int)type)
            {
                PlayerRobot.GetComponent<HangarRobot>().Equip(CurrentMechContext.SkinId, CurrentMechContext.Weapons[(int)type - 1], slot);
            }
            else
            {
                Debug.Log("Weapon is not available");
            }
        }

        public int GetCountFor(string powerupId)
        {
            // Unknown ids are inserted with 0, so this lookup can grow the dictionary.
            if (!PowerUpsCounts.ContainsKey(powerupId))
            {
                PowerUpsCounts[powerupId] = 0;
            }

            return PowerUpsCounts[powerupId];
        }

        public int AddPowerUpsCount(string powerupId)
        {
            return AddPowerUpsCount(powerupId, 1);
        }

        /// <summary>
        /// Adds to the count, saves and notifies; a negative count lowers it with no floor.
        /// </summary>
        public int AddPowerUpsCount(string powerupId, int count)
        {
            if (!PowerUpsCounts.ContainsKey(powerupId))
            {
                PowerUpsCounts[powerupId] = 0;
            }

            PowerUpsCounts[powerupId] += count;
            SaveToDb();
            EventDispatcher.Instance.Dispatch("powerupCountChanged", new EventArgs());
            return PowerUpsCounts[powerupId];
        }

        private void SetCountFor(string powerupId, int newcount)
        {
            PowerUpsCounts[powerupId] = newcount;
            EventDispatcher.Instance.Dispatch("powerupCountChanged", new EventArgs());
        }

        /// <summary>
        /// Returns the new count; an unknown or already empty id returns 0 with no save and no
        /// event, so counts never go below zero here.
        /// </summary>
        private int DecreaseCountfor(string powerupId)
        {
            if (!PowerUpsCounts.ContainsKey(powerupId))
            {
                PowerUpsCounts[powerupId] = 0;
                return 0;
            }

            if (PowerUpsCounts[powerupId] == 0)
            {
                return 0;
            }

            PowerUpsCounts[powerupId]--;
            SaveToDb();
            EventDispatcher.Instance.Dispatch("powerupCountChanged", new EventArgs());
            return PowerUpsCounts[powerupId];
        }

        private string GenerateGuestName()
        {
            // Random.Range with int bounds excludes the upper bound, giving a six-digit suffix
            // from 100000 to 999998.
            return "Guest" + UnityEngine.Random.Range(100000, 999999);
        }

        /// <summary>
        /// Spends one unit of the power-up in slot and clears slots that would show stock the
        /// inventory can no longer cover. slot must be 0 or 1, since the other slot is 1 - slot.
        /// </summary>
        public void UsePowerUp(int slot)
        {
            var powerUp = ChosenPowerUps[slot];
            if (powerUp != null)
            {
                int left = DecreaseCountfor(powerUp.Id);
                // E.g. a count of 1 in slot 0: the decrement leaves 0 and the slot is cleared.
                if (left <= 0)
                {
                    ChosenPowerUps[slot] = null;
                }
                else if (left == 1 && ChosenPowerUps[slot] != null && ChosenPowerUps[1 - slot] != null && ChosenPowerUps[slot].Id == ChosenPowerUps[1 - slot].Id)
                {
                    // Both slots hold the same id and one unit remains, e.g. count 2 and slot 0
                    // used; this slot is emptied so only the other slot shows that last unit.
                    ChosenPowerUps[slot] = null;
                }
                else if (left == 1 && ChosenPowerUps[slot] != null && ChosenPowerUps[1 - slot] != null && ChosenPowerUps[slot].Id != ChosenPowerUps[1 - slot].Id && GetCountFor(ChosenPowerUps[1 - slot].Id) <= 0)
                {
                    // Different ids, one unit of this id left and none of the other slot's id: the
                    // other slot is emptied.
                    ChosenPowerUps[1 - slot] = null;
                }
            }

            // Saves even when the slot was empty and nothing changed.
            SaveToDb();
        }

        /// <summary>
        /// Used only while loading, so it neither saves nor notifies.
        /// </summary>
        private void SetBoosts(string boostId, int boostcount)
        {
            Boosts[boostId] = boostcount;
        }

        public int SetBoostCount(string boostsId, int count)
        {
            // Replaces the count rather than adding to it, then saves.
            Boosts[boostsId] = count;
            SaveToDb();
            return Boosts[boostsId];
        }

        public void AddEnergy(int energy)
        {
            // Sends the top bar the current Energy, before any change, then the amount as a raw
            // service-room message followed by an EnergyMessage.
            EventDispatcher.Instance.Dispatch("topBarSetEnergyValue", new SetEnergyValueEventArgs(Energy, -1));
            PlayerIONetwork.Instance.ServiceRoomMessenger.SendRawMessage(PlayerIOClient.Message.Create("energyAddMessage", energy));
            var energyMessage = new EnergyMessage();
            PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(energyMessage);
        }

        public void ReadMechItem(string mechname)
        {
            // Unknown mech names are ignored and nothing is saved.
            MechUnread mechunread = MechsUnread.FirstOrDefault(o => o.Mechid == mechname);
            if (mechunread != null)
            {
                mechunread.NewMech = false;
                mechunread.NewArmorUpgrade = false;
                SaveToDb();
            }
        }

        public void ReadWeaponItem(string mechname, int weaponIndex)
        {
            MechUnread mechunread = MechsUnread.FirstOrDefault(o => o.Mechid == mechname);
            if (mechunread != null)
            {
                // weaponIndex follows the interleaved upgrade layout: even positions for the left
                // side, odd for the right.
                mechunread.WeaponsUpgrades[weaponIndex] = false;
                SaveToDb();
            }
        }

        public bool IsNewArmorAvailable(string mechname)
        {
            MechUnread mechunread = MechsUnread.FirstOrDefault(o => o.Mechid == mechname);
            if (mechunread != null)
            {
                return mechunread.NewArmorUpgrade;
            }

            return false;
        }

        public bool IsNewArmorAvailable()
        {
            return IsNewArmorAvailable(CurrentMechContext.Name);
        }

        public bool IsNewWeaponUpgradeAvailable(int side, string mechname)
        {
            MechUnread mechunread = MechsUnread.FirstOrDefault(o => o.Mechid == mechname);
            if (mechunread != null)
            {
                // Stepping by 2 from side scans only that side's entries: side 0 checks 0, 2, 4
                // and side 1 checks 1, 3, 5.
                for (int i = side; i < mechunread.WeaponsUpgrades.Count; i = i + 2)
                {
                    bool itemUnread = mechunread.WeaponsUpgrades[i];
                    if (itemUnread)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsNewWeaponUpgradeAvailable(int side)
        {
            return IsNewWeaponUpgradeAvailable(side, CurrentMechContext.Name);
        }

        public bool IsNewUpgradeAvailableForAnyOfMyMechsExceptCurrent()
        {
            // Checks each owned mech other than the active one for an unread armor upgrade or an
            // unread weapon upgrade on either side, stopping at the first hit.
            for (int i = 0; i < Mechs.Count; i++)
            {
                if (i == CurrentMechIndex)
                {
                    continue;
                }

                if (IsNewArmorAvailable(Mechs[i].Name))
                {
                    return true;
                }

                if (IsNewWeaponUpgradeAvailable(0, Mechs[i].Name))
                {
                    return true;
                }

                if (IsNewWeaponUpgradeAvailable(1, Mechs[i].Name))
                {
                    return true;
                }
            }

            return false;
        }

        public bool ShowNewIconOnMechStore() {
            // True when any known mech, owned or not, is still flagged as new.
            foreach (var mechunread in MechsUnread) {
                if (mechunread.NewMech) {
                    return true;
                }
            }
            return false;
        }

        public void ApplyBoosts()
        {
            // Turns stored boosts into active multipliers and spends one unit of each boost
            // applied; resetting first keeps a boost with no uses left switched off.
            ResetBoosts();
            var boostConstructor = ItemsConstructor<BoostConstructor, BoostContext>.Instance;
            var boostContexts = boostConstructor.GetContexts();
            // Iterating a copy of the keys lets the loop write counts back into the dictionary
            // without breaking enumeration.
            foreach (var boostKey in Boosts.Keys.ToArray())
            {
                var count = Boosts[boostKey];
                if (count <= 0)
                {
                    continue;
                }

                // FirstOrDefault on the dictionary yields a default pair with a null Value when no
                // boost matches the id; such ids are skipped and keep their count.
                var boostStorageContext = boostContexts.FirstOrDefault(o => o.Value.Id.Equals(boostKey));
                if (boostStorageContext.Value == null)
                {
                    continue;
                }

                switch (boostStorageContext.Value.Type)
                {
                    case "aimingSupport":
                        // Increase is a percentage taken off a multiplier of 1, e.g. Increase 20
                        // gives 0.8. If two stored boosts share a type, the one enumerated later
                        // sets the value, while both are spent.
                        AimingSupportBoost = 1f - boostStorageContext.Value.Increase / 100f;
                        Boosts[boostKey]--;
                        break;
                    case "antiDiversion":
                        AntiDiversionBoost = true;
                        Boosts[boostKey]--;
                        break;
                    case "rechargeSupport":
                        RechargeSupportBoost = 1f - boostStorageContext.Value.Increase / 100f;
                        Boosts[boostKey]--;
                        break;
                    case "armorSupport":
                        // Armor support keeps the raw Increase value rather than a multiplier.
                        ArmorSupportBoost = boostStorageContext.Value.Increase;
                        Boosts[boostKey]--;
                        break;
                }
            }

            SaveToDb();
        }

        public void ResetBoosts()
        {
            AimingSupportBoost = 1f;
            AntiDiversionBoost = false;
            RechargeSupportBoost = 1f;
            ArmorSupportBoost = 0;
        }

        public void SetLocalNotifications()
        {
            // Each preference defaults to 1, meaning enabled, when never set.
            bool energyNotifications = 1 == PlayerPrefs.GetInt("energyNotifications", 1) ? true : false;
            bool salesNotifications = 1 == PlayerPrefs.GetInt("salesNotifications", 1) ? true : false;
            bool friendRequestNotifications = 1 == PlayerPrefs.GetInt("friendRequestNotifications", 1) ? true : false;
            bool tournamentNorifications = 1 == PlayerPrefs.GetInt("tournamentNorifications", 1) ? true : false;

            var stringLocalization = StringLocalization.Instance;

            // time to recharge
            if (energyNotifications && Energy < 10)
            {
                // E.g. Energy 7 needs 3 more, so the notification fires after three full recharge
                // periods, in milliseconds.
                int needEnergyCount = 10 - Energy;
                double rechargetime = RequestEnergy.FullRechargeTime.TotalMilliseconds;
                long time = needEnergyCount * (long)rechargetime;
                LocalNotifications.SimpleTimedNotification(FacebookStrings.AppName, stringLocalization.Get("notification-energy-recharged"), "notification-energy-recharged", time);
            }

            // notifications while app closed and not active
            if (salesNotifications)
            {
                // daily reward. 1 day
                LocalNotifications.SimpleTimedNotification(FacebookStrings.AppName, stringLocalization.Get("notification-daily-reward"), "notification-daily-reward", 24 * 60 * 60 * 1000);

                // smuggler
                switch (SmugglerStepId)
                {
                    case "mechSearching":
                        // The smuggler step selects which delay and message apply; any other step
                        // schedules nothing here.
                        long time = (long)PeriodBuy.GetCurrentPeriod().TotalMilliseconds;
                        LocalNotifications.SimpleTimedNotification(FacebookStrings.AppName, StringLocalization.Instance.Get("notification-mech-found"), "notification-mech-found", time);
                        break;
                    case "weaponSearching":
                        time = (long)PeriodBuy.GetCurrentPeriod().TotalMilliseconds;
                        LocalNotifications.SimpleTimedNotification(FacebookStrings.AppName, StringLocalization.Instance.Get("notification-weapon-found"), "notification-weapon-found", time);
                        break;
                    case "openedMech":
                        time = (long)FoundNewMech.GetCurrentPeriod().TotalMilliseconds;
                        // Opened items get reminders timed off the period left until they open.
                        OpenedItemNotifications(time);
                        break;
                    case "openedWeapon":
                        time = (long)FoundNewWeapon.GetCurrentPeriod().TotalMilliseconds;
                        OpenedItemNotifications(time);
                        break;
                }
            }

            // Runs whether or not any notification was scheduled.
            LocalNotifications.Instance.SavePendingIds();
        }

        public void ApplyIncludedInPackItem(IncludedInPackContext context)
        {
            // Each handler saves the profile itself after applying its value.
            _handlers[context.NodeName](context);
        }

        public void ApplyHC(IncludedInPackContext context)
        {
            // The setter raises HardCurrencyChanged with the new total before the save.
            HardCurrency += context.Value;
            SaveToDb();
        }

        public void ApplySC(IncludedInPackContext context)
        {
            SoftCurrency += context.Value;
            SaveToDb();
        }

        public void ApplyMech(IncludedInPackContext context)
        {
            Debug.Log(context.Id);
            var mechConstructor = ItemsConstructor<MechConstructor, MechContext>.Instance;
            MechContext mechContext = mechConstructor.GetContext(context.Id);
            // Buy makes the new mech the active one, so the skin and the dispatched event below
            // apply to it.
            Buy(mechContext);
            CurrentMechContext.SkinId = context.Paint;
            EventDispatcher.Instance.Dispatch("robotChosenToEquip", new RobotChosenForEquipEventArgs(CurrentMechContext));
            SaveToDb();
        }

        public void ApplyPowerUp(IncludedInPackContext context)
        {
            // Adds context.Count to the stored count; AddPowerUpsCount saves and notifies as well.
            AddPowerUpsCount(context.Id, context.Count);
            SaveToDb();
        }

        public void ApplyBoosts(IncludedInPackContext context)
        {
            // Replaces the stored boost count with context.Count rather than adding to it.
            SetBoostCount(context.Id, context.Count);
            SaveToDb();
        }

        private void Buy(MechContext context)
        {
            Mechs.Add(context);
            // The new mech is last in the list, so this makes it the active one.
            CurrentMechIndex = Mechs.Count - 1;
            // Iterating a copy lets Remove run inside the loop, and every entry matching the
            // mech's name is removed.
            foreach (string unlockedItem in UnlockedItems.ToArray())
            {
                if (unlockedItem == context.Name)
                {
                    UnlockedItems.Remove(unlockedItem);
                }
            }
        }

        /// <summary>
        /// Schedules up to three reminders, each firing when 12 hours, 6 hours or 5 minutes remain;
        /// one whose moment has already passed is skipped. E.g. 13 hours left schedules them after
        /// 1 hour, 7 hours and 12 hours 55 minutes.
        /// </summary>
        private void OpenedItemNotifications(long remainingTime)
        {
            // Durations are in milliseconds; 12 hours is 43,200,000.
            long twelveHours = 12 * 1000 * 60 * 60;
            long sixHours = 6 * 1000 * 60 * 60;
            long fiveMinutes = 5 * 1000 * 60;

            var stringLocalization = StringLocalization.Instance;

            if (remainingTime > twelveHours)
            {
                var specifiedTime = remainingTime - twelveHours;
                LocalNotifications.SimpleTimedNotification(FacebookStrings.AppName, stringLocalization.Get("notification-item-opened-12h"), "notification-item-opened-12h", specifiedTime);
            }

            if (remainingTime > sixHours)
            {
                var specifiedTime = remainingTime - sixHours;
                LocalNotifications.SimpleTimedNotification(FacebookStrings.AppName, stringLocalization.Get("notification-item-opened-6h"), "notification-item-opened-6h", specifiedTime);
            }

            if (remainingTime > fiveMinutes)
            {
                var specifiedTime = (remainingTime - 5 * 60 * 1000);
                LocalNotifications.SimpleTimedNotification(FacebookStrings.AppName, stringLocalization.Get("notification-item-opened-5m"), "notification-item-opened-5m", specifiedTime);
            }
        }
    }
}
