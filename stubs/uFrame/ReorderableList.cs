// Stand-in for uFrame's reorderable inspector lists (not the real library): a plain list wrapper.
using System.Collections.Generic;
using UnityEngine;

namespace uFrame
{
	[System.Serializable]
	public class ReorderableList<T>
	{
		public List<T> List = new List<T>();
	}

	[System.Serializable]
	public class RGameObjectList : ReorderableList<GameObject> { }
}
