/*
 * Opens a dialog titled with the book's name and adds one button per special skill the pet has,
 * plus Cancel. A skill button sends the add command with the book and the slot to replace.
 */
using System.Collections.Generic;
using Logic;
using UnityEngine;

// 宠物已有三个特技: 选一个 (Skill0~2) 换成书上的特技
public static class PetExSkillUI
{
    public static void Show(Char pet, Property book)
    {
        GameObject go = MenuFactory.Open("PetExSkillUI", book.GetName(), string.Empty);
        List<int> ids = SkillM.GetPetExSkillID(pet);
        for (int i = 0; i < ids.Count; i++)
        {
            // 替换第几个 (从 1 起; 0 为新学)
            int index = i + 1;
            // Buttons are named Skill0, Skill1 and so on. index is declared inside the loop, so
            // each closure keeps its own slot number: Skill0 sends 1 and Skill1 sends 2.
            MenuFactory.Button(go, "Skill" + i, SkillM.GetExSkillName(ids[i]), delegate(GameObject dialog)
            {
                Operation.CmdAddPetExSkill.Go(pet.GetRid(), book.GetRid(), index);
            });
        }
        MenuFactory.Button(go, "Cancel", L.MenuFactory_Cancel, null);
    }
}
