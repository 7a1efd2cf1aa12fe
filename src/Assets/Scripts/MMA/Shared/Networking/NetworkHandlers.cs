namespace com.gardedex.mma.shared.network.handlers
{
}
