namespace com.gardedex.mma.shared.communication
{
}

namespace com.gardedex.mma.shared.communication.data
{
}

namespace com.gardedex.mma.shared.communication.action
{
}
