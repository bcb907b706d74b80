/// <summary>
/// The game's enums. Members are those the scripts and the Google2u data name; data cells are
/// read with GameMgr.tStrToEnum, so names match the cells exactly.
/// </summary>
public enum LangType { ja, en } // index into _name / _des lists: 0 Chinese, 1 English

public enum ItemType { none, csm, eqp, cntn, meld, identify, dispel, cast } // none: a fresh ItemAttr is "no item"

public enum EqpType { Weapon, Shield } // a random member is looked up in EqpData

public enum InvType { inv, cntn }

public enum ModTriggerType { Active, Passive }

public enum EnemyType { Mob, Elite, MidBoss, Boss } // ordinary enemies never set it

public enum ItemFx { Food, Dmg, Heal, Scan, ForgeWeapon, ForgeShield, Weed, Bomb, Cntn, Meld, Dispel, Identify }

// The row ids of ModData, in its order.
public enum ModType {
    Horizontal, Virtical, Cross, Xmark, Hit, Critical,
    xPlant, xAnimal, xInsect, xReptile, xFloating, xAquatic, xElement, xUndead, xEvil,
    AntiRustW, Counter, Evade, FistMaster, AntiRustS
}

public enum FamilyType { None, Plant, Animal, Insect, Reptile, Floating, Aquatic, Element, Undead, Evil }

public enum EnemySkl { None, plantGrass, cutGrass, curseItem, rustEqp } // None: an empty skill cell

public enum SklTrigger { OnVisible, OnDeath }

public enum BuffType { Poison, Paralyze, Blind } // BuffData rows

public enum GroundType { water = -1, ground = 0, stair = 1, door = 2, portal = 3 } // TileAttr.gnd > -1 has ground

public enum SfxType { Attack, Miss, Pickup, Cancel, Grass }

public enum MainMenu { Dngn0, Dngn1, Dngn2, Dngn3, Dngn4, Dngn5, Shop, Settings, None } // 0-5 are dungeon indexes

public enum ActorSprType { face_a_1_2 } // index into a hero's sprite list
