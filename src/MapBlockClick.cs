/*
 * Component whose press handler takes a press flag and has an empty body.
 */
using UnityEngine;

public class MapBlockClick : MonoBehaviour
{
	void OnPress(bool press)
	{
	}
}
