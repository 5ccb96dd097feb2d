/*
 * Converts a Command and a list of Poketmon to and from a ProudNet Message, each value prefixed by
 * a scalar count. Every Read must consume fields in exactly the order its matching Write emits
 * them, or later fields are misaligned.
 */
using System;

using UnityEngine;
using Nettention.Proud;
using System.Collections.Generic;

using Server_C2C_Test_ForCS;

public class MarshalerCS : Marshaler
{
    public static void Read(Message msg, out Command a)
    {
        // The leading scalar is only bounds-checked: it must lie between zero and the bytes still
        // unread, otherwise an exception stops parsing.
        int length = -1;
        msg.ReadScalar(ref length);
        if (length < 0 || length > msg.Length - msg.ReadOffset)	// <-- your attack surface.
            throw new Exception();	// it must be blocked by Core before our code is reached.
        a = new Command();
        int actionint = 0;
        msg.Read(out actionint);
        a.action = (ECommand)actionint;
        msg.Read(out a.changeSlot);
    }
    public static void Write(Message msg, Command a)
    {
        // Writes a fixed count of 2, matching the two fields that follow, so the reader's bounds
        // check passes.
        msg.WriteScalar(2);
        msg.Write((int)a.action);
        msg.Write(a.changeSlot);
    }

    public static void Read(Message msg, out List<Poketmon> a)
    {
        int length = -1;
        msg.ReadScalar(ref length);									// big array length read
        a = new List<Poketmon>();
        if (length < 0 || length > msg.Length - msg.ReadOffset)	// <-- your attack surface.
            throw new Exception();	// it must be blocked by Core before our code is reached.
        // Each element consumes thirteen fields in the same order the list writer uses; a count of
        // zero yields an empty list.
        for(int i = 0; i < length; i++)
        {
            Poketmon p = new Poketmon();
            msg.Read(out p.slot);
            msg.Read(out p.id);
            msg.Read(out p.name);
            msg.Read(out p.attack);
            msg.Read(out p.defense);
            msg.Read(out p.type1);
            msg.Read(out p.type2);
            msg.Read(out p.maxhp);
            msg.Read(out p.maxep);
            msg.Read(out p.qmove);
            msg.Read(out p.cmove);
            msg.Read(out p.hp);
            msg.Read(out p.ep);
            a.Add(p);
        }
    }
    public static void Write(Message msg, List<Poketmon> plist)
    {
        // Count comes first so the reader knows how many elements to loop over.
        msg.WriteScalar(plist.Count);
        for(int i = 0; i < plist.Count; i++)
        {
            Poketmon p = plist[i];
            msg.Write(p.slot);
            msg.Write(p.id);
            msg.Write(p.name);
            msg.Write(p.attack);
            msg.Write(p.defense);
            msg.Write(p.type1);
            msg.Write(p.type2);
            msg.Write(p.maxhp);
            msg.Write(p.maxep);
            msg.Write(p.qmove);
            msg.Write(p.cmove);
            msg.Write(p.hp);
            msg.Write(p.ep);
        }
    }
}
