/*
 * Pairs a long user_id with a repeated list of UserFriend entries. The id is required and always
 * written, while the list writes one entry per friend and nothing when it is empty.
 */
using System.Collections.Generic;
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"AppendFriends")]
	public class AppendFriends : IExtensible
	{
		
		
		
		private long _user_id;
		[ProtoMember(1, IsRequired = true, Name = @"user_id", DataFormat = DataFormat.TwosComplement)]
		public long user_id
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
		/// <summary>
		/// The field is readonly, so friends are added in place through the getter.
		/// </summary>
		private readonly List<UserFriend> _user_friend = new List<UserFriend>();
		[ProtoMember(2, Name = @"user_friend", DataFormat = DataFormat.Default)]
		public List<UserFriend> user_friend
		{
			get
			{
				return _user_friend;
			}
		}

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
