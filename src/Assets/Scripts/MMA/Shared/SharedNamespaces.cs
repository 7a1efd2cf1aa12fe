namespace com.gardedex.mma.shared.@params
{
}

namespace com.gardedex.mma.shared.mathematics
{
}
