/*
 * Records materials per owner so they can be destroyed together; CleanupMaterials destroys each
 * one and drops the owner's entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialUtil {
	static Dictionary<object, List<Material>> _activeMaterials = new Dictionary<object, List<Material>>();

	public static void AddMaterial(object owner, Material material) {
		if (!_activeMaterials.ContainsKey(owner)) {
			_activeMaterials[owner] = new List<Material>();
		}
		_activeMaterials[owner].Add(material);
	}

	public static void CleanupMaterials(object owner) {
		if (_activeMaterials.ContainsKey(owner)) {
			foreach (Material material in _activeMaterials[owner]) {
				if (material != null) {
					// This null test uses Unity's object comparison, so materials that were
					// already destroyed are skipped.
					UnityEngine.Object.Destroy(material);
				}
			}
			_activeMaterials.Remove(owner);
		}
	}
}
