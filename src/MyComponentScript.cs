/*
 * Lets the save system serialize two item types, a container and a single item, by writing their
 * fields one after another and reading them back in the same sequence. Each class registers the
 * type it handles through the base constructor. The one-argument Read creates a fresh object and
 * delegates to the two-argument Read, so both loading paths share a single field order. The stream
 * carries no field names, so Write and Read must list the same fields in the same order with the
 * same types.
 */
using System;
using UnityEngine;

/// <summary>
/// Container layout: the contained item list and the capacity come first, followed by the same item
/// fields as ItemAttr except IsEquiped.
/// </summary>
public class ES2UserType_CntnAttr : ES2Type
{
    public ES2UserType_CntnAttr() : base(typeof(CntnAttr)){}
        
    public override void Write(object obj, ES2Writer writer)
    {
        CntnAttr data = (CntnAttr)obj;
        // The item list is written first, so on load it is also read first; moving it would shift
        // every later field.
        writer.Write(data.itemList);
        writer.Write(data.maxCntnSize);
        writer.Write(data.itemName);
        writer.Write(data.sprID);
        writer.Write(data.itemDes);
        writer.Write(data.itemType);
        writer.Write(data.uidNum);
        writer.Write(data.price);
        writer.Write(data.fxType);
        writer.Write(data.fxVal);
        writer.Write(data.itemQty);
        writer.Write(data.eqpType);
        writer.Write(data.durability);
        writer.Write(data.atk);
        writer.Write(data.rAtk);
        writer.Write(data.def);
        writer.Write(data.forgeNum);
        writer.Write(data.modRate);
        writer.Write(data.modList);
        writer.Write(data.maxModNum);
        writer.Write(data.IsCursed);
        writer.Write(data.IsUnknown);
        writer.Write(data.invType);
        writer.Write(data.invSlot);
    }
    public override object Read(ES2Reader reader)
    {
        CntnAttr data = new CntnAttr();
        Read(reader, data);
        return data;
    }
    public override void Read(ES2Reader reader, object c)
    {
        CntnAttr data = (CntnAttr)c;
        // Each reader call consumes the next value in the stream; a type mismatch here, such as
        // reading modRate as Int32, would misread it and every field after it.
        data.itemList = reader.ReadList<ItemAttr>();
        data.maxCntnSize = reader.Read<System.Int32>();
        data.itemName = reader.Read<System.String>();
        data.sprID = reader.Read<System.Int32>();
        data.itemDes = reader.Read<System.String>();
        data.itemType = reader.Read<ItemType>();
        data.uidNum = reader.Read<System.Int32>();
        data.price = reader.Read<System.Int32>();
        data.fxType = reader.ReadList<ItemFx>();
        data.fxVal = reader.ReadList<System.Int32>();
        data.itemQty = reader.Read<System.Int32>();
        data.eqpType = reader.Read<EqpType>();
        data.durability = reader.Read<System.Int32>();
        data.atk = reader.Read<System.Int32>();
        data.rAtk = reader.Read<System.Int32>();
        data.def = reader.Read<System.Int32>();
        data.forgeNum = reader.Read<System.Int32>();
        data.modRate = reader.Read<System.Single>();
        data.modList = reader.ReadList<ModType>();
        data.maxModNum = reader.Read<System.Int32>();
        data.IsCursed = reader.Read<System.Boolean>();
        data.IsUnknown = reader.Read<System.Boolean>();
        data.invType = reader.Read<InvType>();
        data.invSlot = reader.Read<System.Int32>();
    }
}
/// <summary>
/// Single-item layout, which places IsEquiped between maxModNum and IsCursed; data written by the
/// container serializer has no such value.
/// </summary>
public class ES2UserType_ItemAttr : ES2Type
{
    public ES2UserType_ItemAttr() : base(typeof(ItemAttr)){}
        
    public override void Write(object obj, ES2Writer writer)
    {
        ItemAttr data = (ItemAttr)obj;
        writer.Write(data.itemName);
        writer.Write(data.sprID);
        writer.Write(data.itemDes);
        writer.Write(data.itemType);
        writer.Write(data.uidNum);
        writer.Write(data.price);
        writer.Write(data.fxType);
        writer.Write(data.fxVal);
        writer.Write(data.itemQty);
        writer.Write(data.eqpType);
        writer.Write(data.durability);
        writer.Write(data.atk);
        writer.Write(data.rAtk);
        writer.Write(data.def);
        writer.Write(data.forgeNum);
        writer.Write(data.modRate);
        writer.Write(data.modList);
        writer.Write(data.maxModNum);
        // IsEquiped sits between maxModNum and IsCursed here and at the matching step in Read;
        // adding a field means inserting it at the same position in both methods.
        writer.Write(data.IsEquiped);
        writer.Write(data.IsCursed);
        writer.Write(data.IsUnknown);
        writer.Write(data.invType);
        writer.Write(data.invSlot);
    }
    public override object Read(ES2Reader reader)
    {
        // A new ItemAttr is filled in place, so the same two-argument Read can also refill an
        // existing object passed in by the caller.
        ItemAttr data = new ItemAttr();
        Read(reader, data);
        return data;
    }
    public override void Read(ES2Reader reader, object c)
    {
        ItemAttr data = (ItemAttr)c;
        data.itemName = reader.Read<System.String>();
        data.sprID = reader.Read<System.Int32>();
        data.itemDes = reader.Read<System.String>();
        data.itemType = reader.Read<ItemType>();
        data.uidNum = reader.Read<System.Int32>();
        data.price = reader.Read<System.Int32>();
        data.fxType = reader.ReadList<ItemFx>();
        data.fxVal = reader.ReadList<System.Int32>();
        data.itemQty = reader.Read<System.Int32>();
        data.eqpType = reader.Read<EqpType>();
        data.durability = reader.Read<System.Int32>();
        data.atk = reader.Read<System.Int32>();
        data.rAtk = reader.Read<System.Int32>();
        data.def = reader.Read<System.Int32>();
        data.forgeNum = reader.Read<System.Int32>();
        data.modRate = reader.Read<System.Single>();
        data.modList = reader.ReadList<ModType>();
        data.maxModNum = reader.Read<System.Int32>();
        data.IsEquiped = reader.Read<System.Boolean>();
        data.IsCursed = reader.Read<System.Boolean>();
        data.IsUnknown = reader.Read<System.Boolean>();
        data.invType = reader.Read<InvType>();
        data.invSlot = reader.Read<System.Int32>();
    }
}
