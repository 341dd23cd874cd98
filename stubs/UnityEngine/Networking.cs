// Stand-in for the Unity engine's UnityEngine.Networking namespace: LeaderData.cs names it in a using and calls nothing from it.
namespace UnityEngine.Networking
{
    public static class NetworkingStandIn { }
}
