// Part of the stand-in for the Unity engine: UNet on one host that is server and local client at once; no sockets.
using System;
using System.Linq;

namespace UnityEngine.Networking
{
    public struct NetworkInstanceId
    {
        public uint Value { get; internal set; }
        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b) => a.Value == b.Value;
        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b) => a.Value != b.Value;
        public override bool Equals(object o) => o is NetworkInstanceId n && n.Value == Value;
        public override int GetHashCode() => (int)Value;
        public override string ToString() => Value.ToString();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SyncVarAttribute : Attribute
    {
        public string hook;
    }

    public class NetworkIdentity : MonoBehaviour
    {
        public NetworkInstanceId netId { get; internal set; }
        internal bool spawned;
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer => GetComponent<NetworkIdentity>() is NetworkIdentity id && id.spawned;
        public virtual void OnStartServer() { }
        public virtual void OnStartClient() { }
    }

    public static class NetworkServer
    {
        public static void Spawn(GameObject obj)
        {
            // Spawn adds a missing NetworkIdentity here, unlike UNet, which logs an error and
            // skips such an object.
            NetworkIdentity id = obj.GetComponent<NetworkIdentity>() ?? obj.AddComponent<NetworkIdentity>();
            if (id.spawned) return;
            id.netId = new NetworkInstanceId { Value = ++Engine.lastNetId };
            id.spawned = true;
            NetworkBehaviour[] behaviours = obj.GetComponents<NetworkBehaviour>();
            foreach (NetworkBehaviour b in behaviours) Engine.TrackSyncVars(b);
            foreach (NetworkBehaviour b in behaviours) b.OnStartServer();
            foreach (NetworkBehaviour b in behaviours) b.OnStartClient();
        }
    }

    public static class ClientScene
    {
        public static GameObject FindLocalObject(NetworkInstanceId netId) => Engine.SceneObjects()
            .FirstOrDefault(g => g.GetComponent<NetworkIdentity>() is NetworkIdentity id && id.spawned && id.netId == netId);
    }
}
