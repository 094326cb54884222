/*
 * Request with one required user_id, declared here as a 32-bit int. It is written as field 1 even
 * when it is zero.
 */
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"AskQuickRankTariffListReq")]
	public class AskQuickRankTariffListReq : IExtensible
	{
		
		
		
		private int _user_id;
		[ProtoMember(1, IsRequired = true, Name = @"user_id", DataFormat = DataFormat.TwosComplement)]
		public int user_id
		{
			get
			{
				return _user_id;
			}
			set
			{
				_user_id = value;
			}
		}

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
