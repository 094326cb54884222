/*
 * Message pairing a user_access_id string with a message_type integer. Both are required fields 1
 * and 2, and the string stays null until it is set.
 */
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"AskLeaderboardPrizeSetting")]
	public class AskLeaderboardPrizeSetting : IExtensible
	{
		
		
		
		private string _user_access_id;
		[ProtoMember(1, IsRequired = true, Name = @"user_access_id", DataFormat = DataFormat.Default)]
		public string user_access_id
		{
			get
			{
				return _user_access_id;
			}
			set
			{
				_user_access_id = value;
			}
		}
		/// <summary>
		/// message_type is sent as a raw integer, and no allowed values are checked here.
		/// </summary>
		private int _message_type;
		[ProtoMember(2, IsRequired = true, Name = @"message_type", DataFormat = DataFormat.TwosComplement)]
		public int message_type
		{
			get
			{
				return _message_type;
			}
			set
			{
				_message_type = value;
			}
		}

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
