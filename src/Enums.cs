/*
 * Enums shared by the game's scripts.
 */

/// <summary>
/// Which list TowerMain.type_shop has open: the hero or tower list of a build slot, the IAP shop or
/// the VIP shop.
/// </summary>
public enum TYPE_SHOP
{
    HERO,
    TOWER,
    IAP,
    VIP
}

public enum TYPE_SHOP_HERO
{
    HERO,
    PVP
}

public enum TYPE_SLOT
{
    HERO,
    TOWER,
    MINE,
    LEADER,
    AUXILIARY_WORKS
}

/// <summary>
/// The replay menu's items, in the order of RePlayModeHandler ids 0 to 3.
/// </summary>
public enum TYPE_REPLAY
{
    NORMAL,
    PASS1,
    PASS5,
    PASS10
}

/// <summary>
/// 0 is the plain archer arrow; rotateArrow plays an explosion for every other type.
/// </summary>
public enum TYPE_ARROW
{
    ARROW,
    VIPER,
    ICE_TOWER,
    PARABALL_TOWER,
    FROSTBREATH_TOWER,
    VINE_WHIP
}

/// <summary>
/// Hero.name_Hero. Values follow the hero ids (NetWorkManager.list_model_item index) where the code
/// reads a hero's data by a fixed id: ASSASIN 2, BANDIT 3, ICEWIZARD 4, VENOMANCER 8, ICETOWER 15,
/// STORMWIZARD 17, FIREZARD 18, WITCH_DOCTOR 19, ORACLE 22, FROSTBREATHTOWER 29 (the Advance Pack
/// tower), FLAMETHROWER 30; the others fill the remaining places in the order of Hero.SkillHero.
/// </summary>
public enum NAME_HERO
{
    BOWMAN,
    SNIPER,
    ASSASIN,
    BANDIT,
    ICEWIZARD,
    ELF,
    SWORDMAN,
    SHARPSHOOTER,
    VENOMANCER,
    CANNONEER,
    CYCLOP,
    DRUID,
    MAGE_NECROMANCER,
    ARCHER_NECROMANCER,
    WARRIOR_NECROMANCER,
    ICETOWER,
    ACHEMIST,
    STORMWIZARD,
    FIREZARD,
    WITCH_DOCTOR,
    MERCHANT,
    BUILDER,
    ORACLE,
    TREANT,
    MOUNTAIN_KING,
    IDOL,
    WARAITH,
    COMMANDER,
    SCHOLAR,
    FROSTBREATHTOWER,
    FLAMETHROWER,
    TREEOFKNOWLED,
    TREEOFGOLD,
    BARRACK,
    FIRETOWER,
    LIGHTNINGTOWER,
    TURRET,
    VINEWHIP,
    VIPER
}

/// <summary>
/// AnimationController.PlayAnimation: the animations named by its run, jump and doublejump fields.
/// </summary>
public enum ANIMATION
{
    RUN,
    JUMP,
    DOUBLEJUMP
}
