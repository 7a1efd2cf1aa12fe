namespace com.gardedex.mma.server.requests
{
}

namespace com.gardedex.mma.server.responses
{
}

namespace com.gardedex.mma.request
{
}
