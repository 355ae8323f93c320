/*
 * Describes one mall entry as JSON-saved data: a reward, a mall type, conditions and unlock
 * conditions, plus runtime-only done, lock and read flags. SetRefAchievement builds an entry from
 * reference-table condition arrays, turning each into a typed Condition subclass. Condition and
 * Reward are abstract, so each has a converter that reads a numeric type field, picks the concrete
 * class, and deserializes the same JSON again with settings that keep the converter from being
 * reapplied. Rewards apply themselves through GiveReward, writing to game state reached through
 * GameMgr.Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using SYVIRIO;

[System.Serializable]
public class MallContents
{
    /// <summary>
    /// Reports no converter for any non-abstract type assignable to BaseT, so the JsonConverter
    /// attribute inherited from the abstract base is ignored when a concrete subclass is
    /// deserialized; every other type gets the default lookup.
    /// </summary>
    public class BaseSpecifiedConcreteClassConverter<BaseT> : DefaultContractResolver
    {
        protected override JsonConverter ResolveContractConverter(System.Type objectType)
        {
            if (typeof(BaseT).IsAssignableFrom(objectType) && !objectType.IsAbstract)
                return null; // pretend the converter is not specified (thus avoiding a stack overflow)
            return base.ResolveContractConverter(objectType);
        }
    }

    public class ConditionConcreteTypeConverter : JsonConverter
    {
        //Custom serializer settings that use our custom contract resolver to specify how a Condition should be deserialized
        private static JsonSerializerSettings SpecifiedSubclassConversion = new JsonSerializerSettings() { ContractResolver = new BaseSpecifiedConcreteClassConverter<Condition>() };

        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(Condition);
        }

        /// <summary>
        /// Loads the object into a JObject so m_type can be read before a class is chosen, then
        /// turns it back into text and deserializes that as the chosen subclass. With default
        /// settings the subclass would inherit this converter and ReadJson would call itself
        /// without end. For example, an object whose m_type is the Coin value becomes a
        /// CoinCondition.
        /// </summary>
        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject jsonObject = JObject.Load(reader);
            var type = jsonObject["m_type"].Value<int>();
            var conditionType = (GameMgr.AchievementConditionType)type;
            switch (conditionType)
            {
                case GameMgr.AchievementConditionType.BreederFame:
                    return JsonConvert.DeserializeObject<BreederFameCondition>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case GameMgr.AchievementConditionType.Coin:
                    return JsonConvert.DeserializeObject<CoinCondition>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case GameMgr.AchievementConditionType.CollectFish:
                    return JsonConvert.DeserializeObject<CollectFishCondition>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case GameMgr.AchievementConditionType.Heart:
                    return JsonConvert.DeserializeObject<HeartCondition>(jsonObject.ToString(), SpecifiedSubclassConversion);
            }

            // Any m_type value not handled above fails the whole read instead of yielding null.
            throw new System.Exception();
        }

        /// <summary>
        /// With CanWrite false, Json.NET writes conditions with its default serializer and does not
        /// call WriteJson.
        /// </summary>
        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value);
        }
    }

    /// <summary>
    /// Every Condition read goes through ConditionConcreteTypeConverter; m_type is a public field,
    /// so it is saved and serves as the key the converter reads back.
    /// </summary>
    [JsonConverter(typeof(ConditionConcreteTypeConverter))]
    public abstract class Condition
    {
        public GameMgr.AchievementConditionType m_type;

        public Condition(GameMgr.AchievementConditionType type)
        {
            m_type = type;
        }
    }

    /// <summary>
    /// Only the spawner id and target count are saved; the collected count and selected fish are
    /// not, so they start at zero and empty after loading.
    /// </summary>
    public class CollectFishCondition : Condition
    {
        // 조건이 되는 펫
        [JsonProperty]
        public int m_refFishSpawnerId;
        // 모아야 하는 마리수
        [JsonProperty]
        public int m_toCollectCount;
        // 모은 마리수
        [JsonIgnore]
        public int m_collectedCount;
        // 목록에서 체크해서 넣는 등록된 펫들
        [JsonIgnore]
        public List<FishUI> m_selectedFishes = new List<FishUI>();

        public CollectFishCondition(int refFishSpawnerId, int toCollectCount) : base(GameMgr.AchievementConditionType.CollectFish)
        {
            m_refFishSpawnerId = refFishSpawnerId;
            m_toCollectCount = toCollectCount;
        }

        [JsonIgnore]
        public RefFishSpawner RefFishSpawner
        {
            get
            {
                // Looked up on every access, not cached.
                return GameMgr.Instance.RefFishSpawners.Get(m_refFishSpawnerId);
            }
        }
    }

    /// <summary>
    /// Coin, heart and breeder-fame conditions each save one target amount; each constructor fixes
    /// m_type so the converter can choose the class again on load.
    /// </summary>
    public class CoinCondition : Condition
    {
        [JsonProperty]
        public int m_coin;

        public CoinCondition(int coin) : base(GameMgr.AchievementConditionType.Coin)
        {
            m_coin = coin;
        }
    }

    public class HeartCondition : Condition
    {
        [JsonProperty]
        public int m_heart;

        public HeartCondition(int heart) : base(GameMgr.AchievementConditionType.Heart)
        {
            m_heart = heart;
        }
    }

    public class BreederFameCondition : Condition
    {
        [JsonProperty]
        public int m_breederFame;

        public BreederFameCondition(int breederFame) : base(GameMgr.AchievementConditionType.BreederFame)
        {
            m_breederFame = breederFame;
        }
    }

    public class RewardConcreteTypeConverter : JsonConverter
    {
        //Custom serializer settings that use our custom contract resolver to specify how a Reward should be deserialized
        private static JsonSerializerSettings SpecifiedSubclassConversion = new JsonSerializerSettings() { ContractResolver = new BaseSpecifiedConcreteClassConverter<Reward>() };

        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(Condition);
        }

        /// <summary>
        /// Same approach as the condition converter, keyed on m_rewardType: the number maps to
        /// RewardForBreederFame, RewardForCoin, RewardForDecoration or RewardForFish, and the JSON
        /// is read again with settings that skip this converter for concrete Reward types.
        /// </summary>
        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject jsonObject = JObject.Load(reader);
            var type = jsonObject["m_rewardType"].Value<int>();
            var rewardType = (GameMgr.AchievementRewardType)type;
            switch (rewardType)
            {
                case GameMgr.AchievementRewardType.BreederFame:
                    return JsonConvert.DeserializeObject<RewardForBreederFame>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case GameMgr.AchievementRewardType.Coin:
                    return JsonConvert.DeserializeObject<RewardForCoin>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case GameMgr.AchievementRewardType.Decoration:
                    return JsonConvert.DeserializeObject<RewardForDecoration>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case GameMgr.AchievementRewardType.Fish:
                    return JsonConvert.DeserializeObject<RewardForFish>(jsonObject.ToString(), SpecifiedSubclassConversion);
            }

            // Any other reward type number throws.
            throw new System.Exception();
        }

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value);
        }
    }

    /// <summary>
    /// m_rewardType is the key the converter reads; m_rewardCount is how many items or how much
    /// currency GiveReward grants.
    /// </summary>
    [JsonConverter(typeof(RewardConcreteTypeConverter))]
    public abstract class Reward
    {
        [JsonProperty]
        public GameMgr.AchievementRewardType m_rewardType;

        [JsonProperty]
        public int m_rewardCount;

        public abstract void GiveReward();

        public Reward(GameMgr.AchievementRewardType rewardType, int rewardCount)
        {
            m_rewardType = rewardType;
            m_rewardCount = rewardCount;
        }
    }

    public class RewardForFish : Reward
    {
        [JsonProperty]
        private int m_refSpawnerId;

        [JsonIgnore]
        private RefFishSpawner m_refSpawner;

        public RewardForFish(int rewardCount, int refSpawnerId) : base(GameMgr.AchievementRewardType.Fish, rewardCount)
        {
            m_refSpawnerId = refSpawnerId;
        }

        [JsonIgnore]
        public RefFishSpawner RefFishSpawner
        {
            // Resolves the spawner from m_refSpawnerId on first use and caches it in the unsaved
            // field; if the lookup gives null, it is tried again on the next access.
            get
            {
                if (m_refSpawner == null)
                {
                    m_refSpawner = GameMgr.Instance.RefFishSpawners.Get(m_refSpawnerId);
                }

                return m_refSpawner;
            }
        }
        /// <summary>
        /// Creates m_rewardCount fish at the origin, each at level 1, and adds each to the fish
        /// bowl as a gacha fish. Only when exactly two are given are genders forced, male for index
        /// 0 and female for index 1, making a pair; for other counts the gender stays as CreateFish
        /// left it. A count of zero or less gives nothing.
        /// </summary>
        public override void GiveReward()
        {
            for (int i = 0; i < m_rewardCount; ++i)
            {
                var fish = GameMgr.Instance.TankUI.CreateFish(Vector3.zero, RefFishSpawner);
                fish.Fish.m_level = 1;
                if (m_rewardCount == 2)
                {
                    fish.Fish.m_gender = (i % 2 == 0 ? GameMgr.Gender.Male : GameMgr.Gender.Female);
                }
                GameMgr.Instance.TankUI.FishBowl.AddGachaFish(fish);
            }
        }
    }

    public class RewardForDecoration : Reward
    {
        [JsonProperty]
        private int m_refSpawnerId;

        [JsonIgnore]
        private RefPlantSpawner m_refSpawner;

        public RewardForDecoration(int rewardCount, int refSpawnerId) : base(GameMgr.AchievementRewardType.Decoration, rewardCount)
        {
            m_refSpawnerId = refSpawnerId;
        }

        [JsonIgnore]
        public RefPlantSpawner RefPlantSpawner
        {
            get
            {
                if (m_refSpawner == null)
                {
                    m_refSpawner = GameMgr.Instance.RefPlantSpawners.Get(m_refSpawnerId);
                }

                return m_refSpawner;
            }
        }

        /// <summary>
        /// Creates m_rewardCount plants from the lazily cached plant spawner and adds each to the
        /// fish bowl.
        /// </summary>
        public override void GiveReward()
        {
            for (int i = 0; i < m_rewardCount; ++i)
            {
                var plant = GameMgr.Instance.TankUI.CreatePlant(RefPlantSpawner);
                GameMgr.Instance.TankUI.FishBowl.AddGachaPlant(plant);
            }
        }
    }

    public class RewardForBreederFame : Reward
    {
        public RewardForBreederFame(int rewardCount) : base(GameMgr.AchievementRewardType.BreederFame, rewardCount)
        {
        }
        public override void GiveReward()
        {
            GameMgr.Instance.TankUI.BreederFame += m_rewardCount;
        }
    }

    public class RewardForCoin : Reward
    {
        public RewardForCoin(int rewardCount) : base(GameMgr.AchievementRewardType.Coin, rewardCount)
        {
        }

        /// <summary>
        /// Nothing here records that a reward was given, so every call to GiveReward grants it
        /// again.
        /// </summary>
        public override void GiveReward()
        {
            GameMgr.Instance.TankUI.Gold += m_rewardCount;
        }
    }

    /// <summary>
    /// Reward, mall type and both condition lists are saved through JsonProperty though private;
    /// the JsonIgnore members below are runtime-only and start at their defaults after loading.
    /// </summary>
    [JsonProperty]
    private Reward m_reward;

    [JsonProperty]
    private GameMgr.MallType m_mallType;


    [JsonProperty]
    private List<Condition> m_conditions = new List<Condition>();

    [JsonProperty]
    private List<Condition> m_unlockConditions = new List<Condition>();

    /// <summary>
    /// Returns the live list, not a copy, so changes through it alter what gets saved.
    /// </summary>
    [JsonIgnore]
    public List<Condition> Conditions
    {
        get
        {
            return m_conditions;
        }
    }

    [JsonIgnore]
    public List<Condition> UnlockConditions
    {
        get
        {
            return m_unlockConditions;
        }
    }

    [JsonIgnore]
    public Reward RewardFor
    {
        get
        {
            return m_reward;
        }
        set
        {
            m_reward = value;
        }
    }

    [JsonIgnore]
    public bool IsDone { get; set; }

    [JsonIgnore]
    public bool Lock { get; set; }

    [JsonIgnore]
    private bool m_haveRead;

    /// <summary>
    /// True when either the stored flag or AlwaysHaveRead is set, so assigning false has no visible
    /// effect while AlwaysHaveRead is true.
    /// </summary>
    [JsonIgnore]
    public bool HaveRead
    {
        get
        {
            return m_haveRead || AlwaysHaveRead;
        }
        set
        {
            m_haveRead = value;
        }
    }
    [JsonIgnore]
    public bool AlwaysHaveRead { get; set; }

    [JsonIgnore]
    public GameMgr.MallType MallType
    {
        get
        {
            return m_mallType;
        }
    }

    /// <summary>
    /// Appends to toConds without clearing it, so a second call on the same list adds the entries
    /// again. Types not in the switch are skipped.
    /// </summary>
    private void addConditions(RefInternetMall.Condition[] refConditions, List<MallContents.Condition> toConds)
    {
        foreach (var condition in refConditions)
        {
            switch (condition.type)
            {
                case GameMgr.AchievementConditionType.CollectFish:
                    // A spawner id of 0 adds a CollectFishCondition with id 0 and count 0, with no
                    // table lookup.
                    if (condition.refSpawnerId == 0)
                    {
                        toConds.Add(new MallContents.CollectFishCondition(0, 0));
                    }
                    else
                    {
                        // Otherwise the id stored is the looked-up spawner's own id, with toCount
                        // as the target.
                        var refSpawner = GameMgr.Instance.RefFishSpawners.Get(condition.refSpawnerId);
                        toConds.Add(new MallContents.CollectFishCondition(refSpawner.id, condition.toCount));
                    }
                    break;
                case GameMgr.AchievementConditionType.Coin:
                    toConds.Add(new MallContents.CoinCondition(condition.toCount));
                    break;
                case GameMgr.AchievementConditionType.Heart:
                    toConds.Add(new MallContents.HeartCondition(condition.toCount));
                    break;
                case GameMgr.AchievementConditionType.BreederFame:
                    toConds.Add(new MallContents.BreederFameCondition(condition.toCount));
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Lock becomes true when there is at least one unlock condition; for example, one unlock entry
    /// and two condition entries give Lock true and lists of one and two. Both arrays must be
    /// non-null, since Length and foreach are used on them.
    /// </summary>
    public void SetRefAchievement(RefInternetMall.Condition[] unlockConditions, RefInternetMall.Condition[] conditions, Reward reward, GameMgr.MallType mallType)
    {
        m_mallType = mallType;
        m_reward = reward;
        Lock = unlockConditions.Length > 0;

        addConditions(unlockConditions, m_unlockConditions);
        addConditions(conditions, m_conditions);
    }
}
