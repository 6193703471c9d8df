// Stand-in for Microsoft.DirectX.DirectSound: the namespace only, as nothing in it is called.
namespace Microsoft.DirectX.DirectSound
{
}
