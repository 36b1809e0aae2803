/*
 * A Graphic that builds an empty mesh, so it catches UI raycasts while drawing nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaycastTarget : Graphic
{

	public override void SetMaterialDirty() { return; }
	public override void SetVerticesDirty() { return; }

	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();
	}

}
