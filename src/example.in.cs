/*
 * Builds the stat rows shown for a vehicle or a crew member. Each row is a fresh instance of a
 * ParameterVisual prefab. It shows the value at the unit's current level and, when an upgrade is
 * on offer, the gain at the next level. Its icon comes from a name-to-sprite table, and its layout
 * is rebuilt before it is returned. The list methods return rows in display order and add a
 * special-effect row only when the unit has a recognised effect. Parenting is left to the caller.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DBPackage;

public class ParametersVisualSetuper
{
    /// <summary>
    /// Level caps. At or above a cap the next-level value equals the current one, so the delta is
    /// zero and no increase is shown. Vehicles stop at 9, crew at 5.
    /// </summary>
    private int MAX_LVL_VEHICLE = 9;
    private int MAX_LVL_CREW = 5;

    /// <summary>
    /// Maps parameter keys to sprite names. SPECIAL has no entry, because the special branch looks
    /// up the key of the effect it finds; a missing key makes the indexer throw.
    /// </summary>
    private Dictionary<string, string> m_parameterToSprite;

    public ParametersVisualSetuper ()
    {
        m_parameterToSprite = new Dictionary<string, string> ();
        m_parameterToSprite.Add ("HP", "param_icon_hitpoint");
        m_parameterToSprite.Add ("DMG", "param_icon_damage");
        m_parameterToSprite.Add ("RNG", "param_icon_range");
        m_parameterToSprite.Add ("BUMP_FORCE", "param_icon_bumpforce");
        m_parameterToSprite.Add ("DPS", "param_icon_damage_per_second");
        m_parameterToSprite.Add ("SPECIAL_STUN", "param_icon_special_stun");
        m_parameterToSprite.Add ("SPECIAL_BURN", "param_icon_special_burn");
        m_parameterToSprite.Add ("SPECIAL_SLOW", "param_icon_special_slow");
        m_parameterToSprite.Add ("SPECIAL_HEAL_IN_TIME", "param_icon_special_heal_per_second");
        m_parameterToSprite.Add ("EXPLOSIVE", "param_icon_special_explode");
    }

    /// <summary>
    /// Creates the five fixed vehicle rows and then the optional special row; every row uses the
    /// same calculator and level.
    /// </summary>
    public List<GameObject> getParametersVisualForVehicle (VehicleUnion union, ParameterVisual parameterVisualPrefab, bool isUpgradeAvalible)
    {
        List<GameObject> res = new List<GameObject> ();

        List<VehicleLevelModifier> vehicleLevelModifiers = DBProvider.instance<I_LevelProgressionProvider> ().getVehicleLevelModifierWithId (union.VehicleLevelModifiersId);
        UnitParametersCalculator calculator = new UnitParametersCalculator (union);

        GameObject hp = getParameterVisual ("HP", parameterVisualPrefab, vehicleLevelModifiers, union.Level,
            calculator, union, isUpgradeAvalible);
        GameObject dmg = getParameterVisual ("DMG", parameterVisualPrefab, vehicleLevelModifiers, union.Level,
            calculator, union, isUpgradeAvalible);
        GameObject rng = getParameterVisual ("RNG", parameterVisualPrefab, vehicleLevelModifiers, union.Level,
            calculator, union, isUpgradeAvalible);
        GameObject bumpForce = getParameterVisual ("BUMP_FORCE", parameterVisualPrefab, vehicleLevelModifiers,
            union.Level, calculator, union, isUpgradeAvalible);
        GameObject dps = getParameterVisual ("DPS", parameterVisualPrefab, vehicleLevelModifiers, union.Level,
            calculator, union, isUpgradeAvalible);

        // Rows are listed as HP, bump force, damage, DPS, range, which differs from the order they
        // were created in. The caller uses this list order as the cell order.
        res.Add (hp);
        res.Add (bumpForce);
        res.Add (dmg);
        res.Add (dps);
        res.Add (rng);

        GameObject special = getParameterVisual ("SPECIAL", parameterVisualPrefab, vehicleLevelModifiers,
            union.Level, calculator, union, isUpgradeAvalible);

        // The special row is null when the vehicle has no recognised effect and is then left out,
        // giving five rows instead of six.
        if (special != null)
            res.Add (special);
        
        return res;
    }

    /// <summary>
    /// Only the whole-number parts are compared. Example: current 120 and next 150 shows 120 with
    /// "+30" and turns the animation on. An equal value, or no upgrade on offer, blanks the
    /// increase and turns the animation off.
    /// </summary>
    void setupParameter (ParameterVisual param1, float currentValue, float newValue, bool isUpgradeAvalible)
    {
        param1.oldValue.text = currentValue.ToString ();
        int delta = (int)newValue - (int)currentValue;
        if (delta != 0 && isUpgradeAvalible) {
            param1.plusValue.text = "+" + delta;
            param1.animationComponent.enabled = true;
        } else {
            param1.plusValue.text = " ";
            param1.animationComponent.enabled = false;
        }
    }

    /// <summary>
    /// Crew rows cover only damage, DPS and range plus the optional special row, with no hit points
    /// or bump force.
    /// </summary>
    public List<GameObject> getParametersVisualForCrew (CrewUnion union, ParameterVisual parameterVisualPrefab, bool isUpgradeAvalible)
    {
        List<GameObject> res = new List<GameObject> ();

        List<CrewLevelModifier> vehicleLevelModifiers = DBProvider.instance<I_LevelProgressionProvider> ().getCrewLevelModifierWithId (union.CrewLevelModifiersId);
        UnitParametersCalculator calculator = new UnitParametersCalculator (union);

        GameObject dmg = getParameterVisual ("DMG", parameterVisualPrefab, vehicleLevelModifiers, union.Level,
            calculator, union, isUpgradeAvalible);
        GameObject rng = getParameterVisual ("RNG", parameterVisualPrefab, vehicleLevelModifiers, union.Level,
            calculator, union, isUpgradeAvalible);
        GameObject dps = getParameterVisual ("DPS", parameterVisualPrefab, vehicleLevelModifiers, union.Level,
            calculator, union, isUpgradeAvalible);

        res.Add (dmg);
        res.Add (dps);
        res.Add (rng);

        GameObject special = getParameterVisual ("SPECIAL", parameterVisualPrefab, vehicleLevelModifiers,
            union.Level, calculator, union, isUpgradeAvalible);

        if (special != null)
            res.Add (special);

        return res;
    }

    /// <summary>
    /// Each call instantiates one row, and the caller owns the returned object. An unrecognised
    /// name reaches default and returns the row with the prefab's own texts.
    /// </summary>
    public GameObject getParameterVisual (string parameterName, ParameterVisual parameterVisualPrefab,
                                          List<VehicleLevelModifier> vehicleLevelModifiers, 
                                          int level, UnitParametersCalculator calculator, VehicleUnion union, bool isUpgradeAvalible)
    {
        ParameterVisual res = GameObject.Instantiate (parameterVisualPrefab) as ParameterVisual;
        switch (parameterName) {
        case "HP":
            res.parametrName.text = "HP";
            int hp = calculator.getHealthForLevel (level);
            int hpNew = hp;
            // Below the cap the next level's value is computed. Example: at level 4 health is read
            // for levels 4 and 5; at level 9 both values are the level 9 health.
            if (level < MAX_LVL_VEHICLE)
                hpNew = calculator.getHealthForLevel (level + 1);
            setupParameter (res, hp, hpNew, isUpgradeAvalible);
            res.parametrIcon.SetSprite (m_parameterToSprite[parameterName]);


            break;
        case "DMG":
            res.parametrName.text = "DAMAGE";
            int dmg = calculator.getDMGForLevel (level);
            int dmgNew = dmg;
            if (level < MAX_LVL_VEHICLE)
                dmgNew = calculator.getDMGForLevel (level + 1);
            setupParameter (res, dmg, dmgNew, isUpgradeAvalible);
            res.parametrIcon.SetSprite (m_parameterToSprite[parameterName]);
            break;
        case "RNG":
            res.parametrName.text = "RANGE";
            // Range is the stored text with no level scaling, so it never shows an increase.
            res.oldValue.text = union.ShootingSettings.Range;
            res.plusValue.text = " ";
            res.animationComponent.enabled = false;
            res.parametrIcon.SetSprite (m_parameterToSprite[parameterName]);
            break;
        case "BUMP_FORCE":
            res.parametrName.text = "BUMP FORCE";
            int dmgbump = calculator.getBumpDamageForLevel (level);
            int dmgNewbump = dmgbump;
            if (level < MAX_LVL_VEHICLE)
                dmgNewbump = calculator.getBumpDamageForLevel (level + 1);
            setupParameter (res, dmgbump, dmgNewbump, isUpgradeAvalible);
            res.parametrIcon.SetSprite (m_parameterToSprite[parameterName]);
            break;
        case "DPS":
            res.parametrName.text = "DPS";
            int dmgDPS = calculator.getDPSForLevel (level);
            int dmgNewDPS = dmgDPS;
            if (level < MAX_LVL_VEHICLE)
                dmgNewDPS = calculator.getDPSForLevel (level + 1);
            setupParameter (res, dmgDPS, dmgNewDPS, isUpgradeAvalible);
            res.parametrIcon.SetSprite (m_parameterToSprite[parameterName]);
            break;
        case "SPECIAL":
            // Effects are checked in a fixed order: burn, stun, slow, explosive. The first one
            // present decides the row, so a unit with both burn and stun shows only burn.
            EffectsHelper effectsHelper = new EffectsHelper (union.ShootingSettings.Effect);
            if (effectsHelper.burnEffectData != null) {
                res.parametrName.text = "BURN";
                int burn = calculator.getBurnEffectDPSForLevel (level);
                int burnNew = burn;
                if (level < MAX_LVL_VEHICLE)
                    burnNew = calculator.getBurnEffectDPSForLevel (level + 1);
                setupParameter (res, burn, burnNew, isUpgradeAvalible);
                res.parametrIcon.SetSprite (m_parameterToSprite["SPECIAL_BURN"]);
            } else if (effectsHelper.stunEffectData != null) {
                res.parametrName.text = "STUN";
                int stun = calculator.getStunEffectTimeForLevel (level);
                int stunNew = stun;
                if (level < MAX_LVL_VEHICLE)
                    stunNew = calculator.getStunEffectTimeForLevel (level + 1);
                setupParameter (res, stun, stunNew, isUpgradeAvalible);
                res.parametrIcon.SetSprite (m_parameterToSprite["SPECIAL_STUN"]);
            } else if (effectsHelper.slowDownEffectData != null) {
                res.parametrName.text = "SLOW";
                int slow = calculator.getSlowEffectTimeForLevel (level);
                int slowNew = slow;
                if (level < MAX_LVL_VEHICLE)
                    slowNew = calculator.getSlowEffectTimeForLevel (level + 1);
                setupParameter (res, slow, slowNew, isUpgradeAvalible);
                res.parametrIcon.SetSprite (m_parameterToSprite["SPECIAL_SLOW"]);
            } else if (effectsHelper.explosiveEffectData != null) {
                res.parametrName.text = "EXPLOSIVE";
                int explosive = calculator.getExplosiveEffectDMGForLevel (level);
                int explosiveNew = explosive;
                if (level < MAX_LVL_VEHICLE)
                    explosiveNew = calculator.getExplosiveEffectDMGForLevel (level + 1);
                setupParameter (res, explosive, explosiveNew, isUpgradeAvalible);
                res.parametrIcon.SetSprite (m_parameterToSprite["EXPLOSIVE"]);
            } else {
                // With no recognised effect the instance is destroyed and null is returned. Unity
                // destroys it at the end of the frame, so the caller only needs to skip the null.
                GameObject.Destroy (res.gameObject);
                return null;
            }
            break;
        default:
            break;
        }
        // Runs after all text is set, so the row's bounds match its final content.
        res.forceBuild ();
        return res.gameObject;
    }

    /// <summary>
    /// Crew counterpart of the vehicle overload, capped at MAX_LVL_CREW instead of MAX_LVL_VEHICLE.
    /// </summary>
    public GameObject getParameterVisual (string parameterName, ParameterVisual parameterVisualPrefab,
                                          List<CrewLevelModifier> crewLevelModifiers,
                                          int level, UnitParametersCalculator calculator, CrewUnion union, bool isUpgradeAvalible)
    {
        ParameterVisual res = GameObject.Instantiate (parameterVisualPrefab) as ParameterVisual;
        // The raw key is written first, so an unrecognised name still shows it as the row title.
        res.parametrName.text = parameterName;
        switch (parameterName) {
        case "DMG":
            res.parametrName.text = "DAMAGE";
            int dmg = calculator.getDMGForLevel (level);
            int dmgNew = dmg;
            // Example: a level 5 crew member reads no level 6 value, so its damage shows no
            // increase.
            if (level < MAX_LVL_CREW)
                dmgNew = calculator.getDMGForLevel (level + 1);
            setupParameter (res, dmg, dmgNew, isUpgradeAvalible);
            res.parametrIcon.SetSprite (m_parameterToSprite[parameterName]);
            break;
        case "RNG":
            res.parametrName.text = "RANGE";
            // As for vehicles, range is plain text from the shooting settings and shows no
            // increase.
            res.oldValue.text = union.ShootingSettings.Range;
            res.plusValue.text = " ";
            res.animationComponent.enabled = false;
            res.parametrIcon.SetSprite (m_parameterToSprite[parameterName]);
            break;
        case "DPS":
            res.parametrName.text = "DPS";
            int dmgDPS = calculator.getDPSForLevel (level);
            int dmgNewDPS = dmgDPS;
            if (level < MAX_LVL_CREW)
                dmgNewDPS = calculator.getDPSForLevel (level + 1);
            setupParameter (res, dmgDPS, dmgNewDPS, isUpgradeAvalible);
            res.parametrIcon.SetSprite (m_parameterToSprite[parameterName]);
            break;
        case "SPECIAL":
            EffectsHelper effectsHelper = new EffectsHelper (union.ShootingSettings.Effect);
            // The order here is burn, stun, slow, then heal when the configuration's RepairHPValue
            // is nonzero, then explosive. Heal is decided by configuration data rather than by the
            // effect data.
            if (effectsHelper.burnEffectData != null) {
                res.parametrName.text = "BURN";
                int burn = calculator.getBurnEffectDPSForLevel (level);
                int burnNew = burn;
                if (level < MAX_LVL_CREW)
                    burnNew = calculator.getBurnEffectDPSForLevel (level + 1);
                setupParameter (res, burn, burnNew, isUpgradeAvalible);
                res.parametrIcon.SetSprite (m_parameterToSprite["SPECIAL_BURN"]);
            } else if (effectsHelper.stunEffectData != null) {
                res.parametrName.text = "STUN";
                int stun = calculator.getStunEffectTimeForLevel (level);
                int stunNew = stun;
                if (level < MAX_LVL_CREW)
                    stunNew = calculator.getStunEffectTimeForLevel (level + 1);
                setupParameter (res, stun, stunNew, isUpgradeAvalible);
                res.parametrIcon.SetSprite (m_parameterToSprite["SPECIAL_STUN"]);
            } else if (effectsHelper.slowDownEffectData != null) {
                res.parametrName.text = "SLOW";
                int slow = calculator.getSlowEffectTimeForLevel (level);
                int slowNew = slow;
                if (level < MAX_LVL_CREW)
                    slowNew = calculator.getSlowEffectTimeForLevel (level + 1);
                setupParameter (res, slow, slowNew, isUpgradeAvalible);
                res.parametrIcon.SetSprite (m_parameterToSprite["SPECIAL_SLOW"]);
            } else if (union.getConfigurationData().RepairHPValue != 0) {
                res.parametrName.text = "HEAL";
                // Heal-in-time values use the same capped next-level read as the effects.
                int slow = calculator.getHealInTimeValueForLevel (level);
                int slowNew = slow;
                if (level < MAX_LVL_CREW)
                    slowNew = calculator.getHealInTimeValueForLevel (level + 1);
                setupParameter (res, slow, slowNew, isUpgradeAvalible);
                res.parametrIcon.SetSprite (m_parameterToSprite["SPECIAL_HEAL_IN_TIME"]);
            } else if (effectsHelper.explosiveEffectData != null) {
                res.parametrName.text = "EXPLOSIVE";
                int explosive = calculator.getExplosiveEffectDMGForLevel (level);
                int explosiveNew = explosive;
                if (level < MAX_LVL_CREW)
                    explosiveNew = calculator.getExplosiveEffectDMGForLevel (level + 1);
                setupParameter (res, explosive, explosiveNew, isUpgradeAvalible);
                res.parametrIcon.SetSprite (m_parameterToSprite["EXPLOSIVE"]);
            } else {
                // As for vehicles, a unit with no effect and no heal gets no special row.
                GameObject.Destroy (res.gameObject);
                return null;
            }
            break;
        default:
            break;
        }
        // Layouts are refitted after the final texts are in place.
        res.forceBuild ();
        return res.gameObject;
    }
}
