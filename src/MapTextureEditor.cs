/*
 * Edit-mode component that requires a MapTextureLoader and a UITexture; its Update is empty.
 */
using UnityEngine;

[RequireComponent(typeof(MapTextureLoader))]
[RequireComponent(typeof(UITexture))]
[ExecuteInEditMode]
public class MapTextureEditor : MonoBehaviour
{
	void Update()
	{
	}
}
