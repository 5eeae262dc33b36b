/// <summary>
/// Enums for game flow, room equipment, room type and map layout; a zero-initialized field reads as
/// NONE, LOCKER or Random_NoEquip_1.
/// </summary>
public enum GameState
{
	NONE = 0,
	MENU,
	PLAYING,
	GAMEOVER,
}

public enum RoomEquipment
{
	LOCKER = 0,
	TABLE,
	BENCH,
}

public enum RoomType
{
    NONE = 0,
    WOOD,
    CONCRETE,
    ROOF
}

public enum MapType
{
    Random_NoEquip_1 = 0,
    Random_NoEquip_2,
    Random_NoEquip_3,
    Random_NoEquip_4,
    Random_NoEquip_5,
    Random_Locker_1,
    Random_Locker_2,
}
