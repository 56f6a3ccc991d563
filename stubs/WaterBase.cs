// Stand-in for Unity's standard-asset water script that Displace requires; nothing calls a member of it.
namespace UnityStandardAssets.Water;

public class WaterBase : UnityEngine.MonoBehaviour
{
}
