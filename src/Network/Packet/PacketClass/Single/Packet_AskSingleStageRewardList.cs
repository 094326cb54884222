/*
 * Message with one required stage_id integer, written as field 1 even when it is zero.
 */
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"AskSingleStageRewardList")]
	public class AskSingleStageRewardList : IExtensible
	{
		
		
		
		private int _stage_id;
		[ProtoMember(1, IsRequired = true, Name = @"stage_id", DataFormat = DataFormat.TwosComplement)]
		public int stage_id
		{
			get
			{
				return _stage_id;
			}
			set
			{
				_stage_id = value;
			}
		}

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
