/*
 * Shows one page of the player's baggage as a grid of slots and turns the clicked slot into a
 * selection that drives the shared info panel. InitItems clones the first slot into twelve, Redraw
 * fills them from GetItems (sorted, equipment first, sliced by the page switch), and the selected
 * setter rebuilds the panel's action buttons and description for the chosen item. Each button
 * handler re-reads _selected.rid, looks the property up again, and either sends a Logic.Operation
 * command at once or after a confirmation dialog. Carry changes, object-update messages and player
 * switches call back into Redraw or ReShowDesc so the view follows the current data. Start must
 * build the slots before hooking events, and OnDestroy removes the hooks under the same names.
 */
using UnityEngine;
using Logic;
using System.Collections;
using System.Collections.Generic;
using Logic.LPC;

public class BaggageContainerUI : MonoBehaviour
{
	const int MIN_COUNT = 36;

	/// <summary>
	/// Slots on one page; InitItems writes items[1] to items[11] by index, so the serialized items
	/// list must already hold this many entries or the indexer throws.
	/// </summary>
	const int PAGE_SIZE = 12;

	public GameObject itemPrefab;

	/// <summary>
	/// Slot views for the current page; entry 0 is the template that InitItems clones for the
	/// others.
	/// </summary>
	public List<BaggageItem> items = new List<BaggageItem>();

	/// <summary>
	/// Supplies the zero-based page index that Redraw and GetItems multiply by PAGE_SIZE to find
	/// the first item shown.
	/// </summary>
	public BaggagePageSwitch pageSwitch;

	public UIGrid grid;

	/// <summary>
	/// Gem price displayed on the compose button and checked again in BtnComposeFruit before the
	/// command is sent.
	/// </summary>
	const int COMPOSE_FRUIT_COST = 98;

	/** 魔戒部件类id */
	public static List<int> diabloParts = new List<int>{48030, 48031, 48032};

	/// <summary>
	/// Holds a slot view, not an item: after Redraw refills the slots, the selection points at
	/// whatever item now sits in that slot position.
	/// </summary>
	BaggageItem _selected;
	public BaggageItem selected
	{
		get {
			return _selected;
		}

		// Every assignment, even of the same slot, clears focus in the two sibling containers,
		// hides button icons and rebuilds the info panel's buttons, which is why Redraw and
		// ReShowDesc reassign _selected to itself to refresh.
		set {
			_selected = value;
			BaggageUI.instance.btc.ItemLostFocus();
			BaggageUI.instance.bec.ItemLostFocus();
			BaggageUI.instance.HideBtnIcons();
			
			if (_selected != null && _selected.rid != null)
			{
				_selected.selected = true;
				
				Property proSel = Rid.FindObjectByRid(_selected.rid);
				// Returning here also skips the loop at the end of the setter, so other slots keep
				// their highlight flags.
				if (proSel == null)
					return;

				// Counts the buttons added so far; the SetButtonCost and EnableButton calls below
				// pass the count after the increment, e.g. Sell then Use gives 2 for the Use
				// button.
				int buttonIndex = 0;
				if (PropertyM.IsGodEquip(proSel))
				{
					BaggageUI.instance.info.AddButton(BaggageUI.instance.btGodEquip, delegate(int index){
								UseGodEquip(proSel);
							});
					buttonIndex++;
				}
				if (PropertyM.IsCanSell(proSel))
				{
					BaggageUI.instance.info.AddButton(BaggageUI.instance.btSell, delegate(int index){
								BtnSellClick(null);
							});
					buttonIndex++;
				}
				if (PropertyM.IsEquipment(proSel) || PropertyM.IsDevilEquip(proSel))
				{
					BaggageUI.instance.info.AddButton(BaggageUI.instance.btEquip, delegate(int index){
						BtnEquipClick(null);
					});
					buttonIndex++;
				}
				// Set for equipment when a diablo pet already exists or the class id is not one of
				// diabloParts, so among equipment only a diablo part with no such pet reaches the
				// Use button below.
				bool isDiablo = false;
				if (PropertyM.IsEquipment(proSel))
				{
					if (PetM.HasDiabloPet() || !diabloParts.Contains(proSel.GetClassID()))
					{
						isDiablo = true;
					}
				}
				// Non-equipment items get Use unless they are god equipment, skill items or devil
				// equipment; BtnUseClick then picks the behaviour by class id and flags.
				if (isDiablo == false &&
					PropertyM.IsGodEquip(proSel) == false &&
					PropertyM.IsSkillItem(proSel) == false &&
					PropertyM.IsDevilEquip(proSel) == false)
				{
					BaggageUI.instance.info.AddButton(BaggageUI.instance.btUse, delegate(int index){
						BtnUseClick(null);
					});
					buttonIndex++;

					// The per-unit threshold comes from the item config's dbase string, e.g.
					// compose_need 10 with 7 stones in the stack leaves the Use button disabled.
					if (PropertyM.IsStone(proSel))
					{
						IRow row = GameConfig_item.FindByClassId(proSel.GetClassID());
						LPCValue val = LPCRestoreString.RestoreFromString(row.Query<string>("dbase"));
						if (proSel.GetAmount() < val.AsMapping["compose_need"].AsInt)
						{
							BaggageUI.instance.info.EnableButton(buttonIndex, false, false);
						}
					}
					
				}
				
				// Refine covers skill books and stones; BtnRefineClick handles classes 54507 and
				// 54508 and stones, and does nothing for other skill books.
				if (PropertyM.IsSkillBook(proSel) || PropertyM.IsStone(proSel))
				{
					BaggageUI.instance.info.AddButton(BaggageUI.instance.btRefine, delegate(int index){
						BtnRefineClick();
					});
					buttonIndex++;
				}
				
				// Book equipment at user level 20 or more: upgrade buttons appear below max_level,
				// one for the lineage cost and a second for gems only when the gem cost is above
				// zero; a downgrade button appears above level 1.
				if (PropertyM.IsBookEquip(proSel) && ME.user.QueryAttrib("level") >= 20)
				{
					int curLev = proSel.Query<int>("book_level");
					int maxLev = proSel.Query<int>("max_level", false);
					if (curLev < maxLev)
					{
						int sjcost = 0;		//升级灵力消耗
						int xscost = 0;		//升级宝石消耗
						PropertyDescM.GetBookEquipUpgradeCost(curLev, out sjcost, out xscost);
						BaggageUI.instance.info.AddButton(BaggageUI.instance.btBookup0, delegate(int index){
							BtnBookUp0Click(null);
						});
						buttonIndex++;
						BaggageUI.instance.info.SetButtonCost(buttonIndex, sjcost, BaggageUI.instance.iconLineage);
						if (xscost > 0)
						{
							BaggageUI.instance.info.AddButton(BaggageUI.instance.btBookup1, delegate(int index){
								BtnBookUp1Click(null);
							});
							buttonIndex++;
							BaggageUI.instance.info.SetButtonCost(buttonIndex, xscost, BaggageUI.instance.iconGem);
						}
					}
					if (curLev > 1)
					{
						int cost = 0;
						BaggageUI.instance.info.AddButton(BaggageUI.instance.btBookdown, delegate(int index){
							BtnBookDownClick(null);
						});
						buttonIndex++;
						PropertyDescM.GetBookEquipDownCost(curLev, out cost);
						BaggageUI.instance.info.SetButtonCost(buttonIndex, cost, BaggageUI.instance.iconGem);
					}

					// The currency strip shows gems when the book branch was taken and money
					// otherwise.
					BaggageUI.instance.ShowGem();
				}
				else
				{
					BaggageUI.instance.ShowMoney();
				}

				//	熔铸
				if (BlackSmithUIM.isOpen && PropertyM.IsEquipment(proSel) && !PropertyM.IsBookEquip(proSel) && !PropertyM.IsGemEquip(proSel))
				{
					// The remould button needs the totem level of the slot this equipment would
					// occupy on BaggageUI.player to be 10 or more.
					string pos = EquipM.SelectEquipPos(proSel.Query<int>("equip_type"), BaggageUI.player);
					if (BaggageTotemContainer.GetLevByEquipPos(pos) >= 10)
					{
						BaggageUI.instance.info.AddButton(BaggageUI.instance.btRemould, delegate(int index){
							BtnRemouldClick(null);
						});
						buttonIndex++;
					}
				}

				int cid = proSel.GetClassID();
				// This class also gets a compose button priced at COMPOSE_FRUIT_COST, disabled
				// while fewer than 3 are in the stack; BtnUseClick treats the same class id
				// separately.
				if (cid == 52294)
				{
					BaggageUI.instance.info.AddButton(BaggageUI.instance.btSynthetic, delegate(int index){
						BtnComposeFruit(null);
					});
					buttonIndex++;
					BaggageUI.instance.info.SetButtonCost(buttonIndex, COMPOSE_FRUIT_COST, BaggageUI.instance.iconGem);

					if (proSel.GetAmount() < 3)
					{
						BaggageUI.instance.info.EnableButton(buttonIndex, false, false);
					}
				}

				if (PropertyM.IsDevilEquip(proSel) && ME.user.QueryAttrib("level") >= 58)
				{
					LPCValue lvSub = proSel.Query<LPCValue>("devil_sub");
					int maxLv = proSel.Query<int>("max_level", false);
					int subNum = proSel.Query<int>("sub_num");
					// Starts high so the loop keeps the lowest sub level; e.g. devil_sub [3,5,2]
					// with sub_num 3 gives curLv 2, and no devil_sub gives 1.
					int curLv = 10000;
					if (lvSub == null)
					{
						curLv = 1;
					}
					else
					{
						// Only the first sub_num entries are read; with sub_num 0 and a devil_sub
						// present, curLv stays 10000 and the upgrade button depends on max_level
						// exceeding it.
						for (int i = 0; i < subNum; i++)
						{
							if (lvSub.AsArray[i].AsInt < curLv) curLv = lvSub.AsArray[i].AsInt;
						}
					}

					if (curLv < maxLv)
					{
						int jhcost = 0;		//升级精华消耗
						int mjcost = 0;		//升级灵力消耗
						PropertyDescM.GetDevilEquipUpgradeCost(curLv, out jhcost, out mjcost);
						BaggageUI.instance.info.AddButton(BaggageUI.instance.btUpgrade, delegate(int index){
							BtnDevilEquipUp(null);
						});
						buttonIndex++;
					}

					int metal_cost = proSel.Query<int>("metal_cost");
					// Downgrading needs both an existing devil_sub and a positive metal_cost; the
					// gem price is the fixed COST.DEGRADE_DEVIL_COST, checked again in
					// BtnDevilEquipDown.
					if ((lvSub != null) && (metal_cost > 0))
					{
						int cost = COST.DEGRADE_DEVIL_COST;
						BaggageUI.instance.info.AddButton(BaggageUI.instance.btBookdown, delegate(int index){
							BtnDevilEquipDown(null);
						});
						buttonIndex++;
						BaggageUI.instance.info.SetButtonCost(buttonIndex, cost, BaggageUI.instance.iconGem);
					}
				}

				// The description is built for ME.GetRid(), not for BaggageUI.player.
				List<string> itemInfo = PropertyDescM.GetDesc(proSel, ME.GetRid());
				BaggageUI.instance.info.UpdateText(itemInfo);
			}
			else
			{
				BaggageUI.instance.info.UpdateText(string.Empty);
			}

			// Clears the highlight of every other slot; null entries are skipped.
			foreach (BaggageItem it in items)
			{
				if (it != _selected && it != null)
				{
					it.selected = false;
				}
			}
		}
	}

