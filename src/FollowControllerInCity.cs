/*
 * Moves this object onto a character model every scheduled update and copies its final world
 * position to a list of extra cameras. Awake stores the static instance and starts a coroutine
 * that adds two more cameras to that list once their objects exist. Update does nothing while
 * Terrain.mapId is -1. It looks up the model for ME.GetRid() once, then calls SetPos.
 */
using System.Collections;
using System.Collections.Generic;
using Logic;
using UnityEngine;

[ExecuteInEditMode]
public class FollowControllerInCity : MonoBehaviour
{
	public Transform target;
	public Transform ground;
	public Transform building;
	public Transform mask;
	public Camera[] otherCameras;
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static FollowControllerInCity instance;

	void Awake()
	{
		instance = this;
		Coroutine.DispatchService(_AddModelCamera(),this.gameObject);;		
	}

	void Start()
	{
		Scheduler.Call(delegate()
		{	
		});		
	}

    void Update()
    {
		Scheduler.Call(delegate()
		{		
			if (Terrain.mapId == -1) return;
			if (target == null && CharModel.FindModel(ME.GetRid()) != null)
			{
				target = CharModel.FindModel(ME.GetRid()).transform;
			}

			if(target != null)
			SetPos(target.position);
		});
    }
	
	/// <summary>
	/// Polls once per frame until each named object exists, first one and then the other. It then
	/// replaces otherCameras with a new array holding the old entries plus both cameras; until then
	/// SetPos moves only the original cameras.
	/// </summary>
	private IEnumerator _AddModelCamera()
	{
		GameObject targetObj = GameObject.Find("/模型/模型相机");
		while(targetObj == null)
		{
			yield return null;
			targetObj = GameObject.Find("/模型/模型相机");
		}
		
		List<Camera> newList = new List<Camera>(otherCameras);
		newList.Add(targetObj.camera);
		targetObj = GameObject.Find("/模型/模态相机");
		while(targetObj == null)
		{
			yield return null;
			targetObj = GameObject.Find("/模型/模态相机");
		}

		newList.Add(targetObj.camera);

		otherCameras = newList.ToArray();
	}
	
    /// <summary>
    /// Bounds are the terrain size times 32, divided by Map.scale, with half the screen width and a
    /// fixed 384 kept off each edge. Example: width 64 with scale 2 gives 1024, and a 1280 screen
    /// gives minW 640 and maxW 384, which is raised to 640, pinning x. The bounds are checked
    /// against localPosition, so they are in the parent's space.
    /// </summary>
    Vector3 SetPos(Vector3 target)
    {
		int mapW = Terrain.width*32;
		int mapH = Terrain.height*32;
		int minW = Screen.width/2;
		int minH = 384;
		
		int maxW = (int)(mapW/Map.scale - minW);
		int maxH = (int)(mapH/Map.scale - minH);
		
		if(maxW < minW) maxW = minW;
		if(maxH < minH) maxH = minH;

		transform.position = new Vector3(target.x, target.y, transform.position.z);
		
        Vector3 pos = transform.localPosition;
		
		// Clamping happens only off Android and iPhone; on those platforms the position follows
		// the target unclamped.
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
	        if (pos.x < minW) 
	        	pos.x = minW;
	        else if (pos.x > maxW) 
	        	pos.x = maxW;
	        
	        if (pos.y < minH) 
	        	pos.y = minH;
	        else if (pos.y > maxH) 
	        	pos.y = maxH;
	        
	        transform.localPosition = pos;	
		}

		// Runs after clamping so the extra cameras copy the final world position; null entries are
		// skipped.
		foreach(Camera c in otherCameras)
		{
			if(c != null)
			c.transform.position = transform.position;
		}

        return pos;
    }
}
