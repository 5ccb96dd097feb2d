/*
 * Assigns the six server-to-client RMI IDs, consecutive from 6001 to 6006, and gathers them in
 * RmiIDList, which the Proxy in this namespace returns from GetRmiIDList.
 */
#pragma warning disable 1591

namespace Server_S2C_Test_ForCS
{
	internal class Common
	{
		public const Nettention.Proud.RmiID Foo = (Nettention.Proud.RmiID)6001;
		public const Nettention.Proud.RmiID ServiceRequestDuel = (Nettention.Proud.RmiID)6002;
		public const Nettention.Proud.RmiID ServiceCancelDuelQueue = (Nettention.Proud.RmiID)6003;
		public const Nettention.Proud.RmiID SetGroupID = (Nettention.Proud.RmiID)6004;
		public const Nettention.Proud.RmiID MatchP2P = (Nettention.Proud.RmiID)6005;
		public const Nettention.Proud.RmiID YouWinBecauseOpponentDisconnect = (Nettention.Proud.RmiID)6006;

		/// <summary>
		/// Lists all six IDs in ascending order.
		/// </summary>
		public static Nettention.Proud.RmiID[] RmiIDList = {	
			Foo, ServiceRequestDuel, ServiceCancelDuelQueue, SetGroupID, MatchP2P, YouWinBecauseOpponentDisconnect };
	}
}
#pragma warning restore 1591
