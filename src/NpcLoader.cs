/*
 * Creates models for NPC objects and keeps them in step with AroundM appear and disappear events.
 * Awake subscribes to those events and starts two coroutines. The first waits for Map.bInit, loads
 * each NPC whose room matches current_room/rno, then sets bInit. The second drains the queues that
 * the event handlers fill, and events that arrive before bInit is set are dropped. Models are
 * created under this transform, sometimes as a placeholder that is later swapped for the full
 * model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Logic;
using UnityEngine;

public class NpcLoader : MonoBehaviour
{
	/// <summary>
	/// An rid sits in at most one queue, since each handler removes it from the other queue and
	/// skips duplicates.
	/// </summary>
	List<string> appearQ = new List<string>();
	List<string> disappearQ = new List<string>();

	private bool bInit = false;

	void Awake()
	{
		AroundM.eventAppear += OnAppear;
		AroundM.eventDisappear += OnDisappear;
		Coroutine.DispatchService(_LoadNpc(), gameObject);
		Coroutine.DispatchService(_Loop(), gameObject);
	}

	void Start()
	{
		ResourceCtr.DownLoad("prefabs/ui_PhoneNpcButton",
			delegate(UnityEngine.Object prefab)
			{
				GameObjectLoader.Instantiate(prefab as GameObject, GameObject.Find("/新界面").transform);
			}
			);
	}

	IEnumerator _LoadNpc()
	{
		while (!Map.bInit)
		{
			yield return null;
		}
		// Copied into a list so the loop can yield between NPCs even if the source collection
		// changes meanwhile.
		List<Logic.Property> properties = new List<Property>(Rid.objects.Values);
		foreach (Logic.Property property in properties)
		{
			if (!(property is NPC))
				continue;
			NPC npc = property as NPC;
			int myRno = AroundM.dbase.Query("current_room/rno", 0);
			int npcRno = npc.move.GetRoom();
			if (myRno != npcRno) continue;
			LoadNpc(property);
			yield return new WaitForMSeconds(100);
		}		
		
		bInit = true;
	}

	IEnumerator _Loop()
	{
		yield return new WaitForMSeconds(2000);
		while (true)
		{
			// Queue work waits while ME's model exists and its parent ModelMoveCtr reports moving.
			// After that, at most one disappear and one appear are handled per 100 ms pass.
			if (CharModel.FindModel(ME.GetRid()) != null)
            {
                ModelMoveCtr m = CharModel.FindModel(ME.GetRid()).transform.parent.GetComponent<ModelMoveCtr>();
                while (m != null && m.isMoving)
                {
                    yield return null;
                }
            }

			if (disappearQ.Count > 0)
			{
				try 
				{
				string rid = disappearQ[0];
				disappearQ.RemoveAt(0);
				if(rid==string.Empty)
				{
					rid = string.Empty;
				}
				}
				catch{}
			}

			if (appearQ.Count > 0)
			{
				try 
				{
				string rid = appearQ[0];
				appearQ.RemoveAt(0);
				// The rid is looked up again because the object may be gone by the time it is
				// dequeued; a missing object is skipped.
				Property property = Rid.FindObjectByRid(rid);
				if (property != null)
					LoadNpc(property);
				}
				catch{}
			}

			yield return new WaitForMSeconds(100);
		}
	}

	void OnDestroy()
	{
		Scheduler.Call(delegate()
		{
			AroundM.eventAppear -= OnAppear;
			AroundM.eventDisappear -= OnDisappear;
		});
	}

	void OnAppear(Property property)
	{
		if (!bInit)
			return;
		
		if (!(property is NPC))
			return;
		string rid = property.GetRid();
		if (disappearQ.Contains(rid))
			disappearQ.Remove(rid);
		if (!appearQ.Contains(rid))
			appearQ.Add(rid);
	}

	void OnDisappear(Property property)
	{
		if (!bInit)
			return;
		if (!(property is NPC))
			return;
		string rid = property.GetRid();
		if (appearQ.Contains(rid))
			appearQ.Remove(rid);
		if (!disappearQ.Contains(rid))
			disappearQ.Add(rid);
	}

	/// <summary>
	/// Returns early if a model for the rid already exists, so repeated appear events do no harm.
	/// Without FullClient, a temp_model placeholder is created first and hidden when memSize is
	/// below 900, or when gappMode is on and the room is sensitive. The full model loads only when
	/// memSize is above 900.
	/// </summary>
	void LoadNpc(Property property)
	{
		string rid = property.GetRid();
		string modelPath = ModelM.GetModelByClassID(property.GetClassID());
		if (CharModel.FindModel(rid) != null) return; 
		
		GameObject temp_prefab = null;
		GameObject npc = null;

		if( !GameSetting.FullClient )
		{	
			temp_prefab = BuiltinResourceM.Get("temp_model") as GameObject;
			npc = NpcGO.Create(rid, transform,temp_prefab).gameObject;

			if( PhoneCache.memSize < 900 )
			{
				npc.SetActive(false);
			}
			if (OptionM.gappMode && NpcM.IsSensitiveNpc(property.Query<int>("rno")))
                  {
                         npc.SetActive(false);
                  }
		}
		if( PhoneCache.memSize > 900 )
		{
		PhoneTool.LoadModel( modelPath,delegate(UnityEngine.Object prefab)
		{
			// The load is asynchronous, so the callback quits if the object has left Rid, this
			// loader was destroyed, or, without FullClient, the placeholder is gone.
			if(Rid.FindObjectByRid(rid) == null || this == null || (npc == null && !GameSetting.FullClient)) return;


			if( npc != null )
			{
				DestroyModel(npc);
			}

			GameObject ob = NpcGO.Create(rid, transform, prefab as GameObject).gameObject;
			// Facing is 45 degrees per direction step, offset by -90: direction 2 gives 0 and
			// direction 4 gives 90.
			ob.transform.localEulerAngles = new Vector3(0, 45 * property.Query<int>("direction") - 90, 0);

			//特殊处理 战鱼
			Property npc_ = Logic.Rid.FindObjectByRid(rid) ;
			if(npc_.QueryAttrib("rno") == 70011)
			{
				SwitchRankModel(ob,npc_.QueryAttrib("class_id")); 
			}
						
			if (OptionM.gappMode && NpcM.IsSensitiveNpc(property.Query<int>("rno")))
			{
				ob.SetActive(false);
			}
		});
	}
	}

	/// <summary>
	/// Destroys the parent object, and the model with it, when the model has a parent; otherwise it
	/// destroys the model itself.
	/// </summary>
	void DestroyModel(GameObject npc)
	{
		if(npc.transform.parent != null)
			UnityEngine.Object.DestroyImmediate(npc.transform.parent.gameObject);
		else 
			UnityEngine.Object.DestroyImmediate(npc);
	}

	/// <summary>
	/// The style comes from user_god_info, defaulting to 0, and selects the rank_npc_model row for
	/// collider, shadow and picture layout. The body name is found from class_id through model_id.
	/// For a body such as a+b, the first part is kept and the other parts lose their
	/// SkinnedMeshRenderer. The body's renderer is then replaced by a UITexture that stays
	/// transparent until the picture has loaded and been placed.
	/// </summary>
	void SwitchRankModel(GameObject ob , int classID)
	{
		// 修改collider的属性
		BoxCollider col = ob.GetComponent<BoxCollider>();
		
		int style = 0;
		Logic.LPC.LPCValue value =  Logic.ME.user.Query("user_god_info");
		if(value != null && value.AsMapping["style"] != null)
			style = value.AsMapping["style"].AsInt;
		
		IRow row = GameConfig_rank_npc_model.instance.FindByKey("style",style);

		if(row == null) return ;
		
		if(col != null) col.size = new Vector3(ToFloat(row,"box_size_x"), ToFloat(row,"box_size_y"), ToFloat(row,"box_size_z"));

		if(col != null) col.center = new Vector3(ToFloat(row,"box_pos_x"), ToFloat(row,"box_pos_y"), ToFloat(row,"box_pos_z"));
		
		string bodyName = string.Empty ; 
		
		IRow bRow = GameConfig_object_model.instance.FindByKey("class_id",classID);
		if(bRow != null)
		{
			int model_id = bRow.Query<int>("model_id");
			IRow mRow = GameConfig_model.instance.FindByKey("model_id",model_id);
			if(mRow != null)
				bodyName = mRow.Query<string>("body");	
		}
		
		if(string.IsNullOrEmpty(bodyName)) return ; 
		
		if(bodyName.IndexOf('+') > -1)
		{
			string [] parts = bodyName.Split('+');
			bodyName = parts[0];
			
			foreach(string s in parts)
			{
				if(s != bodyName)
				{
					GameObject temp = U3DUtil.FindChild(ob,s); 
					
					if(temp != null && temp.GetComponent<SkinnedMeshRenderer>() != null)
						UnityEngine.Object.DestroyImmediate(temp.GetComponent<SkinnedMeshRenderer>());
				}
			}
		}
		
		GameObject body = U3DUtil.FindChild(ob,bodyName);
		
		GameObject shadow = U3DUtil.FindChild(ob,"ep_shadow(Clone)");
		
		if(shadow != null)shadow.transform.localPosition = new Vector3(ToFloat(row,"shadow_x"),ToFloat(row,"shadow_y"),ToFloat(row,"shadow_z"));
		
		if(body != null)
		{
			if(body.GetComponent<SkinnedMeshRenderer>() != null)
				UnityEngine.Object.DestroyImmediate(body.GetComponent<SkinnedMeshRenderer>());
			
			UITexture statue = body.AddComponent <UITexture>();
			
			statue.alpha = 0;
			
			statue.shader = Shader.Find("Unlit/Transparent Colored");
			
			// 加载更换图片
			string statueName = row.Query<string>("name");
			
			ResourceCtr.DownLoad("Textures/monsterHalfIcon/monsterhalficon_" + statueName,delegate(UnityEngine.Object o)
				{
					if(statue == null) return;
					statue.mainTexture = o as Texture;
				
					if(statue != null)
					{
						statue.transform.localPosition = new Vector3 (ToFloat(row,"pos_x"),ToFloat(row,"pos_y"),ToFloat(row,"pos_z"));
						statue.transform.localScale = new Vector3 (ToFloat(row,"size_x"),ToFloat(row,"size_y"),1);
						statue.transform.Rotate (new Vector3 (90,0,0),Space.World); 
						statue.transform.Rotate (new Vector3(0,138,0),Space.World);
					}
					
					statue.alpha = 1; 
			}, null, ResourceCtr.PRIORITY.HIGHT, true, 0);
		}
	}

	/// <summary>
	/// Config values are whole thousandths: 1500 gives 1.5, -250 gives -0.25, and empty gives 0. A
	/// minus sign anywhere makes the result negative, and every minus sign is stripped before
	/// parsing.
	/// </summary>
	float ToFloat(IRow row,string field)
	{
		string str = row.Query<string>(field);
		if(string.IsNullOrEmpty(str))return 0f;
		
		bool fu = false;
		if(str.IndexOf('-') > -1)
		{
			fu =true;
			str = str.Replace("-",string.Empty);
		}
		
		int num = Convert.ToInt32(str);
		
		return num * (fu ? -0.001f : 0.001f);
	}
}