	void Start()
	{
		// Deferred through Scheduler; the slots are built before the hooks so OnCarryChange or
		// OnItemUpdate never run against unbuilt slots.
		Scheduler.Call((Scheduler.SafeCallFunc)delegate(){
			InitItems();
			ME.user.baggage.eventCarryChange += OnCarryChange;
			MsgM.RegisterDoneHook( "MSG_OBJECT_UPDATED", "bc_ItemUpdate", OnItemUpdate );
			MsgM.RegisterDoneHook("MSG_NOTIFY_COMPOSE_PET", "cost_gem_hint", CostGemHint);
			PlayerSelector.singleton.playerSelected += PlayerSelect;
			// Auto-selects the first slot when it holds an item; a null rid also passes this test
			// and reaches the setter, which then only clears the panel text.
			if (selected == null && items[0].rid != string.Empty)
			{
				selected = items[0];
			}
		});
	}

	/// <summary>
	/// The buttons and equip position depend on BaggageUI.player, so a player switch rebuilds them
	/// for the current selection.
	/// </summary>
	private void PlayerSelect(string rid)
	{
		if (selected != null && selected.rid != null)
		{
			ReShowDesc(selected.rid);
		}
	}
		
	void OnDestroy()
	{
		// The carry event is removed only while ME.isInGame; the message hooks and player event
		// are removed unconditionally under the names used in Start.
		Scheduler.Call((Scheduler.SafeCallFunc)delegate(){
			if (ME.isInGame)
			{
				ME.user.baggage.eventCarryChange -= OnCarryChange;
			}
			MsgM.RemoveDoneHook( "MSG_OBJECT_UPDATED", "bc_ItemUpdate" );
			MsgM.RemoveDoneHook("MSG_NOTIFY_COMPOSE_PET", "cost_gem_hint");
			PlayerSelector.singleton.playerSelected -= PlayerSelect;
		});
	}

	/// <summary>
	/// Clears every slot's highlight but leaves _selected set.
	/// </summary>
	public void ItemLostFocus()
	{
		foreach(BaggageItem it in items)
		{
			if (it != null)
			{
				it.selected = false;
			}
		}
	}
	
	/// <summary>
	/// Selects the slot showing the item carried at pos; if several slots match the last one wins,
	/// and with no item at pos the selection is left as it was.
	/// </summary>
	public void SetSelEquipItem(string pos)
	{
		Property equip = ME.user.baggage.GetCarryByPos(pos);
		if (equip == null)
		{
			return;
		}
		
		foreach(BaggageItem it in items)
		{
			if (it != null && it.rid == equip.rid.GetRid())
			{
				selected = it;
			}
		}
	}
	
	private void InitItems()
	{
		// This local hides the itemPrefab field; the clones are copies of the slot already in
		// items[0].
		GameObject itemPrefab = items[0].gameObject;
		for (int i = 1; i < PAGE_SIZE; i++)
		{
			GameObject g = GameObjectLoader.InstantiateLayer(itemPrefab, grid.transform);
			items[i] = g.GetComponent<BaggageItem>();
		}
		foreach (BaggageItem bi in items)
		{
			// Every slot, the template included, sets the selection to its own BaggageItem when
			// clicked.
			bi.GetComponent<CButton>().ClickHandler += delegate(GameObject sender) {
				selected = sender.GetComponent<BaggageItem>();
			};
		}

		// Lays out the new clones in the grid before Redraw fills them.
		grid.Reposition();
		Redraw();
	}

