/*
 * Asset, made from the Effects Pool editor menu, that holds a list of UnityEngine object
 * references.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game {
	[CreateAssetMenu(fileName = "NewEffectsPool", menuName = "Effects Pool", order = 53)]
	public class EffectsPool : ScriptableObject {
		public List<Object> effects;
	}

}
