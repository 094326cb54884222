/*
 * Sends a maintenance query through SocketNetManager and routes the answer to
 * AskServerMaintenanceRespons.resultEvent. Send subscribes the optional result handler first. It
 * then passes this message to SendPacket together with the response packet type, the timeout and
 * error callbacks, and fixed arguments.
 */
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"AskServerMaintenanceRequest")]
	public class AskServerMaintenanceRequest : IExtensible
	{
		public void Send(Action<AskServerMaintenanceRespons> resultEvent = null, Action eventTimeout = null, Action<SocketNetManager.SendError> eventError = null)
		{
			if (resultEvent != null)
			{
				// Removing before adding stops an equal delegate from being subscribed twice
				// across repeated calls. The subscription lasts after the reply, because the
				// response's Exec does not clear it.
				AskServerMaintenanceRespons.resultEvent -= resultEvent;
				AskServerMaintenanceRespons.resultEvent += resultEvent;
			}
			
			MonoSingleton<SocketNetManager>.Instance.SendPacket<AskServerMaintenanceRequest>(10003, this, PacketType.AskServerMaintenanceRespons, eventTimeout, null, 20, eventError, false);
		}
		
		
		
		
		/// <summary>
		/// Optional with a default of 0, so a zero status_code is left off the wire and a missing
		/// field decodes as 0.
		/// </summary>
		private long _status_code = (long)0;
		[ProtoMember(1, IsRequired = false, Name = @"status_code", DataFormat = DataFormat.TwosComplement)]
		[System.ComponentModel.DefaultValue(0L)]
		public long status_code
		{
			get
			{
				return _status_code;
			}
			set
			{
				_status_code = value;
			}
		}

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
