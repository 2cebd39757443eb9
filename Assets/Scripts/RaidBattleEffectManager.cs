/*
 * Builds the legacy particle effects shown when weapons in a raid script log deal damage.
 * getDamageParticle keeps the log's first and second weapons only if they are non-null and
 * equipped in the ATTACK area. For each one it clones a dot particle, plus a star and a texture
 * particle unless the attack kind is COMMON. Every clone is tinted from particle_elements, indexed
 * by the element card_manager reports, and sized from one particle_types entry in which
 * non-positive fields keep the prefab's own values. Nothing here parents or destroys the clones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RaidBattleEffectManager : MonoBehaviour
{
	[Serializable]
	public class DamageParticleColor
	{
		/// <summary>
		/// Colour ramp assigned to an animator's colorAnimation; getSpriteColor reads index 2, so a
		/// ramp needs at least three entries.
		/// </summary>
		public Color[] particle_colors = new Color[5];
	}

	[Serializable]
	public class DamageParticleModule
	{
		/// <summary>
		/// Every field defaults to -1 and is applied only when positive, so zero or negative means
		/// "leave the prefab value".
		/// </summary>
		public float min_size = -1f;

		public float max_size = -1f;

		public float min_energy = -1f;

		public float max_energy = -1f;

		public float min_emission = -1f;

		public float max_emission = -1f;

		public int damping = -1;

		public float tex_size = -1f;

		public float star_min_size = -1f;

		public float star_max_size = -1f;
	}

	public enum DamageType
	{
		DECREASE,
		INCREASE,
		NORMAL
	}

	public RaidCardManager card_manager;

	public GameObject dot_particle;

	public GameObject tex_particle;

	public GameObject star_particle;

	/// <summary>
	/// Indexed by (int)ElementKind, so it needs one entry per element value, NOTHING included.
	/// </summary>
	public DamageParticleColor[] particle_elements;

	/// <summary>
	/// Index 0 serves COMMON attacks, 1 serves DECREASE damage and 2 serves the rest, so at least
	/// three entries are required.
	/// </summary>
	public DamageParticleModule[] particle_types;

	public ParticleEmitter[] getDamageParticle(NwSDataRaidScriptLogContent log)
	{
		List<ParticleEmitter> list = new List<ParticleEmitter>();
		// If both weapons are missing or outside the ATTACK area, the result is an empty array.
		if (log.first != null && log.first.equipment_area == NwWeaponConfig.WeaponEquipmentArea.ATTACK)
		{
			list = list.Concat(_getDamageParticle(log.first)).ToList();
		}
		if (log.second != null && log.second.equipment_area == NwWeaponConfig.WeaponEquipmentArea.ATTACK)
		{
			list = list.Concat(_getDamageParticle(log.second)).ToList();
		}
		return list.ToArray();
	}

	private List<ParticleEmitter> _getDamageParticle(NwSDataRaidScriptLogWeapon weapon)
	{
		NwWeaponConfig.ElementKind elementKind = NwWeaponConfig.ElementKind.NOTHING;
		// SUPPORT weapons skip the card manager and use the NOTHING colours.
		if (weapon.attack_kind != NwWeaponConfig.AttackKind.SUPPORT)
		{
			elementKind = card_manager.getElement(weapon);
		}
		DamageParticleModule damageParticleModule = null;
		// A COMMON attack picks entry 0 whatever its damage kind. Any other attack kind picks
		// entry 1 for DECREASE damage and entry 2 otherwise.
		damageParticleModule = ((weapon.attack_kind != NwWeaponConfig.AttackKind.COMMON) ? ((weapon.kind != NwWeaponConfig.DamageKind.DECREASE) ? particle_types[2] : particle_types[1]) : particle_types[0]);
		List<ParticleEmitter> list = new List<ParticleEmitter>();
		list.Add(_getDotParticle(elementKind, damageParticleModule));
		// Only non-COMMON weapons get the star and texture particles; a COMMON weapon returns the
		// dot alone.
		if (damageParticleModule != particle_types[0])
		{
			ParticleEmitter item = _getStarParticle(elementKind, damageParticleModule);
			list.Add(item);
			GameObject gameObject = UnityEngine.Object.Instantiate(tex_particle) as GameObject;
			ParticleEmitter component = gameObject.GetComponent<ParticleEmitter>();
			ParticleAnimator component2 = component.gameObject.GetComponent<ParticleAnimator>();
			component2.colorAnimation = particle_elements[(int)elementKind].particle_colors;
			// A single tex_size fixes both bounds, so texture particles are spawned at one size.
			if (damageParticleModule.tex_size > 0f)
			{
				component.minSize = damageParticleModule.tex_size;
				component.maxSize = damageParticleModule.tex_size;
			}
			list.Add(component);
		}
		return list;
	}

	private ParticleEmitter _getDotParticle(NwWeaponConfig.ElementKind element, DamageParticleModule module)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(dot_particle) as GameObject;
		ParticleEmitter component = gameObject.GetComponent<ParticleEmitter>();
		if (module.min_size > 0f)
		{
			component.minSize = module.min_size;
		}
		if (module.max_size > 0f)
		{
			component.maxSize = module.max_size;
		}
		if (module.min_energy > 0f)
		{
			component.minEnergy = module.min_energy;
		}
		if (module.max_energy > 0f)
		{
			component.maxEnergy = module.max_energy;
		}
		if (module.min_emission > 0f)
		{
			component.minEmission = module.min_emission;
		}
		if (module.max_emission > 0f)
		{
			component.maxEmission = module.max_emission;
		}
		ParticleAnimator component2 = gameObject.GetComponent<ParticleAnimator>();
		component2.colorAnimation = particle_elements[(int)element].particle_colors;
		if (module.damping > 0)
		{
			component2.damping = module.damping;
		}
		return component;
	}

	private ParticleEmitter _getStarParticle(NwWeaponConfig.ElementKind element, DamageParticleModule module)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(star_particle) as GameObject;
		ParticleEmitter component = gameObject.GetComponent<ParticleEmitter>();
		ParticleAnimator component2 = gameObject.GetComponent<ParticleAnimator>();
		// Stars share the energy range with dots but take their own size fields; emission and
		// damping stay as in the prefab.
		if (module.min_energy > 0f)
		{
			component.minEnergy = module.min_energy;
		}
		if (module.max_energy > 0f)
		{
			component.maxEnergy = module.max_energy;
		}
		if (module.star_min_size > 0f)
		{
			component.minSize = module.star_min_size;
		}
		if (module.star_max_size > 0f)
		{
			component.maxSize = module.star_max_size;
		}
		component2.colorAnimation = particle_elements[(int)element].particle_colors;
		return component;
	}

	public void setAnimationColor(GameObject obj, NwWeaponConfig.ElementKind elementType)
	{
		ParticleAnimator component = obj.GetComponent<ParticleAnimator>();
		component.colorAnimation = particle_elements[(int)elementType].particle_colors;
	}

	public Color getSpriteColor(NwWeaponConfig.ElementKind elementType)
	{
		// The middle colour of the element's ramp serves as the sprite tint.
		return particle_elements[(int)elementType].particle_colors[2];
	}
}
