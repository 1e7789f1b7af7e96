/*
 * Parses the effect JSON once, in the constructor, into up to four typed records. getEffect picks
 * out each named sub-object, and each record reads its numbers with 0 passed as the fallback for a
 * missing key. The fields are public and set only here, so a reader checks a field for null before
 * using it.
 */
using System.Collections.Generic;

/// <summary>
/// Reads a ShootingSetting.Effect JSON object such as
/// {"burn":{"DmgPerImpact":4,"ImpactsNumber":5},"stun":{"EffectDuration":2},
/// "slowDown":{"EffectDuration":3},"explosive":{"DamageReduction":0.5}}. An effect that is not
/// in the object leaves its field null.
/// </summary>
public class EffectsHelper
{
    public class BurnEffectData
    {
        public float DmgPerImpact;
        public int ImpactsNumber;
    }

    public class StunEffectData
    {
        public float EffectDuration;
    }

    public class SlowDownEffectData
    {
        public float EffectDuration;
    }

    public class ExplosiveEffectData
    {
        public float DamageReduction;
    }

    public BurnEffectData burnEffectData;
    public ExplosiveEffectData explosiveEffectData;
    public SlowDownEffectData slowDownEffectData;
    public StunEffectData stunEffectData;

    public EffectsHelper(string effect)
    {
        Dictionary<string, object> effects = JsonUtils.Json.Deserialize(effect) as Dictionary<string, object>;
        // When the string does not parse to a JSON object, the cast gives null and all four fields
        // stay null.
        if (effects == null)
        {
            return;
        }

        Dictionary<string, object> data = getEffect(effects, "burn");
        if (data != null)
        {
            burnEffectData = new BurnEffectData
            {
                DmgPerImpact = JsonUtils.GetFloat(data, "DmgPerImpact", 0f),
                ImpactsNumber = JsonUtils.GetInt(data, "ImpactsNumber", 0)
            };
        }

        data = getEffect(effects, "stun");
        if (data != null)
        {
            stunEffectData = new StunEffectData { EffectDuration = JsonUtils.GetFloat(data, "EffectDuration", 0f) };
        }

        data = getEffect(effects, "slowDown");
        if (data != null)
        {
            slowDownEffectData = new SlowDownEffectData { EffectDuration = JsonUtils.GetFloat(data, "EffectDuration", 0f) };
        }

        data = getEffect(effects, "explosive");
        if (data != null)
        {
            explosiveEffectData = new ExplosiveEffectData { DamageReduction = JsonUtils.GetFloat(data, "DamageReduction", 0f) };
        }
    }

    private static Dictionary<string, object> getEffect(Dictionary<string, object> effects, string name)
    {
        object data;
        // A key whose value is not an object, such as "stun":2, counts as absent because the cast
        // gives null.
        if (effects.TryGetValue(name, out data))
        {
            return data as Dictionary<string, object>;
        }
        return null;
    }
}
