/*
 * Message carrying one required room_id integer as field 1, written even when it is zero. Unknown
 * fields from the wire are kept in extensionObject.
 */
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"AskQuickBattleTeam")]
	public class AskQuickBattleTeam : IExtensible
	{
		
		
		
		private int _room_id;
		[ProtoMember(1, IsRequired = true, Name = @"room_id", DataFormat = DataFormat.TwosComplement)]
		public int room_id
		{
			get
			{
				return _room_id;
			}
			set
			{
				_room_id = value;
			}
		}

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
