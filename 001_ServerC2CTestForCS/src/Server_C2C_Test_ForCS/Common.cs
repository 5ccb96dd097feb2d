using Nettention.Proud;

namespace Server_C2C_Test_ForCS
{
    /// <summary>
    /// Keep these IDs distinct from each other, and when adding a message ID here, add it to
    /// RmiIDList as well.
    /// </summary>
    class Common
    {
        // P2P 네고를 한번도 하지 않은 사람끼리는 P2P 통신이 안 되기 때문에,
        // 텔레포트에서 가볍게 P2P UDP 홀 뚤어주기(P2P negotiation) 실행하기 위한 더미 RMI이다.
        public const RmiID qoo = (RmiID)7001;


        //P2P comm
        public const RmiID P2PFirstSync = (RmiID)7002;
        public const RmiID P2PSurrender = (RmiID)7003;
        public const RmiID P2PBehaviour = (RmiID)7004;

        public const RmiID P2PWin = (RmiID)7005;
        public const RmiID P2PLose = (RmiID)7006;
        public const RmiID P2PDraw = (RmiID)7007;

        // RmiID 리스트(이 만큼은 반드시 포워드 시켜야 한다)
        public static RmiID[] RmiIDList = new RmiID[]
        {
            qoo,
            P2PFirstSync,
            P2PSurrender,
            P2PBehaviour,
            P2PWin,
            P2PLose,
            P2PDraw
        };
    }
}
