/*
 * Plain message types with public fields: a duel request names a sender and a wanted target, a
 * team owns a list of monsters, and a duel pairs two requests under its own ID.
 */
using System;
using System.Collections.Generic;

namespace Protocol
{
    public class EmptyMessage
    {
        public EmptyMessage()
        {
        }
    }

    public class RequestDuel
    {
        public string InstanceID;
        public string WannaTargetID;
    }

    public class Pokemon
    {
        public string InstanceID;
        public int MaxHp;
        public int CurrentHp;
        public string skill1;
        public string skill2;
    }

    public class Team
    {
        public string OwnerUser;
        /// <summary>
        /// Initialized here, so a new Team starts with an empty list rather than null.
        /// </summary>
        public List<Pokemon> monsters = new List<Pokemon>();
    }

    public class Duel
    {
        public string DuelID;
        public RequestDuel Challenger;
        public RequestDuel Opponent;

        public Duel(RequestDuel r1, RequestDuel r2)
        {
            Challenger = r1;
            Opponent = r2;
            // Each Duel gets a fresh random GUID string, so two duels built from the same requests
            // still have different IDs.
            DuelID = Guid.NewGuid().ToString();
        }
    }
}