	public void Redraw()
	{
		List<Property> list = GetItems();
		int page = pageSwitch.page;
		// Slots in use on this page are the page-1 capacity minus the items before this page,
		// capped at PAGE_SIZE; e.g. capacity 30 gives 12 on page 0 and 6 on page 2, leaving slots
		// 6 to 11 locked.
		int pageSize = Mathf.Min(ME.user.baggage.GetPageSize(1) - page * PAGE_SIZE, PAGE_SIZE);

		// Unlocks slots from index 1 up; slot 0's collider and lock overlay are not changed here.
		for (int i = 1; i < pageSize; i++)
		{
			BoxCollider collider = items[i].gameObject.GetComponent<BoxCollider>();
			collider.enabled = true;
			items[i].colorOb.gameObject.SetActive(false);
		}
		// Slots beyond the capacity are emptied, made unclickable and given the lock sprite
		// overlay.
		for (int i = pageSize; i < PAGE_SIZE; i++)
		{
			items[i].rid = string.Empty;
			items[i].Redraw();

			BoxCollider collider = items[i].gameObject.GetComponent<BoxCollider>();
			collider.enabled = false;
			items[i].colorOb.spriteName = "方形锁80";
			items[i].colorOb.gameObject.SetActive(true);
		}
		// GetItems returns at most PAGE_SIZE entries, so this never goes past the slot list; a
		// null entry shows as an empty slot.
		for (int i = 0; i < list.Count; i++)
		{
			Property pp = list[i];
			if(pp == null)
			{
				items[i].rid = string.Empty;
			}
			else
			{
				items[i].rid = pp.GetRid();
			}

			items[i].Redraw();
		}

		// Empties the unlocked slots left over when the page has fewer items than capacity.
		for (int i = list.Count; i < pageSize; i++)
		{
			items[i].rid = string.Empty;
			items[i].Redraw();
		}

		// Revalidates the selection after refill: the slot is cleared when its new rid resolves to
		// nothing, otherwise reassigned so its buttons match the item now in it.
		if (_selected != null)
		{
			if (_selected.rid == null)
			{
				selected = null;
			}
			else
			{
				Property ss = Rid.FindObjectByRid(_selected.rid);
				if (ss == null)
				{
					selected = null;
				}
				else
				{
					selected = _selected;
				}
			}
		}
		SetItemViewed(list);
	}
	
	/** 删除道具的new标志 */
	private void SetItemViewed(List<Property> list)
	{
		// Collects the rids with is_new equal to 1 from this page into one array and sends a
		// single CmdMarkViewed, none when the array is empty.
		LPCValue arr = LPCValueFactory.CreateArray();
		foreach(Property p in list)
		{
			if (p.Query<int>("is_new") == 1)
				arr.AsArray.Add(LPCValueFactory.Create(p.GetRid()));
		}
		if (arr.AsArray.Count > 0)
			Logic.Operation.CmdMarkViewed.Go(arr);
	}

	/// <summary>
	/// Redraws once if any changed position is not an equip position, then selects the item at the
	/// last such position; e.g. an equip slot and a bag position together redraw and select the bag
	/// item.
	/// </summary>
	private void OnCarryChange(string[] poses)
	{
		string equipPos = string.Empty;
		bool redraw = false;
		foreach (string it in poses)
		{
			if (ContainerConfig.IS_EQUIP_POS(it))
			{
				continue;
			}
			equipPos = it;
			redraw = true;
		}
		
		if(redraw)
		{
			Redraw();
		}
		
		if (equipPos.Length > 0)
		{
			SetSelEquipItem(equipPos);
		}
	}

	/** 获取一页的道具, 装备排前面 */
	private List<Property> GetItems()
	{
		// Sorts all page-1 carries, not only this page, so an item's page depends on the full
		// sorted order.
		List<Property> ret = new List<Property>();
		List<Property> list = new List<Property>(ME.user.baggage.GetPageCarry(1).Values);
		List<Property> listEquip = new List<Property>();
		List<Property> listOther = new List<Property>();
		foreach(Property p in list)
		{
			// The cast expects every carry in page 1 to be an Item.
			if ((p as Item).IsEquipment())
			{
				listEquip.Add(p);
			}
			else
			{
				listOther.Add(p);
			}
		}
		List<int> typeSort = new List<int>{50,
											23,
											8,
											5,
											6,
											1,
											37,
											13,
											38,
											14,
											21,
											11,
											9,
											41,
											16,
											49,
											48
											};
		List<int> colorSort = new List<int>{193,
											194,
											195,
											197,
											196
											};
		// Equipment order: listed equip types by position in typeSort (only when both types are
		// listed), then higher level_request, higher colorSort index (unlisted colors get -1 and
		// come last), higher ksort, and lower class_id.
		listEquip.Sort(delegate(Property x, Property y) {
			int type1 = x.Query<int>("equip_type");
			int type2 = y.Query<int>("equip_type");
			if (typeSort.Contains(type1) && typeSort.Contains(type2))
			{
				int index1 = typeSort.IndexOf(type1);
				int index2 = typeSort.IndexOf(type2);
				if (index1 < index2)
				{
					return -1; 
				}
				else if (index1 > index2)
				{  
					return 1;
				}
			}
			
			int rank1 = x.Query<int>("level_request");
			int rank2 = y.Query<int>("level_request");
			if (rank1 < rank2)
			{  
				return 1; 
			}
			else if (rank1 > rank2)
			{  
				return -1;
			}
			
			int color1 = x.Query<int>("color");
			int color2 = y.Query<int>("color");
			int cIndex1 = colorSort.IndexOf(color1);
			int cIndex2 = colorSort.IndexOf(color2);
			if (cIndex1 < cIndex2)
			{  
				return 1; 
			}
			else if (cIndex1 > cIndex2)
			{  
				return -1;
			}
			
			int ksort1 = x.Query<int>("ksort");
			int ksort2 = y.Query<int>("ksort");
			if (ksort1 < ksort2)
			{  
				return 1; 
			}
			else if (ksort1 > ksort2)
			{  
				return -1;
			}

			int id1 = x.Query<int>("class_id");
			int id2 = y.Query<int>("class_id");
			if (id1 < id2)
			{  
				return -1; 
			}
			else if (id1 > id2)
			{  
				return 1;
			}
			
			return 0;
		});
		// Other items: lower ksort, higher class_id, higher lineage rarity when both have a
		// lineage, lower lineage_id, higher skill type when both have a skill, higher skill_level,
		// lower ex_skill_id, lower skill_id, higher jigsaw_id, then higher miracle_id.
		listOther.Sort(delegate(Property x, Property y) {
			int ksort1 = x.Query<int>("ksort");
			int ksort2 = y.Query<int>("ksort");
			if (ksort1 < ksort2)
			{  
				return -1; 
			}
			else if (ksort1 > ksort2)
			{  
				return 1;
			}
			
			int classId1 = x.Query<int>("class_id");
			int classId2 = y.Query<int>("class_id");
			if (classId1 < classId2)
			{  
				return 1; 
			}
			else if (classId1 > classId2)
			{  
				return -1;
			}
			
			if (x.Query<int>("lineage_id") != 0 && y.Query<int>("lineage_id") != 0)
			{
				int rarity1 = LineageM.GetLineageRarity(x.Query<int>("lineage_id"));
				int rarity2 = LineageM.GetLineageRarity(y.Query<int>("lineage_id"));
				if (rarity1 < rarity2)
				{  
					return 1; 
				}
				else if (rarity1 > rarity2)
				{  
					return -1;
				}
			}
			int lineageId1 = x.Query<int>("lineage_id");
			int lineageId2 = y.Query<int>("lineage_id");
			if (lineageId1 < lineageId2)
			{  
				return -1; 
			}
			else if (lineageId1 > lineageId2)
			{  
				return 1;
			}
			
			if (x.Query<int>("skill_id") != 0 && y.Query<int>("skill_id") != 0)
			{
				string style1 = SkillM.GetSkillType(x.Query<int>("skill_id"));
				string style2 = SkillM.GetSkillType(y.Query<int>("skill_id"));
				int type1 = 0;
				int type2 = 0;
				// A skill type missing from SkillM.findIdByType counts as 0, which sorts after any
				// mapped type.
				if (!string.IsNullOrEmpty(style1) && SkillM.findIdByType.ContainsKey(style1))
				{
					type1 = (int)SkillM.findIdByType[style1];
				}
				if (!string.IsNullOrEmpty(style2) && SkillM.findIdByType.ContainsKey(style2))
				{
					type2 = (int)SkillM.findIdByType[style2];
				}
				if (type1 < type2)
				{  
					return 1; 
				}
				else if (type1 > type2)
				{  
					return -1;
				}
			}
			int skillLevel1 = x.Query<int>("skill_level");
			int skillLevel2 = y.Query<int>("skill_level");
			if (skillLevel1 < skillLevel2)
			{  
				return 1; 
			}
			else if (skillLevel1 > skillLevel2)
			{  
				return -1;
			}
			
			int exSkillId1 = x.Query<int>("ex_skill_id");
			int exSkillId2 = y.Query<int>("ex_skill_id");
			if (exSkillId1 < exSkillId2)
			{  
				return -1; 
			}
			else if (exSkillId1 > exSkillId2)
			{  
				return 1;
			}
			
			int skillId1 = x.Query<int>("skill_id");
			int skillId2 = y.Query<int>("skill_id");
			if (skillId1 < skillId2)
			{  
				return -1; 
			}
			else if (skillId1 > skillId2)
			{  
				return 1;
			}
			
			int jigsawId1 = x.Query<int>("jigsaw_id");
			int jigsawId2 = y.Query<int>("jigsaw_id");
			if (jigsawId1 < jigsawId2)
			{  
				return 1; 
			}
			else if (jigsawId1 > jigsawId2)
			{  
				return -1;
			}
			
			int miracleId1 = x.Query<int>("miracle_id");
			int miracleId2 = y.Query<int>("miracle_id");
			if (miracleId1 < miracleId2)
			{  
				return 1; 
			}
			else if (miracleId1 > miracleId2)
			{  
				return -1;
			}
			
			return 0;
		});

		// Equipment always precedes other items in the combined list.
		list.Clear();
		list.AddRange(listEquip);
		list.AddRange(listOther);

		int page = pageSwitch.page;
		// Slices this page; e.g. page 1 with 20 items returns entries 12 to 19.
		for (int i = page * PAGE_SIZE; i < list.Count; i++)
		{
			Property p = list[i];
			ret.Add(p);
			if (ret.Count == PAGE_SIZE)
			{
				break;
			}
		}
		return ret;
	}

