/*
 * Handles request packets inside the client. Initial builds the table, storage, gasha and
 * user-resources singletons and parents them under this object. ReceivePacket decodes a framed
 * request and dispatches it through reflection to a handler class chosen by name. SendPacket
 * frames a protobuf reply and queues it on the socket manager. A frame is a two-byte big-endian
 * length, then a four-byte big-endian PacketType id, then the protobuf body, and the length counts
 * the id plus the body. Every handler shares this server and the PlayerData component added in
 * Awake.
 */
using UnityEngine;
using Assets.OO.Scripts.Network.VirtualServer.Models;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Handlers;
using Assets.OO.Scripts.Network.VirtualServer.Tables;

using System;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;
using System.Reflection;

namespace Assets.OO.Scripts.Network.VirtualServer
{
    public class VirtualServer : MonoSingleton<VirtualServer>
    {
        private const string settingPath = "Tables/VirtualServer/VirtualServerResponseSettings";

        [SerializeField] private SocketNetManager socketNetManager;
        [SerializeField] private Models.PlayerData playerData;

        [Space(10f)]

        [SerializeField] private TableService tableService;
        [SerializeField] private StorageService storageService;
        [SerializeField] private GashaService gashaService;
        [SerializeField] private UserResourcesService userResourcesService;

        /// <summary>
        /// PlayerData is created here, before any packet arrives, and the same instance is injected
        /// into every handler.
        /// </summary>
        private void Awake()
        {
            playerData = gameObject.AddComponent<Models.PlayerData>();
        }

        public VirtualServer Initial(
            DataCenter _dataCenter,
            DataTable _dataTable,
            SocketNetManager _socketNetManager,
            ResourceManager _resourceManager
            )
        {
            socketNetManager = _socketNetManager;

            // TableService is set up first because GashaService below takes it. The settings asset
            // is cast with as, so an asset of the wrong type passes null.
            tableService = MonoSingleton<TableService>
                .Instance
                .Initial(_resourceManager.LoadAsset(settingPath) as VirtualServerResponseSettings, _dataTable, _dataCenter);
            tableService.transform.SetParent(transform);

            storageService = MonoSingleton<StorageService>
                .Instance
                .Initial(_socketNetManager);
            storageService.transform.SetParent(transform);

            gashaService = MonoSingleton<GashaService>
                .Instance
                .Initial(tableService);
            gashaService.transform.SetParent(transform);

            userResourcesService = MonoSingleton<UserResourcesService>.Instance;
            userResourcesService.transform.SetParent(transform);

            return this;
        }

        public void ReceivePacket(byte[] _buffer)
        {
            // BitConverter reads in host byte order, so on a little-endian host the big-endian
            // length is reversed first. For example, bytes 0x00 0x0A become 10, and totalBuffer
            // then takes the next 10 bytes.
            byte[] typeBuffer = new byte[2];
            Array.Copy(_buffer, 0, typeBuffer, 0, 2);
            Array.Reverse(typeBuffer);
            short dataSize = BitConverter.ToInt16(typeBuffer, 0);

            byte[] totalBuffer = new byte[dataSize];
            Array.Copy(_buffer, 2, totalBuffer, 0, dataSize);
            
            byte[] enumBuffer = new byte[4];
            Array.Copy(totalBuffer, 0, enumBuffer, 0, 4);
            Array.Reverse(enumBuffer);
            int id = BitConverter.ToInt32(enumBuffer, 0);
            string handlerNamespace = "Assets.OO.Scripts.Network.VirtualServer.Handlers.";
            // An id with no PacketType name formats as digits, giving a name like 123Handler.
            // GetType with throwOnError set to true then throws instead of returning null.
            string handlerName = ((PacketType)id) + "Handler";

            Debug.Log("handlerName: " + handlerName);

            Type t =
                Type.GetType(handlerNamespace + handlerName, true);

            object handler = Activator.CreateInstance(t);

            // Only non-public instance members are looked up. A missing one is skipped by the
            // null-conditional call, so a handler defines only the steps it needs.
            FieldInfo handlerField =
                t.GetField("virtualServer",
                BindingFlags.NonPublic | BindingFlags.Instance);
            handlerField?.SetValue(handler, this);

            FieldInfo handlerData =
                t.GetField("playerData",
                BindingFlags.NonPublic | BindingFlags.Instance);
            handlerData?.SetValue(handler, playerData);

            MethodInfo handlerBuffer =
                t.GetMethod("Initial",
                BindingFlags.NonPublic | BindingFlags.Instance);
            // The steps run in a fixed order: Initial receives the buffer with its four-byte id
            // still at the front, then Validate, Process, SaveData and Response run. An exception
            // inside any step arrives wrapped in TargetInvocationException and stops the steps
            // after it.
            handlerBuffer?.Invoke(handler, new object[] { totalBuffer });

            MethodInfo Validation =
                t.GetMethod("Validate",
                BindingFlags.NonPublic | BindingFlags.Instance);
            Validation?.Invoke(handler, null);

            MethodInfo Process =
                t.GetMethod("Process",
                BindingFlags.NonPublic | BindingFlags.Instance);
            Process?.Invoke(handler, null);

            MethodInfo Save =
                t.GetMethod("SaveData",
                BindingFlags.NonPublic | BindingFlags.Instance);
            Save?.Invoke(handler, null);

            MethodInfo Response =
                t.GetMethod("Response",
                BindingFlags.NonPublic | BindingFlags.Instance);
            Response?.Invoke(handler, null);
        }

        /// <summary>
        /// Type is the generic parameter here, so typeof(Type).Name is the reply class name. That
        /// name must match a PacketType name, ignoring case, or Enum.Parse throws.
        /// </summary>
        public void SendPacket<Type>(Type _respPak)
        {
            byte[] protobufContent = 
                ProtoLoader.serializeProtoObject(_respPak);

            string protoTypeString = typeof(Type).Name;
            byte[] enumerationByteData =
                BitConverter.GetBytes((int)Enum.Parse(typeof(PacketType), protoTypeString, true));

            Array.Reverse(enumerationByteData);

            // The length counts the id plus the body: a 20-byte body gives a length of 24 and a
            // 26-byte buffer. The short cast wraps for bodies larger than 32763 bytes.
            byte[] sizeBits =
                BitConverter.GetBytes((short)(protobufContent.Length + 4));

            Array.Reverse(sizeBits);

            byte[] buffer =
                new byte[(protobufContent.Length + 6)];

            Array.Copy(sizeBits, buffer, 2);

            Array.Copy(enumerationByteData, 0, buffer, 2, 4);

            Array.Copy(protobufContent, 0, buffer,6, protobufContent.Length);

            socketNetManager.m_PacketByteQueue.Enqueue(buffer);
        }
    }
}
