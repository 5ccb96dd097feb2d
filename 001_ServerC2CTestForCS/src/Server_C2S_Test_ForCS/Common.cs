using Nettention.Proud;
using UnityEngine;

namespace Server_C2S_Test_ForCS
{
    /// <summary>
    /// IDs for client-to-server requests. 5001 to 5003 stay apart from the 7001 to 7007 peer IDs.
    /// </summary>
    class Common
    {
        //RMI ID
        public const RmiID Foo = (RmiID)5001U;
        public const RmiID ServiceRequestDuel = (RmiID)5002U;
        public const RmiID ServiceCancelDuelQueue = (RmiID)5003U;

        //A list of RMI IDs defined here
        public static RmiID[] RmiIDList = new RmiID[] {
            Foo,
            ServiceRequestDuel,
            ServiceCancelDuelQueue,
        };
    }
    
}
