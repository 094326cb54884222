/*
 * Reply message with status_code and new_tutorial_phase. Both are required, so each is written
 * even at zero, and TwosComplement stores them as plain varints in which a negative value takes
 * ten bytes.
 */
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"AdvanceTutorialProgressRes")]
	public class AdvanceTutorialProgressRes : IExtensible
	{
		
		
		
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
		private int _new_tutorial_phase;
		[ProtoMember(2, IsRequired = true, Name = @"new_tutorial_phase", DataFormat = DataFormat.TwosComplement)]
		public int new_tutorial_phase
		{
			get
			{
				return _new_tutorial_phase;
			}
			set
			{
				_new_tutorial_phase = value;
			}
		}

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
