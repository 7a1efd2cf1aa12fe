namespace com.gardedex.mma.shared.vo
{
}

namespace com.gardedex.mma.shared.data.prototype
{
}
