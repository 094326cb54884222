/*
 * Holds a decoded status_code reply and passes it to resultEvent subscribers. Exec calls them once
 * and then drops them all, so each subscription sees at most one reply.
 */
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"CheckHashCodeRes")]
	public class CheckHashCodeRes : IExtensible
	{
		public static event Action<CheckHashCodeRes> resultEvent;
		
		public void Exec()
		{
			if (resultEvent != null)
			{
				resultEvent(this);
				// Cleared after the call returns, so a handler that subscribes again from inside
				// its own callback is dropped too. If a handler throws, this line is skipped and
				// the subscribers stay.
				resultEvent = null;
			}
		}
		public static void Reset()
		{
			resultEvent = null;
		}
		
		
		
		
		private int _status_code;
		[ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = DataFormat.TwosComplement)]
		public int status_code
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