	/// <summary>
	/// Concatenates carries of pages 141, 1 and 142 in that order; the first empty list is replaced
	/// straight away.
	/// </summary>
	public List<Property> getAllProperty()
	{
		List<Property> list = new List<Property>();

		list = new List<Property>(ME.user.baggage.GetPageCarry(141).Values);
		List<Property> listEquip = new List<Property>(ME.user.baggage.GetPageCarry(1).Values);
		list.AddRange(listEquip);
		List<Property> listFashion = new List<Property>(ME.user.baggage.GetPageCarry(142).Values);
		list.AddRange(listFashion);

		return list;
	}

	/// <summary>
	/// Special items are moved out with DoDropItem instead of sold; either way the selection is
	/// cleared afterwards, which rebuilds the panel empty.
	/// </summary>
	void DoSellItem(int amount)
	{
		if (_selected != null && _selected.rid != null)
		{
			string selectedRid = _selected.rid;

			Property property = Rid.FindObjectByRid(selectedRid);
			if (PropertyM.IsSpecialItem(property))
			{
				// 这货不能出售，只能丢弃
				DoDropItem();
			}
			else
			{
				Logic.Operation.CmdSellProperty.Go(selectedRid, amount);
			}

			selected = null;
		}
	}

	/// <summary>
	/// Moves the item from its page-1 position to a free position on page 143 with a switch
	/// command.
	/// </summary>
	void DoDropItem()
	{
		if (_selected != null && _selected.rid != null)
		{
			string selectedRid = _selected.rid;

			string freePos = ME.user.baggage.GetFreePos(143);
			string curPos = ME.user.baggage.GetCurPos(1, selectedRid);
			Logic.Operation.CmdSwitchProperty.Go(curPos, freePos);

			selected = null;
		}
	}

	/// <summary>
	/// Single-unit form used by the confirmation dialogs for stacks of one.
	/// </summary>
	void DoSellItem()
	{
		if (_selected != null && _selected.rid != null)
		{
			int amount = 1;
			string selectedRid = _selected.rid;

			Property property = Rid.FindObjectByRid(selectedRid);
			if (PropertyM.IsSpecialItem(property))
			{
				// 这货不能出售，只能丢弃
				DoDropItem();
			}
			else
			{
				Logic.Operation.CmdSellProperty.Go(selectedRid, amount);
			}

			selected = null;
		}
	}

	void BtnSellClick(GameObject sender)
	{
		string selectedRid = string.Empty;
		if (_selected != null && _selected.rid != null)
		{
			selectedRid = _selected.rid;
		}
		else
		{
			return;
		}

		Property property = Rid.FindObjectByRid(selectedRid);
		if (property == null)
		{
			return;
		}
		string name = property.Query<string>("name");
		string color = ColorLPC.GetNGUIColor(ColorLPC.GetColorString(property.Query<int>("color")));
		bool promptCheck = true;
		// Items whose color maps to either of these two NGUI color codes, unless they are god
		// equipment, are sold without a confirmation dialog.
		if (color == "[d9d9d9]" || color == "[46bfb8]")
		{
			if (!PropertyM.IsGodEquip(property))
			{
				promptCheck = false;
			}
		}

		// A single item gets a yes/no dialog; a stack gets an amount input dialog whose value goes
		// to DoSellItem(int).
		if (property.GetAmount() == 1)
		{
			//炼金熔铸材质
			bool isBlack = false;
			int gemCost = 0;
			if (PropertyM.IsEquipment(property) && !PropertyM.IsBookEquip(property) && !PropertyM.IsGemEquip(property))
			{
				int totemCount = 0;
				if (property.Query("enchant_cost") != null && property.Query("enchant_cost").IsArray)
				{
					totemCount += property.Query("enchant_cost").AsArray.Count;
				}
				if (property.Query("enchase_cost") != null && property.Query("enchase_cost").IsArray)
				{
					totemCount += property.Query("enchase_cost").AsArray.Count;
				}
				
				if (gemCost > 0)
				{
					isBlack = true;
				}
			}
			
			if (isBlack)
			{
				int gemTotal = (int)property.QueryAttrib("blacksmith_gem_cost");
				
				string text = string.Format(L.BaggageContainerUI_2, color, name, "[d9d9d9]");
				MenuFactory.ShowBoolDialog(L.BaggageContainerUI_31, text, delegate(GameObject dialog) {
					DoSellItem();
				});
			}
			else if (promptCheck)
			{
				MenuFactory.ShowBoolDialog(string.Format(L.BaggageContainerUI_2, color, name, "[d9d9d9]"), string.Empty, delegate(GameObject dialog) {
					DoSellItem();
				});
			}
			else
			{
				DoSellItem();
			}
		}
		else
		{
			if (promptCheck)
			{
				MenuFactory.ShowBoolInputIntDialog(string.Format(L.BaggageContainerUI_3 + "[ffc75a]", name), delegate(int amount) {
					DoSellItem(amount);
				}, null);
			}
			else
			{
				DoSellItem(1);
			}
		}

		// Recorded when the handler runs, whether or not the player later confirms the dialog.
		NewBie.RecordNewbieOp("BaggageEquip", "Sell");
	}

