/*
 * Holds a static scale and an init flag that NpcLoader waits on. Init sets the flag, Leave clears
 * it, and destroying the component schedules Leave.
 */
using Logic;
using UnityEngine;

public class Map : MonoBehaviour
{
	public Transform ground;
	public Transform building;
	public Transform mask;
	
	public static float scale = 2;

	public static bool bInit = false;
	
	void OnDestroy()
	{
		Scheduler.Call(delegate()
		{
			Leave();
		});
	}
	
	public static bool Init()
	{
		bInit = true;
		return bInit;
	}

	public static void Leave()
	{
		bInit = false;
	}

	public static void Update()
	{
	}
	 
}
