/*
 * Stores child effect instances as text and rebuilds them from it. Save turns each
 * InstanceEffectPath child into a string and destroys that child. Start parses each stored string
 * and loads its effect asynchronously under this object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class MapEffectEditor : MonoBehaviour
{
	/// <summary>
	/// Each entry is path|x&amp;y&amp;z|rx&amp;ry&amp;rz|sx&amp;sy&amp;sz, giving local position,
	/// Euler angles and scale.
	/// </summary>
	public string [] effects;

	void Start()
	{
		if (effects != null) foreach (string str in effects) AddEffect(str);
	}
	
	public void Save()
	{
		List<string> list = new List<string>();
		foreach(InstanceEffectPath em in U3DUtil.GetComponentsInChildren<InstanceEffectPath>(gameObject))
		{
			string str = em.path;
			// Values are rounded to at most two decimals, so a position of (1.5, 0, 2.333) is
			// written as 1.5&0&2.33.
			str += string.Format("|{0:0.##}&{1:0.##}&{2:0.##}", em.transform.localPosition.x,em.transform.localPosition.y,em.transform.localPosition.z);
			str += string.Format("|{0:0.##}&{1:0.##}&{2:0.##}", em.transform.localEulerAngles.x,em.transform.localEulerAngles.y,em.transform.localEulerAngles.z);
			str += string.Format("|{0:0.##}&{1:0.##}&{2:0.##}", em.transform.localScale.x,em.transform.localScale.y,em.transform.localScale.z);
			
			list.Add(str);
			DestroyImmediate(em.gameObject,true);
		}
		effects = list.ToArray();
	}

	/// <summary>
	/// Needs four |-separated parts, with three numbers in each of the last three; fewer parts or
	/// numbers make the indexing throw.
	/// </summary>
	void AddEffect(string str)
	{
		string[] s = Logic.GameUtil.Explode(str, "|");
		string path = s[0];

		string[] temp = Logic.GameUtil.Explode(s[1], "&");
		Vector3 pos = new Vector3(Convert.ToSingle(temp[0]), Convert.ToSingle(temp[1]), Convert.ToSingle(temp[2]));

		temp = Logic.GameUtil.Explode(s[2], "&");
		Vector3 rotate = new Vector3(Convert.ToSingle(temp[0]), Convert.ToSingle(temp[1]), Convert.ToSingle(temp[2]));
		
		temp = Logic.GameUtil.Explode(s[3], "&");
		Vector3 scale = new Vector3(Convert.ToSingle(temp[0]), Convert.ToSingle(temp[1]), Convert.ToSingle(temp[2]));
		
		ResourceCtr.DownLoad(path, delegate(UnityEngine.Object ob)
		{
			// The download finishes later, so the callback checks that the component still exists
			// before parenting the effect.
			if(this==null) return;
			GameObject effect = GameObjectLoader.InstantiateLayer(ob as GameObject,transform);

			if(effect == null) return;
			effect.transform.localPosition = pos;
			effect.transform.localEulerAngles = rotate;
			effect.transform.localScale = scale;
		}, ResourceCtr.PRIORITY.LOW, 0);
	}
	
}