	void BtnEquipClick(GameObject sender)
	{
		string selectedRid = string.Empty;
		if (_selected != null && _selected.rid != null)
		{
			selectedRid = _selected.rid;
		}
		else
		{
			return;
		}
		Property property = Rid.FindObjectByRid(selectedRid);
		if (property == null)
		{
			return;
		}
		
		int equipType = property.Query<int>("equip_type");
		string pos = string.Empty;
		// On the player's own character the slot comes from SelectEquipPos; on any other target,
		// book, gem and devil items take the first bound position and the rest a pet equip
		// position.
		if (BaggageUI.player == ME.GetRid())
			pos = EquipM.SelectEquipPos(equipType, BaggageUI.player);
		else
		{
			string eqCN = EquipM.GetStringEquipTypeName(equipType);
			if (eqCN == "BOOK" || eqCN == "GEM" || eqCN == "DEVIL_ITEM")
			{
				string[] apos = EquipM.GetBindInfo(equipType);
				if (apos.Length > 0)
					pos = apos[0];
			}
			else
			{
				pos = EquipM.GetPetEquipPos(equipType, BaggageUI.player);
			}
		}
		
		// With no position found no equip command is sent, but UnloadProperty below still runs.
		if (pos.Length > 0)
			Logic.Operation.CmdEquip.Go(selectedRid, BaggageUI.player, pos);
		
		//装备使用后卸下
		ME.user.UnloadProperty(property);

		NewBie.RecordNewbieOp("BaggageEquip", "Equip");
	}

	void BtnRefineClick()
	{
		string text = string.Empty;
		string selectedRid = string.Empty;
		if (_selected != null && _selected.rid != null)
		{
			selectedRid = _selected.rid;
		}
		else
		{
			return;
		}

		Property property = Rid.FindObjectByRid(selectedRid);
		if (property == null)
		{
			return;
		}
		
		int cid = property.GetClassID();
		// Class 54507 decomposes a skill book after confirmation; text stays empty when the book
		// description has fewer than two lines.
		if (cid == 54507)
		{
			List<string> info = PropertyDescM.GetSkillBookDesc(cid, property.dbase, true, false);
			if (info != null && info.Count > 1)
			{
				text = string.Format(L.BaggageContainerUI_1, info[0], info[1], "[d9d9d9]");
			}
			MenuFactory.ShowBoolDialog(text, string.Empty, delegate(GameObject dialog) {
				Logic.Operation.CmdSkillBookDecompose.Go(selectedRid);
			});
		}
		else if (cid == 54508)
		{
			// A missing ex_skill_id is treated as 0 for the name, color and learn points in the
			// dialog.
			int exSkillId = property.dbase.Query("ex_skill_id") == null ? 0 : property.dbase.Query("ex_skill_id").AsInt;
			MenuFactory.ShowBoolDialog(string.Format(L.BaggageContainerUI_1, SkillM.GetExSkillColor(exSkillId) + SkillM.GetExSkillName(exSkillId), SkillM.GetExSkillLearnPoint(exSkillId), "[d9d9d9]"), string.Empty, delegate(GameObject dialog) {
					Logic.Operation.CmdExSkillBookDecompose.Go(selectedRid);
			});
		}
		else if (PropertyM.IsStone(property))
		{
			//宝石分解
			IRow prop = GameConfig_item.FindByClassId(cid);
			LPCValue propdbase = LPCRestoreString.RestoreFromString(prop.Query<string>("dbase"));
			int decomposeCost = propdbase.AsMapping["decompose_gsp"].AsInt;

			// Stones open an amount dialog from 1 to the stack size, priced at decompose_gsp per
			// unit from the item config dbase.
			BuyInputDialog.ShowDialog(L.StoneDialog_1,
			                          string.Format(L.StoneDialog_2, ItemM.GetItemName(cid)),
			                          L.StoneDialog_3,
			                          decomposeCost.ToString(),
				                      L.StoneDialog_4,
				                      1, 1, property.GetAmount(),
			                          delegate(int count) {
										Operation.CmdDecomposeSoulStone.Go(selectedRid, count);
									  },
			                          null, decomposeCost);
		}
	}

