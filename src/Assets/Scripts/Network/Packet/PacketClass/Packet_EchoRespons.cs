/*
 * Carries the echo_code and echo_times values of an echo reply. Exec notifies resultEvent
 * subscribers first and then resultEventOnce subscribers. Only the one-shot group is emptied
 * afterward, while Reset empties both.
 */
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"EchoRespons")]
	public class EchoRespons : IExtensible
	{
		public static event Action<EchoRespons> resultEvent;
		public static event Action<EchoRespons> resultEventOnce;
		
		public void Exec()
		{
			if (resultEvent != null)
			{
				resultEvent(this);
			}
			if (resultEventOnce != null)
			{
				resultEventOnce(this);
				// Cleared only after every one-shot handler has run. If a handler in either group
				// throws, this line is skipped and the one-shot group stays subscribed for the
				// next reply.
				resultEventOnce = null;
			}
		}
		public static void Reset()
		{
			resultEvent = null;
			resultEventOnce = null;
		}
		
		
		
		
		private long _echo_code;
		[ProtoMember(1, IsRequired = true, Name = @"echo_code", DataFormat = DataFormat.TwosComplement)]
		public long echo_code
		{
			get
			{
				return _echo_code;
			}
			set
			{
				_echo_code = value;
			}
		}
		private long _echo_times;
		[ProtoMember(2, IsRequired = true, Name = @"echo_times", DataFormat = DataFormat.TwosComplement)]
		public long echo_times
		{
			get
			{
				return _echo_times;
			}
			set
			{
				_echo_times = value;
			}
		}

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
