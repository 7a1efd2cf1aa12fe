namespace Dravetro.Unity.Utils
{
}