	void BtnUseClick(GameObject sender)
	{
		string strSelRID = string.Empty;
		if (_selected != null && _selected.rid != null)
		{
			strSelRID = _selected.rid;
		}
		else
		{
			return;
		}
		
		Property itemOb = Rid.FindObjectByRid(strSelRID);
		if (itemOb == null)
		{
			return;
		}

		// Items are applied to BaggageUI.player, which may be a pet rather than the player's own
		// character.
		Char ob = Rid.FindObjectByRid(BaggageUI.player) as Char;
		if (ob == null)
			return;

		int class_id = itemOb.GetClassID();

		int point = ob.QueryAttrib("growth_point");
		string name = ob.Query("name").AsString;

		if (class_id == 52600)
		{
			int learned = LineageM.GetLearnLineageId(BaggageUI.player);
			int id = itemOb.Query<int>("lineage_id");
			// Reading a lineage book different from the one already learned needs confirmation; a
			// matching or first lineage falls through to the plain apply at the end.
			if (learned > 0 && id > 0 && learned != id)
			{
				MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.BaggageContainerUI_5, LineageM.GetLineageName(id), LineageM.GetLineageName(learned)), delegate(GameObject dialog) {
					Logic.Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
				});
				return;
			}
		}
		else if (itemOb.Query("user_only") != null)
		{
			if (ob.GetRid() != ME.GetRid())
			{
				App.alart.Show(L.BaggageContainerUI_6);
				return;
			}
		}

		// Skill books go only to a pet, need enough growth points and pass a skill-school check
		// before the confirmation.
		if (itemOb.Query("ios_skill_book") != null && itemOb.Query("ios_skill_book").AsInt == 1)
		{
			if(ob.GetRid() == ME.GetRid())
			{
				MessageM.ShowMessage(L.BaggageContainerUI_7);
				return;
			}
			
			if (itemOb.Query("skill_level") != null) 
			{
				int lev = itemOb.Query("skill_level").AsInt;
				int skillId = itemOb.Query("skill_id").AsInt;
				int p = PropertyDescM.GetExpendGrowthPoint(lev, ob);
				if (point < p)
				{
					App.alart.Show(string.Format(L.BaggageContainerUI_8, name, point, p));
					return ;
				}
				
				int k = PropertyM.QueryMonsterBase(ob.Query("class_id").AsInt).Query("style").AsInt;
				string desc = SkillM.GetAttribDesc(skillId);
				int color = ob.Query<int>("color");
				// Targets whose color is not 197 need the book's school to be the generic one or
				// to contain the pet's style name.
				if (color != 197)
				{
					if (!desc.Equals(L.BaggageContainerUI_9) && !desc.Contains(MonsterStyle.GetStyleCN(k)))
					{
						App.alart.Show(string.Format(L.BaggageContainerUI_11, name, desc));
						return ;
					}
				}
				else
				{
					if (!desc.Equals(L.BaggageItem_1))
					{
						LPCMapping capaSkills = ob.skill.GetAllSkills();
						if (capaSkills == null)
						{
							return;
						}
						// Color-197 targets may hold at most two distinct schools besides the
						// generic one; e.g. schools A, A, B with a book of school C counts A then
						// B and refuses, while a book of school A stops at the first A and passes.
						int skillSchoolCount = 0;
						string lastSkillSchool = string.Empty;
						foreach (int keySkill in capaSkills.Keys)
						{
							string capaSkillDesc = SkillM.GetAttribDesc(keySkill);
							// A repeat is spotted only against the last counted school, so a
							// school reappearing after another is counted again.
							if (capaSkillDesc.Equals(L.BaggageItem_1) || lastSkillSchool.Equals(capaSkillDesc))
							{
								continue;
							}
							
							if (capaSkillDesc.Equals(desc) || lastSkillSchool.Equals(desc))
							{
								break;
							}
							
							lastSkillSchool = capaSkillDesc;
							skillSchoolCount++;
							
							if (skillSchoolCount == 2)
							{
								App.alart.Show(string.Format(L.BaggageContainerUI_11, name, desc));
								return ;
							}
						}
					}
				}
				
				string dispMsg = string.Format(L.BaggageContainerUI_12, p, name, SkillM.skillLevelDesc[lev], SkillM.GetSkillName(skillId));			
				MenuFactory.ShowBoolDialog(string.Empty, dispMsg, delegate(GameObject dialog) {
					Logic.Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
				});
				return ;
			}
		}

		if (itemOb.Query("ios_ex_skill_book") != null && itemOb.Query("ios_ex_skill_book").AsInt == 1)
		{
			string color = ColorLPC.GetNGUIColor(ob.Query<int>("color"));
			// Ex-skill books need a pet whose color maps to one of these two NGUI color codes.
			if (ob.GetRid() == ME.GetRid() || (color != "[e4751b]" && color != "[ffc75a]"))
			{
				MessageM.ShowMessage(L.BaggageContainerUI_35);
				return;
			}

			int exSkillId = itemOb.Query("ex_skill_id").AsInt;
			int p = SkillM.GetExSkillUpgradeCost(exSkillId);
			if (point < p)
			{
				App.alart.Show(string.Format(L.BaggageContainerUI_8, name, point, p));
				return ;
			}

			if (SkillM.GetPetExSkillID(ob).IndexOf(exSkillId) >= 0)
			{
				App.alart.Show(string.Format(L.BaggageContainerUI_33, "[d9d9d9]", color, SkillM.GetExSkillColor(exSkillId), name, SkillM.GetExSkillName(exSkillId)));
				return;
			}

			List<int> ids = SkillM.GetExSkillConflictID(exSkillId);
			foreach (int id in ids)
			{
				if (SkillM.GetPetExSkillID(ob).IndexOf(id) >= 0)
				{
					App.alart.Show(string.Format(L.BaggageContainerUI_37, "[d9d9d9]", color, SkillM.GetExSkillColor(id), name, SkillM.GetExSkillName(id),
					                             SkillM.GetExSkillColor(exSkillId), SkillM.GetExSkillName(exSkillId)));
					return;
				}
			}

			// With three or more ex skills the replacement UI opens instead of a direct add.
			if (SkillM.GetPetExSkillID(ob).Count >= 3)
			{
				//选择替换
				PetExSkillUI.Show(ob, itemOb);
				selected = null;
			}
			else
			{
				MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.BaggageContainerUI_34, "[d9d9d9]", color, SkillM.GetExSkillColor(exSkillId), name, SkillM.GetExSkillName(exSkillId), SkillM.GetExSkillUpgradeCost(exSkillId)), delegate(GameObject dialog) {
					Logic.Operation.CmdAddPetExSkill.Go(ob.GetRid(), itemOb.Query<string>("rid"), 0);
					selected = null;
				});
			}

			return;
		}

		// 分裂糖果或圣诞袜
		if (class_id == 52294 || class_id == 52329)
		{
			int color = 0;
			// Maps the target color to 1 for 194, 2 for 195 and 0 otherwise.
			switch (ob.Query<int>("color"))
			{
				case 194:
					color = 1;
					break;
				case 195:
					color = 2;
					break;
				default:
					break;
			}

			if (class_id == 52294)
			{
				// Class 52294 is allowed only on a pet of mapped color 0, class 52329 only on one
				// of mapped color 1; both play _ShowEffect, which sends the apply after the
				// animation.
				if (ob.GetRid() == ME.GetRid() || color > 0)
				{
					MessageM.ShowMessage(L.BaggageContainerUI_20);
					return;
				}
				
				MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.BaggageContainerUI_19, ob.GetName(), "[ffc75a]", "[d9d9d9]"), delegate(GameObject dialog) {
					Coroutine.DispatchService(_ShowEffect(itemOb, this.gameObject, ob), this.gameObject);
					selected = null;
				});
			}
			else
			{
				if(ob.GetRid() == ME.GetRid() || color != 1)
				{
					MessageM.ShowMessage(L.BaggageContainerUI_38);
					return;
				}
				
				Coroutine.DispatchService(_ShowEffect(itemOb, this.gameObject, ob), this.gameObject);
				selected = null;
			}
			return;
		}
		else if (class_id == 52295)
		{
			if (ob.GetRid() == ME.GetRid())
			{
				MessageM.ShowMessage(L.BaggageContainerUI_26);
				return;
			}

			int curSTR = GetAttribValue(ob, "str");
			int curINT = GetAttribValue(ob, "int");
			int curDEX = GetAttribValue(ob, "dex");
			int curVIT = GetAttribValue(ob, "vit");
			
			string msg = string.Empty;
			// Attributes at or above 120 are listed, joined with the separator, in the
			// confirmation; e.g. str 120 and dex 130 produce the str text followed by the
			// separated dex text, while no capped attribute applies at once.
			int maxValue = 120;
			if (curSTR >= maxValue)
			{
				msg = L.BaggageContainerUI_24;
			}
			if (curINT >= maxValue)
			{
				msg += string.Format(L.BaggageContainerUI_21, string.IsNullOrEmpty(msg) ? string.Empty : "、");
			}
			if (curDEX >= maxValue)
			{
				msg += string.Format(L.BaggageContainerUI_22, string.IsNullOrEmpty(msg) ? string.Empty : "、");
			}
			if (curVIT >= maxValue)
			{
				msg += string.Format(L.BaggageContainerUI_23, string.IsNullOrEmpty(msg) ? string.Empty : "、");
			}

			string color = ColorLPC.GetNGUIColor(ColorLPC.GetColorString(ob.Query<int>("color")));
			if (!string.IsNullOrEmpty(msg))
			{
				MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.BaggageContainerUI_25, color, "[d9d9d9]", ob.GetName(), msg, maxValue), delegate(GameObject dialog) {
					Logic.Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
					selected = null;
				});
			}
			else
			{
				Logic.Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
				selected = null;
			}
			return;
		}
		else if (diabloParts.Contains(class_id))
		{
			// A diablo part composes only when no diablo pet exists and all three parts are
			// carried; the gem balance is checked again inside the callback.
			if (PetM.HasDiabloPet())
			{
				MessageM.ShowMessage(string.Format(L.BaggageContainerUI_27, "[e4751b]"));
				return;
			}

			if (!IsAllDiabloPart())
			{
				MessageM.ShowMessage(L.BaggageContainerUI_30);
				return;
			}
			int gemCost = ScriptM.Formula<int>("CALC_GEM_COST_FOR_COMPOSE_PET");
			MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.BaggageContainerUI_28, "[e4751b]", "[d9d9d9]", gemCost), delegate(GameObject dialog) {
				if (ME.user.QueryGem() < gemCost)
				{
					MenuFactory.ShowRechargeDialog();
					return;
				}
				Operation.CmdComposePet.Go(255);
				selected = null;
			});
			return;
		}
		else if (PropertyM.IsStone(itemOb))
		{
			IRow prop = GameConfig_item.FindByClassId(itemOb.GetClassID());
			LPCValue propdbase = LPCRestoreString.RestoreFromString(prop.Query<string>("dbase"));
			int compose_soul_need = propdbase.AsMapping["compose_need"].AsInt;
			// The soul id comes from devil_stone when present, otherwise from lords_stone.
			int soul_id = propdbase.AsMapping["devil_stone"] != null ? propdbase.AsMapping["devil_stone"].AsInt : propdbase.AsMapping["lords_stone"].AsInt;

			IRow soul = GameConfig_ios_pet.instance.FindByKey("id", soul_id);
			string soulName = soul.Query<string>("name");
			int soul_classId = soul.Query<int>("class_id");
			if (!ME.user.baggage.isHasPet(soul_classId))
			{
				MenuFactory.ShowBoolDialog(string.Format(L.StoneDialog_6, soulName), string.Format(L.StoneDialog_5, compose_soul_need, soulName), delegate(GameObject amount) {
					// When the soul's pet is not yet owned, the compose is refused if the pet page
					// is already at capacity.
					if (ME.user.baggage.GetPageCarry(2).Count >= ME.user.baggage.GetPageSize(2))
					{
						MessageM.ShowMessage(L.StoneDialog_8);
					}
					else
					{
						Operation.CmdComposeSoulStone.Go(strSelRID);
					}
				});
			}
			else
			{
				MenuFactory.ShowBoolDialog(string.Format(L.StoneDialog_7, soulName), string.Format(L.StoneDialog_5, compose_soul_need, soulName), delegate(GameObject amount) {
					Operation.CmdComposeSoulStone.Go(strSelRID);
				});
			}
			return;
		}

		Logic.Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));

		// Selection is cleared when amount is missing or at most 1; larger stacks stay selected
		// for repeated use.
		if (itemOb.Query("amount") == null || itemOb.Query<int>("amount") <= 1)
		{
			selected = null;
		}

		NewBie.RecordNewbieOp("BaggageEquip", "Use");
	}

	/** 判断鸭梨是否齐了 */
	private bool IsAllDiabloPart()
	{
		// Each class id in diabloParts needs at least one carry with that id in page 1; the first
		// id with none returns false.
		foreach (int cid in diabloParts)
		{
			bool has = false;
			foreach (Property p in ME.user.baggage.GetPageCarry(1).Values)
			{
				if (p.GetClassID() == cid)
				{
					has = true;
				}
			}
			if (!has)
			{
				return false;
			}
		}
		return true;
	}

	private int GetAttribValue(Char pet, string attribName)
	{
		// Base attribute plus its growth_addon entry, e.g. str 100 with addon 15 gives 115.
		int ret = 0;
		ret += pet.Query<int>(attribName);
		LPCValue add = pet.Query("growth_addon");
		if (add != null && add.IsMapping && add.AsMapping.ContainsKey(attribName))
		{
			ret += add.AsMapping[attribName].AsInt;
		}
		return ret;
	}

	IEnumerator _ShowEffect(Property itemOb, GameObject owner, Char ob)			// 播放道具特效
	{
		NewbieModelPanel.ShowModel(true);
		
		EffectHintTool.Get(owner).AttachEffect("EffectPrefabs/ep_ef_ui_037", owner.transform, new Vector3(-660, -288, -2000));

		// Waits 500 ms once if the effect object is not there yet; after that the effect is only
		// used if it now exists.
		if (EffectHintTool.Get(owner).effectOb == null)
		{
			yield return new WaitForMSeconds(500);
		}

		GameObject effectOb = EffectHintTool.Get(owner).effectOb;
		if(effectOb != null)
		{
			int classID = itemOb.GetClassID();

			//使UI层不被特效挡住的处理开始
			SkinnedMeshRenderer[] skins = effectOb.GetComponentsInChildren<SkinnedMeshRenderer>();
			List<Color> colors = new List<Color>{new Color(0.0f, 139.0f / 255.0f, 1.0f, 0.0f), 
							  new Color(68.0f / 255.0f, 224.0f / 255.0f, 1.0f, 0.0f),  
							  new Color(195.0f / 255.0f, 149.0f / 255.0f, 0.0f, 0.0f), 
							  new Color(255.0f / 255.0f, 168.0f / 255.0f, 0.0f, 0.0f),
							  new Color(0.0f, 33.0f / 255.0f, 1.0f, 0.0f),
							  new Color(1.0f, 0.54f, 0.0f, 0.0f)
			};
			
			if (skins != null)
			{
				for (int i = 0; i < skins.Length; i++)
				{
					SkinnedMeshRenderer skin = skins[i];
					if(skin != null)
					{
						// Class 52294 tints skinned meshes with colors[0] and up and the mesh with
						// colors[4]; other classes start at colors[2] and use colors[5].
						if (classID == 52294)
						{
							skin.renderer.materials[0].SetColor("_TintColor", colors[i]);
						}
						else
						{
							skin.renderer.materials[0].SetColor("_TintColor", colors[i + 2]);
						}
					}
				}
			}
			
			MeshRenderer mesh = effectOb.GetComponentInChildren<MeshRenderer>();
			if (mesh != null)
			{
				if (classID == 52294)
				{
					mesh.renderer.materials[0].SetColor("_TintColor", colors[4]);
				}
				else
				{
					mesh.renderer.materials[0].SetColor("_TintColor", colors[5]);
				}
			}
			//使UI层不被特效挡住的处理结束

			Animation effect = effectOb.GetComponent<Animation>();
			if (effect != null)
			{
				// Polls each frame until the animation stops, then hides the model panel and sends
				// the apply, which also happens when the effect never appeared.
				while (effect.isPlaying)
				{
					yield return null;
				}
			}
		}

		NewbieModelPanel.ShowModel(false);

		Logic.Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
	}
	
	private void UseGodEquip(Property pro)
	{
		int godId = pro.GetGodEquipId();
		// Using god equipment costs 5 faith points; the god must be active and hold at least that
		// much before the equip and faith commands are sent.
		int costPoint = 5;
		IRow godEquip = MiracleM.GetGodEquipFromId(godId);
		int rank = godEquip.Query<int>("god_rank");
		MiracleGod god = new MiracleGod(rank);
		if (!god.IsActive)
		{
			App.alart.Show(string.Format(L.BaggageContainerUI_13, god.name));
			return;
		}
		
		if (god.FaithLevel < costPoint)
		{
			App.alart.Show(string.Format(L.BaggageContainerUI_14, costPoint));
			return;
		}

		string godRid = MiracleM.GetEquipRID(godId);
		Logic.Operation.CmdGodEquip.Go(godRid);
		Logic.Operation.CmdMiracleFaithBonus.Go(rank);

		selected = null;
	}
	
	/// <summary>
	/// Tick of the last book upgrade click; upgrade clicks within 5000 GameUtil.Tick units of it
	/// are ignored, and OnItemUpdate resets it to 0 so any object update lifts the block.
	/// </summary>
	int ti;
	
	private void BtnBookUp0Click(GameObject sender) {
		// E.g. a click at tick 10000 blocks a click at 13000 unless an update message arrived in
		// between.
		if (GameUtil.Tick - ti < 5000) return;
		ti = GameUtil.Tick;
		
		if (_selected != null && _selected.rid != null)
		{
			string strSelRID = _selected.rid;
			Logic.Operation.CmdUpgradeBookLevel.Go(strSelRID, "lineage_point");
		}
	}
	
	private void BtnBookUp1Click(GameObject sender) {
		if (GameUtil.Tick - ti < 5000) return;
		
		ti = GameUtil.Tick;
		
		if (_selected != null && _selected.rid != null)
		{
			string strSelRID = _selected.rid;
			Logic.Operation.CmdUpgradeBookLevel.Go(strSelRID, "gem");
		}
	}
	
	private void BtnBookDownClick(GameObject sender)
	{
		if (_selected != null && _selected.rid != null)
		{
			string strSelRID = _selected.rid;

			int sjcost = 0;
			int xscost = 0;
			int curLev = 0;
			string name = string.Empty;
			Property ob = Rid.FindObjectByRid(strSelRID);
			if (ob != null)
			{
				name = ob.Query<string>("name");
				curLev = ob.Query<int>("book_level");
				// Refund amounts for the dialog come from the book's book_cost mapping; missing
				// keys leave them at 0.
				LPCValue bookcost = ob.Query<LPCValue>("book_cost");
				if (bookcost != null && bookcost.IsMapping)
				{
					if (bookcost.AsMapping.ContainsKey("lineage_point"))
					{
						sjcost = bookcost.AsMapping["lineage_point"].AsInt;
					}
					if (bookcost.AsMapping.ContainsKey("gem"))
					{
						xscost = bookcost.AsMapping["gem"].AsInt;
					}
				}
			}
			
			if (curLev > 1)
			{
				string text= string.Empty;
				int cost = 0;
				PropertyDescM.GetBookEquipDownCost(curLev, out cost);
				int total = ME.user.QueryGem();
				if (total < cost)
				{
					App.alart.Show(L.BaggageContainerUI_15);
					return;
				}
				
				// The three templates cover lineage and gem refunds, lineage only and gem only;
				// with neither, the dialog still opens with empty text.
				if (sjcost > 0 && xscost > 0)
				{
					text = string.Format(L.BaggageContainerUI_16, "[d9d9d9]", name, "[b6ff83]", sjcost, xscost, cost);
				}
				else if (sjcost > 0 && xscost <= 0)
				{
					text = string.Format(L.BaggageContainerUI_17, "[d9d9d9]", name, "[b6ff83]", sjcost, cost);
				}
				else if (sjcost <= 0 && xscost > 0)
				{
					text = string.Format(L.BaggageContainerUI_18, "[d9d9d9]", name, "[b6ff83]", xscost, cost);
				}

				MenuFactory.ShowBoolDialog(string.Empty, text, delegate(GameObject dialog) {
					DoDegradeBookLevel();
				});
			}
		}
	}

	private void DoDegradeBookLevel()
	{
		if (_selected != null && _selected.rid != null)
		{
			string strSelRID = _selected.rid;
			Logic.Operation.CmdDegradeBookLevel.Go(strSelRID);
		}
	}

	private void OnItemUpdate(string cmd, LPCValue para)
	{
		// Any object update resets the upgrade throttle, even for items other than the selected
		// one.
		ti = 0;
		string rid = para.AsMapping["rid"].AsString;
		// The message parameters must be a mapping with a rid entry; only the selected slot's item
		// is refreshed.
		if (rid != string.Empty && _selected != null && _selected.rid == rid)
		{
			ReShowDesc(rid);
			_selected.Redraw();
		}
	}

	private void CostGemHint(string cmd, LPCValue para)
	{
		// Stores a flag on the user when the compose-pet message arrives.
		ME.user.Set("compose_pet_gem_hint", LPCValueFactory.Create(1));
	}

	/// <summary>
	/// Static so it can be called without a container; it confirms the compose-pet gem cost and
	/// then sends CmdGetComposePet.
	/// </summary>
	public static void ShowGemHint()
	{
		int gemCost = ScriptM.Formula<int>("CALC_GEM_COST_FOR_COMPOSE_PET");
		MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.BaggageContainerUI_29, "[e4751b]", "[d9d9d9]", gemCost), delegate(GameObject dialog) {
			Operation.CmdGetComposePet.Go(255);
		});
	}

	void ReShowDesc(string strSelRID)
	{
		if (strSelRID.Length > 0 && BaggageUI.instance != null)
		{
			Property property = Rid.FindObjectByRid(strSelRID);
			if (property != null)
			{
				// Reassigning rebuilds the buttons and text for the current slot; the text is then
				// set again from the rid passed in.
				selected = _selected;

				List<string> desc = PropertyDescM.GetDesc(property, ME.GetRid());
				if (BaggageUI.instance.info != null)
				{
					BaggageUI.instance.info.UpdateText(desc);
				}
			}
		}
	}
	
	void BtnRemouldClick(GameObject sender)
	{
		Property property = null;
		if (string.IsNullOrEmpty(_selected.rid) || (property = Rid.FindObjectByRid(_selected.rid)) == null)
		{
			return;
		}
		
		// Equipment of color 193 is rejected with an alert before the blacksmith panel opens.
		if (property.Query<int>("color") == 193)
		{
			App.alart.Show(L.BaggageEquipContainer_6);
			return;
		}
		
		BlackSmithUI.ShowPanel(_selected.rid);
	}

	private void BtnComposeFruit(GameObject sender)
	{
		Property st = null;
		if (string.IsNullOrEmpty(_selected.rid) || (st = Rid.FindObjectByRid(_selected.rid)) == null)
		{
			return;
		}

		// The three-fruit minimum is enforced by the disabled button in the selected setter, not
		// here.
		if (ME.user.QueryAttrib("gem") < COMPOSE_FRUIT_COST)
		{
			MenuFactory.ShowRechargeDialog();
		}
		else
		{
			Operation.CmdComposeFruit.Go(st.rid);
		}
	}
	
	void BtnDevilEquipUp(GameObject sender)
	{
		if (_selected != null && _selected.rid != null)
		{
			string strSelRID = _selected.rid;
			// Downloads the devil equip prefab and, once loaded, places it under a fixed root
			// object; if that root is not found nothing is shown.
			ResourceCtr.DownLoad("prefabs/DevilEquip/ui_DevilEquip", delegate(UnityEngine.Object prefab) {
				GameObject root = GameObject.Find("/新界面/全屏界面挂载点");
				if (root == null){
					return;
				}
				
				GameObject ui = GameObjectLoader.InstantiateLayer(prefab as GameObject, root.transform);
				ui.GetComponent<DevilEquip>().SetDevilEquip(strSelRID);
			});
		}
	}

	void BtnDevilEquipDown(GameObject sender)
	{
		if (_selected != null && _selected.rid != null)
		{
			string strSelRID = _selected.rid;

			int metal_cost = 0;
			string name = string.Empty;
			Property ob = Rid.FindObjectByRid(strSelRID);
			if (ob != null)
			{
				name = ob.Query<string>("name");
				metal_cost = ob.Query<int>("metal_cost");
			}

			// Degrade is offered only with a positive metal_cost; too few gems opens the recharge
			// dialog instead of the confirmation.
			if (metal_cost > 0)
			{
				string text= string.Empty;
				int total = ME.user.QueryGem();
				if (total < COST.DEGRADE_DEVIL_COST)
				{
					MenuFactory.ShowRechargeDialog();
					return;
				}

				text = string.Format(L.BaggageContainerUI_32, "[d9d9d9]", name, "[b6ff83]", metal_cost, COST.DEGRADE_DEVIL_COST);

				MenuFactory.ShowBoolDialog(string.Empty, text, delegate(GameObject dialog) {
					DoDegradeDevilLevel();
				});
			}
		}
	}
	
	private void DoDegradeDevilLevel()
	{
		if (_selected != null && _selected.rid != null)
		{
			string strSelRID = _selected.rid;
			Logic.Operation.CmdDegradeDevilLevel.Go(strSelRID);
		}
	}

    public int getItemNumber(int iClassId)
    {
        int ret = 0;
        // Sums the amounts of one class id across the current page's slots only, stopping at the
        // first slot whose rid is null.
        for (int i = 0; i < items.Count; ++i)
        {
            if (items[i].rid == null)
            {
                break;
            }
            Property itemOb = Rid.FindObjectByRid(items[i].rid);
            if (itemOb == null || itemOb.GetClassID() != iClassId)
            {
                continue;
            }
            ret += itemOb.GetAmount();
        }
        return ret;
    }
}
