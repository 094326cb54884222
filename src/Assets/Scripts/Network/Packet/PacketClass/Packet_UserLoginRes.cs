/*
 * Carries a login reply: a status code, the user and attribute sub-messages and a friend list.
 * Exec passes the decoded reply to resultEvent subscribers, which stay subscribed, and then to
 * resultEventOnce subscribers, which are cleared afterward. Reset drops both groups.
 */
using System.Collections.Generic;
using UnityEngine;

using ProtoBuf;

using System;


namespace Packet
{
	[Serializable, ProtoContract(Name = @"UserLoginRes")]
	public class UserLoginRes : IExtensible
	{
		public static event Action<UserLoginRes> resultEvent;
		public static event Action<UserLoginRes> resultEventOnce;
		
		public void Exec()
		{
			if (resultEvent != null)
			{
				resultEvent(this);
			}
			if (resultEventOnce != null)
			{
				resultEventOnce(this);
				// Any handler added to resultEventOnce while this call runs is wiped here along
				// with the rest.
				resultEventOnce = null;
			}
		}
		public static void Reset()
		{
			resultEvent = null;
			resultEventOnce = null;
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
		/// <summary>
		/// user_data and attribute_data are null on a new instance until they are assigned or
		/// decoded.
		/// </summary>
		private UserData _user_data;
		[ProtoMember(2, IsRequired = true, Name = @"user_data", DataFormat = DataFormat.Default)]
		public UserData user_data
		{
			get
			{
				return _user_data;
			}
			set
			{
				_user_data = value;
			}
		}
		private AttributeUnit _attribute_data;
		[ProtoMember(3, IsRequired = true, Name = @"attribute_data", DataFormat = DataFormat.Default)]
		public AttributeUnit attribute_data
		{
			get
			{
				return _attribute_data;
			}
			set
			{
				_attribute_data = value;
			}
		}
		/// <summary>
		/// The list is created with the instance and has no setter. Decoding appends to it, and an
		/// empty list writes nothing to the wire.
		/// </summary>
		private readonly List<UserFriend> _user_friend = new List<UserFriend>();
		[ProtoMember(4, Name = @"user_friend", DataFormat = DataFormat.Default)]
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
