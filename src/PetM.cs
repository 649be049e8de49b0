using Logic;

// 宠物
public static class PetM
{
    // 合成的宠物迪亚波罗 (ios_pet 的 id)
    const int DIABLO = 255;

    public static bool HasDiabloPet()
    {
        return ME.user.baggage.isHasPet(GameConfig_ios_pet.instance.FindByKey("id", DIABLO).Query<int>("class_id"));
    }
}
