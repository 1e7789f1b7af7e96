/*
 * Computes a unit's stat at a given level from either a vehicle record or a crew record. Each
 * constructor stores its record and fetches the matching list of level modifiers through
 * DBProvider. getParamForLevel takes the vehicle branch whenever the vehicle list is non-null. It
 * reads a base value from the record; for levels above 1 it adds the per-level increments of the
 * modifier with the same parameter name. Derived stats (DPS, burn DPS, explosive) are built from
 * other levelled parameters and returned without increments, and the typed getters round the float
 * to an int.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitParametersCalculator
{
	#region Public fields

	/// <summary>
	/// Set only by the vehicle constructor; being non-null selects the vehicle branch.
	/// </summary>
	private List<VehicleLevelModifier> m_vehicleLevelModifiers;

	/// <summary>
	/// Set only by the crew constructor and read only in the crew branch.
	/// </summary>
	private List<CrewLevelModifier> m_crewLevelModifiers;

	#endregion

	#region Events

	#endregion

	#region Protected fields

	#endregion

	#region Private fields

	#endregion

	#region Private properties

	private VehicleUnion m_vehicleUnion
	{
		get ;
		set ;
	}

	private CrewUnion m_crewUnion
	{
		get ;
		set ;
	}

	#endregion

	#region Public properties

	#endregion

	#region Public methods

	public UnitParametersCalculator(VehicleUnion vehicleUnion)
	{
		this.m_vehicleUnion = vehicleUnion;
		// The modifier set is found by the record's modifier-set id.
		this.m_vehicleLevelModifiers = DBProvider.instance<I_LevelProgressionProvider>() .getVehicleLevelModifierWithId(m_vehicleUnion.VehicleLevelModifiersId);
	}

	public UnitParametersCalculator(CrewUnion crewUnion)
	{
		this.m_crewUnion = crewUnion;
		this.m_crewLevelModifiers = DBProvider.instance<I_LevelProgressionProvider>() .getCrewLevelModifierWithId(m_crewUnion.CrewLevelModifiersId);
	}

   	public int getHealthForLevel(int level)
	{
		// Mathf.RoundToInt rounds halves to even, so 62.5 becomes 62 and 63.5 becomes 64.
		return Mathf.RoundToInt(getParamForLevel (level, "HP"));
	}

	public int getDMGForLevel(int level)
	{
		return Mathf.RoundToInt(getParamForLevel (level, "DMG"));
	}

	public int getBumpDamageForLevel(int level)
	{
		return Mathf.RoundToInt(getParamForLevel (level, "BUMP_DMG"));
	}

	public int getDPSForLevel(int level)
	{
		return Mathf.RoundToInt (getParamForLevel (level, "DPS"));
	}

	public int getBurnEffectDmgForLevel(int level)
	{
		return Mathf.RoundToInt (getParamForLevel (level, "BURN_EFFECT_DMG"));
	}

	public int getBurnEffectImpactForLevel(int level)
	{
		return Mathf.RoundToInt (getParamForLevel (level, "BURN_EFFECT_IMPACT"));
	}

	public int getBurnEffectDPSForLevel(int level)
	{
		return Mathf.RoundToInt (getParamForLevel (level, "BURN_EFFECT_DPS"));
	}

	public int getStunEffectTimeForLevel(int level)
	{
		return Mathf.RoundToInt (getParamForLevel (level, "STUN_EFFECT_TIME"));
	}

	public int getSlowEffectTimeForLevel(int level)
	{
		return Mathf.RoundToInt (getParamForLevel (level, "SLOW_EFFECT_TIME"));
	}

	public int getHealInTimeValueForLevel(int level)
	{
		return Mathf.RoundToInt (getParamForLevel (level, "HEAL_IN_TIME"));
	}

	public int getExplosiveEffectDMGForLevel(int level)
	{
		return Mathf.RoundToInt (getParamForLevel (level, "EXPLOSIVE"));
	}

	/// <summary>
	/// Worked case: base HP 100 with HP increments [10, 15, 20]. At level 3 the loop adds indices 0
	/// and 1, giving 125. The increment list must therefore hold at least level - 1 entries.
	/// </summary>
	public float getParamForLevel(int level, string name)
	{
		float result = 0f;

		if (m_vehicleLevelModifiers != null) 
		{
			switch (name) 
			{
			case "HP":
				result = m_vehicleUnion.Health;
				break;
			
			case "DMG":
				result = m_vehicleUnion.ShootingSettings.Damage;
				break;
			
			case "BUMP_DMG":
				result = m_vehicleUnion.BumpDamage;
				break;

			case "DPS":
				// A zero fire period returns 0 instead of dividing by zero.
				if (m_vehicleUnion.FirePeriod == 0) 
				{
					return 0;
				} // if Fire period is 0

				// Recursing gives the levelled damage: DMG 125 with FirePeriod 0.5 gives 250. The
				// early return means no DPS increments are added.
				result = getParamForLevel (level, "DMG") / m_vehicleUnion.FirePeriod;
				return result;

			case "BURN_EFFECT_DMG":
				// Effect data is parsed from the shooting settings. A missing effect returns 0 and
				// skips the level increments.
				EffectsHelper dmgEffectHelper = new EffectsHelper (m_vehicleUnion.ShootingSettings.Effect);
				if (dmgEffectHelper.burnEffectData == null) 
				{
					return 0;
				} // if BURN_EFFECT doesn't exist
				result = dmgEffectHelper.burnEffectData.DmgPerImpact;
				break;

			case "BURN_EFFECT_IMPACT":
				EffectsHelper burnEffectHelper = new EffectsHelper (m_vehicleUnion.ShootingSettings.Effect);
				if (burnEffectHelper.burnEffectData == null) 
				{
					return 0;
				} // if BURN_EFFECT doesn't exist
				result = burnEffectHelper.burnEffectData.ImpactsNumber;
				break;

			case "STUN_EFFECT_TIME":
				EffectsHelper stunEffectHelper = new EffectsHelper (m_vehicleUnion.ShootingSettings.Effect);
				if (stunEffectHelper.stunEffectData == null) 
				{
					return 0;
				} // if STUN_EFFECT doesn't exist
				result = stunEffectHelper.stunEffectData.EffectDuration;
				break;

			case "BURN_EFFECT_DPS":
				// Both factors are levelled: 5 damage per impact with 4 impacts gives 20.
				float impact = getParamForLevel (level, "BURN_EFFECT_IMPACT");
				if (impact == 0) 
				{
					return 0;
				} // if impact is 0

				result = getParamForLevel (level, "BURN_EFFECT_DMG") * impact;
				return result;

			case "SLOW_EFFECT_TIME":
				EffectsHelper slowEffectHelper = new EffectsHelper (m_vehicleUnion.ShootingSettings.Effect);
				if (slowEffectHelper.slowDownEffectData == null) 
				{
					return 0;
				} // if SLOW_EFFECT doesn't exist
				result = slowEffectHelper.slowDownEffectData.EffectDuration;
				break;

			case "EXPLOSIVE":
				EffectsHelper explosiveEffectHelper = new EffectsHelper (m_vehicleUnion.ShootingSettings.Effect);
				if (explosiveEffectHelper.explosiveEffectData == null) 
				{
					return 0;
				} // if EXPLOSIVE doesn't exist
				// Levelled damage scaled by the effect's factor: DMG 125 with DamageReduction 0.5
				// gives 62.5.
				result = getParamForLevel (level, "DMG") * explosiveEffectHelper.explosiveEffectData.DamageReduction;
				return result;
			}

			// Level 1 keeps the base value. Levels below 1 also return it, because the loop below
			// does not run.
			if (level == 1) 
			{
				return result;
			}

			// A name with no case above, such as HEAL_IN_TIME for a vehicle, starts from 0 and
			// gets only the summed increments.
			int paramIndex = m_vehicleLevelModifiers.FindIndex (x => x.ParameterName == name);

			// When no modifier has this name, the base value holds at every level.
			if (paramIndex != -1) 
			{
				for (int i = 0; i < level - 1; i++)
				{
					float current = m_vehicleLevelModifiers [paramIndex].getValueModifersPerLevel () [i];
					result += current;
				}
			}

			return result;
		}

		// Crew branch. Crew records have no HP or BUMP_DMG case, so those stats start from 0.
		switch (name) 
		{
		case "DMG":
			result = m_crewUnion.ShootingSettings.Damage;
			break;

		case "DPS":
			// Crew fire period comes from the parsed configuration data, not from the record
			// itself.
			if (m_crewUnion.getConfigurationData().FirePeriod == 0) 
			{
				return 0;
			} // if Fire period is 0

			result = getParamForLevel (level, "DMG") / m_crewUnion.getConfigurationData().FirePeriod;
			return result;

		case "BURN_EFFECT_DMG":
			EffectsHelper dmgEffectHelper = new EffectsHelper (m_crewUnion.ShootingSettings.Effect);
			if (dmgEffectHelper.burnEffectData == null) 
			{
				return 0;
			} // if BURN_EFFECT doesn't exist
			result = dmgEffectHelper.burnEffectData.DmgPerImpact;
			break;

		case "BURN_EFFECT_IMPACT":
			EffectsHelper burnEffectHelper = new EffectsHelper (m_crewUnion.ShootingSettings.Effect);
			if (burnEffectHelper.burnEffectData == null) 
			{
				return 0;
			} // if BURN_EFFECT doesn't exist
			result = burnEffectHelper.burnEffectData.ImpactsNumber;
			break;

		case "BURN_EFFECT_DPS":
			float impact = getParamForLevel (level, "BURN_EFFECT_IMPACT");
			if (impact == 0) 
			{
				return 0;
			} // if impact is 0

			result = getParamForLevel (level, "BURN_EFFECT_DMG") * impact;
			return result;

		case "STUN_EFFECT_TIME":
			EffectsHelper stunEffectHelper = new EffectsHelper (m_crewUnion.ShootingSettings.Effect);
			if (stunEffectHelper.stunEffectData == null) 
			{
				return 0;
			} // if STUN_EFFECT doesn't exist
			result = stunEffectHelper.stunEffectData.EffectDuration;
			break;

		case "SLOW_EFFECT_TIME":
			EffectsHelper slowEffectHelper = new EffectsHelper (m_crewUnion.ShootingSettings.Effect);
			if (slowEffectHelper.slowDownEffectData == null) 
			{
				return 0;
			} // if SLOW_EFFECT doesn't exist
			result = slowEffectHelper.slowDownEffectData.EffectDuration;
			break;

		case "HEAL_IN_TIME":
			// The heal amount is the configured repair HP value; only crew records provide it.
			result = m_crewUnion.getConfigurationData().RepairHPValue;
			break;

		case "EXPLOSIVE":
			EffectsHelper explosiveEffectHelper = new EffectsHelper (m_crewUnion.ShootingSettings.Effect);
			if (explosiveEffectHelper.explosiveEffectData == null) 
			{
				return 0;
			} // if EXPLOSIVE doesn't exist
			result = getParamForLevel (level, "DMG") * explosiveEffectHelper.explosiveEffectData.DamageReduction;
			return result;
		}

		if (level == 1) 
		{
			return result;
		}

		// The same summing as the vehicle branch, applied to the crew modifier list.
		int paramIndexCrew = m_crewLevelModifiers.FindIndex (x => x.ParameterName == name);

		if (paramIndexCrew != -1) 
		{
			for (int i = 0; i < level - 1; i++)
			{
				float current = m_crewLevelModifiers [paramIndexCrew].getValueModifersPerLevel () [i];
				result += current;
			}
		}

		return result;
	}

	#endregion

	#region Protected methods
	#endregion

	#region Private methods
	#endregion
}
