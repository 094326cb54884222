/*
 * Request message with a single tutorial_phase integer, which is written as field 1 even when it
 * is zero because the member is marked required.
 */
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"AdvanceTutorialProgressReq")]
	public class AdvanceTutorialProgressReq : IExtensible
	{
		
		
		
		private int _tutorial_phase;
		[ProtoMember(1, IsRequired = true, Name = @"tutorial_phase", DataFormat = DataFormat.TwosComplement)]
		public int tutorial_phase
		{
			get
			{
				return _tutorial_phase;
			}
			set
			{
				_tutorial_phase = value;
			}
		}

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
