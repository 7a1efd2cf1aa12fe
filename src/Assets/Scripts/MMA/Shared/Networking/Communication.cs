namespace com.gardedex.mma.shared.communication
{
}

namespace com.gardedex.mma.shared.communication.data
{
}

namespace com.gardedex.mma.shared.communication.action
{
    /// <summary>
    /// Idle request under the name Gina uses; the same command as the global IdleRequest.
    /// </summary>
    public class IdleRequest : global::IdleRequest
    {
        public IdleRequest(int playerId) : base(playerId)
        {
        }
    }
}
